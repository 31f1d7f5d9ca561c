/*
 * Payload, tagged by MessageType with its class name, listing construction squares to destroy.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_DestroyConstructions
    {
        public string MessageType = "JM_DestroyConstructions";
        public List<ConstructionSquareDestroyCommand> Constructions;
    }
}
