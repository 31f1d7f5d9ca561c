/*
 * Reads the cycle time and day on which a new game starts from the PlayerInitialData reference.
 * Initialize must run before either property is read.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Where a new game starts in time (PlayerInitialData).
    /// </summary>
    public class PlayerCommonParameters
    {
        public float StartGameCycleTime { get; private set; }
        public int StartGameDay { get; private set; }

        public void Initialize(GameManager gameManager)
        {
            var reference = new JSONObject(gameManager.ReferencesManager.GetReference(ReferencesNames.PlayerInitialData));
            StartGameCycleTime = reference.GetFloatField("start_game_cycle_time");
            StartGameDay = reference.GetIntField("start_game_day");
        }
    }
}
