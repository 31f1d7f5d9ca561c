/*
 * Main menu panel for the loading screen, adding nothing to the base panel.
 */
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class UiLoadingScreenPanel : UiMenuPanel {
    }
}
