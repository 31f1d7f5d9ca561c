/*
 * Wraps a fill sprite and a label as a progress bar that can be shown, hidden and filled.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI
{
    public class UiProgressBarController : MonoBehaviour
    {
        public GameObject Root;
        public UISprite FillSprite;
        public UILabel ProgressBarLabel;

        public void Enable()
        {
            Root.SetActive(true);
        }

        public void Disable()
        {
            Root.SetActive(false);
        }

        public bool IsEnabled()
        {
            return Root.activeSelf;
        }

        public void DisableTextLabel()
        {
            ProgressBarLabel.enabled = false;
        }

        /// <summary>
        /// Setting a fill shows a hidden bar first. Values are clamped, so 1.3 draws full and -0.2
        /// draws empty.
        /// </summary>
        public void SetFillAmount(float fillAmount)
        {
            if (!Root.activeSelf)
            {
                Enable();
            }

            FillSprite.fillAmount = Mathf.Clamp(fillAmount,0,1);
        }

        /// <summary>
        /// Re-enables a label turned off by DisableTextLabel and treats the text as a localization
        /// key.
        /// </summary>
        public void SetFillAmount(float fillAmount, string textToWrite)
        {
            SetFillAmount(fillAmount);
            ProgressBarLabel.enabled = true;
            ProgressBarLabel.text = Localization.Get(textToWrite);
        }

    }//End of class
}//End of namespace
