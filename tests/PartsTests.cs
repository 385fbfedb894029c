/*
 * Checks store, ad, digit display, achievement, logging, portal-link and game-state behaviour one
 * component at a time. Each component is built with Make, optionally configured by a lambda, and
 * is judged through assertions, the Output text log and PlayerPrefs. The portal lives in the
 * static PortalManager.MyPortal, so each test sets it before the calls that depend on it.
 * Host.Wait advances time for delayed work such as ad caching, and Engine.Reset comes between two
 * builds in the same test.
 */
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The parts that work without the game scene, through the project's own classes.</summary>
public class PartsTests : GameTest
{
    [Fact]
    public void BazaarCatalogTakesProductsWithBazaarIdsByKind()
    {
        Make<PortalManager>();
        // The four products cover each case: a consumable with a Bazaar id, a consumable with an
        // empty one, a non-consumable with an id, and one with neither.
        Make<StoreManager>(s => s.ProductsArr = new[]
        {
            new ProductData { ItemId = "coin1", BazaarId = "bz_coin1", IsConsumable = true },
            new ProductData { ItemId = "appleonly", BazaarId = "", IsConsumable = true },
            new ProductData { ItemId = "unlockall", BazaarId = "bz_unlockall" },
            new ProductData { ItemId = "appleonly2" }
        });
        BazaarAssets assets = new BazaarAssets();

        // Only coin1 is taken. The empty BazaarId of appleonly and the unset one of appleonly2
        // both keep those products out, and consumables become currency packs.
        Assert.Equal(new[] { "bz_coin1" }, assets.GetCurrencyPacks().Select(p => p.ItemId));
        NonConsumableItem[] items = assets.GetNonConsumableItems();
        Assert.Equal(new[] { "bz_unlockall" }, items.Select(p => p.ItemId));
        // The non-consumable is sold through the market and is flagged non-consumable there as
        // well.
        Assert.Equal(MarketItem.Consumable.NONCONSUMABLE, ((PurchaseWithMarket)items[0].PurchaseType).MarketItem.consumable);
        Assert.Equal(100, assets.GetVersion());
    }

    /// <summary>
    /// Builds an AdManager with one network list per portal and ad slot, so the portal set
    /// beforehand decides which network components it gets.
    /// </summary>
    private static AdManager Ads()
    {
        Make<PortalManager>();
        return Make<AdManager>(a =>
        {
            a.AppleBannerAdTypesArr = new[] { AdTypes.iAd };
            a.AppleFullScreenAdTypesArr = new[] { AdTypes.iAd };
            a.AppleVideoAdTypesArr = new[] { AdTypes.Adcolony };
            a.PlayBazaarBannerAdTypesArr = new[] { AdTypes.Admob };
            // With two full-screen networks, the priority test has two ads to show in turn.
            a.PlayBazaarFullScreenAdTypesArr = new[] { AdTypes.Admob, AdTypes.Chartboost };
            a.PlayBazaarVideoAdTypesArr = new[] { AdTypes.Adcolony };
            a.PlayBazaarAdcolonyZoneId = "zone";
            a.AndroidAdmobBannerId = "android-banner";
        });
    }

    [Fact]
    public void AdManagerPicksTheNetworksOfThePortal()
    {
        PortalManager.MyPortal = PortalNames.Apple;
        AdManager apple = Ads();
        // Under Apple only the iAd banner exists, and the PlayBazaar networks are absent.
        Assert.NotNull(apple.GetComponent<AdManager.iAdBanner>());
        Assert.Null(apple.GetComponent<AdManager.AdmobBanner>());
        Assert.Null(apple.GetComponent<AdManager.ChartboostFullScreen>());

        Engine.Reset();
        PortalManager.MyPortal = PortalNames.PlayBazaar;
        AdManager playBazaar = Ads();
        Assert.NotNull(playBazaar.GetComponent<AdManager.AdmobFullScreen>());
        Assert.NotNull(playBazaar.GetComponent<AdManager.ChartboostFullScreen>());
        playBazaar.CreateBanner();
        playBazaar.DestroyBanner();
        // The banner message carries the AndroidAdmobBannerId set in Ads and a BottomCenter
        // position.
        Assert.Contains("[ad] AdMob banner android-banner at BottomCenter", Output);
        Assert.Contains("AdMob banner removed", Output);
    }

    [Fact]
    public void FullScreenAdsAreShownInPriorityOrderOnceEach()
    {
        AdManager ads = Ads();
        Assert.False(ads.IsFullScreenAdReady());
        ads.RequestFullScreenAd();
        // Chartboost caches at once, AdMob asks after half a second.
        ads.DisplayFullScreenAd();
        Assert.Contains("Chartboost full-screen ad shown", Output);
        // Once Chartboost's ad has been shown it is no longer ready, and AdMob's ad is still
        // waiting out its half-second delay.
        Assert.False(ads.IsFullScreenAdReady());
        // 0.6 s is past AdMob's half-second request delay, so its ad becomes ready.
        Host.Wait(0.6f);
        Assert.True(ads.IsFullScreenAdReady());
        ads.DisplayFullScreenAd();
        Assert.Contains("AdMob full-screen ad shown", Output);
        // Each network has now shown one ad, and nothing is ready.
        Assert.False(ads.IsFullScreenAdReady());
    }

    [Fact]
    public void VideoAvailabilityIsAnnouncedOncePerChange()
    {
        List<bool> changes = new List<bool>();
        int finished = 0;
        // The events are static and are subscribed before the build, so any announcement made
        // while building is recorded too.
        AdManager.OnVideoAdAvailabilityChangeEvent += changes.Add;
        AdManager.OnVideoAdFinishedEvent += () => finished++;
        AdManager ads = Ads();
        Assert.False(ads.IsVideoAvailable());
        Host.Wait(0.1f);
        ads.CheckAllVideoAdAvailability();

        // Availability was false at build and was probed again after 0.1 s, yet the list holds a
        // single true; probing without a change adds nothing.
        Assert.Equal(new[] { true }, changes);
        ads.DisplayVideoAd();
        // Showing the video raises the finished event exactly once.
        Assert.Equal(1, finished);
    }

    [Fact]
    public void NumberGuiShowsTheDigitsAndHidesLeftovers()
    {
        // The inactive parent keeps the digit template itself inactive while NumberGUI uses it.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject digit = new GameObject("Digit");
        digit.transform.parent = prefabs.transform;
        digit.AddComponent<SpriteRenderer>();
        Animation2D anim = digit.AddComponent<Animation2D>();
        // With ten frames, the frame index matches the digit shown, 0 to 9.
        anim.AnimationsArr = new[] { new SpriteAnimation { FramesArr = new Sprite[10] } };
        NumberGUI number = Make<NumberGUI>(n => { n.NumberOfDigits = 3; n.DigitPrefab = anim; });
        Animation2D[] digits = Enumerable.Range(0, 3).Select(i => number.transform.GetChild(i).GetComponent<Animation2D>()).ToArray();

        number.SetValue(120);
        // Digits run from least significant first, so 120 gives frames 0, 2, 1.
        Assert.Equal(new[] { 0, 2, 1 }, digits.Select(d => d.CurrentFrameIndex));
        Assert.All(digits, d => Assert.True(d.Visibility));
        number.SetValue(7);
        Assert.Equal(7, digits[0].CurrentFrameIndex);
        // 7 needs one digit, so the two upper ones are hidden instead of showing leading zeros.
        Assert.Equal(new[] { true, false, false }, digits.Select(d => d.Visibility));
        number.SetValue(0);
        // Zero still shows one digit, not none.
        Assert.Equal(new[] { true, false, false }, digits.Select(d => d.Visibility));
        Assert.Equal(0, digits[0].CurrentFrameIndex);
    }

    [Fact]
    public void AchievementProgressIsCappedAndFrozenAt100()
    {
        LAManager la = Make<LAManager>();
        la.ReportAchievementProgress(AchievementsList.riverraid_testach, 60);
        // The stored value sits under the achievement's name followed by "AchValue".
        Assert.Equal(60f, PlayerPrefs.GetFloat("riverraid_testachAchValue", 0));
        la.ReportAchievementProgress(AchievementsList.riverraid_testach, 60);
        // Reports add up: 60 plus 60 is 120, which is capped at 100.
        Assert.Equal(100f, PlayerPrefs.GetFloat("riverraid_testachAchValue", 0));
        la.ReportAchievementProgress(AchievementsList.riverraid_testach, 10, true);
        // At 100 the value stays put, even for a report that passes the extra true argument.
        Assert.Equal(100f, PlayerPrefs.GetFloat("riverraid_testachAchValue", 0));
    }

    [Fact]
    public void LoggerPutsMessagesOnScreenAndInTheConsole()
    {
        Logger logger = Make<Logger>();
        Logger.Log("first");
        Logger.LogError("second");
        // Each message is appended to the text of the logger's first child with a leading newline.
        Assert.Equal("\nfirst\nsecond", logger.transform.GetChild(0).GetComponent<GUIText>().text);
        Assert.Contains("[log] first", Output);
        Assert.Contains("[error] second", Output);
    }

    [Theory]
    [InlineData(PortalNames.Apple, "itms-apps://itunes.com/apps/name", null)]
    [InlineData(PortalNames.Play, "market://search?q=pub:\"name\"", "market://details?id=com.Company.EnglishProductName")]
    [InlineData(PortalNames.Bazaar, "bazaar://collection?slug=by_author&aid=id", "http://cafebazaar.ir/app/com.Company.PersianProductName")]
    [InlineData(PortalNames.PlayBazaar, "market://search?q=pub:\"name\"", "market://details?id=com.Company.PersianProductName")]
    public void PortalLinksOpenThePortalsPages(PortalNames portal, string moreGames, string rate)
    {
        PortalManager.MyPortal = portal;
        PortalManager pm = Make<PortalManager>(p => p.FacebookPage = "https://facebook.example/page");
        pm.OpenMoreGames();
        pm.OpenRatePage();
        pm.OpenFacebookPage();
        // Output holds one "[url]" line per page opened. Apple has no rate line, so its rate entry
        // is null.
        string expected = "[url] " + moreGames + "\n" + (rate == null ? "" : "[url] " + rate + "\n") + "[url] https://facebook.example/page\n";
        // Carriage returns are stripped so the comparison holds for either line ending.
        Assert.Equal(expected, Output.Replace("\r", ""));
    }

    [Fact]
    public void ReleaseCheckAndIosIdFollowTheVersion()
    {
        PortalManager pm = Make<PortalManager>(p => p.IsBazaarReleasedVersion = false);
        // The unreleased Bazaar flag matters only on Bazaar: the starting portal and Apple both
        // report released.
        Assert.True(pm.IsGameReleased());
        PortalManager.MyPortal = PortalNames.Bazaar;
        Assert.False(pm.IsGameReleased());
        PortalManager.MyPortal = PortalNames.Apple;
        Assert.True(pm.IsGameReleased());
        Assert.Equal("iOS id", pm.GetIOSId());
        pm.IsPaidVersion = true;
        // IsPaidVersion switches which iOS id is returned.
        Assert.Equal("iOS paid id", pm.GetIOSId());
    }

    [Fact]
    public void StartGoesOnAtOnceToWaitForReset()
    {
        CoreManager core = Make<CoreManager>();
        List<GameState> seen = new List<GameState>();
        core.OnGameStateEvent += seen.Add;
        // A new CoreManager starts in GameOver.
        Assert.Equal(GameState.GameOver, core.CurrentState);
        core.SetState(GameState.Start);
        // Setting Start raises Start and then WaitForReset at once, in that order.
        Assert.Equal(new[] { GameState.Start, GameState.WaitForReset }, seen);
        Assert.Equal(GameState.WaitForReset, core.CurrentState);
    }

    [Fact]
    public void PauseFreezesAHitObjectAndResumeRestoresIt()
    {
        CoreManager core = Make<CoreManager>();
        Make<InputManager>();
        Road inView = Make<Road>();
        Road outOfView = Make<Road>();
        // One frame runs before inView alone is enabled, so outOfView stays disabled throughout.
        Engine.Frame();
        inView.enabled = true;

        core.SetState(GameState.Pause);
        Assert.False(inView.enabled);
        core.SetState(GameState.Game);
        Assert.True(inView.enabled);
        // Resuming restores only what the pause disabled; outOfView was never enabled.
        Assert.False(outOfView.enabled);

        // A reset in between leaves the object to reset itself.
        core.SetState(GameState.GamePause);
        core.SetState(GameState.WaitForReset);
        core.SetState(GameState.Game);
        // Passing through WaitForReset between GamePause and Game means the resume does not
        // re-enable inView.
        Assert.False(inView.enabled);
    }
}
