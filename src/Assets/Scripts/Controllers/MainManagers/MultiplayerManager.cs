/*
 * Creates a "MultiplayerScripts" child object under this manager, adds a MainMultiplayerController
 * to it, and hands it the GameManager, which is then exposed through a read-only property.
 */
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.Controllers.Multiplayer;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class MultiplayerManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private GameObject _mpScriptsGo;

        public MainMultiplayerController MainMultiplayerController { get; private set;}


        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _mpScriptsGo = new GameObject("MultiplayerScripts");
            _mpScriptsGo.transform.parent = transform;
            MainMultiplayerController = _mpScriptsGo.AddComponent<MainMultiplayerController>();
            MainMultiplayerController.Init(_gameManager);
        }

    }
}
