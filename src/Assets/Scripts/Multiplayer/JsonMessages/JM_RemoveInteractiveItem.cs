/*
 * Payload listing the global ids of interactive items to remove.
 */
using System.Collections.Generic;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_RemoveInteractiveItem
    {
        public string MessageType = "JM_RemoveInteractiveItem";
        public List<int> ItemIds;
    }
}
