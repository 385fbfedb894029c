using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install: empty prefs, the shipped portal, console captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly StringWriter _out = new StringWriter();
    private readonly TextWriter _console = Console.Out;

    protected GameTest()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests.prefs");
        PlayerPrefs.DeleteAll();
        PortalManager.MyPortal = PortalNames.PlayBazaar;
        Application.platform = RuntimePlatform.Android;
        Engine.Reset();
        Console.SetOut(_out);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        Engine.Reset();
        PortalManager.MyPortal = PortalNames.PlayBazaar;
    }

    protected string Output { get { return _out.ToString(); } }

    protected static GameScene Scene { get { return GameScene.Instance; } }
    protected static Fighter MyFighter { get { return GameScene.Instance.MyFighter; } }
    protected static GameState State { get { return CoreManager.Instance.CurrentState; } }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands)
        {
            Host.Run(c);
        }
    }

    /// <summary>Launch, New Game, Play: the level waits for the first shot. Ships start
    /// moving as soon as they are seen, so runs repeat.</summary>
    protected static void NewGame()
    {
        Host.Launch();
        Scene.MaxEnemyMoveDelay = 0;
        Do("tap 1", "tap 10 0");
    }

    /// <summary>A new game, flying after one shot.</summary>
    protected static void Fly()
    {
        NewGame();
        Do("hold Fire", "release Fire");
    }

    protected static void Own(ShopItems item)
    {
        PlayerPrefs.SetInt(item.ToString(), (int)ShopItemStates.Purchased_Enabled);
    }

    protected static T Find<T>(string name) where T : HitObject
    {
        return (T)SceneBuilder.MapObjects.Find(o => o && o.name == name && o.transform.parent.position.y < 1000);
    }

    /// <summary>One component on its own object, woken up as a scene would wake it.</summary>
    protected static T Make<T>(Action<T> setup = null) where T : Component, new()
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        if (setup != null)
        {
            setup(c);
        }
        go.SetActive(true);
        return c;
    }
}
