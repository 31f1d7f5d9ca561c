/*
 * Shows a caption on a UILabel. The label is hidden on Awake. ShowText sets the text at zero alpha
 * and enables it, then fades it in, holds it, fades it out and disables it.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.ScriptedScenes
{
    public class FullScreenTextController : MonoBehaviour
    {
        public UILabel Text;

        private Color _textColor;

        private void Awake()
        {
            _textColor = Text.color;

            // The label stays hidden until ShowText is called.
            Text.enabled = false;
        }

        public void ShowText(string text, float fadeInTime, float showTime, float fadeOutTime)
        {
            Text.text = text;
            // Alpha is set to 0 before enabling, so the label does not flash at full opacity for a
            // frame.
            Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, 0);
            Text.enabled = true;
            StartCoroutine(ShowAndHideText(text, fadeInTime, showTime, fadeOutTime));
        }

        private IEnumerator ShowAndHideText(string text, float fadeInTime, float showTime, float fadeOutTime)
        {
            // The fade-in is not awaited, so the wait covers both fade-in and hold. With 3, 4 and
            // 2 the text fades in until 3 s, stays fully visible until 7 s, and fades out until 9
            // s.
            StartCoroutine(ChangeAlpha(fadeInTime, 0f, 1f));
            yield return new WaitForSeconds(fadeInTime + showTime);
            // This fade is awaited so the label is disabled only once it is fully transparent.
            yield return StartCoroutine(ChangeAlpha(fadeOutTime, 1f, 0f));

            Text.enabled = false;
        }

        private IEnumerator ChangeAlpha(float time, float from, float to)
        {
            // Same timing as CameraFadeControl.ChangeAlpha: alpha follows elapsed time divided by
            // time, and the last line snaps it to the target.
            float timeChange = 0f;
            while (timeChange < time)
            {
                Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, Mathf.Lerp(from, to, timeChange / time));

                timeChange += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, to);
        }
    }
}
