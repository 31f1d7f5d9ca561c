/*
 * Creates the player's HUD and inventory panel and initializes each with the GameManager.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.InventoryControllers;

namespace Assets.Scripts.Models
{
    // The player's own screens: the HUD and the inventory panel, made for each level.
    public class PlayerInterface
    {
        public PlayerMainHUD MainHud { get; private set; }

        public InventoryPanel InventoryPanel { get; private set; }

        public void Init(GameManager gameManager)
        {
            // The HUD prefab is added as an NGUI child of the interface camera's object.
            var hudObject = GameResourcesManager.AddChildFromReference(gameManager.DisplayManager.InterfaceCamera.gameObject, "PlayerMainHUD");
            MainHud = hudObject.GetComponent<PlayerMainHUD>();
            MainHud.Init(gameManager);
            // The flag true makes the search include inactive children, so these widgets are
            // initialized even while they are hidden.
            hudObject.GetComponentInChildren<UiGameTimeWidget>(true).Initialize(gameManager);
            hudObject.GetComponentInChildren<UiCraftViewHud>(true).Initialize(gameManager);

            // The inventory is opened through the display manager and then initialized. Its Init
            // runs only after the view exists.
            InventoryPanel = gameManager.DisplayManager.ShowView("InventoryPanel") as InventoryPanel;
            InventoryPanel.Init(gameManager);
        }
    }
}
