/*
 * Weather phases: none, starting, in progress, finishing, and stopped.
 */
namespace Assets.Scripts.Controllers.World.Wheather
{
    public enum WeatherStatus
    {
        None,
        Starting,
        InProgress,
        Finishing,
        Stopped
    }
}
