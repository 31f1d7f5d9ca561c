/*
 * Consumable item model. All five int effect fields start at zero, and IsConsumable is set to
 * true, replacing the base default of false.
 */
namespace Assets.Scripts.Models.Items
{
    public class ItemConsumable : ItemBase
    {
        public int HungerEffect;

        public int ThirstEffect;

        public int HealthEffect;

        public int EnergyEffect;

        public int ComfortEffect;

        public ItemConsumable() : base()
        {
            this.HungerEffect = 0;
            this.ThirstEffect = 0;
            this.HealthEffect = 0;
            this.EnergyEffect = 0;
            this.ComfortEffect = 0;

            this.IsConsumable = true;
        }
    }
}
