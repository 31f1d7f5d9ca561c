/*
 * Base for HUD widgets. Initialize stores the GameManager and then calls the OnInitialize hook, so
 * overrides can already use it. Enable and Disable toggle Root; if Root is a child object, this
 * component's Update keeps running while the widget is hidden.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiBaseWidget : MonoBehaviour
    {
        protected GameManager GameManager;
        public GameObject Root;

        public void Initialize(GameManager gameManager)
        {
            GameManager = gameManager;
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {}

        public void Enable()
        {
            Root.SetActive(true);
        }

        public void Disable()
        {
            Root.SetActive(false);
        }
    }
}
