/*
 * Keeps a list of target transforms that lie inside a horizontal view cone in front of this
 * object. A coroutine started in Start reruns the scan every 0.2 seconds. Each scan adds targets
 * that have entered the cone and drops those that have left it, and other scripts read
 * DetectedTargetsList for the result.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.Behaviours;
using UnityEngine;

namespace Assets.Scripts.Tools
{
    public class FieldOfView : MonoBehaviour
    {
        public List<ImTarget> Targets; // Specific target type to find

        public float viewRadius;
        [Range(0, 360)]
        public float viewAngle;

        [HideInInspector]
        public List<Transform> DetectedTargetsList = new List<Transform>(); // Detected target list

        void Start()
        {
            // Started by name, so 0.2 is passed in as the delay between scans.
            StartCoroutine("FindTargetsWithDelay", 0.2f);
        }

        System.Collections.IEnumerator FindTargetsWithDelay(float delay)
        {
            while (true)
            {
                yield return new WaitForSeconds(delay);
                FindVisibleTargets();
            }
        }

        // Find visible targets
        void FindVisibleTargets()
        {
            // Add detected targets to the list
            for (int i = 0; i < Targets.Count; i++)
            {
                Transform target = Targets[i].transform;

                if (TargetInView(target))
                {
                    if (!DetectedTargetsList.Contains(target))
                        DetectedTargetsList.Add(target);
                }
            }

            // Remove from the list if looses sight
            for (int i = DetectedTargetsList.Count - 1; i >= 0; i--)
            {
                Transform target = DetectedTargetsList[i].transform;

                if (!TargetInView(target))
                {
                    if (DetectedTargetsList.Contains(target))
                        DetectedTargetsList.Remove(target);
                }
            }
        }

        // Calculating direction angle
        public Vector3 DirFromAngle(float angleInDegrees, bool angleIsGlobal)
        {
            if (!angleIsGlobal)
            {
                // A local angle is measured from the object's current yaw, so a local 0 points the
                // way the object faces. A global 0 always gives (0, 0, 1) and a global 90 gives
                // (1, 0, 0).
                angleInDegrees += transform.eulerAngles.y;
            }
            return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
        }

        private bool TargetInView(Transform target)
        {
            Vector3 dirToTarget = (target.position - transform.position).normalized;

            // Only angle and distance are tested. With a viewAngle of 90, a target counts when it
            // is within 45 degrees of forward on either side and no farther than viewRadius.
            return Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2 && Vector3.Distance(transform.position, target.position) <= viewRadius;
        }
    }
}
