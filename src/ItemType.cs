/// <summary>
/// In-game items, in the order of their IDs 0-4 (ItemManager, item_info).
/// </summary>
public enum ItemType
{
    PaintBomb,
    ColorSplashBomb,
    ColorBomb,
    BigBomb,
    LinearBomb
}
