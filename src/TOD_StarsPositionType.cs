/// <summary>
/// Star placement: static by default, or rotating; Static is zero.
/// </summary>
public enum TOD_StarsPositionType
{
    Static,
    Rotating
}
