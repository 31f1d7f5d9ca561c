/// <summary>
/// Moon placement: opposite the sun by default, or realistic.
/// </summary>
public enum TOD_MoonPositionType
{
    OppositeToSun,
    Realistic
}
