/*
 * Login request progress: none, started, user not found, or logged in.
 */
namespace Assets.Scripts.Network
{
    public enum LoginRequestStatus
    {
        None,
        Started,
        UserNotFound,
        LoggedIn
    }
}
