/*
 * Flies this object around a horizontal circle centred on the position it had at Awake.
 * StartFlying shows it and starts the motion, StopFlying halts and hides it, and Update moves it
 * one step each frame while flying.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    /// <summary>
    /// The drone of the drone-flying event: while flying it circles around the point where it was placed.
    /// </summary>
    public class HelicopterAi : MonoBehaviour
    {
        private const float FLY_RADIUS = 50f;
        private const float FLY_SPEED = 10f;

        private bool _isFlying;
        private Vector3 _center;
        private float _angle;

        private void Awake()
        {
            _center = transform.position;
        }

        public void StartFlying()
        {
            gameObject.SetActive(true);
            _isFlying = true;
        }

        public void StopFlying()
        {
            _isFlying = false;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (!_isFlying)
            {
                return;
            }

            // Angular speed is linear speed over radius: 10 / 50 = 0.2 radians a second, so one
            // lap takes about 31 seconds.
            _angle += FLY_SPEED / FLY_RADIUS * Time.deltaTime;
            var offset = new Vector3(Mathf.Cos(_angle), 0, Mathf.Sin(_angle)) * FLY_RADIUS;
            transform.position = _center + offset;
            // A yaw of minus the angle turns the forward axis to (-sin a, 0, cos a), which is the
            // tangent of the circle, so the object faces where it moves.
            transform.rotation = Quaternion.Euler(0, -_angle * Mathf.Rad2Deg, 0);
        }
    }
}
