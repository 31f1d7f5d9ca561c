/*
 * Holds a PlayerViewController reference and an OnReloadFinished method for animation events.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class AnimationEventResender : MonoBehaviour
    {
        public PlayerViewController Pvc;

        public void OnReloadFinished()
        {
        }
    }
}
