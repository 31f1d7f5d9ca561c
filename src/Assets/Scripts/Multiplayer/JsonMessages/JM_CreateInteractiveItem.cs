/*
 * Payload listing interactive items to create, with a string type tag and CurrentFreeId defaulting
 * to -1.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_CreateInteractiveItem
    {
        public string MessageType = "JM_CreateInteractiveItem";
        public List<InteractiveItemCreateCommand> Items;
        public int CurrentFreeId = -1;
    }
}
