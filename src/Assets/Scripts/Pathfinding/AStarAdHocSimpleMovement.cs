/*
 * SetNewTargetPosition with startMoving false stores the target, but the object stays put until a
 * later call starts it moving.
 */
using UnityEngine;

namespace Assets.Scripts.Pathfinding
{
    /// <summary>
    /// Moves its object toward a target position at a steady speed, straight over open ground.
    /// </summary>
    public class AStarAdHocSimpleMovement : MonoBehaviour
    {
        public float Speed = 3f;

        private Vector3 _target;
        private bool _moving;

        public void SetNewTargetPosition(Vector3 position, bool startMoving)
        {
            _target = position;
            _moving = startMoving;
        }

        void Update()
        {
            if (!_moving)
                return;
            var toTarget = _target - transform.position;
            var step = Speed * Time.deltaTime;
            // When this frame's step would reach or pass the target, the object snaps onto it and
            // stops, so it never overshoots; for example, 3 units per second over 0.02 seconds
            // gives a 0.06 step.
            if (toTarget.magnitude <= step)
            {
                transform.position = _target;
                _moving = false;
                return;
            }
            transform.position += toTarget.normalized * step;
        }
    }
}
