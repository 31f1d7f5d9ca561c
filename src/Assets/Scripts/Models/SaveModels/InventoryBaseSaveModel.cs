/*
 * Saved form of one inventory: its slot count and one entry per slot. Empty slots are written as
 * JSON null and read back as null, so slot positions survive. BuildInventoryBase turns the model
 * into an InventoryBase through the item holder factory.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels
{
    public class InventoryBaseSaveModel
    {
        // One entry per slot; an empty slot is null.
        public List<ItemHolderSaveModel> Items;
        public int SlotAmount;
        public InventoryBaseSaveModel(JSONObject jsonObj)
        {
            SlotAmount = MyJsonHelper.GetIntField(jsonObj, "SlotAmount");
            Items = new List<ItemHolderSaveModel>();
            if (jsonObj.HasField("Items"))
            {
                foreach (var item in jsonObj["Items"].list)
                {
                    Items.Add(item.type == JSONObject.Type.NULL ? null : new ItemHolderSaveModel(item));
                }
            }
        }
        /// <summary>
        /// Leaves Items null; set it before calling GetSerializedJson or BuildInventoryBase,
        /// because both loop over it.
        /// </summary>
        public InventoryBaseSaveModel() { }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("SlotAmount", SlotAmount);
            JSONObject items = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var item in Items)
            {
                // Example: slots [axe, empty, stone] become [{…}, null, {…}], still three entries.
                items.Add(item == null ? new JSONObject(JSONObject.Type.NULL) : item.GetSerializedJson());
            }
            saveJsonObject.AddField("Items", items);
            return saveJsonObject;
        }

        // Rebuilds the slots as they were saved, empty ones included.
        public InventoryBase BuildInventoryBase()
        {
            InventoryBase inventoryBase = new InventoryBase();
            // MaxSlotsAmount is taken from SlotAmount, not from the number of saved items, and the
            // two may differ.
            inventoryBase.MaxSlotsAmount = SlotAmount;
            foreach (var item in Items)
            {
                // Items are added in saved order, so null entries keep their positions.
                inventoryBase.Slots.Add(item == null ? null : FactoryManager.ItemHolderFactory.GetItem(item));
            }
            return inventoryBase;
        }
    }
}
