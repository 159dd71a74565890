/// <summary>
/// Two values, Color at 0 and NoneColor at 1, in declared order.
/// </summary>
public enum SpecialBlock
{
    Color,
    NoneColor
}
