/*
 * Payload listing the global ids of resource spawners to remove.
 */
using System.Collections.Generic;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_RemoveResourceSpawner
    {
        public string MessageType = "JM_RemoveResourceSpawner";
        public List<int> ItemIds;
    }
}
