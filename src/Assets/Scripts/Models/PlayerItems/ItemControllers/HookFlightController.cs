using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// The thrown hook. FlyForward: flies from where it was thrown along its forward direction and falls;
    /// EndPoint: stays where it landed (the water sets it); GoBackward: returns to where it was thrown
    /// from, then it is InHand again.
    /// </summary>
    public class HookFlightController : MonoBehaviour
    {
        private const float FLY_SPEED = 12f;
        private const float RETURN_SPEED = 8f;

        public HookState HookState { get; private set; }

        private Vector3 _velocity;
        private Vector3 _throwPosition;

        public void SetHookState(HookState hookState)
        {
            HookState = hookState;
            if (hookState == HookState.FlyForward)
            {
                _throwPosition = transform.position;
                _velocity = transform.forward * FLY_SPEED;
            }
        }

        private void Update()
        {
            if (HookState == HookState.FlyForward)
            {
                _velocity += Physics.gravity * Time.deltaTime;
                transform.position += _velocity * Time.deltaTime;
            }
            else if (HookState == HookState.GoBackward)
            {
                var toThrowPosition = _throwPosition - transform.position;
                var step = RETURN_SPEED * Time.deltaTime;
                if (toThrowPosition.magnitude <= step)
                {
                    transform.position = _throwPosition;
                    HookState = HookState.InHand;
                }
                else
                {
                    transform.position += toThrowPosition.normalized * step;
                }
            }
        }
    }
}
