using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class RaftFishingRodController : BaseItemController
    {
        // Where the line last touched the water; the fish nearest to it is hooked.
        public Vector3 PrevInWaterPos { get; private set; }
    }
}
