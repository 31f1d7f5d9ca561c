/*
 * Builds the game's managers one at a time through a chain of loader states. Each state creates
 * one manager, stores it on the shared GameManager, initializes it with that GameManager and moves
 * straight on with GoTo. The chain fixes the order: data, models, multiplayer, shop, level, sound,
 * then giveaway, so each manager can rely on those created before it. Three of the states push the
 * loader screen's progress bar to 0.85, 0.9 and 0.95. Leaving the giveaway state for ZeroState
 * switches to the core scene and loads the main menu.
 */
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.ModelsManager;
using Assets.Scripts.Tools.FiniteStateMachine;
using UnityEngine;
using GiveawayManager = Assets.Scripts.Controllers.GiveawaySystem.GiveawayManager;

namespace Assets.Scripts.Controllers
{
    public class LoadingController : FiniteStateMachine<LoadingControllerSharedParams>
    {
        /// <summary>
        /// Entry point. The GameManager must be stored in the shared params before the first
        /// transition, because every state reads it from StateParams.
        /// </summary>
        public void Activate(GameManager gameManager)
        {
            Debug.Log("Activate LoadingController...");
            StateParams.GameManager = gameManager;

            GoTo<LoadingDataManagerState>();
        }

        private class LoadingDataManagerState : State<LoadingControllerSharedParams>
        {
            public override void Enter()
            {
                var gameManager = StateParams.GameManager;
                // Added as a component on the GameManager's own object, so it lives as long as
                // that object does.
                gameManager.DataManager = gameManager.gameObject.AddComponent<DataManager>();
                gameManager.DataManager.Initialize(gameManager);

                GoTo<LoadingModelsData>();
            }
        }

        public class LoadingModelsData : State<LoadingControllerSharedParams>
        {
            public override void Enter()
            {
                var gameManager = StateParams.GameManager;
                // ModelsData is a plain object, not a component, and is initialized after
                // DataManager already exists.
                gameManager.ModelsData = new ModelsData();
                gameManager.ModelsData.Initialize(gameManager);
                gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.85f);
                GoTo<LoadingMultiplayerManager>();
            }
        }

        private class LoadingMultiplayerManager : State<LoadingControllerSharedParams>
        {
            public override void Enter()
            {
                var gameManager = StateParams.GameManager;
                gameManager.MultiplayerManager = gameManager.gameObject.AddComponent<MultiplayerManager>();
                gameManager.MultiplayerManager.Initialize(gameManager);
                GoTo<LoadingShopManager>();
            }
        }

        private class LoadingShopManager : State<LoadingControllerSharedParams>
        {
            public override void Enter()
            {
                var gameManager = StateParams.GameManager;
                gameManager.ShopManager = gameManager.gameObject.AddComponent<ShopManager>();
                gameManager.ShopManager.Initialize(gameManager);
                gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.9f);
                GoTo<LoadingLevelManager>();
            }
        }

        private class LoadingLevelManager : State<LoadingControllerSharedParams>
        {
            public override void Enter()
            {
                var gameManager = StateParams.GameManager;
                gameManager.LevelManager = gameManager.gameObject.AddComponent<Controllers.MainManagers.LevelManager>();
                gameManager.LevelManager.Initialize(gameManager);
                GoTo<LoadingSoundManager>();
            }
        }

        private class LoadingSoundManager : State<LoadingControllerSharedParams>
        {
            public override void Enter()
            {
                var gameManager = StateParams.GameManager;
                gameManager.SoundManager = gameManager.gameObject.AddComponent<SoundManager>();
                gameManager.SoundManager.Initialize(gameManager);

                GoTo<LoadingGiveawayManager>();
            }
        }

        private class LoadingGiveawayManager : State<LoadingControllerSharedParams>
        {
            public override void Enter()
            {
                var gameManager = StateParams.GameManager;
                // Created with the GameManager directly, and CheckDailyBonus runs once here during
                // loading.
                gameManager.GiveawayManager = new GiveawayManager(gameManager);
                gameManager.GiveawayManager.CheckDailyBonus();
                gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.95f);
                GoTo<ZeroState>();
            }

            /// <summary>
            /// Reached when Enter moves on to ZeroState, so the main menu loads only after the
            /// giveaway check and the 0.95 progress update.
            /// </summary>
            public override void Exit()
            {
                StateParams.GameManager.CurrentGameState = GameState.CoreScene;
                StateParams.GameManager.LoadMainMenu();
            }
        }
    }
}
