/// <summary>
/// Orientation mode, NODE or TANGENT; NODE is the zero default.
/// </summary>
public enum eOrientationMode
{
    NODE,
    TANGENT
}
