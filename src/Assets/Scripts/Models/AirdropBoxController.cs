/*
 * Makes an airdrop box drift down under its parachute at a fixed speed, ignoring physics, until
 * its first collision. After that collision the parachute is hidden and the box is handed over to
 * Rigidbody gravity.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class AirdropBoxController : MonoBehaviour
    {
        public GameObject ParachuteObj;
        public Rigidbody RigBody;

        private Transform _cachedTransform;
        private Vector3 _fallSpeed;
        private bool _grounded;

        private void Start()
        {
            ParachuteObj.SetActive(true);
            RigBody.useGravity = false;
            RigBody.mass = 0;
            _cachedTransform = transform;
            // Each second the box moves 4 units down and drifts slightly on x and z.
            _fallSpeed = new Vector3(0.02f, -4f, 0.01f);
        }

        private void Update()
        {
            if (!_grounded)
            {
                // Moves the transform directly instead of applying force, because gravity is off
                // until landing.
                Vector3 moveDirection = _cachedTransform.localPosition + _fallSpeed * Time.deltaTime;
                _cachedTransform.localPosition = moveDirection;
            }
        }

        private void OnCollisionEnter(Collision obj)
        {
            // Only the first contact counts, so later collisions do not reset mass or gravity.
            if (!_grounded)
            {
                _grounded = true;
                ParachuteObj.SetActive(false);
                RigBody.useGravity = true;
                RigBody.mass = 10;
            }
        }
    }
}
