/// <summary>
/// One state machine for the whole game. Scripts name the same state differently, so each state
/// has one name and the others as aliases: Loading and RetroLifeLost are WaitForReset, Play and
/// Playing are Game, Dead is GamePause, MainMenu and Freezed are Pause.
/// </summary>
public enum GameState
{
    GameOver,
    Start,
    WaitForReset,
    Game,
    GamePause,
    Pause,
    WaitingExplosion,
    Loading = WaitForReset,
    RetroLifeLost = WaitForReset,
    Play = Game,
    Playing = Game,
    Dead = GamePause,
    MainMenu = Pause,
    Freezed = Pause
}
