/*
 * Describes one construction square to create: integer grid position, height, foundation item id,
 * and a list of string-to-string maps for its stages.
 */
using System.Collections.Generic;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
    public class ConstructionSquareCreateCommand
    {
        public int PosX;
        public int PosZ;
        public float Height;
        public string FoundationItemId;
        public List<Dictionary<string, string>> StagesList;
    }
}
