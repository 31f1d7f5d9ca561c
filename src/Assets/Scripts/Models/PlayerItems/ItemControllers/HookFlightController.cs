using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// The thrown hook. FlyForward: flies from where it was thrown along its forward direction and falls;
    /// EndPoint: stays where it landed (the water sets it); GoBackward: returns to where it was thrown
    /// from, then it is InHand again. A hook that meets no water in MAX_FLIGHT_TIME comes back by itself.
    /// </summary>
    public class HookFlightController : MonoBehaviour
    {
        private const float FLY_SPEED = 12f;
        private const float RETURN_SPEED = 8f;
        private const float MAX_FLIGHT_TIME = 3f;

        public HookState HookState { get; private set; }

        private Vector3 _velocity;
        private Vector3 _throwPosition;
        private float _flightTime;

        public void SetHookState(HookState hookState)
        {
            HookState = hookState;
            if (hookState == HookState.FlyForward)
            {
                _throwPosition = transform.position;
                _velocity = transform.forward * FLY_SPEED;
                _flightTime = 0f;
            }
        }

        private void Update()
        {
            if (HookState == HookState.FlyForward)
            {
                _velocity += Physics.gravity * Time.deltaTime;
                transform.position += _velocity * Time.deltaTime;
                _flightTime += Time.deltaTime;
                if (_flightTime > MAX_FLIGHT_TIME)
                {
                    HookState = HookState.GoBackward;
                }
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
