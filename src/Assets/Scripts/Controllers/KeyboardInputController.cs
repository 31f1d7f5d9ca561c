/*
 * Maps the current keyboard state onto the given player's MoveController and actions, and must be
 * called each frame with a player. W moves forward at speed 4, or runs at 8 with Left Shift. S
 * moves backward at 4, and A and D set sideways input. I, Q and the press and release of E trigger
 * the inventory, attack and use actions.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class KeyboardInputController : MonoBehaviour
    {
        public void ProcessInput(Models.PlayerViewController player)
        {
            // W takes priority over S when both are held.
            if (Input.GetKey(KeyCode.W))
            {
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    player.MoveController.RunMode = true;
                    player.MoveController.Speed = 8;
                    player.MoveController.LeftFingerInput.y = 1;
                }
                else
                {
                    player.MoveController.RunMode = false;
                    player.MoveController.Speed = 4;
                    player.MoveController.LeftFingerInput.y = 1;
                }
            }
            else if (Input.GetKey(KeyCode.S))
            {
                player.MoveController.LeftFingerInput.y = -1;
                player.MoveController.RunMode = false;
                player.MoveController.Speed = 4;
            }
            else if (player.MoveController.PcControlsMode)
            {
                player.MoveController.LeftFingerInput.y = 0;
                player.MoveController.RunMode = false;
                player.MoveController.Speed = 4;
            }

            // A takes priority over D, and sideways input is reset whenever neither is held,
            // whatever the mode.
            if (Input.GetKey(KeyCode.A))
            {
                player.MoveController.LeftFingerInput.x = -1;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                player.MoveController.LeftFingerInput.x = 1;
            }
            else
            {
                player.MoveController.LeftFingerInput.x = 0;
            }

            if (Input.GetKeyDown(KeyCode.I))
            {
                player.InventoryButtonClicked(null);
            }
            // Pressing and releasing E send true and then false, so use can be held down.
            if (Input.GetKeyDown(KeyCode.E))
            {
                player.UseButtonPressed(null, true);
            }
            if (Input.GetKeyUp(KeyCode.E))
            {
                player.UseButtonPressed(null, false);
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                player.AttackButtonClicked(null);
            }
        }
    }
}
