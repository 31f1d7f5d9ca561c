using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// The fishing rod. An attack casts the line into the water ahead; while it is there the fish nearest to
    /// it (FishSpawnController.NearFish) is hooked, and each further attack pulls on it and strikes it with the rod.
    /// When no fish is hooked the line comes back; when the hooked fish dies it comes back with it (the fish's
    /// raw_fish world item is picked up).
    /// </summary>
    public class RaftFishingRodController : BaseItemController
    {
        private const float CastDistance = 3f;
        private const float HookDistance = 10f;

        // Where the line last touched the water; the fish nearest to it is hooked.
        public Vector3 PrevInWaterPos { get; private set; }

        public bool LineInWater { get; private set; }

        public override void Attack()
        {
            if (!LineInWater)
            {
                CastLine();
                return;
            }

            var fish = Player.GameManager.LevelManager.FishSpawnController.NearFish;
            if (fish != null && !fish.IsDead && fish.SqrDistToFishingRod <= HookDistance * HookDistance)
            {
                fish.Hit(SelectedItem.Item, 1f);
                if (!fish.IsDead)
                {
                    return;
                }
                // The dead fish is a world item now: the line brings it in.
                var caught = fish.GetComponent<WorldItem>();
                if (caught != null)
                {
                    caught.Use(Player);
                }
            }
            LineInWater = false;
        }

        // The line falls CastDistance ahead of the player; it is in the water only if water is there.
        private void CastLine()
        {
            var forward = Player.CachedTransform.forward;
            forward.y = 0f;
            var castPoint = Player.CachedTransform.position + forward.normalized * CastDistance;
            RaycastHit hit;
            if (Physics.Raycast(new Ray(castPoint + Vector3.up * 5f, Vector3.down), out hit, 10f)
                && hit.collider.GetComponent<WaterVolumeController>() != null)
            {
                PrevInWaterPos = hit.point;
                LineInWater = true;
            }
        }
    }
}
