/*
 * Builds the whole game scene in code, under a root named GameScene that stays inactive until the
 * end, so every component gets its fields and references before it is switched on. Build also
 * registers map1 to map3 with the Engine as loaders that call BuildMap, and it fills the static
 * lists Buttons, MapObjects and Texts, which Host searches and prints. Small helpers create the
 * objects: Obj sets parent, local position and layer, Sprite adds a blank renderer, Btn adds a
 * collider and a UI_Button with its two ids, and Text adds a TextMesh on the UI layer. The UI lies
 * far below the game world under its own camera, and each camera's culling mask excludes the
 * other's layer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game scene from the real components, as the scene file would hold it: objects,
/// tags, layers, colliders and inspector values, with blank placeholder art. The UI sits far below
/// the river and has its own camera; the map scenes map1..mapN are registered for MapManager.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Every button and text goes on this layer; both camera culling masks are built from it.
    /// </summary>
    public const int UILayer = 5;
    /// <summary>
    /// Map hit objects go on this layer. GameScene.HitObjectLayer is set to its mask, 1 &lt;&lt; 8
    /// = 256, which Bullet tests before handling a trigger.
    /// </summary>
    public const int HitObjectLayer = 8;
    /// <summary>
    /// Sets both how many mapN loaders are registered and MapManager.MaxNumberOfMaps.
    /// </summary>
    public const int NumberOfMaps = 3;
    /// <summary>
    /// Height of each map: the banks are centred at half of it and have colliders of its full
    /// height.
    /// </summary>
    public const float MapLength = 3283.2f;

    /// <summary>
    /// Filled in creation order by Btn, Map and Text, and searched in that order by Host, so the
    /// first match wins.
    /// </summary>
    public static readonly List<UI_Button> Buttons = new List<UI_Button>();
    /// <summary>
    /// Build clears this list, but each BuildMap call appends to it, so entries from earlier loaded
    /// maps stay in it until the next Build.
    /// </summary>
    public static readonly List<HitObject> MapObjects = new List<HitObject>();
    public static readonly List<TextMesh> Texts = new List<TextMesh>();
    public static Camera GameCamera, UICamera;
    public static GameObject MainMenu, SettingsMenu, ShopMenu, ItemInfoWindow, GameOverMenu;

    /// <summary>
    /// Parent of the template objects (crash effect, coin, coin text, digits); it is inactive, so
    /// the templates themselves stay hidden.
    /// </summary>
    private static Transform _prefabs;
    /// <summary>
    /// One empty sprite shared by all placeholder art and animation frames.
    /// </summary>
    private static readonly Sprite _blank = new Sprite();

    /************************************************/
    public static void Build()
    {
        // Clearing first keeps a relaunch from leaving the previous scene's objects in the lists.
        Buttons.Clear();
        MapObjects.Clear();
        Texts.Clear();
        for (int i = 1; i <= NumberOfMaps; i++)
        {
            // A per-iteration copy of the loop variable, because each lambda must keep its own
            // number: the loader for "map2" calls BuildMap(2), not the final loop value.
            int id = i;
            Engine.RegisterScene("map" + id, () => BuildMap(id));
        }

        GameObject root = new GameObject("GameScene");
        // Deactivated right away, so nothing under the root runs until the last line of Build
        // switches it on.
        root.SetActive(false);
        Transform r = root.transform;
        _prefabs = Obj("Prefabs", r, 0, 0).transform;
        _prefabs.gameObject.SetActive(false);

        // Game world: the camera carries the view area, the fighter and its bullet.
        GameObject gameCam = Obj("GameCamera", r, 0, 400);
        gameCam.tag = "MainCamera";
        // The camera sits at y 400 and z -10. With an orthographic size of 480 (half the height),
        // it sees from y -80 to 880.
        gameCam.transform.position = new Vector3(0, 400, -10);
        GameCamera = Add<Camera>(gameCam);
        GameCamera.orthographicSize = 480;
        // Renders every layer except the UI layer (bit 5 cleared).
        GameCamera.cullingMask = ~(1 << UILayer);
        // A child of the camera, so it moves with it; its collider is passed to GameScene as
        // ViewAreaCollider.
        GameObject viewArea = Obj("ViewArea", gameCam.transform, 0, 0);
        viewArea.tag = "ViewArea";
        BoxCollider2D viewAreaCollider = Add<BoxCollider2D>(viewArea);

        // Bullet and fighter are camera children at local y -300, so they travel with the view.
        // Bullet's TopLimit of 500 is in this same local frame, just above the top edge at local
        // 480.
        GameObject bulletObj = Obj("Bullet", gameCam.transform, 0, -300);
        Bullet bullet = Add<Bullet>(bulletObj);
        bullet.MySpriteRenderer = Add<SpriteRenderer>(bulletObj);
        Add<BoxCollider2D>(bulletObj).size = new Vector2(6, 20);

        GameObject fighterObj = Obj("Fighter", gameCam.transform, 0, -300);
        Add<SpriteRenderer>(fighterObj);
        // Eight animations of two blank frames each.
        Anim(fighterObj, 8, 2);
        Add<BoxCollider2D>(fighterObj).size = new Vector2(40, 40);
        Fighter fighter = Add<Fighter>(fighterObj);
        fighter.MyBullet = bullet;

        GameObject mapStartLight = Sprite("MapStartLight", r, 0, 0);
        GameObject mapStartDark = Sprite("MapStartDark", r, 0, 0);
        Transform lightBack01 = Obj("LightMapBack01", r, 0, 0).transform;
        Transform lightBack02 = Obj("LightMapBack02", r, 0, 0).transform;

        GameObject crashPrefab = Sprite("CrashEffect", _prefabs, 0, 0);
        Pool crashPool = Add<Pool>(Obj("CrashPool", r, 0, 0));
        // The pool is given the inactive crash template from _prefabs.
        crashPool.Prefab = crashPrefab;

        // UI, seen by its own camera.
        GameObject ui = Obj("UI", r, 0, 0, UILayer);
        // The UI and its camera both sit at y -20000, far from the game world. With the same size
        // of 480, UI children with local y between -480 and 480 fall inside the view, e.g. the HUD
        // row at 440.
        ui.transform.position = new Vector3(0, -20000, 0);
        GameObject uiCam = Obj("UICamera", r, 0, 0);
        uiCam.transform.position = new Vector3(0, -20000, -10);
        UICamera = Add<Camera>(uiCam);
        UICamera.orthographicSize = 480;
        // Renders only the UI layer.
        UICamera.cullingMask = 1 << UILayer;
        Transform u = ui.transform;

        GameScene gs = Add<GameScene>(Obj("GameSceneManager", r, 0, 0));
        gs.MaxEnemyMoveDelay = 1.5f;
        gs.HitObjectLayer = 1 << HitObjectLayer;
        gs.MyFighter = fighter;
        gs.ViewAreaCollider = viewAreaCollider;
        gs.TargetCamera = GameCamera;
        // The UI camera comes first in this array, then the game camera.
        gs.CamerasArr = new[] { UICamera, GameCamera };
        gs.CrashPool = crashPool;
        gs.VideoBtnBlinkDuration = 1f;

        // Main menu
        MainMenu = gs.MainMenuObj = Obj("MainMenu", u, 0, 0);
        Transform m = MainMenu.transform;
        // Btn takes name, parent, Id, SecondId, local x and y, and an optional width and height
        // (200 by 60 by default). Exit below is 5/1 and Leaderboard 5/0, so "tap 5" picks the
        // first on-screen one, Leaderboard, and "tap 5 1" picks Exit.
        Btn("NewGame", m, 1, 0, 0, 200);
        gs.ContinueBtnObj = Btn("Continue", m, 2, 0, 0, 120);
        Btn("Settings", m, 7, 0, 0, 40);
        Btn("Shop", m, 4, 0, 0, -40);
        Btn("Rate", m, 3, 0, 0, -120);
        gs.LeaderboardBtnObj = Btn("Leaderboard", m, 5, 0, -120, -200);
        gs.ExitBtnObj = Btn("Exit", m, 5, 1, 120, -200);
        gs.EveryPlayBtnObj = Btn("Everyplay", m, 6, 0, 0, -280);
        TextMesh englishTitle = Text("EnglishTitle", m, 0, 350, "RIVER FIGHTER");
        // Both titles share one position; each is listed in the matching language array near the
        // end of Build.
        TextMesh persianTitle = Text("PersianTitle", m, 0, 350, "(fa) RIVER FIGHTER");

        // Settings
        SettingsMenu = gs.SettingsMenuObj = Obj("SettingsMenu", u, 0, 0);
        Transform s = SettingsMenu.transform;
        // Six control-mode buttons share Id 8, with SecondId 0 to 5 equal to their array index,
        // placed 100 apart from x -250 to 250.
        gs.ControlModesTrArr = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            gs.ControlModesTrArr[i] = Btn("ControlMode" + i, s, 8, i, -250 + i * 100, 200, 90).transform;
        }
        gs.ControlSelectedTr = Sprite("ControlSelected", s, 0, 260).transform;
        // Both checkboxes use Id 9 (SecondId 0 and 1), and each has its cross sprite as a child.
        gs.FixedSpeedCheckBox = Btn("FixedSpeed", s, 9, 0, -100, 80);
        gs.FixedSpeedCross = Sprite("FixedSpeedCross", gs.FixedSpeedCheckBox.transform, 0, 0);
        gs.FlipControlsCheckBox = Btn("FlipControls", s, 9, 1, 100, 80);
        gs.FlipControlsCross = Sprite("FlipControlsCross", gs.FlipControlsCheckBox.transform, 0, 0);
        gs.SettingsContinueBtnObj = Btn("Play", s, 10, 0, 0, -100);
        gs.ContinueStringObj = Text("ContinueString", gs.SettingsContinueBtnObj.transform, 0, 0, "CONTINUE").gameObject;
        gs.ColibrateContinueStringObj = Text("CalibrateContinueString", gs.SettingsContinueBtnObj.transform, 0, 0, "CALIBRATE AND CONTINUE").gameObject;
        // Of the two labels on the Play button, only CONTINUE starts visible.
        gs.ColibrateContinueStringObj.SetActive(false);
        gs.SettingsBackBtnObj = Btn("Back", s, 10, 1, 0, -200);
        Btn("ShopFromSettings", s, 21, 0, 0, -300);
        // Hidden before the root is activated, like the shop and the item window below.
        SettingsMenu.SetActive(false);

        // In-game GUI
        GameObject hud = Obj("GameGUI", u, 0, 0);
        Transform h = hud.transform;
        // Fire and RetroArea below are large areas of the same 640 by 500 size, so a tap at Fire's
        // centre lands inside both.
        gs.FireBtnObj = Btn("Fire", h, 12, 0, 0, -100, 640, 500);
        gs.PauseBtnObj = Btn("Pause", h, 11, 0, 280, 440, 60);
        gs.AutoFireObj = Btn("AutoFire", h, 36, 0, 0, 440, 80);
        gs.AutoFireTextObj = Text("AutoFireText", gs.AutoFireObj.transform, 0, -40, "AUTO FIRE").gameObject;
        gs.AutoFireCross = Sprite("AutoFireCross", gs.AutoFireObj.transform, 0, 0);
        gs.VideoBtnObj = Btn("VideoAd", h, 24, 0, 0, 380, 80, 50);
        // The video button's label is a sprite renderer on the UI layer, not a TextMesh, so Show
        // does not list it.
        gs.VideoBtnTextRenderer = Add<SpriteRenderer>(Obj("VideoAdText", gs.VideoBtnObj.transform, 0, 0, UILayer));
        gs.VideoBtnTapMeObj = Text("TapMe", h, 0, 330, "TAP ME").gameObject;
        gs.MapNumberText = Text("MapNumber", h, 0, 440);
        gs.FixedSpeedGameGUI = Text("FixedSpeedGUI", h, 0, 400, "FIXED SPEED").gameObject;
        // The score has 7 digits and the lives have 2.
        gs.ScoreGUI = Number("Score", h, 150, 440, 7);
        gs.LifeCountGUI = Number("Lives", h, -60, 440, 2);
        gs.LeftRightControlTr = Obj("LeftRightControl", h, 0, 0).transform;
        // Both control layouts reuse Id 31, with SecondId 1 for right, 2 for left, 3 for down and
        // 4 for up; the left-right layout has only the first two. LRRight is built before
        // DpadRight, so it wins "tap 31 1" when both are on screen.
        Btn("LRRight", gs.LeftRightControlTr, 31, 1, 60, 0, 100, 100);
        Btn("LRLeft", gs.LeftRightControlTr, 31, 2, -60, 0, 100, 100);
        gs.DpadControlTr = Obj("Dpad", h, 0, 0).transform;
        Btn("DpadRight", gs.DpadControlTr, 31, 1, 60, 0, 60, 60);
        Btn("DpadLeft", gs.DpadControlTr, 31, 2, -60, 0, 60, 60);
        Btn("DpadDown", gs.DpadControlTr, 31, 3, 0, -60, 60, 60);
        Btn("DpadUp", gs.DpadControlTr, 31, 4, 0, 60, 60, 60);
        gs.RetroAreaTr = Btn("RetroArea", h, 32, 0, 0, 0, 640, 500).transform;
        gs.RetroControlBackTr = Sprite("RetroControlBack", h, 0, 0).transform;
        gs.RetroControlPointTr = Sprite("RetroControlPoint", h, 0, 0).transform;
        gs.Focus_True = Text("FocusTrue", h, -200, -450);
        gs.Focus_False = Text("FocusFalse", h, -60, -450);
        gs.Pause_True = Text("PauseTrue", h, 60, -450);
        gs.Pause_False = Text("PauseFalse", h, 200, -450);
        // The manager sits under the root, while its button and label are in the HUD; both of
        // those start hidden.
        RecManager rec = Add<RecManager>(Obj("RecManager", r, 0, 0));
        rec.RecBtnObj = Btn("Record", h, 37, 0, -290, 300, 50);
        rec.RecTextObj = Text("RecText", h, -290, 250, "REC").gameObject;
        rec.RecBtnObj.SetActive(false);
        rec.RecTextObj.SetActive(false);

        // Game over
        GameOverMenu = gs.GameOverMenuObj = Obj("GameOverMenu", u, 0, 0);
        Transform g = GameOverMenu.transform;
        gs.ScoreValueText = Text("ScoreValue", g, 0, 100);
        gs.HighScoreValueText = Text("HighScoreValue", g, 0, 40);
        gs.ScoreCoinsValueText = Text("ScoreCoinsValue", g, 0, -20);
        Btn("GameOverBack", g, 22, 0, -150, -200, 120);
        Btn("Retry", g, 23, 0, 0, -200, 120);
        Btn("ShopFromGameOver", g, 25, 0, 150, -200, 120);

        // BuildShop also sets the ShopMenu and ItemInfoWindow statics, so ShopMenu is read only
        // after this call.
        ShopManager shop = BuildShop(u, r);
        gs.ShopMenuObj = ShopMenu;
        // The two language arrays keep the same order (title, item info, score-coins text), so
        // each English object pairs with the Persian one at the same index.
        gs.EnglishObjArr = new[] { englishTitle.gameObject, shop.EnglishInfo.gameObject, shop.ScoreCoinsEnglishText.gameObject };
        gs.PersianObjArr = new[] { persianTitle.gameObject, shop.PersianInfo.gameObject, shop.ScoreCoinsPersianText.gameObject };

        // Managers
        Add<CoreManager>(Obj("CoreManager", r, 0, 0));
        Add<InputManager>(Obj("InputManager", r, 0, 0));
        Add<WaitManager>(Obj("WaitManager", r, 0, 0));
        Add<UI_Manager>(Obj("UI_Manager", r, 0, 0));
        Add<Logger>(Obj("Logger", u, 0, 0));
        AudioManager audio = Add<AudioManager>(Obj("AudioManager", r, 0, 0));
        // Eleven empty clips fill the sound effect slots.
        audio.SFXClipsArr = new AudioClip[11];
        for (int i = 0; i < audio.SFXClipsArr.Length; i++)
        {
            audio.SFXClipsArr[i] = new AudioClip();
        }
        PortalManager portal = Add<PortalManager>(Obj("PortalManager", r, 0, 0));
        portal.FacebookPage = "https://www.facebook.com/example.game.page";
        LAManager la = Add<LAManager>(Obj("LAManager", r, 0, 0));
        la.GameCenterLeaderboardsIdsArr = new[] { "board" };
        AdManager ads = Add<AdManager>(Obj("AdManager", r, 0, 0));
        ads.AppleBannerAdTypesArr = new[] { AdTypes.iAd };
        ads.AppleFullScreenAdTypesArr = new[] { AdTypes.iAd, AdTypes.Admob };
        ads.AppleVideoAdTypesArr = new[] { AdTypes.Adcolony };
        ads.PlayBannerAdTypesArr = ads.PlayBazaarBannerAdTypesArr = new[] { AdTypes.Admob };
        ads.PlayFullScreenAdTypesArr = ads.PlayBazaarFullScreenAdTypesArr = new[] { AdTypes.Admob, AdTypes.Chartboost };
        ads.BazaarBannerAdTypesArr = new[] { AdTypes.Adad };
        ads.BazaarFullScreenAdTypesArr = new[] { AdTypes.Chartboost };
        ads.PlayVideoAdTypesArr = ads.BazaarVideoAdTypesArr = ads.PlayBazaarVideoAdTypesArr = new[] { AdTypes.Adcolony };
        ads.AppleAdmobBannerId = "apple-banner";
        ads.AppleAdmobFullScreenId = "apple-interstitial";
        ads.AndroidAdmobBannerId = "android-banner";
        ads.AndroidAdmobFullScreenId = "android-interstitial";
        ads.AppleChartboostAppId = ads.AndroidChartboostAppId = "chartboost-app";
        ads.AppleChartboostAppSignature = ads.AndroidChartboostAppSignature = "chartboost-signature";
        ads.AppleAdcolonyAppId = ads.AndroidAdcolonyAppId = "adcolony-app";
        ads.AppleAdcolonyZoneId = "zone-apple";
        ads.PlayAdcolonyZoneId = "zone-play";
        ads.BazaarAdcolonyZoneId = "zone-bazaar";
        ads.PlayBazaarAdcolonyZoneId = "zone-playbazaar";
        StoreManager store = Add<StoreManager>(Obj("StoreManager", r, 0, 0));
        // Two consumable coin packs and two other products, each with a second store id.
        store.ProductsArr = new[]
        {
            new ProductData { ItemId = "coin1", BazaarId = "bz_coin1", IsConsumable = true },
            new ProductData { ItemId = "coin2", BazaarId = "bz_coin2", IsConsumable = true },
            new ProductData { ItemId = "coinx2", BazaarId = "bz_coinx2" },
            new ProductData { ItemId = "unlockall", BazaarId = "bz_unlockall" }
        };
        MapManager maps = Add<MapManager>(Obj("MapManager", r, 0, 0));
        // MapManager gets the map count, both map-start sprites, the two background transforms and
        // the game camera's transform.
        maps.MaxNumberOfMaps = NumberOfMaps;
        maps.MapStartLight = mapStartLight;
        maps.MapStartDark = mapStartDark;
        maps.LightMapBack01 = lightBack01;
        maps.LightMapBack02 = lightBack02;
        maps.GameCameraTr = gameCam.transform;

        // Switched on only after all managers and references are set.
        root.SetActive(true);
    }
    /************************************************/
    private static ShopManager BuildShop(Transform u, Transform r)
    {
        // The shop and the item window are siblings under the UI, so each can be shown or hidden
        // on its own.
        ShopMenu = Obj("ShopMenu", u, 0, 0);
        Transform s = ShopMenu.transform;
        ItemInfoWindow = Obj("ItemInfoWindow", u, 0, 0);
        Transform w = ItemInfoWindow.transform;
        ShopManager shop = Add<ShopManager>(Obj("ShopManager", r, 0, 0));
        shop.VideoCoins = 50;
        shop.RateCoins = 50;
        shop.ScoreCoins = 5;
        shop.CoinPos = new Vector3(-40, 10, 0);
        shop.CoinTextPos = new Vector3(20, 10, 0);
        shop.IconPosInShopMenu = new Vector3(0, -45, 0);
        shop.IconPosInInfoWindow = new Vector3(0, 200, 0);
        shop.UserCoinsText = Text("UserCoins", s, 0, 440);
        shop.CoinPrefab = Sprite("Coin", _prefabs, 0, 0).transform;
        shop.CoinTextPrefab = Text("CoinText", _prefabs, 0, 0).transform;
        // Grey, white and green.
        shop.StateColors = new[] { new Color(0.5f, 0.5f, 0.5f), Color.white, new Color(0, 1, 0) };
        string[] info =
        {
            "Fly over the banks", "Shoot houses and trees", "Fuel depots survive your bullets",
            "Bullets fly through what they destroy", "Brazil flag", "Iran flag", "US flag", "Yellow flag",
            "Black flag", "Tap enemies to destroy them", "UK flag", "Heart flag", "Fuel lasts twice as long",
            "Start with 4 jets", "Bullets twice as fast", "Blue flag"
        };
        // Prices and info texts are indexed by the same i that is cast to ShopItems, so index 13
        // gives a price of 300 and the text "Start with 4 jets".
        int[] prices = { 300, 200, 200, 300, 100, 100, 100, 100, 100, 400, 100, 100, 250, 300, 250, 100 };
        shop.ItemsDateArr = new ItemData[16];
        for (int i = 0; i < 16; i++)
        {
            // Four columns 150 apart, from x -225 to 225, and rows 130 apart going down from y
            // 300. Item 5 lands in column 1, row 1, at (-75, 170).
            Transform slot = Obj("Item" + i, s, -225 + (i % 4) * 150, 300 - (i / 4) * 130).transform;
            // The slot's background is an Id 29 button named after the ShopItems value, with
            // SecondId equal to the index; its icon is a smaller Id 30 button with the same
            // SecondId.
            GameObject back = Btn(((ShopItems)i).ToString(), slot, 29, i, 0, 10, 130);
            Transform icon = Btn(((ShopItems)i) + "Icon", slot, 30, i, 0, -45, 60, 30).transform;
            // The Persian info is the English text with a prefix added.
            shop.ItemsDateArr[i] = new ItemData { Price = prices[i], BackSprite = back.GetComponent<SpriteRenderer>(), Icon = icon, EnglishInfo = info[i], PersianInfo = "(fa) " + info[i] };
        }
        // Eight of the items are flags, each paired with a bullet colour.
        shop.FlagItemsArr = new[]
        {
            new FlagData { Item = ShopItems.BrazilFlag, BulletColor = new Color(0, 0.6f, 0.2f) },
            new FlagData { Item = ShopItems.IranFlag, BulletColor = new Color(1, 0, 0) },
            new FlagData { Item = ShopItems.UsFlag, BulletColor = new Color(0.2f, 0.2f, 0.8f) },
            new FlagData { Item = ShopItems.YellowFlag, BulletColor = new Color(1, 1, 0) },
            new FlagData { Item = ShopItems.BlackFlag, BulletColor = new Color(0, 0, 0) },
            new FlagData { Item = ShopItems.UkFlag, BulletColor = new Color(0.8f, 0, 0.2f) },
            new FlagData { Item = ShopItems.HeartFlag, BulletColor = new Color(1, 0.4f, 0.7f) },
            new FlagData { Item = ShopItems.BlueFlag, BulletColor = new Color(0, 0.5f, 1) }
        };
        shop.PurchaseAreaObj = Obj("PurchaseArea", s, 0, -250);
        Transform p = shop.PurchaseAreaObj.transform;
        // The four purchase buttons use Id 27, with SecondId 0 to 3 in the same order as
        // StoreManager.ProductsArr.
        Btn("BuyCoins1", p, 27, 0, -225, 0, 130);
        Btn("BuyCoins2", p, 27, 1, -75, 0, 130);
        shop.FreeCoinsX2BtnObj = Btn("BuyCoinsX2", p, 27, 2, 75, 0, 130);
        shop.UnlockAllBtnObj = Btn("BuyUnlockAll", p, 27, 3, 225, 0, 130);
        shop.RateBtnObj = Btn("RateForCoins", s, 28, 0, -100, -340, 180);
        shop.VideoAdBtnObj = Btn("VideoForCoins", s, 28, 1, 100, -340, 180);
        shop.RateCoinsText = Text("RateCoins", shop.RateBtnObj.transform, 0, 0);
        shop.VideoCoinsText = Text("VideoCoins", shop.VideoAdBtnObj.transform, 0, 0);
        shop.EnglishScoreCoinsString1 = "5 coins every 1000 points";
        shop.EnglishScoreCoinsString2 = "10 coins every 1000 points";
        shop.PersianScoreCoinsString1 = "(fa) 5 coins every 1000 points";
        shop.PersianScoreCoinsString2 = "(fa) 10 coins every 1000 points";
        shop.ScoreCoinsEnglishText = Text("ScoreCoinsEnglish", s, 0, -390);
        shop.ScoreCoinsPersianText = Text("ScoreCoinsPersian", s, 0, -390);
        Btn("ShopBack", s, 26, 0, -250, -440, 120);
        shop.RestorePurchasesBtnObj = Btn("Restore", s, 33, 0, 250, -440, 120);
        shop.ItemInfoWindow = ItemInfoWindow;
        shop.EnglishInfo = Text("EnglishInfo", w, 0, 100);
        shop.PersianInfo = Text("PersianInfo", w, 0, 60);
        shop.ItemPrice = Text("ItemPrice", w, 0, 0);
        Btn("BuyItem", w, 34, 0, -100, -150, 160);
        Btn("CloseItem", w, 35, 0, 100, -150, 160);
        // Hidden before the root is activated.
        ShopMenu.SetActive(false);
        ItemInfoWindow.SetActive(false);
        return shop;
    }
    /************************************************/
    /// <summary>One map, 3283.2 long: banks, a fuel depot, a ship or heli, a house, a jet, a
    /// road and a bridge at the top.</summary>
    public static void BuildMap(int id)
    {
        // Each map has its own root, activated only after MapScene and all objects are in place.
        GameObject root = new GameObject("map" + id);
        root.SetActive(false);
        Transform t = root.transform;
        Add<MapScene>(root);
        // Banks stand at x -270 and 270 and are not on the hit-object layer.
        Bank("LeftBank", t, -270);
        Bank("RightBank", t, 270);
        Map<Fuel>("Fuel", t, -120, 700, 50, 80, "Fuel", 80);
        // Odd ids get a Ship worth 30 points and even ids a Heli worth 60 that also gets one
        // two-frame animation, so map1 and map3 have a ship and map2 a heli.
        ShipHeli ship = Map<ShipHeli>(id % 2 == 1 ? "Ship" : "Heli", t, 0, 1200, 80, 30, "HitObject", id % 2 == 1 ? 30 : 60);
        ship.Speed = 40;
        ship.CrashScale = Vector3.one;
        if (id % 2 == 0)
        {
            Anim(ship.gameObject, 1, 2);
        }
        // House and Road are Untagged and Fuel is tagged Fuel, while the others are tagged
        // HitObject; all of them are on the hit-object layer.
        Map<HouseTree>("House", t, -260, 1500, 60, 60, "Untagged", 20);
        Map<Jet>("Jet", t, -300, 2000, 60, 30, "HitObject", 100).PassDuration = 4;
        Map<Road>("Road", t, 260, 2500, 140, 40, "Untagged", 10);
        // At y 3200, just below the map's length of 3283.2.
        Map<Bridge>("Bridge", t, 0, 3200, 400, 40, "HitObject", 500);
        root.SetActive(true);
    }

    private static void Bank(string name, Transform parent, float x)
    {
        // Centred at half the map length, with a collider of the full length, so it covers y 0 to
        // MapLength relative to the map root.
        GameObject bank = Sprite(name, parent, x, MapLength / 2);
        bank.tag = "Wall";
        Add<BoxCollider2D>(bank).size = new Vector2(140, MapLength);
    }

    private static T Map<T>(string name, Transform parent, float x, float y, float w, float h, string tag, int score) where T : HitObject, new()
    {
        GameObject go = Sprite(name, parent, x, y);
        go.tag = tag;
        // This layer lets Bullet's mask test accept the object.
        go.layer = HitObjectLayer;
        Add<BoxCollider2D>(go).size = new Vector2(w, h);
        T hitObject = Add<T>(go);
        hitObject.Score = score;
        // Host's tapobj searches this list by object name.
        MapObjects.Add(hitObject);
        return hitObject;
    }
    /************************************************/
    private static GameObject Obj(string name, Transform parent, float x, float y, int layer = -1)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so x and y are relative to the parent.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        // An explicit layer wins; otherwise the object takes its parent's layer, or 0 with no
        // parent. So groups such as MainMenu and GameGUI, made with the default, still land on the
        // UI layer under the UI object.
        go.layer = layer >= 0 ? layer : parent != null ? parent.gameObject.layer : 0;
        return go;
    }

    private static T Add<T>(GameObject go) where T : Component, new()
    {
        return go.AddComponent<T>();
    }

    private static GameObject Sprite(string name, Transform parent, float x, float y)
    {
        GameObject go = Obj(name, parent, x, y);
        Add<SpriteRenderer>(go).sprite = _blank;
        return go;
    }

    private static TextMesh Text(string name, Transform parent, float x, float y, string text = "")
    {
        // Texts always go on the UI layer and into Texts, even templates under _prefabs such as
        // CoinText.
        TextMesh mesh = Add<TextMesh>(Obj(name, parent, x, y, UILayer));
        mesh.text = text;
        Texts.Add(mesh);
        return mesh;
    }

    private static GameObject Btn(string name, Transform parent, int id, int secondId, float x, float y, float w = 200, float h = 60)
    {
        GameObject go = Obj(name, parent, x, y, UILayer);
        Add<SpriteRenderer>(go).sprite = _blank;
        Add<BoxCollider2D>(go).size = new Vector2(w, h);
        UI_Button button = Add<UI_Button>(go);
        button.Id = id;
        button.SecondId = secondId;
        // Every button is registered for FindButton and Show, including the shop slot icons.
        Buttons.Add(button);
        return go;
    }

    private static Animation2D Anim(GameObject go, int animations, int frames)
    {
        Animation2D anim = Add<Animation2D>(go);
        // Fills every frame of every animation with the shared blank sprite.
        anim.AnimationsArr = new SpriteAnimation[animations];
        for (int i = 0; i < animations; i++)
        {
            anim.AnimationsArr[i] = new SpriteAnimation { FramesArr = new Sprite[frames] };
            for (int f = 0; f < frames; f++)
            {
                anim.AnimationsArr[i].FramesArr[f] = _blank;
            }
        }
        return anim;
    }

    private static NumberGUI Number(string name, Transform parent, float x, float y, int digits)
    {
        // Each Number call makes its own digit template under _prefabs, with one animation of ten
        // frames.
        GameObject digit = Obj("Digit", _prefabs, 0, 0, UILayer);
        Add<SpriteRenderer>(digit);
        NumberGUI number = Add<NumberGUI>(Obj(name, parent, x, y, UILayer));
        number.NumberOfDigits = digits;
        number.DigitPrefab = Anim(digit, 1, 10);
        return number;
    }
}
