using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class BaseItemController : MonoBehaviour
    {
        private const float HitDistance = 3f;

        protected PlayerViewController Player;

        public ItemHolder SelectedItem { get; private set; }

        public virtual void Init(PlayerViewController player, ItemHolder selectedItem)
        {
            Player = player;
            SelectedItem = selectedItem;
        }

        // Hits what the player looks at with the item in hand.
        public virtual void Attack()
        {
            var ray = Player.PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            RaycastHit rayHit;
            if (Player.RaycastIgnorePlayer(ray, out rayHit, HitDistance))
            {
                var hitable = rayHit.collider.gameObject.GetComponent<IHitable>();
                if (hitable != null)
                {
                    hitable.Hit(SelectedItem.Item, 1f);
                }
            }
        }
    }
}
