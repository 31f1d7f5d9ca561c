/*
 * Component that tags its GameObject with a single ConstructionCustomType value.
 */
using Assets.Scripts.Models.Items;

using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionCustomTemplate : MonoBehaviour
    {
        public ConstructionCustomType PartType;
    }
}
