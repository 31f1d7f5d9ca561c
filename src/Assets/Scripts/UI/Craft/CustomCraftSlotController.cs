/*
 * Holds an item name for a slot, set through Initialize.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CustomCraftSlotController : MonoBehaviour
    {
        public string ItemName { get; set; }

        public void Initialize(string itemName)
        {
            ItemName = itemName;
        }
    }
}
