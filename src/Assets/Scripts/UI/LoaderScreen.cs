/*
 * A loading overlay: Initialize empties its bar with "ui-loading", Show brings it up, callers
 * report progress through SetProgressBarFillAmount, and Unity's OnLevelWasLoaded hides it once a
 * scene has loaded.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class LoaderScreen : MonoBehaviour
    {
        public UiProgressBarController LoadingBar;

        public void Initialize()
        {
            LoadingBar.SetFillAmount(0f, "ui-loading");
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void SetProgressBarFillAmount(float fillAmount)
        {
            LoadingBar.SetFillAmount(fillAmount);
        }

        // The menu or a level is up once its scene is loaded.
        private void OnLevelWasLoaded(int level)
        {
            gameObject.SetActive(false);
        }
    }
}
