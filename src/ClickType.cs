/// <summary>
/// What a button carrying GUIClickEventReceiver does when clicked.
/// </summary>
public enum ClickType
{
    Ready,
    BuyItem,
    Play,
    PlayFromShop,
    PauseGame,
    ResumeGame,
    PlayAgain,
    Retry,
    ExitGame,
    LoginFacebook,
    RankFriend,
    RankWorld,
    Setting,
    CloseSetting,
    OpenConfig,
    CloseConfig,
    LogoutFacebook,
    OtherGames,
    BackFromShop,
    PlayFromLoading
}
