/*
 * Plays a damage flash on a widget. It fades in over a quarter second, holds, then fades out over
 * one second. Hits during the fade-in are ignored, and later hits restart the effect.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
	public class UiScreenEffectsController : MonoBehaviour
	{
		public UIWidget WidgetToFade;
		public float WidgetShowTime;
		private bool _canInterrupt = true;
		private const float MAX_ALPHA = 0.5f;

		public void ShowDamageEffect()
		{
			if (_canInterrupt)
			{
				StopAllCoroutines();
				StartCoroutine(ShowEffectCoroutine());
			}
		}

		private IEnumerator ShowEffectCoroutine()
		{
			_canInterrupt = false;
			WidgetToFade.alpha = 1f;
			float fadeTime = 0f;
			while (fadeTime < 0.25f)
			{
				fadeTime += Time.deltaTime;
				// fadeTime times 4 runs from 0 to 1 over 0.25 s, so alpha climbs to MAX_ALPHA. It
				// can end slightly above that on the last frame.
				WidgetToFade.alpha = fadeTime * 4f * MAX_ALPHA;
				yield return new WaitForEndOfFrame();
			}
			_canInterrupt = true;
			// The hold lasts WidgetShowTime minus 0.5 s. For example, a show time of 2 gives a 1.5
			// s hold before the fade-out.
			yield return new WaitForSeconds(WidgetShowTime - 0.5f);
			fadeTime = 1f;
			while (fadeTime > 0f)
			{
				fadeTime -= Time.deltaTime;
				WidgetToFade.alpha = fadeTime * MAX_ALPHA;
				yield return new WaitForEndOfFrame();
			}
			WidgetToFade.alpha = 0f;
			yield break;
		}
	}
}
