/// <summary>
/// Fog mode: none, flat color, or directional; None is zero.
/// </summary>
public enum TOD_FogType
{
    None,
    Color,
    Directional
}
