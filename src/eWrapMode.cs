/// <summary>
/// Wrap behaviour: ONCE by default, or LOOP to repeat.
/// </summary>
public enum eWrapMode
{
    ONCE,
    LOOP
}
