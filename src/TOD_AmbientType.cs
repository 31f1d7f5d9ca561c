/// <summary>
/// Ambient lighting choice: none, single color, gradient, or spherical.
/// </summary>
public enum TOD_AmbientType
{
    None,
    Color,
    Gradient,
    Spherical
}
