/// <summary>
/// The screen GUIManager shows; Escape acts on it.
/// </summary>
public enum GUIState
{
    Rank,
    Shop,
    InGameFromShop,
    InGame,
    Pause,
    PlayAgain,
    EndGame,
    Stats,
    Setting,
    Common,
    Config,
    Tutorial
}
