/// <summary>
/// Three mesh quality levels, ordered Low to High as 0–2.
/// </summary>
public enum TOD_MeshQualityType
{
    Low,
    Medium,
    High
}
