/// <summary>
/// Three cloud quality levels, ordered Low to High as 0–2.
/// </summary>
public enum TOD_CloudQualityType
{
    Low,
    Medium,
    High
}
