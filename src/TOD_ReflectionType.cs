/// <summary>
/// Reflection mode: none by default, or cubemap based reflections.
/// </summary>
public enum TOD_ReflectionType
{
    None,
    Cubemap
}
