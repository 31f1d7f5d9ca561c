/*
 * Body slots for worn items: head, body, legs, feet, or none.
 */
namespace Assets.Scripts.Models.Items
{
    public enum WearPoint
    {
        Head,
        Body,
        Legs,
        Feet,
        None
    }
}
