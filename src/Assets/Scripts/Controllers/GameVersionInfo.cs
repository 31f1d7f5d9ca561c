/*
 * Holds the version string as a const, which C# copies into each caller at build time.
 */
namespace Assets.Scripts.Controllers
{
    public static class GameVersionInfo
    {
        public const string CurrentVersion = "1.0.0";
    }
}
