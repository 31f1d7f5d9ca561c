// Stand-in for the Google Play services Android bindings (Com.Google.Android.Gms.*): the types that the
// fragments under src/Com name and src/ does not hold. src/ uses no member of them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
