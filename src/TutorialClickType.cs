/// <summary>
/// What a button carrying TutorialEventReceiver stands for in the tutorial.
/// </summary>
public enum TutorialClickType
{
    Ready,
    Setting,
    CloseSetting,
    Play,
    PauseGame,
    ResumeGame,
    PlayAgain,
    ExitGame,
    BuyItem,
    ToggleItem,
    UseItem,
    LoginFacebook,
    RankFriend,
    RankWorld,
    OpenConfig,
    CloseConfig,
    LogoutFacebook,
    Retry,
    PlayFromShop,
    OtherGames,
    BackFromShop,
    PlayFromLoading
}
