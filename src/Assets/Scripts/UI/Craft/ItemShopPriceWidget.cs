/*
 * Exposes a single price label for other scripts to set.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class ItemShopPriceWidget : MonoBehaviour
    {
        public UILabel PriceLabel;
    }
}
