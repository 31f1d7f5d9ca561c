/*
 * Character stats window that builds one upgradable stat view per entry in the player's upgradable
 * stats and refreshes them each time it is shown. Init wires the close and stats category buttons,
 * sets the base view's flags, builds the views and makes the stats grid visible.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.UI.PlayerStats;

namespace Assets.Scripts.UI.Menu {
    public class UiCharacterStatsPanel : UIView {

        public GameObject StatsCategoryButton;
        public UIGrid StatsGridPlacer;
        public GameObject StatItemPrefab;

        public GameObject CloseWindowButton;

        /// <summary>
        /// Filled once in InitStats and walked by UpdateStats, so Init must run before Show.
        /// </summary>
        List<UpgradableStatView> _statViews;

        public override void Init(Controllers.GameManager gameManager) {
            base.Init(gameManager);
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            Hideable = true;
            CenterSideSingle = true;
            LeftSideSingle = true;
            RightSideSingle = true;

            InitStats();

            UIEventListener.Get(StatsCategoryButton).onClick += OnStatsClicked;
            // Called with null to show the stats grid on opening.
            OnStatsClicked(null);
        }

        /// <summary>
        /// Views are refreshed before the base Show so the window opens with current values.
        /// </summary>
        public override bool Show() {
            UpdateStats();
            return base.Show();
        }

        void InitStats() {
            _statViews = new List<UpgradableStatView>();

            Dictionary<string, PlayerStatUpgradable> stats = GameManager.LevelManager.Player.PlayerStatsManager.UpgradableStats;
            foreach(KeyValuePair<string, PlayerStatUpgradable> stat in stats) {
                GameObject go = GameObject.Instantiate<GameObject>(StatItemPrefab);
                // Reparenting keeps world scale and so can change local scale, which is why it is
                // reset to one before the grid repositions.
                go.transform.parent = StatsGridPlacer.transform;
                go.transform.localScale = Vector3.one;
                UpgradableStatView view = go.GetComponent<UpgradableStatView>();
                view.Initialize(stat.Value);
                _statViews.Add(view);
            }
            StatsGridPlacer.Reposition();
        }

        void UpdateStats() {
            foreach(UpgradableStatView view in _statViews) {
                view.UpdateView();
            }
        }
  
        void OnStatsClicked(GameObject go) {
            StatsGridPlacer.gameObject.SetActive(true);
        }

        void OnCloseClicked(GameObject go) {
            Hide();
        }
    }
}
