/*
 * Routes the HUD's attack, jump, sprint and use buttons straight to the player's view controller
 * when the widget is initialised.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiActionButtonsView : UiBaseWidget
    {
        public GameObject AttackButton;
        public GameObject JumpButton;
        public GameObject SprintButton;
        public ButtonController UseButton;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            PlayerViewController playerViewController = GameManager.LevelManager.Player;
            // Use and sprint are bound to onPress, so the player receives both press and release.
            // Attack and jump react only to a completed click.
            UIEventListener.Get(UseButton.gameObject).onPress += playerViewController.UseButtonPressed;
            UIEventListener.Get(AttackButton).onClick += playerViewController.AttackButtonClicked;
            UIEventListener.Get(JumpButton).onClick += playerViewController.JumpButtonClicked;
            UIEventListener.Get(SprintButton).onPress += playerViewController.SprintButtonPressed;
        }
    }        
}
