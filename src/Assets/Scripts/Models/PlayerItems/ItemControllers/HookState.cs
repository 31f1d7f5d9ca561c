/*
 * Hook phases: in hand, flying forward, at end point, returning.
 */
namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public enum HookState
    {
        InHand,
        FlyForward,
        EndPoint,
        GoBackward
    }
}
