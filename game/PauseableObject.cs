using UnityEngine;

/// <summary>
/// Freezes on a pause and comes back as it was on resume: a pause remembers enabled and
/// disables the object, Game restores it. WaitForReset forgets it, since the subclasses reset
/// themselves.
/// </summary>
public abstract class PauseableObject : MonoBehaviour
{
    private bool _isPaused;
    private bool _enabledBeforePause;

    protected virtual void Start()
    {
        CoreManager.Instance.OnGameStateEvent += onGameState;
    }

    protected virtual void OnDestroy()
    {
        CoreManager.Instance.OnGameStateEvent -= onGameState;
    }

    public virtual void onGameState(GameState state)
    {
        switch (state)
        {
            case GameState.Pause:
            case GameState.GamePause:
                if (!_isPaused)
                {
                    _isPaused = true;
                    _enabledBeforePause = enabled;
                    enabled = false;
                }
                break;
            case GameState.Game:
                if (_isPaused)
                {
                    _isPaused = false;
                    enabled = _enabledBeforePause;
                }
                break;
            case GameState.WaitForReset:
                _isPaused = false;
                break;
        }
    }
}
