/*
 * Animal kinds: bear, boar, deer, rabbit, with None as zero.
 */
namespace Assets.Scripts.Controllers.World.Spawn
{
    public enum AnimalType
    {
        None,
        Bear,
        Boar,
        Deer,
        Rabbit
    }
}
