using UnityEngine;

namespace Assets.Scripts.Controllers.CraftResources
{
    /// <summary>
    /// The progress of a ground-placed item's work, kept across saves.
    /// </summary>
    public class RaftInteractiveItemController : MonoBehaviour
    {
        private float _progressAmount;

        public void SetProgressAmount(float progressAmount)
        {
            _progressAmount = progressAmount;
        }

        public float GetProgressAmount()
        {
            return _progressAmount;
        }
    }
}
