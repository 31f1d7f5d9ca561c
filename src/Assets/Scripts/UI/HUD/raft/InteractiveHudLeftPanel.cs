/*
 * Left column of the raft item menu. Init subscribes four category buttons and initializes the
 * subpanel, passing the asShop flag through. Each click asks the subpanel to rebuild itself for
 * Tools, Devices, Enviroment or ResourcesCraft.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.HUD.raft
{
	public class InteractiveHudLeftPanel : MonoBehaviour
	{
		public InteractiveHudSubpanel SubPanel;

		public GameObject ToolsButton;
		public GameObject DevicesButton;
		public GameObject EnviromentButton;
		public GameObject CraftResourcesButton;

		/// <summary>
		/// Must run before any click reaches the buttons. Handlers are added with +=, so calling
		/// Init twice makes each click fire twice.
		/// </summary>
		public void Init(GameManager gameManager, bool asShop)
		{
			_gameManager = gameManager;
			UIEventListener.Get(ToolsButton).onClick += OnToolsButtonClicked;
			UIEventListener.Get(DevicesButton).onClick += OnDevicesButtonClicked;
			UIEventListener.Get(EnviromentButton).onClick += OnEnviromentClicked;
			UIEventListener.Get(CraftResourcesButton).onClick += OnCraftResourcesClicked;

			SubPanel.Init(gameManager, asShop);
		}

		private void OnToolsButtonClicked(GameObject go)
		{
			SubPanel.ShowPanel(SubPanelType.Tools);
		}

		private void OnDevicesButtonClicked(GameObject go)
		{
			SubPanel.ShowPanel(SubPanelType.Devices);
		}

		private void OnEnviromentClicked(GameObject go)
		{
			SubPanel.ShowPanel(SubPanelType.Enviroment);
		}

		private void OnCraftResourcesClicked(GameObject go)
		{
			SubPanel.ShowPanel(SubPanelType.ResourcesCraft);
		}

		private GameManager _gameManager;
	}
}
