/*
 * Holds one stack of items for a save file and converts it to and from a JSONObject with five
 * keys: name, count, ammo, condition and fluid amount. The reading constructor and
 * GetSerializedJson use the same keys, so a written object reads back unchanged, and a key missing
 * on reading gives the fallback value.
 */
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels
{
    public class ItemHolderSaveModel
    {
        public string ItemName;
        public int Amount;
        public int AmmoAmount;
        public float Condition;
        public float FluidAmount;
        /// <summary>
        /// Leaves every field at its default; ListItemBaseSaveModel fills in only the name.
        /// </summary>
        public ItemHolderSaveModel() { }
        public ItemHolderSaveModel(JSONObject jsonObj)
        {
            ItemName = MyJsonHelper.GetStringField(jsonObj, "ItemName", string.Empty);
            Amount = MyJsonHelper.GetIntField(jsonObj, "Amount", 0);
            AmmoAmount = MyJsonHelper.GetIntField(jsonObj, "AmmoAmount", 0);
            Condition = MyJsonHelper.GetFloatField(jsonObj, "Condition", 0f);
            FluidAmount = MyJsonHelper.GetFloatField(jsonObj, "FluidAmount", 0f);
        }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("ItemName", ItemName);
            saveJsonObject.AddField("Amount", Amount);
            saveJsonObject.AddField("AmmoAmount", AmmoAmount);
            saveJsonObject.AddField("Condition", Condition);
            saveJsonObject.AddField("FluidAmount", FluidAmount);
            return saveJsonObject;
        }
    }
}
