/*
 * Each time the object is enabled, shows a random localized tip: with TipsCount 5 the key is
 * tip_text_0 through tip_text_4.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI
{
    public class TipTextController : MonoBehaviour
    {
        public UILabel TipText;

        public int TipsCount;

        private void OnEnable()
        {
            TipText.text = Localization.Get("tip_text_" + Random.Range(0, TipsCount));
        }

    }//End of class
}//End of namespace
