/*
 * Gives an NGUI control a press effect. On press it changes by ScaleSize on each axis and can play
 * a click sound, and on release it returns to scale one.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class ButtonController : MonoBehaviour {

        public UISprite IconSprite;
        public UISprite BackgroundSprite;
        public UISprite FillSprite;
        public UILabel Label;
        public string ButtonMessage { get; set; }

        public bool PlaySound;

        public float ScaleSize = -0.2f;

        // Use this for initialization
        void Start ()
        {
            UIEventListener.Get(gameObject).onPress += OnButtonPress;
        }

        void OnButtonPress(GameObject go, bool state)
        {
            if (state)
            {
                go.transform.localScale += new Vector3(ScaleSize, ScaleSize, ScaleSize);

                if(PlaySound)
                    SoundManager.Instance.PlayUiSound("button_click");
            }
            else
            {
                // Release always sets unit scale rather than undoing the change. With the default
                // of -0.2, a press goes from 1 to 0.8 and then back to 1.
                go.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
