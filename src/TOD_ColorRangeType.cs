/// <summary>
/// Color range choice: automatic, HDR or LDR; Auto is zero.
/// </summary>
public enum TOD_ColorRangeType
{
    Auto,
    HDR,
    LDR
}
