/*
 * Shows a HUD message with a short bounce and a timed fade-out. ShowText swaps the label text and
 * restarts one coroutine, which lifts and drops the label and then waits and fades the widget's
 * alpha from 1 to 0. A flag blocks new text during the bounce, so messages sent in that half
 * second are dropped. After the bounce, a new message cuts the wait or fade short.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class InfoLogTextController : MonoBehaviour
    {
        public UIWidget WidgetToFade;
        public UILabel TextLabel;
        public float TextShowTime;
        private bool _canInterrupt = true;

        public void ShowText(string textToShow)
        {
            if (_canInterrupt)
            {
                StopAllCoroutines();
                TextLabel.text = textToShow;
                StartCoroutine(ShowTextCoroutine());
            }
        }

        /// <summary>
        /// The message stays visible for about TextShowTime: 0.25 s up, 0.25 s down, a wait of
        /// TextShowTime - 1.5 s, then a 1 s fade. For example, TextShowTime 3 gives 0.5 + 1.5 + 1.
        /// The label peaks near 10 units (0.25 * 40).
        /// </summary>
        private IEnumerator ShowTextCoroutine()
        {
            _canInterrupt = false;
            WidgetToFade.alpha = 1;
            Vector3 currPosition = Vector3.zero;
            TextLabel.transform.localPosition = currPosition;
            float fadeTime = 0;
            while (fadeTime < 0.25f)
            {
                fadeTime += Time.deltaTime;
                currPosition.y = fadeTime*40f;
                TextLabel.transform.localPosition = currPosition;
                yield return new WaitForEndOfFrame();
            }
            while (fadeTime > 0f)
            {
                fadeTime -= Time.deltaTime;
                currPosition.y = fadeTime * 40f;
                TextLabel.transform.localPosition = currPosition;
                yield return new WaitForEndOfFrame();
            }
            TextLabel.transform.localPosition = Vector3.zero;
            _canInterrupt = true;
            yield return new WaitForSeconds(TextShowTime - 1.5f);
            fadeTime = 1f;
            while (fadeTime > 0f)
            {
                fadeTime -= Time.deltaTime;
                WidgetToFade.alpha = fadeTime;
                yield return new WaitForEndOfFrame();
            }
            WidgetToFade.alpha = 0f;
        }
    }
}
