/*
 * Payload, tagged by MessageType with its class name, that carries the construction parts to
 * create.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_CreateConstructionPart
    {
        public string MessageType = "JM_CreateConstructionPart";
        public List<ConstructionPartChangeCommand> ConstructionParts;
    }
}
