/// <summary>
/// Two effects, FOG and Fever, valued 0 and 1 by declared order.
/// </summary>
public enum Effects
{
    FOG,
    Fever
}
