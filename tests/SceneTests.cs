/*
 * Plays the game from a launch through scripted player steps and checks the scene, the shop, saved
 * preferences and the lines the services print. Values put in PlayerPrefs before Host.Launch set
 * the starting conditions, and a second Launch within a fact checks what outlives a restart.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The jobs a player runs from the start, through the host's scene and commands.</summary>
public class SceneTests : GameTest
{
    [Fact]
    public void LaunchShowsTheMainMenuAndAsksForAnAd()
    {
        // A first launch with nothing saved opens the main menu in the GameOver state, with
        // Continue hidden and English shown; the ad and sign-in checks come only after 0.6 s.
        Host.Launch();
        Assert.Equal(GameState.GameOver, State);
        Assert.True(Scene.MainMenuObj.activeSelf);
        Assert.False(Scene.ContinueBtnObj.activeSelf);
        Assert.True(Scene.EnglishObjArr[0].activeSelf);
        Assert.False(Scene.PersianObjArr[0].activeSelf);
        Host.Wait(0.6f);
        Assert.True(AdManager.Instance.IsFullScreenAdReady());
        Assert.Contains("[services] signed in", Output);
    }

    [Fact]
    public void LaunchOnBazaarShowsPersianAndNoAdOnceAdsAreRemoved()
    {
        // That portal switches the text to Persian, and RemoveAds saved as 1 leaves no full-screen
        // ad ready even after the same wait.
        PortalManager.MyPortal = PortalNames.Bazaar;
        PlayerPrefs.SetInt("RemoveAds", 1);
        Host.Launch();
        Host.Wait(0.6f);
        Assert.False(Scene.EnglishObjArr[0].activeSelf);
        Assert.True(Scene.PersianObjArr[0].activeSelf);
        Assert.False(AdManager.Instance.IsFullScreenAdReady());
    }

    [Fact]
    public void NewGameGoesThroughSettingsToTheFirstMap()
    {
        Host.Launch();
        // A new game passes through settings showing Continue but not Back, then waits in
        // WaitForReset on map 1 with 3 lives and score 0.
        Do("tap 1");
        Assert.True(Scene.SettingsMenuObj.activeSelf);
        Assert.True(Scene.SettingsContinueBtnObj.activeSelf);
        Assert.False(Scene.SettingsBackBtnObj.activeSelf);
        Do("tap 10 0");
        Assert.Equal(GameState.WaitForReset, State);
        Assert.Equal(3, Scene.LifeCount);
        Assert.Equal(0, Scene.Score);
        Assert.Equal("MAP 1", Scene.MapNumberText.text);
        Assert.True(Scene.FireBtnObj.activeSelf);
        // The o && test skips destroyed objects, which convert to false, so only the two live
        // bridges count.
        Assert.Equal(2, SceneBuilder.MapObjects.Count(o => o && o is Bridge));
    }

    [Fact]
    public void StartWith4GivesFourLives()
    {
        // Owning StartWith4 raises the starting lives from 3 to 4.
        Own(ShopItems.StartWith4);
        NewGame();
        Assert.Equal(4, Scene.LifeCount);
    }

    [Fact]
    public void ContinueRestoresTheSavedRunAfterARelaunch()
    {
        Fly();
        // Holding Left runs the jet into a wall, which Fighter treats as a crash without NoGround,
        // so 2 of the 3 lives remain, with 30 points scored.
        Do("hold Fire", "wait 3", "release Fire", "hold Left", "wait 3", "release Left");
        Assert.Equal(30, Scene.Score);
        Assert.Equal(2, Scene.LifeCount);

        Host.Launch();
        Assert.True(Scene.ContinueBtnObj.activeSelf);
        Do("tap 2");
        Assert.True(Scene.SettingsContinueBtnObj.activeSelf);
        Do("tap 10 0");
        Assert.Equal(GameState.WaitForReset, State);
        Assert.Equal(2, Scene.LifeCount);
        Assert.Equal(30, Scene.Score);
        Assert.Equal(1, MapManager.Instance.CurrentMapId);
    }

    [Fact]
    public void ControlModesAndSwitchesAreSavedAndRestored()
    {
        Host.Launch();
        Do("tap 7");
        Assert.True(Scene.SettingsBackBtnObj.activeSelf);
        // The default control mode uses both tilt axes and hides the fixed-speed box.
        Assert.True(MyFighter.IsHorizontalAccEnabled && MyFighter.IsVerticalAccEnabled);
        Assert.False(Scene.FixedSpeedCheckBox.activeSelf);
        Do("tap 8 1", "tap 9 0", "tap 9 1");
        Assert.False(MyFighter.IsHorizontalAccEnabled || MyFighter.IsVerticalAccEnabled);
        // FixedSpeed makes Fighter zero the throttle, so the jet keeps to Speed.
        Assert.True(MyFighter.FixedSpeed);
        Assert.True(Scene.FlipControlsCross.activeSelf);
        Assert.Equal(Scene.ControlModesTrArr[1].position.x, Scene.ControlSelectedTr.position.x);
        Do("tap 8 2");
        // Retro control clears FixedSpeed, which would otherwise zero the stick's vertical
        // throttle in Fighter.Update.
        Assert.True(MyFighter.IsRetroConrol);
        Assert.False(MyFighter.FixedSpeed);
        Do("tap 10 1");
        Assert.True(Scene.MainMenuObj.activeSelf);

        // The relaunch reads back mode 2, retro control and the flip.
        Host.Launch();
        Assert.Equal(2, Scene.ControlMode);
        Assert.True(MyFighter.IsRetroConrol);
        Assert.True(Scene.FlipControls);
    }

    [Fact]
    public void PauseFreezesEnemiesAndContinueResumes()
    {
        Fly();
        Do("wait 2.5");
        ShipHeli ship = Find<ShipHeli>("Ship");
        Assert.True(ship.enabled);
        Do("tap 11");
        Assert.Equal(GameState.Pause, State);
        Assert.True(Scene.MainMenuObj.activeSelf && Scene.ContinueBtnObj.activeSelf);
        Assert.False(ship.enabled);
        // Fighter.Update returns outside Game, so during the pause the camera it carries stays at
        // exactly the same y through the 1 s wait.
        float y = SceneBuilder.GameCamera.transform.position.y;
        Do("wait 1");
        Assert.Equal(y, SceneBuilder.GameCamera.transform.position.y);
        Do("tap 2");
        Assert.Equal(GameState.Game, State);
        Assert.True(ship.enabled);
        Assert.False(Scene.MainMenuObj.activeSelf);
    }

    [Fact]
    public void EscapeAndLeavingTheAppPause()
    {
        Fly();
        // Escape pauses a flight; losing focus after resuming pauses again, and the focus label
        // counts that one loss.
        Do("escape");
        Assert.Equal(GameState.Pause, State);
        Do("tap 2", "focus off");
        Assert.Equal(GameState.Pause, State);
        Assert.Equal("focus false : 1", Scene.Focus_False.text);
    }

    [Fact]
    public void QuitAsksAndYesQuits()
    {
        Host.Launch();
        // Escape from the menu asks before quitting, and only YES sets Engine.HasQuit.
        Do("escape");
        Assert.Contains("[alert] Quit Game: Are you sure? [NO] [YES]", Output);
        Do("answer NO");
        Assert.False(Engine.HasQuit);
        Do("tap 5 1", "answer YES");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void ShopBuysWithCoinsTogglesItemsAndGoesBack()
    {
        // 350 coins buy the item priced 300, leaving 350 − 300 = 50, and it is switched on at
        // once; the next item then fails and the count stays at 50.
        PlayerPrefs.SetInt("CoinsCount", 350);
        Host.Launch();
        Do("tap 4", "tap 29 0");
        Assert.True(ShopManager.Instance.ItemInfoWindow.activeSelf);
        Assert.Equal("300", ShopManager.Instance.ItemPrice.text);
        Do("tap 34");
        Assert.Equal(50, ShopManager.Instance.CoinsCount);
        Assert.True(ShopManager.Instance.IsItemEnabled(ShopItems.NoGround));
        Assert.True(Scene.ShopMenuObj.activeSelf);

        Do("tap 29 1", "tap 34");
        Assert.Contains("[alert] Not enough coins", Output);
        Assert.Equal(50, ShopManager.Instance.CoinsCount);
        // An owned item costs nothing more: only its state changes between Purchased_Disabled and
        // Purchased_Enabled.
        Do("tap 35", "tap 29 0");
        Assert.Equal(ShopItemStates.Purchased_Disabled, ShopManager.Instance.GetItemState(ShopItems.NoGround));
        Do("tap 30 0", "tap 30 0");
        Assert.Equal(ShopItemStates.Purchased_Enabled, ShopManager.Instance.GetItemState(ShopItems.NoGround));

        // Back returns to the screen the shop was opened from, the main menu the first time and
        // settings the second.
        Do("tap 26");
        Assert.True(Scene.MainMenuObj.activeSelf);
        Do("tap 7", "tap 21", "tap 26");
        Assert.True(Scene.SettingsMenuObj.activeSelf);
    }

    [Fact]
    public void OneFlagAtATimeSetsTheBulletColourAndSkin()
    {
        PlayerPrefs.SetInt("CoinsCount", 100);
        Host.Launch();
        // YellowFlag is owned and on from the start, with the jet on frame 3; buying another flag
        // switches it off, moves the jet to frame 0 and gives the bullet and the score display's
        // first child the same green.
        Assert.Equal(ShopItemStates.Purchased_Enabled, ShopManager.Instance.GetItemState(ShopItems.YellowFlag));
        Assert.Equal(3, MyFighter.AnimationIndex);
        Do("tap 4", "tap 29 4", "tap 34");
        Assert.Equal(ShopItemStates.Purchased_Disabled, ShopManager.Instance.GetItemState(ShopItems.YellowFlag));
        Assert.Equal(0, MyFighter.AnimationIndex);
        Assert.Equal(new Color(0, 0.6f, 0.2f), MyFighter.MyBullet.MySpriteRenderer.color);
        Assert.Equal(new Color(0, 0.6f, 0.2f), Scene.ScoreGUI.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void PurchasesReachTheStoreWhichAnswersUnpaid()
    {
        Host.Launch();
        Do("tap 4", "tap 27 0");
        // The store answers the purchase as cancelled, so nothing is granted: coins stay at 0 and
        // ads stay on.
        Assert.Contains("[store] purchase of bz_coin1 not paid: cancelled", Output);
        Assert.Equal(0, ShopManager.Instance.CoinsCount);
        Assert.False(ShopManager.Instance.RemoveAds);
    }

    [Fact]
    public void PurchaseEventsGrantTheItemAndRemoveAds()
    {
        Host.Launch();
        // Purchase events can be raised directly: coin1 gives 3000 coins and removes ads, and
        // coinx2 doubles free coins and hides its button.
        StoreEvents.OnMarketPurchase(null, "token", "coin1");
        Assert.Equal(3000, ShopManager.Instance.CoinsCount);
        Assert.True(ShopManager.Instance.RemoveAds);
        StoreEvents.OnMarketPurchase(null, "token", "coinx2");
        Assert.True(ShopManager.Instance.FreeCoinsX2);
        Assert.False(ShopManager.Instance.FreeCoinsX2BtnObj.activeSelf);

        // Bought within a restore, unlockall grants UnlockAll, leaving TouchKill owned but
        // switched off.
        StoreEvents.OnRestoreTransactionsStarted();
        StoreEvents.OnMarketPurchase(null, "token", "unlockall");
        StoreEvents.OnRestoreTransactionsFinished(true);
        Assert.True(ShopManager.Instance.UnlockAll);
        Assert.Equal(ShopItemStates.Purchased_Disabled, ShopManager.Instance.GetItemState(ShopItems.TouchKill));
    }

    [Fact]
    public void RatingPaysOncePerVersionAtTheNextLaunch()
    {
        Host.Launch();
        // Opening the link pays nothing at once; the next launch adds 50 coins and hides the rate
        // button, and a later launch in the same version adds nothing.
        Do("tap 4", "tap 28 0");
        Assert.Contains("[url] market://details?id=com.Company.PersianProductName", Output);
        Host.Launch();
        Assert.Equal(50, ShopManager.Instance.CoinsCount);
        Assert.False(ShopManager.Instance.RateBtnObj.activeSelf);
        Do("tap 3");
        Host.Launch();
        Assert.Equal(50, ShopManager.Instance.CoinsCount);
    }

    [Fact]
    public void VideoAdsGiveALifeOrCoins()
    {
        Fly();
        Assert.True(Scene.VideoBtnObj.activeSelf);
        Do("tap 24");
        Assert.Contains("[alert] Watch a Video: What would you like to get by watching a video? [50 FREE COINS] [1 EXTRA JET]", Output);
        // The extra jet lifts lives from 3 to 4, with LastLifeCount following; the coins choice
        // then gives 50 and hands input back, and a further shop reward makes 100.
        Do("answer 1 EXTRA JET", "wait 0.7");
        Assert.Equal(4, Scene.LifeCount);
        Assert.Equal(4, Scene.LastLifeCount);
        Do("tap 2", "tap 24", "answer 50 FREE COINS", "wait 0.7");
        Assert.Equal(50, ShopManager.Instance.CoinsCount);
        Assert.True(InputManager.Instance.EnableInput);
        Do("tap 4", "tap 28 1");
        Assert.Equal(100, ShopManager.Instance.CoinsCount);
    }

    [Fact]
    public void VideoAdContinuesTheRunAtGameOver()
    {
        Fly();
        // With no lives left, the wall crash ends the run and offers a video; YES returns to
        // WaitForReset with the game-over menu hidden.
        Scene.LifeCount = 0;
        Do("hold Left", "wait 3", "release Left");
        Assert.True(Scene.GameOverMenuObj.activeSelf);
        Assert.Contains("[alert] Continue: Watch a video to continue the game? [NO] [YES]", Output);
        Do("answer YES", "wait 0.7");
        Assert.False(Scene.GameOverMenuObj.activeSelf);
        Assert.Equal(GameState.WaitForReset, State);
    }

    [Fact]
    public void FullScreenAdShowsOnTheThirdCrashAfterAMinute()
    {
        Host.Launch();
        // With Left and Fire held a minute into the session, the jet keeps crashing; by 5 s no
        // full-screen ad has shown, and by 8 s the third crash has brought one.
        Do("wait 61", "tap 1", "tap 10 0", "hold Left", "hold Fire", "wait 5");
        Assert.DoesNotContain("full-screen ad shown", Output);
        Do("wait 3");
        Assert.Contains("[ad] AdMob full-screen ad shown", Output);
        Assert.True(AdManager.Instance.IsFullScreenAdReady() || Output.Contains("Chartboost"));
    }

    [Fact]
    public void NoFullScreenAdOnceAdsAreRemoved()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        Host.Launch();
        Do("wait 61", "tap 1", "tap 10 0", "hold Left", "hold Fire", "wait 8");
        Assert.DoesNotContain("full-screen ad shown", Output);
    }

    [Fact]
    public void LeaderboardShowsTheReportedHighScore()
    {
        Fly();
        // With no lives left, the crash at 30 points ends the run; 30 becomes the high score,
        // fills its text, and is reported and listed.
        Scene.LifeCount = 0;
        Do("hold Fire", "wait 3", "release Fire", "hold Left", "wait 3", "release Left", "tap 22", "tap 5 0");
        Assert.Equal(30, Scene.HighScore);
        Assert.Equal("30", Scene.HighScoreValueText.text);
        Assert.Contains("[services] score 30 reported to YOUR_LEADERBOARD_ID", Output);
        Assert.Contains("[services] leaderboard YOUR_LEADERBOARD_ID: 30", Output);
    }

    [Fact]
    public void RecordingStartsStopsAndSharesAndStopsOnPause()
    {
        Fly();
        Assert.True(RecManager.Instance.RecBtnObj.activeSelf);
        // The record button toggles recording, and stopping offers sharing; pausing also ends a
        // recording in progress.
        Do("tap 37");
        Assert.True(RecManager.Instance.IsRecording());
        Assert.True(RecManager.Instance.RecTextObj.activeSelf);
        Do("tap 37");
        Assert.False(RecManager.Instance.IsRecording());
        Assert.Contains("[rec] sharing window shown", Output);
        Do("tap 37", "tap 11");
        Assert.False(RecManager.Instance.IsRecording());
        Do("tap 6");
        Assert.Contains("[rec] Everyplay shown", Output);
    }

    [Fact]
    public void VideoButtonBlinksAndStopsSayingTapMe()
    {
        Fly();
        SpriteRenderer frame = Scene.VideoBtnObj.GetComponent<SpriteRenderer>();
        Assert.True(frame.enabled && Scene.VideoBtnTapMeObj.activeSelf);
        // Times add up: the button frame and Tap Me are off at 1.1 s, back on at 3.1 s, and Tap Me
        // is gone by 9.1 s.
        Do("wait 1.1");
        Assert.False(frame.enabled || Scene.VideoBtnTapMeObj.activeSelf);
        Do("wait 2");
        Assert.True(frame.enabled && Scene.VideoBtnTapMeObj.activeSelf);
        Do("wait 6");
        Assert.False(Scene.VideoBtnTapMeObj.activeSelf);
    }

    [Fact]
    public void TouchKillTapDestroysWithScoreAndStartsPlay()
    {
        Own(ShopItems.TouchKill);
        NewGame();
        // With TouchKill the fire button is hidden; tapping the fuel object starts play, removes
        // it and adds 80 points.
        Assert.False(Scene.FireBtnObj.activeSelf);
        Fuel fuel = Find<Fuel>("Fuel");
        Do("tapobj Fuel");
        Assert.Equal(GameState.Game, State);
        Assert.False(fuel.gameObject.activeSelf);
        Assert.Equal(80, Scene.Score);
    }

    [Fact]
    public void HeldDpadButtonSteersUntilReleasedOrLeft()
    {
        Host.Launch();
        // After the setup steps, a press on the pad sets Left, which holds over 0.2 s of frames
        // until the finger lifts.
        Do("tap 7", "tap 8 1", "tap 10 1", "tap 1", "tap 10 0", "press 31 2");
        Assert.True(MyFighter.Left);
        Do("wait 0.2");
        Assert.True(MyFighter.Left);
        Do("lift");
        Assert.False(MyFighter.Left);

        // The finger slides off the button: the events stop and UI_BaseClass cancels the press.
        Do("press 31 2", "drag 0 300");
        Assert.False(MyFighter.Left);

        // The pad is hidden while pressed and shown again: a later slide-off still cancels.
        Do("lift", "press 31 2");
        Scene.DpadControlTr.gameObject.SetActive(false);
        Do("lift");
        Scene.DpadControlTr.gameObject.SetActive(true);
        Do("press 31 2", "drag 0 300");
        Assert.False(MyFighter.Left);
    }
}
