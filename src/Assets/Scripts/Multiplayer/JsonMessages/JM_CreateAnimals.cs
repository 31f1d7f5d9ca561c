/*
 * Payload listing animals to create. MessageType holds the class name as a string tag, and
 * CurrentFreeId defaults to -1.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_CreateAnimals
    {
        public string MessageType = "JM_CreateAnimals";
        public List<AnimalCreateCommand> Animals;
        public int CurrentFreeId = -1;
    }
}
