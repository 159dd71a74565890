/// <summary>
/// Steps of the tutorial, in the order the clicks walk through them.
/// </summary>
public enum Message
{
    WaitForClick,
    Welcome,
    MoneyAndLevel,
    ClickReady,
    Shop,
    ClickPlay,
    BeginPlay,
    NormalTap,
    ConditionBig,
    BigBomb,
    ConditionLinear,
    LinearBomb,
    ConditionColor,
    ColorBomb,
    ConditionSplash,
    ColorSplashBomb,
    ConditionOut,
    ColorOutBomb,
    ConditionClock,
    ClockBomb,
    ConditionPaint,
    PaintBomb,
    ConditionBonus,
    BonusBomb,
    NearTheEnd,
    Result,
    Finish
}
