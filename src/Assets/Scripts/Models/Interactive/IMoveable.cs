/*
 * Contract for objects a player grabs and later places, reporting success.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Models.Interactive
{
    public interface IMoveable
    {
        bool Grab(PlayerViewController player);
        bool Place();
    }
}
