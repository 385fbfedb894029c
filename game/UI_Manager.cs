/*
 * Turns player input and UI events into game actions. Each frame it polls Escape, the keyboard and
 * joystick directions, and Fire, while ReceiveMouseTouchEvent sends touch events, chosen by the
 * sender's Id and SecondId, to menus, shop, settings and fighter controls. Native alerts are
 * tracked in CurMessage, which picks the action when alertButtonClickedEvent fires with the
 * clicked label. Rewarded videos store a reward id in _myVideoAdStateId, which
 * AdManager_OnVideoAdFinishedEvent reads to grant the reward. App focus and pause callbacks pause
 * a running game and grant the rate reward on return.
 */
using UnityEngine;
using System.Collections;
using System;

public class UI_Manager : MonoBehaviour
{
    #region private variables

    /// <summary>
    /// Running counts of focus and pause callbacks, written into on-screen text by
    /// OnApplicationFocus and OnApplicationPause.
    /// </summary>
    int _focusFalseC = 0;
    int _focusTrueC = 0;

    int _pauseFalseC = 0;
    int _pauseTrueC = 0;

    /// <summary>
    /// These labels are passed to showAlert and compared by string in alertButtonClickedEvent, so
    /// the two uses must stay identical.
    /// </summary>
    string _quitPositiveString = "YES";
    string _videoAdContinuePositiveString = "YES";

    /// <summary>
    /// Second button label of the in-game video alert; a click on it grants a life, and any other
    /// label grants coins.
    /// </summary>
    string _videoAdJetString = "1 EXTRA JET";

    /// <summary>
    /// Reward picked when a video finishes: 1 continues the run, 2 and 4 add coins, 3 adds a life;
    /// 0 or any other value gives nothing.
    /// </summary>
    int _myVideoAdStateId = 0;

    /// <summary>
    /// Latched direction states, so Update writes the fighter's flags only when a key or axis
    /// crosses the threshold and otherwise leaves them as the touch controls set them.
    /// </summary>
    bool _leftPressed = false;
    bool _rightPressed = false;
    bool _upPressed = false;
    bool _downPressed = false;

    /// <summary>
    /// Joystick dead zone: an axis value must go beyond ±0.25 to count as pressed, so 0.2 is
    /// ignored and -0.3 counts.
    /// </summary>
    float _joystickStableValue = 0.25f;

    /// <summary>
    /// DateTime ticks (100 ns each) taken when the rate page was opened; onApplicationFocusOrPause
    /// measures the time away against it.
    /// </summary>
    long _rateOpenedTime = 0;

    /// <summary>
    /// Where the retro control touch began; hold events clamp and measure the finger against this
    /// anchor.
    /// </summary>
    Vector2 _retroCountrolTouchPos;
    Vector3 _retroControlPointPos;

    /// <summary>
    /// Position far off-screen where the retro control visuals are parked while no finger is down.
    /// </summary>
    Vector3 _outPos = new Vector3(-2000, 0, 0);

    /// <summary>
    /// Which menu the shop back button (Id 26) reopens; set by whichever button opened the shop.
    /// </summary>
    ShopBackPlace _shopBackPlace;

    #endregion

    #region reference
    /// <summary>
    /// Set by Awake, so Instance is null before the first Awake and refers to the most recently
    /// awakened object after that.
    /// </summary>
    static UI_Manager _reference = null;
    public static UI_Manager Instance { get { return _reference; } }
    
    void Awake()
    {
        _reference = this;        
    }
    #endregion

    #region Init

    
    /// <summary>
    /// The point's z is copied from the background once, so later updates can change only x and y
    /// without moving it in depth.
    /// </summary>
    void Start()
    {
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
        _retroControlPointPos.z = GameScene.Instance.RetroControlBackTr.position.z;

        // These subscriptions are to static events and are removed in OnDestroy, so a destroyed
        // instance is no longer called.
        AdManager.OnVideoAdFinishedEvent += AdManager_OnVideoAdFinishedEvent;
        AdManager.OnVideoAdAvailabilityChangeEvent += AdManager_OnVideoAdAvailabilityChangeEvent;
    }

    /// <summary>
    /// Input is turned back on here because iShowAd turns it off before the video. The reward then
    /// comes from the id stored just before DisplayVideoAd was called.
    /// </summary>
    void AdManager_OnVideoAdFinishedEvent()
    {
        InputManager.Instance.EnableInput = true;
        switch (_myVideoAdStateId)
        {
            case 0:
                break;
            case 1:
                // Id 1 restarts play from the Start state and closes the game over menu.
                CoreManager.Instance.SetState(GameState.Start);
                GameScene.Instance.GameOverMenuObj.SetActive(false);
                AudioManager.Instance.PlaySFX(10);

                break;
            case 2:
                // Coin reward is doubled when FreeCoinsX2 is set; if VideoCoins were 50, this adds
                // 100.
                ShopManager.Instance.CoinsCount += ShopManager.Instance.VideoCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1);
                AudioManager.Instance.PlaySFX(9);
                break;
            case 3:
                GameScene.Instance.LifeCount++;
                // LastLifeCount is kept equal so that a later Continue, which restores LifeCount
                // from it, includes the extra life.
                GameScene.Instance.LastLifeCount = GameScene.Instance.LifeCount;
                AudioManager.Instance.PlaySFX(10);
                break;
            case 4:
                ShopManager.Instance.CoinsCount += ShopManager.Instance.VideoCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1);
                AudioManager.Instance.PlaySFX(9);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The video button is only shown or hidden while a run is in progress (Play or RetroLifeLost);
    /// changes in other states are ignored.
    /// </summary>
    void AdManager_OnVideoAdAvailabilityChangeEvent(bool available)
    {
        if (CoreManager.Instance.CurrentState == GameState.RetroLifeLost || CoreManager.Instance.CurrentState == GameState.Play)
        {
            if (available)
            {
                GameScene.Instance.ShowVideoBtn();
            }
            else
            {
                GameScene.Instance.HideVideoBtn();
            }
        }
    }

    void OnDestroy()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
        AdManager.OnVideoAdFinishedEvent -= AdManager_OnVideoAdFinishedEvent;
        AdManager.OnVideoAdAvailabilityChangeEvent -= AdManager_OnVideoAdAvailabilityChangeEvent;
    }

    #endregion

    #region mouse and keyboard events

    void Update()
    {
        // Escape pauses a running game; in GameOver or Pause it asks to quit, but only while the
        // main menu is visible.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (CoreManager.Instance.CurrentState)
            {
                case GameState.Play:
                case GameState.RetroLifeLost:
                    pauseResume(true);
                    break;
                case GameState.GameOver:
                case GameState.Pause:
                    if (GameScene.Instance.MainMenuObj.activeSelf)
                        AskToQuit();
                    break;
                default:
                    break;
            }
        }

        if (GameScene.Instance.MyFighter.enabled)
        {
            if (!_leftPressed)
            {
                // Up to four writes per direction: press when the button is held or the axis
                // passes the dead zone, release only when the button is up and the axis is back
                // inside it.
                if (Input.GetButton("Left") || Input.GetAxisRaw("JoystickHorizontal") < -_joystickStableValue)
                {
                    _leftPressed = GameScene.Instance.MyFighter.Left = true;                    
                }
            }
            if (_leftPressed && !Input.GetButton("Left") && Input.GetAxisRaw("JoystickHorizontal") >= -_joystickStableValue)
            {
                _leftPressed = GameScene.Instance.MyFighter.Left = false;
            }

            if (!_rightPressed)
            {
                if (Input.GetButton("Right") || Input.GetAxisRaw("JoystickHorizontal") > _joystickStableValue)
                {
                    _rightPressed = GameScene.Instance.MyFighter.Right = true;
                }
            }
            if (_rightPressed && !Input.GetButton("Right") && Input.GetAxisRaw("JoystickHorizontal") <= _joystickStableValue)
            {
                _rightPressed = GameScene.Instance.MyFighter.Right = false;
            }

            if (!_upPressed)
            {
                // Up is triggered by a negative vertical axis and Down by a positive one, the
                // reverse of the usual sign.
                if (Input.GetButton("Up") || Input.GetAxisRaw("JoystickVertical") < -_joystickStableValue)
                {
                    _upPressed = GameScene.Instance.MyFighter.Up = true;
                }
            }
            if (_upPressed && !Input.GetButton("Up") && Input.GetAxisRaw("JoystickVertical") >= -_joystickStableValue)
            {
                _upPressed = GameScene.Instance.MyFighter.Up = false;
            }

            if (!_downPressed)
            {
                if (Input.GetButton("Down") || Input.GetAxisRaw("JoystickVertical") > _joystickStableValue)
                {
                    _downPressed = GameScene.Instance.MyFighter.Down = true;
                }
            }
            if (_downPressed && !Input.GetButton("Down") && Input.GetAxisRaw("JoystickVertical") <= _joystickStableValue)
            {
                _downPressed = GameScene.Instance.MyFighter.Down = false;
            }
        }

        // Keyboard fire only works while the on-screen fire button is shown.
        if (GameScene.Instance.FireBtnObj.activeSelf)
        {
            if (GameScene.Instance.AutoFireState)
            {
                // In auto-fire mode a single press fires and toggles continuous firing on or off;
                // in normal mode the fighter fires on every frame the button is held.
                if (Input.GetButtonDown("Fire"))
                {
                    GameScene.Instance.MyFighter.OnFire();
                    GameScene.Instance.MyFighter.AutoFireBullet = !GameScene.Instance.MyFighter.AutoFireBullet;
                }
            }
            else
            {
                if (Input.GetButton("Fire"))
                {
                    GameScene.Instance.MyFighter.OnFire();
                }
            }
        }
    }


    /// <summary>
    /// Pausing stops and shares any running recording, then shows the main menu with its Continue
    /// button. Resuming only returns to Play and hides the main menu.
    /// </summary>
    void pauseResume(bool pause)
    {
        if (pause)
        {
            if (RecManager.Instance.IsRecording())
            {
                RecManager.Instance.StopAndShare();
            }

            CoreManager.Instance.SetState(GameState.Pause);
            GameScene.Instance.MainMenuObj.SetActive(true);
            GameScene.Instance.ContinueBtnObj.SetActive(true);
        }
        else
        {
            CoreManager.Instance.SetState(GameState.Play);
            GameScene.Instance.MainMenuObj.SetActive(false);
        }
    }

    #endregion

    /// <summary>
    /// The alert reports its clicked label to alertButtonClickedEvent, which quits only if that
    /// label matches _quitPositiveString.
    /// </summary>
    public void AskToQuit()
    {
        EtceteraAndroid.showAlert("Quit Game", "Are you sure?", "NO", _quitPositiveString);
        CurMessage = EtceteraMessageType.quit;
    }
   
    public void ShowContinueMessage()
    {
        // alertButtonClickedEvent compares the clicked label with _videoAdContinuePositiveString,
        // and a YES plays the video that continues the run (reward id 1).
        if (AdManager.Instance.IsVideoAvailable())
        {
            EtceteraAndroid.showAlert("Continue", "Watch a video to continue the game?", "NO", _videoAdContinuePositiveString);
            // Setting CurMessage tells alertButtonClickedEvent which alert the coming click
            // belongs to.
            CurMessage = EtceteraMessageType.videoAdContinueGame;
        }
    }

    #region Etcetera Message Result

    /// <summary>
    /// Names the alert now open; alertButtonClickedEvent acts on it and resets it to none.
    /// </summary>
    [HideInInspector]
    public EtceteraMessageType CurMessage;

    /// <summary>
    /// Receives the label of the clicked button, not an index. Alerts shown without setting
    /// CurMessage, such as the not-available notice, arrive with none and do nothing.
    /// </summary>
    void alertButtonClickedEvent(string positiveButton)
    {
        switch (CurMessage)
        {
            case EtceteraMessageType.quit:
                if (positiveButton == _quitPositiveString)
                {
                    Application.Quit();
                }
                break;
            case EtceteraMessageType.videoAdContinueGame:
                if (positiveButton == _videoAdContinuePositiveString)
                {
                    StartCoroutine(iShowAd(1));
                }
                break;
            case EtceteraMessageType.videoAdInGame:
                // Any label other than the jet label, including the coins label, plays the video
                // with coin reward id 4.
                if (positiveButton == _videoAdJetString)
                {
                    StartCoroutine(iShowAd(3));
                }
                else
                {
                    StartCoroutine(iShowAd(4));
                }
                break;
            case EtceteraMessageType.purchaseCompleted:
                // A completed purchase only plays a sound, whichever button was clicked.
                AudioManager.Instance.PlaySFX(9);
                break;
        }
        // Reset after every click so a later unrelated alert cannot repeat this action.
        CurMessage = EtceteraMessageType.none;
    }

    

    /// <summary>
    /// Input is blocked during a 0.6 second wait before the video, and availability is checked
    /// again after the wait. The id is stored before DisplayVideoAd so the finish handler gives the
    /// right reward. If no video is ready, input comes back at once and a notice is shown.
    /// </summary>
    IEnumerator iShowAd(int id)
    {
        InputManager.Instance.EnableInput = false;
        yield return new WaitForSeconds(0.6f);
        if (AdManager.Instance.IsVideoAvailable())
        {
            _myVideoAdStateId = id;
            AdManager.Instance.DisplayVideoAd();
        }
        else
        {
            InputManager.Instance.EnableInput = true;
            EtceteraAndroid.showAlert("Not Available!", "Please try later.", "OK");
        }
    }

    #endregion

    #region pauseresume

    /// <summary>
    /// Only Android sends this callback on to onApplicationFocusOrPause; iOS uses
    /// OnApplicationPause instead.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            GameScene.Instance.Focus_True.text = "focus true : " + (++_focusTrueC).ToString();
        }
        else
        {
            GameScene.Instance.Focus_False.text = "focus false : " + (++_focusFalseC).ToString();
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            onApplicationFocusOrPause(focus);
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            GameScene.Instance.Pause_True.text = "pause true : " + (++_pauseTrueC).ToString();
        }
        else
        {
            GameScene.Instance.Pause_False.text = "pause false : " + (++_pauseFalseC).ToString();
        }


        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The pause flag is inverted so both platforms pass true to onApplicationFocusOrPause
            // when the app comes back.
            onApplicationFocusOrPause(!pause);
        }

    }


    /// <summary>
    /// true means the app has returned: a pending rate visit may earn coins. false means it is
    /// leaving: a running game is paused.
    /// </summary>
    void onApplicationFocusOrPause(bool state)
    {
        if (state)
        {
            //Rate page fix
            if (GameScene.Instance.RateOpend)
            {
                // The rate reward is given at most once per bundle version, because
                // LastRatedBundleVersion is raised to the current code when it is paid.
                if (GameScene.Instance.LastRatedBundleVersion < PortalManager.Instance.BundleVersionCode)
                {
                    // 70000000 ticks is 7 seconds: coins are paid only if the player was away at
                    // least that long after opening the rate page.
                    if (System.DateTime.Now.Ticks > _rateOpenedTime + 70000000)
                    {
                        ShopManager.Instance.CoinsCount += ShopManager.Instance.RateCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1);
                        GameScene.Instance.LastRatedBundleVersion = PortalManager.Instance.BundleVersionCode;
                        ShopManager.Instance.RateBtnObj.SetActive(false);
                        AudioManager.Instance.PlaySFX((int)SFXjingles.RateAward);
                    }
                }

                // 10000000 ticks is 1 second. If the app returns within that time, RateOpend stays
                // set, so a later return can still earn the reward.
                if (System.DateTime.Now.Ticks > _rateOpenedTime + 10000000)
                {
                    GameScene.Instance.RateOpend = false;
                }
            }
        }
        else
        {
            if (CoreManager.Instance.CurrentState == GameState.RetroLifeLost || CoreManager.Instance.CurrentState == GameState.Play)
            {
                pauseResume(true);
            }
        }
    }

    #endregion

    #region UI Events

    /// <summary>
    /// Resets the run for a new game: 4 lives with the StartWith4 item enabled and 3 otherwise,
    /// score and thresholds set to 0, maps reset to map 1. Callers decide which state or menu
    /// follows.
    /// </summary>
    void newGameShareCodes()
    {
        GameScene.Instance.MainMenuObj.SetActive(false);
        GameScene.Instance.LifeCount = ShopManager.Instance.IsItemEnabled(ShopItems.StartWith4) ? 4 : 3;
        GameScene.Instance.LastLifeCount = GameScene.Instance.LifeCount;
        GameScene.Instance.SetNextLifeScore(0);
        GameScene.Instance.SetNextCoinScore(0);
        GameScene.Instance.Score = 0;
        MapManager.Instance.LastMapId = MapManager.Instance.CurrentMapId = 1;
        MapManager.Instance.SetMapsForNewGame();
    }

    /// <summary>
    /// Restores the lives, score, score thresholds and map saved from the last run. It then opens
    /// settings with Continue in place of Back, so Id 10 with SecondId 0 starts play from there.
    /// </summary>
    public void ContinueToSettingsMenu()
    {
        GameScene.Instance.MainMenuObj.SetActive(false);
        GameScene.Instance.LifeCount = GameScene.Instance.LastLifeCount;
        GameScene.Instance.SetNextLifeScore(GameScene.Instance.LastScore);
        GameScene.Instance.SetNextCoinScore(GameScene.Instance.LastScore);
        GameScene.Instance.Score = GameScene.Instance.LastScore;
        MapManager.Instance.CurrentMapId = MapManager.Instance.LastMapId;
        GameScene.Instance.SettingsMenuObj.SetActive(true);
        GameScene.Instance.SettingsBackBtnObj.SetActive(false);
        GameScene.Instance.SettingsContinueBtnObj.SetActive(true);
    }

    /// <summary>
    /// Swaps the visible continue label object for the other one.
    /// </summary>
    void replaceContinueBtnString()
    {
        GameScene.Instance.ContinueStringObj.SetActive(false);
        GameScene.Instance.ColibrateContinueStringObj.SetActive(true);
    }

    void openRate()
    {
        PortalManager.Instance.OpenRatePage();
        GameScene.Instance.RateOpend = true;
        // The time is recorded so the focus handler can tell how long the player spent on the rate
        // page.
        _rateOpenedTime = System.DateTime.Now.Ticks;
        AudioManager.Instance.PlaySFX(8);
    }

    /// <summary>
    /// Dispatches on the sender's Id, and for some buttons on SecondId. Most buttons act only on
    /// the up event; fire, the direction controls and the retro controller also use down, hold or
    /// leaved events.
    /// </summary>
    public void ReceiveMouseTouchEvent(UI_BaseClass UI_Object, MouseOrTouchEvent mouseOrTouchEvent)
    {
        switch (UI_Object.Id)
        {
            case 1: //New Game         
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    newGameShareCodes();
                    // From Pause the new run starts at once; otherwise settings open first with a
                    // Continue button.
                    if (CoreManager.Instance.CurrentState == GameState.Pause)
                    {
                        CoreManager.Instance.SetState(GameState.Start);
                    }
                    else
                    {
                        replaceContinueBtnString();
                        GameScene.Instance.SettingsMenuObj.SetActive(true);
                        GameScene.Instance.SettingsBackBtnObj.SetActive(false);
                        GameScene.Instance.SettingsContinueBtnObj.SetActive(true);
                    }
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 2: //Continue               
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    if (CoreManager.Instance.CurrentState == GameState.Pause)
                    {
                        pauseResume(false);
                    }
                    else
                    {
                        replaceContinueBtnString();
                        // A stored life count of -1 is raised to 0 before ContinueToSettingsMenu
                        // copies it into LifeCount.
                        if (GameScene.Instance.LastLifeCount == -1)
                        {
                            GameScene.Instance.LastLifeCount = 0;
                        }
                        ContinueToSettingsMenu();
                    }    
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 3: //Rate
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    openRate();
                }
                break;
            case 4: //Shop
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    GameScene.Instance.MainMenuObj.SetActive(false);
                    GameScene.Instance.ShopMenuObj.SetActive(true);
                    _shopBackPlace = ShopBackPlace.MainMenu;
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 5: //Lead & exit
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    // SecondId 0 shows the leaderboard and 1 asks to quit; the click sound plays
                    // for any SecondId.
                    if (UI_Object.SecondId == 0)
                        LAManager.Instance.ShowLeaderboardUI();
                    else if (UI_Object.SecondId == 1)
                        AskToQuit();
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 6: //Share
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    RecManager.Instance.ShowService();
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 7: //Settings
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    GameScene.Instance.MainMenuObj.SetActive(false);
                    GameScene.Instance.SettingsBackBtnObj.SetActive(true);
                    GameScene.Instance.SettingsContinueBtnObj.SetActive(false);
                    GameScene.Instance.SettingsMenuObj.SetActive(true);
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 8: //Settings btns
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    // SecondId is stored as the control mode, which repositions the control
                    // buttons.
                    GameScene.Instance.ControlMode = UI_Object.SecondId;
                    GameScene.Instance.SetControlButtonsPosition(GameScene.Instance.ControlMode);
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 9: //Settings swichs
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    if (UI_Object.SecondId == 0) //fixed speed
                    {
                        GameScene.Instance.FixedSpeed = !GameScene.Instance.FixedSpeed;
                    }
                    else if (UI_Object.SecondId == 1) //flip control
                    {
                        GameScene.Instance.FlipControls = !GameScene.Instance.FlipControls;
                    }
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 10: //Play or Back
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    GameScene.Instance.SettingsMenuObj.SetActive(false);
                    // SecondId 0 starts play and 1 returns to the main menu; the settings menu
                    // closes in both cases.
                    if (UI_Object.SecondId == 0)
                    {
                        CoreManager.Instance.SetState(GameState.Start);
                    }
                    else if (UI_Object.SecondId == 1)
                    {
                        GameScene.Instance.MainMenuObj.SetActive(true);
                    }
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 11: //Pause btn
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    pauseResume(true);
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 12: //Fire
                // Normal fire shoots on each hold event; auto fire shoots and toggles continuous
                // firing once per down event.
                if (!GameScene.Instance.AutoFireState) //Normal fire
                {
                    if (mouseOrTouchEvent.type == MouseOrTouchType.hold)
                    {
                        GameScene.Instance.MyFighter.OnFire();
                    }
                }
                else//Auto fire
                {
                    if (mouseOrTouchEvent.type == MouseOrTouchType.down)
                    {
                        GameScene.Instance.MyFighter.OnFire();
                        GameScene.Instance.MyFighter.AutoFireBullet = !GameScene.Instance.MyFighter.AutoFireBullet;
                    }
                }
                break;
            case 21: //Shop - Settings
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {                    
                    GameScene.Instance.SettingsMenuObj.SetActive(false);
                    GameScene.Instance.ShopMenuObj.SetActive(true);
                    _shopBackPlace = ShopBackPlace.SettingsMenu;
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 22: //Game over back
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    GameScene.Instance.GameOverMenuObj.SetActive(false);
                    GameScene.Instance.MainMenuObj.SetActive(true);
                    GameScene.Instance.ContinueBtnObj.SetActive(false);
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 23: //Game over retry
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    newGameShareCodes();
                    GameScene.Instance.GameOverMenuObj.SetActive(false);
                    CoreManager.Instance.SetState(GameState.Start);
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 24: //Video Ad In Game
                if (mouseOrTouchEvent.type == MouseOrTouchType.down)
                {
                    // The game is paused before the alert so play does not go on while the player
                    // chooses a reward.
                    pauseResume(true);
                    
                    int moreCoins = ShopManager.Instance.VideoCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1);

                    // The first button shows the coin amount with any doubling applied; if
                    // VideoCoins were 50 with FreeCoinsX2 set, it reads "100 FREE COINS".
                    string buttonName = moreCoins.ToString() + " FREE COINS";
                    EtceteraAndroid.showAlert("Watch a Video", "What would you like to get by watching a video?", buttonName, _videoAdJetString);
                    CurMessage = EtceteraMessageType.videoAdInGame;

                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 25: //Shop - GameOver
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    GameScene.Instance.GameOverMenuObj.SetActive(false);
                    GameScene.Instance.ShopMenuObj.SetActive(true);
                    _shopBackPlace = ShopBackPlace.GameOverMenu;
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 26: //Shop - back
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    GameScene.Instance.ShopMenuObj.SetActive(false);
                    // Reopens whichever menu opened the shop, as stored in _shopBackPlace by Ids
                    // 4, 21 and 25.
                    switch (_shopBackPlace)
                    {
                        case ShopBackPlace.MainMenu:
                            GameScene.Instance.MainMenuObj.SetActive(true);
                            break;
                        case ShopBackPlace.SettingsMenu:
                            GameScene.Instance.SettingsMenuObj.SetActive(true);
                            break;
                        case ShopBackPlace.GameOverMenu:
                            GameScene.Instance.GameOverMenuObj.SetActive(true);
                            break;
                    }
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 27: //Shop - buy
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    // SecondId is an index into ProductsArr, and that product's ItemId is what
                    // gets purchased.
                    StoreManager.Instance.PurchaseItem(StoreManager.Instance.ProductsArr[UI_Object.SecondId].ItemId);
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 28: //Shop - free coins
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    switch (UI_Object.SecondId)
                    {
                        case 0:  //Rate
                            openRate();
                            break;
                        case 1:  //Video

                            // Here the video is shown at once, without iShowAd's delay or input
                            // lock. The reward id 2 is still stored first for the finish handler.
                            if (AdManager.Instance.IsVideoAvailable())
                            {
                                _myVideoAdStateId = 2;
                                AdManager.Instance.DisplayVideoAd();
                            }
                            else
                            {
                                EtceteraAndroid.showAlert("Not Available!", "Please try later.", "OK");
                            }
                            break;                        
                    }
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 29: //Shop - items checks & btns
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    // SecondId is cast directly to ShopItems, so it must match the enum's member
                    // order.
                    ShopItems curItem = (ShopItems)UI_Object.SecondId;

                    // A tap on an owned item toggles it between enabled and disabled; an unowned
                    // item opens its info panel.
                    switch (ShopManager.Instance.GetItemState(curItem))
                    {
                        case ShopItemStates.NotPurchased:
                            ShopManager.Instance.ShowItemInfo(curItem);
                            break;
                        case ShopItemStates.Purchased_Disabled:
                            ShopManager.Instance.SetItemState(curItem, ShopItemStates.Purchased_Enabled);
                            break;
                        case ShopItemStates.Purchased_Enabled:
                            ShopManager.Instance.SetItemState(curItem, ShopItemStates.Purchased_Disabled);
                            break;
                        default:
                            break;
                    }
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 30: //New shop scene -> items checks & btns
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    ShopItems curItem = (ShopItems)UI_Object.SecondId;
                    // Unlike Id 29, an enabled item stays enabled here; taps only enable a
                    // disabled item or open info for an unowned one.
                    switch (ShopManager.Instance.GetItemState(curItem))
                    {
                        case ShopItemStates.NotPurchased:
                            ShopManager.Instance.ShowItemInfo(curItem);
                            break;
                        case ShopItemStates.Purchased_Disabled:
                            ShopManager.Instance.SetItemState(curItem, ShopItemStates.Purchased_Enabled);
                            break;
                        case ShopItemStates.Purchased_Enabled:
                            break;
                        default:
                            break;
                    }
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 31: //Controls
                switch (UI_Object.SecondId)
                {
                    case 1: //right
                        // Down and hold set the direction; any other event, such as up, clears it.
                        if (mouseOrTouchEvent.type == MouseOrTouchType.hold || mouseOrTouchEvent.type == MouseOrTouchType.down)
                            GameScene.Instance.MyFighter.Right = true;
                        else
                            GameScene.Instance.MyFighter.Right = false;
                        break;
                    case 2: //left
                        if (mouseOrTouchEvent.type == MouseOrTouchType.hold || mouseOrTouchEvent.type == MouseOrTouchType.down)
                            GameScene.Instance.MyFighter.Left = true;
                        else
                            GameScene.Instance.MyFighter.Left = false;
                        break;
                    case 3: //down
                        if (mouseOrTouchEvent.type == MouseOrTouchType.hold || mouseOrTouchEvent.type == MouseOrTouchType.down)
                            GameScene.Instance.MyFighter.Down = true;
                        else
                            GameScene.Instance.MyFighter.Down = false;
                        break;
                    case 4: //up
                        if (mouseOrTouchEvent.type == MouseOrTouchType.hold || mouseOrTouchEvent.type == MouseOrTouchType.down)
                            GameScene.Instance.MyFighter.Up = true;
                        else
                            GameScene.Instance.MyFighter.Up = false;
                        break;
                    default:
                        break;
                }
                break;
            case 32: //Retro controller
                // On touch down, both background and point jump to the finger, which becomes the
                // new anchor, and the output is zeroed.
                if (mouseOrTouchEvent.type == MouseOrTouchType.down)
                {
                    _retroCountrolTouchPos = mouseOrTouchEvent.pos;
                    _retroControlPointPos.x = _retroCountrolTouchPos.x;
                    _retroControlPointPos.y = _retroCountrolTouchPos.y;
                    GameScene.Instance.RetroControlPointTr.position = GameScene.Instance.RetroControlBackTr.position = _retroControlPointPos;
                    GameScene.Instance.MyFighter.RetroControlValue.x = GameScene.Instance.MyFighter.RetroControlValue.y = 0;
                }
                else if (mouseOrTouchEvent.type == MouseOrTouchType.hold)
                {
                    // The point is clamped to the anchor ± RetroControlClampValue on x, and on y
                    // only when IsRetroConrol is set. RetroControlValue gets the raw finger
                    // offset, so with anchor x 100, clamp 50 and finger at 180, the point sits at
                    // 150 but the value is 80.
                    _retroControlPointPos.x = Mathf.Clamp(mouseOrTouchEvent.pos.x, _retroCountrolTouchPos.x - GameScene.Instance.MyFighter.RetroControlClampValue, _retroCountrolTouchPos.x + GameScene.Instance.MyFighter.RetroControlClampValue);
                    
                    if (GameScene.Instance.MyFighter.IsRetroConrol)
                    {
                        _retroControlPointPos.y = Mathf.Clamp(mouseOrTouchEvent.pos.y, _retroCountrolTouchPos.y - GameScene.Instance.MyFighter.RetroControlClampValue, _retroCountrolTouchPos.y + GameScene.Instance.MyFighter.RetroControlClampValue);
                    }
                        
                    GameScene.Instance.RetroControlPointTr.position = _retroControlPointPos;
                    GameScene.Instance.MyFighter.RetroControlValue = mouseOrTouchEvent.pos - _retroCountrolTouchPos;
                }
                else if (mouseOrTouchEvent.type == MouseOrTouchType.up || mouseOrTouchEvent.type == MouseOrTouchType.leaved)
                {
                    // On release or leaving, both visuals are parked at _outPos and the output is
                    // zeroed so the fighter stops steering.
                    GameScene.Instance.RetroControlPointTr.position = GameScene.Instance.RetroControlBackTr.position = _outPos;
                    GameScene.Instance.MyFighter.RetroControlValue.x = GameScene.Instance.MyFighter.RetroControlValue.y = 0;
                }
                break;
            case 33: //Shop - restore (Apple)
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    StoreManager.Instance.AppleRestoreTransactions();
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 34: //Shop - item buy btn
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    // The price is read from the item whose info panel is open (ItemInfoIndex).
                    // Coins equal to the price are enough, so 200 coins buy a 200-coin item.
                    if (ShopManager.Instance.CoinsCount < ShopManager.Instance.ItemsDateArr[ShopManager.Instance.ItemInfoIndex].Price)
                    {
                        EtceteraAndroid.showAlert("Not enough coins", "You don't have enough coins to buy this item.", "OK");
                        AudioManager.Instance.PlaySFX(8);
                    }
                    else
                    {
                        ShopManager.Instance.BuyCurItem();                        
                        ShopManager.Instance.HideItemInfo();
                        AudioManager.Instance.PlaySFX(9);
                    }                    
                }
                break;
            case 35: //Shop - item info close
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    ShopManager.Instance.HideItemInfo();
                    AudioManager.Instance.PlaySFX(8);
                }
                break;            
            case 36: //Fire mode
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {
                    GameScene.Instance.AutoFireState = !GameScene.Instance.AutoFireState;
                    AudioManager.Instance.PlaySFX(8);
                }
                break;
            case 37: //Share
                if (mouseOrTouchEvent.type == MouseOrTouchType.up)
                {    
                    AudioManager.Instance.PlaySFX(8);
                    // The click sound plays even where recording is unsupported; when supported,
                    // the button starts recording or stops and shares.
                    if (RecManager.Instance.IsRecordingSupported())
                    {
                        if (RecManager.Instance.IsRecording())
                        {
                            RecManager.Instance.StopAndShare();
                        }
                        else
                        {
                            RecManager.Instance.StartRecording();
                        }
                    }                                       
                }
                break;
        }
    }

    #endregion
}
