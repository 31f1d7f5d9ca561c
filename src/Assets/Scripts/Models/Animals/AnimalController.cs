using UnityEngine;

namespace Assets.Scripts.Models.Animals
{
    // An animal in the world, as the player's auto aim sees it.
    public class AnimalController : MonoBehaviour
    {
        public float AutoAimYOffset;

        public Transform CachedTransform { get; private set; }

        private void Awake()
        {
            CachedTransform = transform;
        }
    }
}
