/*
 * Holds a list of custom construction types, a main ConstructionObject and a BoxCollider cached in
 * Awake. Collider is null before Awake runs, and it stays null when the GameObject has no
 * BoxCollider.
 */
using System.Collections.Generic;

using Assets.Scripts.Models.Items;

using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionCustomPartPlacer : MonoBehaviour
    {
        public List<ConstructionCustomType> ConnectableCustomObjects;
        public ConstructionObject MainObject;
        public BoxCollider Collider { get; set; }

        private void Awake()
        {
            Collider = GetComponent<BoxCollider>();
        }
    }
}
