using UnityEngine;

/// <summary>
/// Holds the game state and tells every listener of each change. A run starts as GameOver (no
/// run going); Start is only a request and goes on at once to WaitForReset.
/// </summary>
public class CoreManager : MonoBehaviour
{
    public static Vector3 Vector3One = Vector3.one;

    public delegate void GameStateEvent(GameState state);
    public event GameStateEvent OnGameStateEvent;

    private GameState _currentState = GameState.GameOver;
    private static CoreManager _reference;

    public static CoreManager Instance
    {
        get { return _reference; }
    }

    public GameState CurrentState
    {
        get { return _currentState; }
    }

    void Awake()
    {
        _reference = this;
    }

    public void SetState(GameState state)
    {
        _currentState = state;
        if (OnGameStateEvent != null)
        {
            OnGameStateEvent(state);
        }
        if (state == GameState.Start)
        {
            SetState(GameState.WaitForReset);
        }
    }
}
