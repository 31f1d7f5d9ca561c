/// <summary>
/// Three end-point modes: AUTO as default, AUTOCLOSED, and EXPLICIT.
/// </summary>
public enum eEndPointsMode
{
    AUTO,
    AUTOCLOSED,
    EXPLICIT
}
