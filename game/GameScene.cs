/*
 * Central scene controller reached through the static Instance. It sizes the view-area collider
 * and on-screen controls from the camera and switches menus and buttons as the game state changes.
 * It also runs the crash flow: a fighter crash pauses play, may show a full-screen ad, then either
 * resets the level with one life fewer or shows game over. Setting Score updates its GUI and
 * awards a life every 10000 points and coins every 1000. Settings, scores and the last life count
 * persist in PlayerPrefs, and the setting setters also update the fighter and controls.
 */
using UnityEngine;
using System.Collections;

public class GameScene : MonoBehaviour
{
    public float MaxEnemyMoveDelay;
    public LayerMask HitObjectLayer;
    public Fighter MyFighter;
    public BoxCollider2D ViewAreaCollider;
    public NumberGUI ScoreGUI;
    public NumberGUI LifeCountGUI;
    public Transform ControlSelectedTr;
    public Transform LeftRightControlTr;
    public Transform DpadControlTr;
    public Transform RetroAreaTr;
    public Transform RetroControlBackTr;
    public Transform RetroControlPointTr;
    public GameObject MainMenuObj;
    public GameObject ContinueBtnObj;
    public GameObject ExitBtnObj;
    public GameObject FireBtnObj;
    public GameObject PauseBtnObj;
    public GameObject GameOverMenuObj;
    public GameObject SettingsMenuObj;
    public GameObject SettingsBackBtnObj;
    public GameObject SettingsContinueBtnObj;
    public GameObject FixedSpeedCheckBox;
    public GameObject FixedSpeedCross;
    public GameObject FlipControlsCheckBox;
    public GameObject FlipControlsCross;
    public GameObject FixedSpeedGameGUI;
    public GameObject VideoBtnObj;
    public GameObject VideoBtnTapMeObj;
    public GameObject ShopMenuObj;
    public GameObject ContinueStringObj;
    public GameObject ColibrateContinueStringObj;
    public GameObject AutoFireObj;
    public GameObject AutoFireTextObj;
    public GameObject AutoFireCross;
    public GameObject EveryPlayBtnObj;
    public GameObject LeaderboardBtnObj;
    public Renderer VideoBtnTextRenderer;
    public float VideoBtnBlinkDuration = 1f;
    public Pool CrashPool;
    public TextMesh ScoreValueText;
    public TextMesh HighScoreValueText;
    public TextMesh MapNumberText;
    public TextMesh ScoreCoinsValueText;
    public TextMesh Focus_True;
    public TextMesh Focus_False;
    public TextMesh Pause_True;
    public TextMesh Pause_False;
    public Camera TargetCamera;
    public Camera[] CamerasArr;
    public Transform[] ControlModesTrArr;
    public GameObject[] PersianObjArr;
    public GameObject[] EnglishObjArr;

    [HideInInspector]
    public string ViewAreaTag;
    [HideInInspector]
    public string WallTag;
    [HideInInspector]
    public string HitObjectTag;
    [HideInInspector]
    public string FuelTag;

    private int _score;
    private int _lifeCount;
    private int _nextLifeScore;
    private int _nextCoinScore;
    /// <summary>
    /// Counts blink steps and also tags each scheduled blink callback, so callbacks from an older
    /// chain are ignored.
    /// </summary>
    private int _videoBtnBlinkCount;
    private bool _showingVideoBtn;
    private GameObject _mapNumberObj;
    private GameObject _retroAreaObj;
    private SpriteRenderer _videoBtnFrameSpr;
    private Transform _fireBtnTr;
    private Vector3 _pos0, _pos1, _posLeftSide, _posRightSide, _posCenter;
    /// <summary>
    /// Every control widget that the current mode does not use is moved here, out of view.
    /// </summary>
    private Vector3 _outPos = new Vector3(-2000, 0, 0);
    private static GameScene _reference;
    /// <summary>
    /// Ads are gated by crash count and by time. showAd moves _adCrashCount two crashes ahead, and
    /// _adShowTime starts at 60 seconds and is pushed _adDelay seconds past each ad.
    /// </summary>
    private int _crashCount;
    private int _adCrashCount = 3;
    private float _adShowTime = 60f;
    private float _adDelay = 60f;

    public static GameScene Instance
    {
        get
        {
            return _reference;
        }
    }

    void Awake()
    {
        // Instance stays null until this Awake runs.
        _reference = this;
        _mapNumberObj = MapNumberText.gameObject;
        VideoBtnObj.SetActive(false);
        VideoBtnTapMeObj.SetActive(false);
        _videoBtnFrameSpr = VideoBtnObj.GetComponent<SpriteRenderer>();
        ViewAreaTag = Tags.ViewArea.ToString();
        WallTag = Tags.Wall.ToString();
        HitObjectTag = Tags.HitObject.ToString();
        FuelTag = Tags.Fuel.ToString();
        // A stored life count below zero, including the default -2 when nothing is saved, hides
        // the continue button.
        if (LastLifeCount < 0)
        {
            ContinueBtnObj.SetActive(false); 
        }
        GameOverMenuObj.SetActive(false);

        // For the two listed portals the EnglishObjArr objects are hidden; every other portal
        // hides PersianObjArr.
        if (PortalManager.MyPortal == PortalNames.CafeBazaar || PortalManager.MyPortal == PortalNames.MyketAz){
			foreach (GameObject go in EnglishObjArr){	go.SetActive(false); }
		}else{
			foreach (GameObject go in PersianObjArr){	go.SetActive(false); }
		}
    }

    void Start()
    {
        CoreManager.Instance.OnGameStateEvent += onGameState;
        LAManager.Instance.AuthenticateLocalUser();
        // World size of the camera view, taken from the difference of its top-right and
        // bottom-left viewport corners. For example, a camera showing 640 by 360 world units gives
        // (640, 360).
        Vector3 viewArea = TargetCamera.ViewportToWorldPoint(new Vector3(1, 1, 0)) - TargetCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));
        ViewAreaCollider.size = viewArea;
        InputManager.Instance.InputCamerasArr = CamerasArr;
        Transform tr;
        tr = MapNumberText.transform;
        // HUD items sit at fixed offsets from the left edge, -viewArea.x/2. With a 640-wide view
        // the map number lands at 38 - 320 = -282.
        tr.localPosition = new Vector3(38 - viewArea.x / 2, tr.localPosition.y, tr.localPosition.z);
        tr = VideoBtnObj.transform;
        tr.localPosition = new Vector3(104 - viewArea.x / 2, tr.localPosition.y, tr.localPosition.z);
        tr = VideoBtnTapMeObj.transform;
        tr.localPosition = new Vector3(108 - viewArea.x / 2, tr.localPosition.y, tr.localPosition.z);
        tr = AutoFireObj.transform;
        tr.localPosition = new Vector3(220 - viewArea.x / 2, tr.localPosition.y, tr.localPosition.z);
        PauseBtnObj.SetActive(false);
        _mapNumberObj.SetActive(false);
        AutoFireObj.SetActive(false);
        FireBtnObj.SetActive(false);
        _retroAreaObj = RetroAreaTr.gameObject;
        _retroAreaObj.SetActive(false);
        _fireBtnTr = FireBtnObj.transform;
        FireBtnObj.GetComponent<BoxCollider2D>().size = new Vector2(viewArea.x, FireBtnObj.GetComponent<BoxCollider2D>().size.y);
        // These are offsets from the right edge, negated for the left side in
        // SetControlButtonsPosition. With width 640, _pos0 is (160, 0) and _pos1 is (180, 0).
        _pos0 = new Vector3(viewArea.x / 2 - 160, 0);
        _pos1 = new Vector3(viewArea.x / 2 - 140, 0);
        _posLeftSide = new Vector3(-viewArea.x / 2, -100);
        _posRightSide = new Vector3(viewArea.x / 2, -100);
        _posCenter = new Vector3(0, -100);
        RetroAreaTr.GetComponent<BoxCollider2D>().size = new Vector2(viewArea.x, RetroAreaTr.GetComponent<BoxCollider2D>().size.y);
        // The self-assignments push the saved settings through their setters, syncing the fighter
        // and the checkbox crosses.
        FixedSpeed = FixedSpeed; // calling setter
        FlipControls = FlipControls; // calling setter
        AutoFireState = AutoFireState; // calling setter
        SetControlButtonsPosition(ControlMode);
        // A full-screen ad is preloaded only when ads are not removed by the shop and this is not
        // the paid version.
        if (!ShopManager.Instance.RemoveAds && !PortalManager.Instance.IsPaidVersion)
        {
            AdManager.Instance.RequestFullScreenAd();
        }
    }

    void OnDestroy()
    {
        CoreManager.Instance.OnGameStateEvent -= onGameState;
    }

    private void onGameState(GameState state)
    {
        switch (state)
        {
            case GameState.WaitForReset:
                // Entering WaitForReset saves the score so far as LastScore. The fire button is
                // shown unless touch kill is enabled.
                LastScore = Score;
                _retroAreaObj.SetActive(true);
                if (!ShopManager.Instance.IsItemEnabled(ShopItems.TouchKill))
                {
                    FireBtnObj.SetActive(true);
                }
                MyFighter.AutoFireBullet = false;
                _mapNumberObj.SetActive(true);
                HideVideoBtn();
                break;
            case GameState.Game:
                PauseBtnObj.SetActive(true);
                if (AdManager.Instance.IsVideoAvailable())
                {
                    ShowVideoBtn();
                }
                AutoFireObj.SetActive(true);
                // The auto-fire label hides four seconds after each switch to Game.
                StartCoroutine(iHideAutoFireText());
                break;
            case GameState.GamePause:
                _retroAreaObj.SetActive(true);
                FireBtnObj.SetActive(false);
                PauseBtnObj.SetActive(false);
                AutoFireObj.SetActive(false);
                HideVideoBtn();
                break;
            case GameState.GameOver:
                if (AdManager.Instance.IsVideoAvailable())
                {
                    ShowVideoBtn();
                }
                _retroAreaObj.SetActive(true);
                if (!ShopManager.Instance.IsItemEnabled(ShopItems.TouchKill))
                {
                    FireBtnObj.SetActive(true);
                }
                PauseBtnObj.SetActive(true);
                AutoFireObj.SetActive(true);
                break;
            case GameState.MainMenu:
                HideVideoBtn();
                break;
        }
    }

    private IEnumerator iHideAutoFireText()
    {
        yield return new WaitForSeconds(4);
        AutoFireTextObj.SetActive(false);
    }

    public void OnFighterCrash()
    {
        CoreManager.Instance.SetState(GameState.GamePause);
        // The saved count is lowered only while it is positive, so the -2 default stays as stored.
        // The new value is the current LifeCount minus one.
        if (LastLifeCount > 0)
        {
            LastLifeCount = LifeCount - 1;
        }
        LastScore = Score;
        StartCoroutine(waitThenResetLevel());
    }

    private IEnumerator waitThenResetLevel()
    {
        _crashCount++;
        bool isWaited = false;
        // Ads are considered only when not recording, not ad-free and not the paid version. If no
        // ad is ready, one is requested and the plain delay applies.
        if (!RecManager.Instance.IsRecording() && !ShopManager.Instance.RemoveAds && !PortalManager.Instance.IsPaidVersion)
        {
            if (AdManager.Instance.IsFullScreenAdReady())
            {
                if (Time.time > _adShowTime)
                {
                    // On the last life the two-second wait comes before the ad. With lives left,
                    // the ad needs _crashCount to reach _adCrashCount and is shown before the
                    // wait. Either way isWaited skips the extra wait below, so every path waits
                    // about two seconds.
                    if (LifeCount <= 0)
                    {
                        yield return new WaitForSeconds(2f);
                        isWaited = true;
                        showAd();
                    } 
                    else if (_crashCount >= _adCrashCount)
                    {
                        isWaited = true;
                        showAd();
                        yield return new WaitForSeconds(2f);
                    }
                }
            } else
            {
                AdManager.Instance.RequestFullScreenAd();
            }
        }
        if (!isWaited)
        {
            yield return new WaitForSeconds(2);
        }
        if (LifeCount > 0)
        {
            // A remaining life is spent and WaitForReset restarts the level; with none left, the
            // game-over menu is filled in instead.
            LifeCount--;
            CoreManager.Instance.SetState(GameState.WaitForReset);
        }
        else
        {
            ScoreValueText.text = Score.ToString();
            if (Score > HighScore)
            {
                HighScore = Score;
            }
            HighScoreValueText.text = HighScore.ToString();
			// One ScoreCoins unit per full 1000 points, doubled with FreeCoinsX2. For example,
			// score 4500 with ScoreCoins 5 and no doubling shows 4 * 5 = 20.
			ScoreCoinsValueText.text = ((Score / 1000) * ShopManager.Instance.ScoreCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1)).ToString();
            LAManager.Instance.ReportScore(HighScore);
            GameOverMenuObj.SetActive(true);
            UI_Manager.Instance.ShowContinueMessage();
            if (RecManager.Instance.IsRecording())
            {
                RecManager.Instance.StopAndShare();
            }
        }
    }

    private void showAd()
    {
        // The next crash-gated ad needs two more crashes and at least _adDelay more seconds. A new
        // ad is requested right after display.
        _adCrashCount = _crashCount + 2;
        _adShowTime = Time.time + _adDelay;
        AdManager.Instance.DisplayFullScreenAd();
        AdManager.Instance.RequestFullScreenAd();
    }

    public void SetNextLifeScore(int value)
    {
        // Rounds up to the next multiple of 10000 strictly above value: 23500 gives 30000, and
        // 30000 gives 40000.
        _nextLifeScore = (value / 10000 + 1) * 10000;
    }

    public void SetNextCoinScore(int value)
    {
        // Same rounding by 1000: 4500 gives 5000.
        _nextCoinScore = (value / 1000 + 1) * 1000;
    }

    public int LifeCount
    {
        get { return _lifeCount; }
        set
        {
            _lifeCount = value;
            LifeCountGUI.SetValue(_lifeCount);
        }
    }

    public int Score
    {
        get { return _score; }
        set
        {
            _score = value;
            ScoreGUI.SetValue(_score);
            //check if new life
            if (_score >= _nextLifeScore)
            {
                // Only one life is granted per set, because SetNextLifeScore jumps past the new
                // score. Going from 9000 to 21000 gives one life and a next threshold of 30000.
                // Both thresholds are zero until their setters run, so any score set before then
                // crosses them.
                LifeCount++;
                LastLifeCount = LifeCount;
                SetNextLifeScore(_score);
            }
            if (_score >= _nextCoinScore)
			{
				// Likewise at most one coin award per set: ScoreCoins, doubled with FreeCoinsX2.
				ShopManager.Instance.CoinsCount += ShopManager.Instance.ScoreCoins * (ShopManager.Instance.FreeCoinsX2 ? 2 : 1);
                SetNextCoinScore(_score);
            }
        }
    }

    public int LastLifeCount
    {
        get { return PlayerPrefs.GetInt("LastLifeCount", -2); }
        set { PlayerPrefs.SetInt("LastLifeCount", value); }
    }

    public int LastScore
    {
        get { return PlayerPrefs.GetInt("LastScore", -1); }
        set { PlayerPrefs.SetInt("LastScore", value); }
    }

    public int HighScore
    {
        // An unsaved HighScore reads as -1, so any non-negative score beats it.
        get { return PlayerPrefs.GetInt("HighScore", -1); }
        set { PlayerPrefs.SetInt("HighScore", value); }
    }

    public int ControlMode
    {
        get
        {
            // The default is 3, and a stored mode at or beyond the ControlModesTrArr length also
            // falls back to 3.
            int mode = PlayerPrefs.GetInt("ControlMode", 3);
            if(mode >= ControlModesTrArr.Length){
                mode = 3;
            }
            return mode;
        }
        set
        {
            PlayerPrefs.SetInt("ControlMode", value);
        }
    }

    public int LastRatedBundleVersion
    {
        get { return PlayerPrefs.GetInt("LastRatedBundleVersion", 0); }
        set { PlayerPrefs.SetInt("LastRatedBundleVersion", value); }
    }

    public bool FixedSpeed
    {
        get { return PlayerPrefs.GetInt("FixedSpeed", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("FixedSpeed", value ? 1 : 0);
            // Besides saving, this sets the fighter's flag and toggles the in-game indicator and
            // the checkbox cross.
            MyFighter.FixedSpeed = value;
            FixedSpeedGameGUI.SetActive(value);
            FixedSpeedCross.SetActive(value);
        }
    }

    public bool FlipControls
    {
        get { return PlayerPrefs.GetInt("FlipControls", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("FlipControls", value ? 1 : 0);
            // The controls are re-laid out for the current mode, which reads the flag just saved.
            SetControlButtonsPosition(ControlMode);
            FlipControlsCross.SetActive(value);
        }
    }

    public bool AutoFireState
    {
        get { return PlayerPrefs.GetInt("AutoFireState", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("AutoFireState", value ? 1 : 0);
            AutoFireCross.SetActive(value);
            // Turning the setting off also stops auto-fire that is already running.
            if (!value && MyFighter.AutoFireBullet)
            {
                MyFighter.AutoFireBullet = false;
            }
        }
    }

    public bool RateOpend
    {
        get { return PlayerPrefs.GetInt("RateOpend", 0) == 1; }
        set { PlayerPrefs.SetInt("RateOpend", value ? 1 : 0); }
    }

    public void ShowVideoBtn()
    {
        // The guard keeps repeated calls from starting a second blink chain.
        if (!_showingVideoBtn)
        {
            _showingVideoBtn = true;
            //show tap me
            if (_videoBtnBlinkCount < 6)
            {
                VideoBtnTapMeObj.SetActive(true);
            }
            //show button
            VideoBtnObj.SetActive(true);
            _videoBtnFrameSpr.enabled = VideoBtnTextRenderer.enabled = true;
            // Starts the blink chain, passing the incremented count as the tag that videoBtnBlink
            // checks.
            WaitManager.Instance.Wait(VideoBtnBlinkDuration, videoBtnBlink, ++_videoBtnBlinkCount);
        }
    }

    public void HideVideoBtn()
    {
        if (_showingVideoBtn)
        {
            _showingVideoBtn = false;
            //hid tap me
            VideoBtnTapMeObj.SetActive(false);
            //hid button
            VideoBtnObj.SetActive(false);
        }
    }

    private void videoBtnBlink(int count)
    {
        // A callback acts only if it is the latest one scheduled and the button is still active,
        // so hiding or reshowing ends the older chain.
        if (count == _videoBtnBlinkCount && VideoBtnObj.activeSelf)
        {
            // The off phase lasts one VideoBtnBlinkDuration and the on phase twice that. The
            // tap-me hint returns only while the count is under 6.
            if (_videoBtnFrameSpr.enabled)
            {
                VideoBtnTapMeObj.SetActive(false);
                _videoBtnFrameSpr.enabled = VideoBtnTextRenderer.enabled = false;
                WaitManager.Instance.Wait(VideoBtnBlinkDuration, videoBtnBlink, ++_videoBtnBlinkCount);
            }
            else
            {
                if (_videoBtnBlinkCount < 6)
                {
                    VideoBtnTapMeObj.SetActive(true);
                }
                _videoBtnFrameSpr.enabled = VideoBtnTextRenderer.enabled = true;
                WaitManager.Instance.Wait(2 * VideoBtnBlinkDuration, videoBtnBlink, ++_videoBtnBlinkCount);
            }
        }
    }

    public void SetFighterVisual(int animIndex, Color color)
    {
        Instance.MyFighter.AnimationIndex = animIndex;
        Instance.MyFighter.MyBullet.MySpriteRenderer.color = color;
        Instance.ScoreGUI.SetColor(color);
        Instance.LifeCountGUI.SetColor(color);
    }

    #region Control Buttons Positions

    public void SetControlButtonsPosition(int mode)
    {
        // mode indexes ControlModesTrArr directly. The selection marker moves to that entry but
        // keeps its own z.
        Vector3 selectedPos = ControlModesTrArr[mode].position;
        selectedPos.z = ControlSelectedTr.position.z;
        ControlSelectedTr.position = selectedPos;
        // Every mode starts with all fighter control flags off and all widgets at _outPos; each
        // case then enables only what it uses.
        Instance.MyFighter.IsHorizontalAccEnabled = Instance.MyFighter.IsHorizontalAnalogControl = Instance.MyFighter.IsRetroConrol = Instance.MyFighter.IsVerticalAccEnabled = false;
        LeftRightControlTr.localPosition = DpadControlTr.localPosition = RetroControlBackTr.localPosition = RetroControlPointTr.localPosition = RetroAreaTr.localPosition = _outPos;
        switch (mode)
        {
            case 0:     // Accelerometer-Right or Left
                // Unflipped, fire is on the right and the control at -_pos0 on the left; flipped,
                // the two swap sides.
                _fireBtnTr.localPosition = FlipControls ? _posLeftSide : _posRightSide;
                LeftRightControlTr.localPosition = FlipControls ? _pos0 : -_pos0;
                Instance.MyFighter.IsVerticalAccEnabled = true;
                // Modes that force FixedSpeed off also hide its checkbox.
                FixedSpeed = false;
                FixedSpeedCheckBox.SetActive(false);
                FlipControlsCheckBox.SetActive(true);
                break;
            case 1:     // D-PAD or D-PAD_FIXED
                _fireBtnTr.localPosition = FlipControls ? _posLeftSide : _posRightSide;
                DpadControlTr.localPosition = FlipControls ? _pos1 : -_pos1;
                FixedSpeedCheckBox.SetActive(true);
                FlipControlsCheckBox.SetActive(true);
                break;
            case 2:     // Retro
                // The back scale follows the fighter's clamp value; a clamp of 32 gives 10 in x
                // and y.
                RetroControlBackTr.localScale = new Vector3(MyFighter.RetroControlClampValue / 3.2f, MyFighter.RetroControlClampValue / 3.2f, 1);
                _fireBtnTr.localPosition = FlipControls ? _posLeftSide : _posRightSide;
                RetroAreaTr.localPosition = FlipControls ? _posRightSide : _posLeftSide;
                Instance.MyFighter.IsRetroConrol = true;
                FixedSpeed = false;
                FixedSpeedCheckBox.SetActive(false);
                FlipControlsCheckBox.SetActive(true);
                break;
            case 3:     // Tilt-Right or Tilt-Left
                _fireBtnTr.localPosition = _posCenter;
                Instance.MyFighter.IsHorizontalAccEnabled = Instance.MyFighter.IsVerticalAccEnabled = true;
                FixedSpeed = false;
                FixedSpeedCheckBox.SetActive(false);
				FlipControlsCheckBox.SetActive(false);
                break;
            // Mode 4 places no movement widget and leaves all fighter control flags off.
            case 4:     // D-PAD_FIXED_NOFLIP
                _fireBtnTr.localPosition = _posCenter;
                FixedSpeedCheckBox.SetActive(true);
				FlipControlsCheckBox.SetActive(false);
                break;
            case 5:     // Analog
                // Analog mode squashes the back vertically; a clamp of 32 gives 10 by 1.6.
                RetroControlBackTr.localScale = new Vector3(MyFighter.RetroControlClampValue / 3.2f, 
                                                            MyFighter.RetroControlClampValue / 20, 
                                                            1);
                _fireBtnTr.localPosition = FlipControls ? _posLeftSide : _posRightSide;
                RetroAreaTr.localPosition = FlipControls ? _posRightSide : _posLeftSide;
                Instance.MyFighter.IsVerticalAccEnabled = true;
                Instance.MyFighter.IsHorizontalAnalogControl = true;
                FixedSpeed = false;
                FixedSpeedCheckBox.SetActive(false);
                FlipControlsCheckBox.SetActive(true);
                break;
        }
    }
    #endregion
}
