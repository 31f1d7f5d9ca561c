/*
 * Lets a rug be picked up and set down. Grab attaches it to the player's carry point and freezes
 * its physics; Place returns it to its former parent where it now stands and unfreezes it.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class RugInteractive : MonoBehaviour, IMoveable
    {
        private Transform _oldParentTransform;

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            transform.parent = player.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;
        }
    }
}
