/*
 * Payload, tagged by MessageType with its class name, listing construction squares to create.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_CreateConstructions
    {
        public string MessageType = "JM_CreateConstructions";
        public List<ConstructionSquareCreateCommand> Constructions;
    }
}
