/*
 * The base class for items held in hand, with their in-hand prefab.
 */
namespace Assets.Scripts.Models.Items
{
    public class ItemHandy : ItemBase
    {
        public string InHandPrefab;

        public ItemHandy() : base()
        {
        }
    }
}
