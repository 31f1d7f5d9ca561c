/*
 * Payload listing the global ids of world items to remove.
 */
using System.Collections.Generic;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_RemoveWorldItem
    {
        public string MessageType = "JM_RemoveWorldItem";
        public List<int> ItemIds;
    }
}
