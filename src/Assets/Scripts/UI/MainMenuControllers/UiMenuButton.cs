/*
 * Holds references to a menu button's root object, background, icon and label.
 */
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class UiMenuButton : MonoBehaviour {

        public GameObject Root;

        public UISprite Background;
        public UISprite Icon;
        public UILabel Label;



    }
}
