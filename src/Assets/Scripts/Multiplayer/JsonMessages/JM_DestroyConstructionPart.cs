/*
 * Payload listing construction parts to destroy, using the same part command type as creation.
 */
using System.Collections.Generic;
using Assets.Scripts.Multiplayer.JsonMessages.InternalData;

namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_DestroyConstructionPart
    {
        public string MessageType = "JM_DestroyConstructionPart";
        public List<ConstructionPartChangeCommand> ConstructionParts;
    }
}
