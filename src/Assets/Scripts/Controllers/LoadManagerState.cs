/*
 * Load modes: creating a new game, loading a save, or travel.
 */
namespace Assets.Scripts.Controllers
{
    public enum LoadManagerState
    {
        CreatingNewGame,
        LoadingGame,
        Travel
    }
}
