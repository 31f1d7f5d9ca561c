/*
 * Fades a blur material on this object's renderer. EnableEffect ramps the blur up from zero and
 * shows the renderer, and DisableEffect ramps it down from its current value and hides the
 * renderer. Initialize must run first to cache the renderer and its material.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{
	public class BlurEffectController : MonoBehaviour
	{
		private const float MIN_EFFECT_VALUE = 0.0f;
		private const float MAX_EFFECT_VALUE = 10.0f;

		private GameManager _gameManager;
		private Transform _cachedTransform;
		private Material _material;
		private Renderer _renderer;
		
		private float _effectValue;
		private Coroutine _enableCoroutine;
		private Coroutine _disableCoroutine;
		
		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
			_cachedTransform = transform;
			
			_renderer = _cachedTransform.GetComponent<Renderer>();
			_material = _renderer.material;
		}

		public void EnableEffect(float effectValue, float adjustTime)
		{
			if (_disableCoroutine != null)
			{
				StopCoroutine(_disableCoroutine);
			}
			if (_enableCoroutine != null)
			{
				StopCoroutine(_enableCoroutine);
			}
			_enableCoroutine = StartCoroutine(EnableEffectCoroutine(effectValue, adjustTime));
		}

		public void DisableEffect(float adjustTime)
		{
			if (_enableCoroutine != null)
			{
				StopCoroutine(_enableCoroutine);
			}
			_disableCoroutine = StartCoroutine(DisableEffectCoroutine(adjustTime));
		}

		private void SetEffectValue(float effectValue)
		{
			_effectValue = effectValue;
			// The value is a 0..1 fraction of the 0..10 range, and Lerp clamps it, so 0.5 sets
			// _blurSizeXY to 5.
			_material.SetFloat("_blurSizeXY", Mathf.Lerp(MIN_EFFECT_VALUE, MAX_EFFECT_VALUE, effectValue));
		}

		private IEnumerator EnableEffectCoroutine(float effectValue, float adjustTime)
		{
			SetEffectValue(MIN_EFFECT_VALUE);
			
			_renderer.enabled = true;

			var changeTime = 0.0f;
			
			while (changeTime < adjustTime)
			{
				// The ramp is linear: with effectValue 0.8 and adjustTime 0.5, the fraction is 0.4
				// after 0.25 s. An adjustTime of zero skips the loop.
				SetEffectValue(effectValue * (changeTime/adjustTime));
				changeTime += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
			
			SetEffectValue(effectValue);
			_enableCoroutine = null;
		}

		private IEnumerator DisableEffectCoroutine(float adjustTime)
		{
			var changeTime = adjustTime;
			// Starting from the stored value lets a fade-out begin partway through an interrupted
			// fade-in.
			var startEffectValue = _effectValue;

			while (changeTime > 0)
			{
				SetEffectValue(startEffectValue * (changeTime/adjustTime));
				changeTime -= Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
			
			SetEffectValue(MIN_EFFECT_VALUE);
			
			_renderer.enabled = false;
			_disableCoroutine = null;
		}
	}
}
