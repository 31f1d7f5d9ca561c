using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// The hook on its rope. An attack throws it from the player's eyes along the view (a HookFlightController
    /// that lands where it meets the water); the next attack pulls it back (one that meets no water comes back by itself). While it is out the player's other
    /// panels wait (HookState is not Stay).
    /// </summary>
    public class RaftHookController : BaseItemController
    {
        public enum HookMode
        {
            Stay,
            Thrown,
            Pulling
        }

        public HookMode HookState { get; private set; }

        public HookFlightController Hook { get; private set; }

        public override void Attack()
        {
            if (HookState == HookMode.Stay)
            {
                var hookObject = new GameObject("ThrownHook");
                hookObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
                hookObject.transform.position = Player.PlayerCamera.transform.position;
                hookObject.transform.rotation = Player.PlayerCamera.transform.rotation;
                Hook = hookObject.AddComponent<HookFlightController>();
                Hook.SetHookState(ItemControllers.HookState.FlyForward);
                HookState = HookMode.Thrown;
            }
            else if (HookState == HookMode.Thrown)
            {
                Hook.SetHookState(ItemControllers.HookState.GoBackward);
                HookState = HookMode.Pulling;
            }
        }

        private void Update()
        {
            if (HookState != HookMode.Stay && Hook.HookState == ItemControllers.HookState.InHand)
            {
                RemoveHook();
            }
        }

        public override void Deselect()
        {
            if (Hook != null)
            {
                RemoveHook();
            }
        }

        private void RemoveHook()
        {
            Destroy(Hook.gameObject);
            Hook = null;
            HookState = HookMode.Stay;
        }
    }
}
