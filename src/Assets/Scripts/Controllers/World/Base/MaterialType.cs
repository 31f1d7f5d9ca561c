/*
 * Surface materials reported by hit objects: none, wood, stone, meat.
 */
namespace Assets.Scripts.Controllers.World.Base
{
    public enum MaterialType
    {
        None,
        Wood,
        Stone,
        Meat
    }
}
