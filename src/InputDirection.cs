/// <summary>
/// Four compass directions, used as input direction values.
/// </summary>
public enum InputDirection
{
    North,
    South,
    West,
    East,
}
