/// <summary>
/// Seven sound effects, numbered 0 to 6 in declared order, with BlockFalling first.
/// </summary>
public enum SoundEffects
{
    BlockFalling,
    DestroyBlockFever,
    TimeOut,
    StartFever,
    GameOver,
    Ready,
    InRows
}
