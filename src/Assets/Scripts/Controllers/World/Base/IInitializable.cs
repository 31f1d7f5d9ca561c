/*
 * Contract for components initialized with the central game manager.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Controllers.World.Base
{
    public interface IInitializable
    {
        void Init(GameManager gameManager);
    }
}
