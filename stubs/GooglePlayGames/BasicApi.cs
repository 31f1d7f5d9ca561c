// Stand-in for Google Play Games (GooglePlayGames.BasicApi, .Events, .Native.PInvoke): the types that the
// plugin fragments under src/GooglePlayGames name and src/ does not hold. src/ uses no member of them.
namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }

    public enum ResponseStatus
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}
