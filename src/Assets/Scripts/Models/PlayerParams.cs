/*
 * Reads the player's initial data reference as JSON once, at construction, and keeps its
 * "default_blueprints" string list.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models
{
    public class PlayerParams
    {
        // The items the player can craft from the start.
        public List<string> DefaultBlueprints { get; private set; }

        public PlayerParams(GameManager gameManager)
        {
            // The reference is expected to hold JSON text; only one field is read from it.
            var initialData = new JSONObject(gameManager.ReferencesManager.GetReference(ReferencesNames.PlayerInitialData));
            DefaultBlueprints = initialData.GetListStringField("default_blueprints");
        }
    }
}
