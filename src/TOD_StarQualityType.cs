/// <summary>
/// Three star quality levels, ordered Low to High as 0–2.
/// </summary>
public enum TOD_StarQualityType
{
    Low,
    Medium,
    High
}
