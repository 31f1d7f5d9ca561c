/*
 * One line of the HUD's added-items notice: the item's icon, its name and the amount added. It
 * rises and fades out over ShowTime, then reports Finished so that its owner can remove it.
 */
using System.Collections;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class AddedResourcesNotifView : MonoBehaviour
    {
        public UIWidget WidgetToFade;
        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel AmountLabel;
        public float ShowTime = 2f;

        public bool Finished { get; private set; }

        public void Init(ItemBase item, int amount)
        {
            IconSprite.spriteName = item.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, IconSprite.height, IconSprite.height);
            NameLabel.text = Localization.Get(item.LocalizedName);
            AmountLabel.text = "+" + amount;
            StartCoroutine(ShowCoroutine());
        }

        private IEnumerator ShowCoroutine()
        {
            float time = 0f;
            Vector3 position = Vector3.zero;
            while (time < ShowTime)
            {
                time += Time.deltaTime;
                position.y = time * 40f;
                transform.localPosition = position;
                WidgetToFade.alpha = 1f - time / ShowTime;
                yield return null;
            }
            Finished = true;
        }
    }
}
