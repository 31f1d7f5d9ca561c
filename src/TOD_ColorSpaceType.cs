/// <summary>
/// Color space choice: automatic, linear or gamma; Auto is zero.
/// </summary>
public enum TOD_ColorSpaceType
{
    Auto,
    Linear,
    Gamma
}
