using Assets.Scripts.Controllers.CraftResources;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// The hook on its rope. An attack throws it from the player's eyes along the view (a HookFlightController
    /// that lands where it meets the water); the next attack pulls it back (one that meets no water comes back by itself). While it is out the player's other
    /// panels wait (HookState is not Stay). Floating debris that the hook touches while it is out, landed or on its way
    /// back, is picked as a touch picks it.
    /// </summary>
    public class RaftHookController : BaseItemController
    {
        private const float CATCH_DISTANCE = 1f;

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

            if (Hook != null && Hook.HookState != ItemControllers.HookState.FlyForward)
            {
                foreach (var swimItem in FindObjectsOfType<SwimmingItemController>())
                {
                    if (Vector3.Distance(swimItem.transform.position, Hook.transform.position) < CATCH_DISTANCE)
                    {
                        Player.TouchItemPicker.PickItem(swimItem);
                    }
                }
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
