/*
 * Reads the TestConfiguration reference once in Initialize: an enabled flag, and a map from string
 * keys to counts taken from items_to_add.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Items added to the player at each level start while testing (TestConfiguration).
    /// </summary>
    public class GameTestingManager
    {
        public bool Enabled { get; private set; }
        public Dictionary<string, int> ItemsToAdd { get; private set; }

        public void Initialize(GameManager gameManager)
        {
            // GameManager's ReferencesManager must already have loaded TestConfiguration when this
            // runs.
            var reference = new JSONObject(gameManager.ReferencesManager.GetReference(ReferencesNames.TestConfiguration));
            Enabled = reference.GetBoolField("enabled");
            ItemsToAdd = reference.GetDictStringInt("items_to_add");
        }
    }
}
