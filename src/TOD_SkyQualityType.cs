/// <summary>
/// Sky shading precision: per-vertex by default, or per-pixel shading.
/// </summary>
public enum TOD_SkyQualityType
{
    PerVertex,
    PerPixel
}
