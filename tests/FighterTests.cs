/*
 * Drives whole runs through Host commands and then reads the state of GameScene, CoreManager,
 * MapManager and ShopManager to check steering, fuel, crashes, lives, score and map progress. Each
 * test builds on GameTest's fresh install. Own writes a purchase into PlayerPrefs, and every test
 * that uses it calls it before Fly or NewGame. Distances are measured over waited seconds, so each
 * bound encodes an expected speed.
 */
using UnityEngine;
using Xunit;

/// <summary>The fighter's jobs, through the host's scene as the game joins its parts.</summary>
public class FighterTests : GameTest
{
    /// <summary>
    /// The camera's world height, used to measure forward speed between two points in a test.
    /// </summary>
    private static float CameraY { get { return SceneBuilder.GameCamera.transform.position.y; } }

    [Fact]
    public void KeysSteerAndSetTheSpeedAndTheCameraFollows()
    {
        // With no key held the camera climbs 200 units in one second. Holding Up makes it 400 to
        // 410, and 0.4 s of Left puts the fighter 100 to 110 units left of centre.
        Fly();
        float y = CameraY;
        Do("wait 1");
        Assert.Equal(200, CameraY - y, 0);
        y = CameraY;
        Do("hold Up", "wait 1");
        Assert.InRange(CameraY - y, 400, 410);
        Do("release Up", "hold Left", "wait 0.4", "release Left");
        Assert.InRange(MyFighter.transform.localPosition.x, -110, -100);

        // With FixedSpeed set, holding Down still moves 200 to 205 units per second, the same as
        // the default cruise.
        Scene.FixedSpeed = true;
        y = CameraY;
        Do("hold Down", "wait 1");
        Assert.InRange(CameraY - y, 200, 205);
    }

    [Fact]
    public void RetroPadSteersByTheDragClamped()
    {
        Host.Launch();
        // The taps are a fixed menu path taken from launch. The 200-unit drag is stored as
        // RetroControlValue.x and moves the fighter 100 units in 0.4 s; lift sets it back to 0.
        Do("tap 7", "tap 8 2", "tap 10 1", "tap 1", "tap 10 0", "hold Fire", "release Fire", "press 32", "drag 200 0");
        Assert.Equal(200, MyFighter.RetroControlValue.x, 0);
        float x = MyFighter.transform.localPosition.x;
        Do("wait 0.4");
        Assert.Equal(100, MyFighter.transform.localPosition.x - x, 0);
        Do("lift");
        Assert.Equal(0, MyFighter.RetroControlValue.x);
    }

    [Fact]
    public void TiltSteersInTiltMode()
    {
        Fly();
        // A tilt of 0.5 moves 50 to 55 units in 0.4 s, about half of what holding Left gives over
        // the same time.
        Do("tilt 0.5 0", "wait 0.4");
        Assert.InRange(MyFighter.transform.localPosition.x, 50, 55);
    }

    [Fact]
    public void BulletShootsTheShipForScore()
    {
        Fly();
        // Each ship shot down is worth 30 points.
        Do("wait 2", "hold Fire", "wait 1");
        Assert.False(Find<ShipHeli>("Ship").gameObject.activeSelf);
        Assert.Equal(30, Scene.Score);
    }

    [Fact]
    public void MultiCrashBulletFliesThroughAndAutoFireKeepsFiring()
    {
        Own(ShopItems.MultiCrash);
        Fly();
        // These taps are expected to switch on AutoFireBullet. With MultiCrash the bullet stays
        // active after the hit and for 3 s more.
        Do("wait 2", "tap 36", "tap 12");
        Assert.True(MyFighter.AutoFireBullet);
        Do("wait 0.6");
        Assert.Equal(30, Scene.Score);
        Assert.True(MyFighter.MyBullet.gameObject.activeSelf);
        Do("wait 3");
        Assert.True(MyFighter.MyBullet.gameObject.activeSelf);
    }

    [Fact]
    public void FuelDrainsRefillsOverADepotAndEmptyFuelCrashes()
    {
        Fly();
        Do("wait 1");
        // Fuel drains 4 per second with no purchases, so 100 becomes 96 after one second. The
        // steer left then parks the fighter over the depot, where fuel rises.
        Assert.Equal(96, MyFighter.Fuel, 0);
        Do("hold Left", "wait 0.48", "release Left", "wait 1");
        float before = MyFighter.Fuel;
        Do("wait 1");
        Assert.True(Find<Fuel>("Fuel").gameObject.activeSelf);
        Assert.True(MyFighter.Fuel > before);
        Do("hold Right", "wait 0.5", "release Right");
        before = MyFighter.Fuel;
        Do("wait 1");
        Assert.Equal(before - 4, MyFighter.Fuel, 1);

        // From 0.05, one second of drain empties the tank, and the crash stops the fighter and
        // moves to GamePause.
        MyFighter.Fuel = 0.05f;
        Do("wait 1");
        Assert.False(MyFighter.enabled);
        Assert.Equal(GameState.GamePause, State);

        Own(ShopItems.NoFuelCrash);
        NewGame();
        // With NoFuelCrash, held fire leaves the depot standing, so the fighter still refuels over
        // it.
        Do("hold Fire", "hold Left", "wait 0.46", "release Left", "wait 2.8");
        before = MyFighter.Fuel;
        Do("wait 0.4");
        Assert.True(MyFighter.Fuel > before);
    }

    [Fact]
    public void FuelX2HalvesTheDrain()
    {
        Own(ShopItems.FuelX2);
        Fly();
        Do("wait 1");
        // FuelX2 halves the drain to 2 per second, so 100 becomes 98.
        Assert.Equal(98, MyFighter.Fuel, 0);
    }

    [Fact]
    public void BanksCrashUnlessNoGround()
    {
        Fly();
        Do("hold Left", "wait 1");
        Assert.Equal(GameState.GamePause, State);

        Own(ShopItems.NoGround);
        Fly();
        // With NoGround, 1.5 s of Left stops at the bank, at exactly -300, instead of crashing.
        Do("hold Left", "wait 1.5");
        Assert.Equal(GameState.Game, State);
        Assert.Equal(-300, MyFighter.transform.localPosition.x);
    }

    [Fact]
    public void ACrashCostsALifeAndResetsTheLevel()
    {
        Fly();
        Vector3 start = MyFighter.transform.localPosition;
        // The reset camera is expected 4 units (0.02 s at 200 per second) below where it stood
        // after Fly.
        float cameraStart = CameraY - 0.02f * 200;
        Do("hold Fire", "wait 3", "release Fire", "hold Left", "wait 1", "release Left");
        Assert.Equal(GameState.GamePause, State);
        Assert.False(MyFighter.enabled);
        Assert.False(RecManager.Instance.RecBtnObj.activeSelf);
        // The life is still counted during GamePause and is taken only when the run passes to
        // WaitForReset two seconds later.
        Assert.Equal(3, Scene.LifeCount);
        Do("wait 2");
        Assert.Equal(GameState.WaitForReset, State);
        Assert.Equal(2, Scene.LifeCount);
        Assert.True(MyFighter.enabled);
        Assert.Equal(start, MyFighter.transform.localPosition);
        Assert.Equal(cameraStart, CameraY, 0);
        Assert.True(Find<ShipHeli>("Ship").gameObject.activeSelf);
        Assert.Equal(100, MyFighter.Fuel);
    }

    [Fact]
    public void TheLastLifeEndsInTheGameOverMenu()
    {
        Fly();
        // With no lives left, a crash opens the game-over menu. A score of 1500 is shown as the
        // high score and pays 5 coins, and the tap starts a new run with 3 lives.
        Scene.LifeCount = 0;
        Scene.Score = 1500;
        Do("hold Left", "wait 3");
        Assert.True(Scene.GameOverMenuObj.activeSelf);
        Assert.Equal("1500", Scene.ScoreValueText.text);
        Assert.Equal("1500", Scene.HighScoreValueText.text);
        Assert.Equal("5", Scene.ScoreCoinsValueText.text);
        Do("tap 23");
        Assert.Equal(GameState.WaitForReset, State);
        Assert.Equal(3, Scene.LifeCount);
    }

    [Fact]
    public void ShootingBridgesAdvancesTheMapsAndWraps()
    {
        // FuelX2 is needed here, because 46 seconds at 4 per second would empty 100 fuel after 25
        // s. LastScore is expected to match Score after the map changes.
        Own(ShopItems.FuelX2);
        Fly();
        Do("hold Fire", "wait 14");
        Assert.Equal(2, MapManager.Instance.CurrentMapId);
        Assert.Equal(Scene.Score, Scene.LastScore);
        Do("wait 32");
        Assert.Equal(1, MapManager.Instance.CurrentMapId);
        Assert.Equal(GameState.Game, State);
    }

    [Fact]
    public void HitObjectsFollowTheirItems()
    {
        Own(ShopItems.NoFuelCrash);
        Own(ShopItems.NoGround);
        Fly();
        // With NoFuelCrash a shot depot stays up and scores 0. Without HouseTreeCrash the house
        // survives a pass, and with it the house falls for 20 points.
        Do("hold Left", "wait 0.48", "release Left", "hold Fire", "wait 1", "release Fire");
        Assert.True(Find<Fuel>("Fuel").gameObject.activeSelf);
        Assert.Equal(0, Scene.Score);
        Do("hold Left", "wait 0.6", "release Left", "wait 8");
        Assert.True(Find<HouseTree>("House").gameObject.activeSelf);

        Own(ShopItems.HouseTreeCrash);
        Fly();
        Do("hold Left", "wait 1.1", "release Left", "wait 8");
        Assert.False(Find<HouseTree>("House").gameObject.activeSelf);
        Assert.Equal(20, Scene.Score);
    }

    [Fact]
    public void ShipsMoveAndTurnAtBanksAndJetsCrossAndWrap()
    {
        Fly();
        ShipHeli ship = Find<ShipHeli>("Ship");
        Jet jet = Find<Jet>("Jet");
        Do("wait 4");
        Assert.True(ship.transform.position.x > 0);
        Do("wait 5");
        // By 9 s the ship has turned at a bank to face yaw 180. Between 9 s and 11 s the jet
        // crosses x -300 and is disabled.
        Assert.Equal(180, ship.transform.rotation.eulerAngles.y, 0);
        Assert.True(jet.transform.position.x > -300);
        Do("wait 2");
        Assert.True(jet.transform.position.x < -300);
        Assert.False(jet.enabled);
    }

    [Fact]
    public void ScoreGivesCoinsEveryThousandAndALifeEveryTenThousand()
    {
        NewGame();
        // 1000 points add 5 coins, and 1900 is still under the next thousand. Reaching 10000
        // raises the lives from 3 to 4.
        Scene.Score += 1000;
        Assert.Equal(5, ShopManager.Instance.CoinsCount);
        Scene.Score += 900;
        Assert.Equal(5, ShopManager.Instance.CoinsCount);
        Scene.Score += 8100;
        Assert.Equal(4, Scene.LifeCount);
        Assert.Equal(4, Scene.LastLifeCount);
    }
}
