/// <summary>
/// The hero's movement states, from running and jumping to flying.
/// </summary>
public enum PlayerState
{
    RUN,
    JUMP1,
    JUMP2,
    FALL,
    DIE,
    SLICE,
    FLY
}
