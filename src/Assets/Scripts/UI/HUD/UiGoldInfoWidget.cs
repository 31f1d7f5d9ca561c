/*
 * Shows the player's money and opens the shop. The label is seeded from the current amount and
 * then kept in step through the OnMoneyChanged event, which is unsubscribed in OnDestroy.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.Menu;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiGoldInfoWidget : UiBaseWidget
    {
        public GameObject OpenShopButton;
        public UILabel GoldAmountLabel;
        protected override void OnInitialize()
        {
            UIEventListener.Get(OpenShopButton).onClick += ShopButtonClicked;
            GoldAmountLabel.text = GameManager.GameMoney.GetMoneyAmount().ToString();
            GameManager.GameMoney.OnMoneyChanged += OnMoneyChanged;
        }
        /// <summary>
        /// Each click instantiates a new IngameShopPanel under the first UI root and initialises
        /// it.
        /// </summary>
        private void ShopButtonClicked(GameObject go)
        {            
            UIView panel = GameResourcesManager.AddChildFromReference(UIRoot.list[0].gameObject, "IngameShopPanel").GetComponent<UIView>();
            panel.Init(GameManager);
        }

        private void OnMoneyChanged(int goldAmount)
        {
            GoldAmountLabel.text = goldAmount.ToString();
        }

        private void OnDestroy()
        {
            GameManager.GameMoney.OnMoneyChanged -= OnMoneyChanged;
        }
    }
}
