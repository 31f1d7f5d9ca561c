using System.Collections.Generic;

namespace Assets.Scripts.Models.SaveModels
{
    // The items the player has learned to craft, by name.
    public class ListItemBaseSaveModel
    {
        public List<ItemHolderSaveModel> Items;
        public ListItemBaseSaveModel(List<string> itemNames)
        {
            Items = new List<ItemHolderSaveModel>();
            foreach (var itemName in itemNames)
            {
                ItemHolderSaveModel item = new ItemHolderSaveModel();
                item.ItemName = itemName;
                Items.Add(item);
            }
        }
    }
}
