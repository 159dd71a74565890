/// <summary>
/// Four tutorial screens, numbered by declared order from Rank at 0 to Result at 3.
/// </summary>
public enum TutorialState
{
    Rank,
    Shop,
    Main,
    Result
}
