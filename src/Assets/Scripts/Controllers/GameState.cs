/*
 * Game flow states, from core scene and menus to level stages.
 */
namespace Assets.Scripts.Controllers
{
    public enum GameState
    {
        CoreScene,
        MainMenu,
        IntroScene,
        LevelWasLoaded,
        LevelResourcesLoaded,
        LevelInitialized
    }
}
