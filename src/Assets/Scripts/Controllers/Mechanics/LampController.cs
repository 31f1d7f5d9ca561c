/*
 * Switches a lamp's light object on and off, and starts with it hidden. IsOn mirrors the light's
 * state, and each call returns early when the lamp is already in the requested state.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics
{
    public class LampController : MonoBehaviour
    {
        public Light LightObject;
        public bool IsOn { get; set; }

        /// <summary>
        /// The light is forced off at startup whatever its state in the scene, so IsOn false
        /// matches what is shown.
        /// </summary>
        void Awake()
        {
            if (LightObject.gameObject.activeSelf)
            {
                LightObject.gameObject.SetActive(false);
            }
            IsOn = false;
        }

        public void LightOn()
        {
            if(IsOn)
                return;
            LightObject.gameObject.SetActive(true);
            IsOn = true;
        }

        public void LightOff()
        {
            if(!IsOn)
                return;
            LightObject.gameObject.SetActive(false);
            IsOn = false;
        }
    }
}
