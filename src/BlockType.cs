/// <summary>
/// Kind of a tile on the board. Normal is a second name of None: a plain coloured tile.
/// </summary>
public enum BlockType
{
    None,
    ColorBomb,
    LinearBomb,
    BigBomb,
    ClockBomb,
    PaintBomb,
    ColorSplashBomb,
    ColorOutBomb,
    BonusBomb,
    Normal = None
}
