/*
 * Shows the daily bonus panels, lets the player claim the one whose state is Now, records the
 * claim and then closes itself. Init pairs each entry of BonusPanels with the model at the same
 * index in the giveaway manager's list and remembers the claimable one. GetBonus works from that
 * remembered index, so Init must run first.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Controllers;
using System.Collections.Generic;
using Assets.Scripts.Controllers.GiveawaySystem;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class UiDailyBonusPanel : UiMenuPanel {
        public GameObject ExitButton;

        /// <summary>
        /// Matched by index to the daily bonus models, so the model list needs at least as many
        /// entries as this array.
        /// </summary>
        public DailyBonusController[] BonusPanels;

        List<DailyBonusModel> _bonuses;

        GameManager _gameManager;

        GameObject _currentGetBonusButton;
        GameObject _currentBgButton;
        /// <summary>
        /// Index of the claimable bonus; if several models are Now, the last one found wins.
        /// </summary>
        int currentBonusIdx;
		
		
        public override void Init(Dictionary<string, object> param = null) {
            base.Init(param);
			
            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

            UIEventListener.Get(ExitButton).onClick = ExitClicked;

            _bonuses = _gameManager.GiveawayManager.DailyBonusesModels;

            for(int i = 0; i < BonusPanels.Length; i++) {
                BonusPanels[i].Init(_bonuses[i]);
                if(_bonuses[i].State == DailyBonusState.Now) {
                    _currentGetBonusButton = BonusPanels[i].GetBonusButton;
                    _currentBgButton = BonusPanels[i].GetBonusBg;
                    currentBonusIdx = i;
                }
            }
            // Click handlers are set only when a claimable bonus exists, so GetBonus never runs
            // with an unset index.
            if(_currentGetBonusButton != null) {
                UIEventListener.Get(_currentGetBonusButton).onClick = GetBonus;
                UIEventListener.Get(_currentBgButton).onClick = GetBonus;
            }
        }

        void GetBonus(GameObject go) {
            DailyBonusModel model = _bonuses[currentBonusIdx];
            DailyBonusController control = BonusPanels[currentBonusIdx];
            control.StartGetBonusAnimation();
            model.State = DailyBonusState.Taked;
            // Claimed days build up in one pipe-separated preference: a stored "1|2" plus day 3
            // becomes "1|2|3".
            if(PlayerPrefs.HasKey("TakedDailyBonus")) {
                string takedDays = PlayerPrefs.GetString("TakedDailyBonus");
                PlayerPrefs.SetString("TakedDailyBonus", takedDays + "|" + model.Day);
            }
            else {
                PlayerPrefs.SetString("TakedDailyBonus", model.Day.ToString());
            }
            _gameManager.ShopManager.InAppController.AddCaps(model.Gift);
            _gameManager.GiveawayManager.DailyBonusAvailable = false;
            // Clearing both handlers stops a second claim during the 1.2 s delay before Hide.
            UIEventListener.Get(_currentGetBonusButton).onClick = null;
            UIEventListener.Get(_currentBgButton).onClick = null;
            StartCoroutine("HideWithDelay", 1.2f);
        }


        IEnumerator HideWithDelay(float delay) {
            yield return new WaitForSeconds(delay);
            Hide();
        }

        void ExitClicked(GameObject go) {
            Hide();
        }
    }
}
