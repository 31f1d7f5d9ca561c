/// <summary>
/// Selects raw or dithered color output; Raw is value 0.
/// </summary>
public enum TOD_ColorOutputType
{
    Raw,
    Dithered
}
