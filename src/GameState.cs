/// <summary>
/// Four game phases with no set values, so Lobby is 0 and GameOver is 3.
/// </summary>
public enum GameState
{
    Lobby,
    Playing,
    Pause,
    GameOver
}
