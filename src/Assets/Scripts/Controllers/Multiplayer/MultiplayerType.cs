/*
 * Multiplayer backend choice: none, Google Play Games, or Forge.
 */
namespace Assets.Scripts.Controllers.Multiplayer
{
    public enum MultiplayerType
    {
        None,
        GooglePlayGames,
        Forge
    }
}
