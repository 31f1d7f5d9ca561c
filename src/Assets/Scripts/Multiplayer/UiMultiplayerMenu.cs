/*
 * Menu panel holding references to the multiplayer menu's invite, accept-invite, random-match and
 * back button objects.
 */
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.Multiplayer
{
    public class UiMultiplayerMenu : UiMenuPanel
    {
        public GameObject InviteFriendButton;
        public GameObject AcceptInviteButton;
        public GameObject RandomMatchButton;
        public GameObject BackButton;
    }
}
