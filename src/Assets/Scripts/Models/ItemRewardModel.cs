/*
 * Holds one reward entry read from JSON: an item name, an amount Range built by GetRange on the
 * "amount" node, and a Chance read with 100 passed to GetFloatField.
 */
namespace Assets.Scripts.Models
{
    using Models.Base;
    using WorkWithFiles;

    public class ItemRewardModel
    {
        public ItemRewardModel(JSONObject json)
        {
            this.ItemName = json.GetStringField("item_name");
            this.Amount = json["amount"].GetRange();
            this.Chance = json.GetFloatField("chance", 100f);
        }

        public string ItemName { get; set; }

        public Range Amount { get; set; }
        
        public float Chance { get; set; }
    }
}
