/*
 * The base class for items that are placed on the ground from a template prefab.
 */
namespace Assets.Scripts.Models.Items
{
    public class ItemGroundPlaced : ItemBase
    {
        public string TemplatePrefab;

        public ItemGroundPlaced() : base()
        {
        }
    }
}
