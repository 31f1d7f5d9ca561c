/// <summary>
/// Signature for a parameterless notification that returns nothing.
/// </summary>
public delegate void OnEndCallback();
