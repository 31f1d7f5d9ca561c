/*
 * Groups screen effects. Initialize stores the game manager and initializes the blur controller,
 * which must already be assigned. ShowDamageEffect restarts the damage animation coroutine and
 * StopDamageEffect stops it.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{
    public class ScreenEffectsController : MonoBehaviour
    {
        public bool BloodAnimationPlayed { get; set; }
        
        public BlurEffectController BlurEffect;

        private GameManager _gameManager;
        
        private Coroutine _bloodAnimationCoroutine;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
			BlurEffect.Initialize(_gameManager);
        } 
          
        public void ShowDamageEffect()
        {
            // The running coroutine is stopped only while BloodAnimationPlayed is true; in either
            // case the stored handle is replaced by the new coroutine.
            if (BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }

            _bloodAnimationCoroutine = StartCoroutine(ShowDamageEffectAnimation());
        }  

        public void StopDamageEffect()
        {
            if (BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }
        }

        private IEnumerator ShowDamageEffectAnimation()
        {
            yield break;
        }
    }
}
