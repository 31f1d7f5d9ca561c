/*
 * Holds the multiplayer session state and type for a GameManager and answers whether the game is
 * online and whether it may be saved. Init must run before any other member: it resets the player
 * count, sets the state to Default and the type to Forge, creates a Google Play Games controller
 * and registers this instance as that controller's update listener. Outgoing JSON goes to the
 * Google Play controller only when the type is GooglePlayGames. Incoming updates are gated by
 * IsOnline and, for animals, by the id being present in the shared
 * MultiplayerWorld.WorldObjectsPool. SendWorldInformation reads that pool and the level's placed
 * items and builds one JSON message for each kind of world object.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Multiplayer;
using UnityEngine;
using MultiplayerModels = Assets.Scripts.Models;

namespace Assets.Scripts.Controllers.Multiplayer
{
    /// <summary>
    /// Because Init sets it as UpdateListener, callbacks from the Google Play Games controller
    /// arrive on this instance.
    /// </summary>
    public class MainMultiplayerController : MonoBehaviour, MPUpdateListener
    {
        public GameManager GameManager { get; private set; }
        public MultiplayerControllerState MpState { get; private set; }
        public MultiplayerType MpType { get; private set; }
        public bool IsInitialized { get; private set; }

        public GooglePlayGamesMultiplayerController GPlayMpController { get; private set; }
      
        private int _playerCount = 0;

        /// <summary>
        /// GameManager and GPlayMpController stay null until this runs, and MpType always starts as
        /// Forge. Calling Init again replaces the Google Play controller and resets the state to
        /// Default.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            _playerCount = 0;
            MpState = MultiplayerControllerState.Default;
            MpType = MultiplayerType.Forge;

            GPlayMpController = new GooglePlayGamesMultiplayerController(GameManager);
            GPlayMpController.UpdateListener = this;

            IsInitialized = true;
        }

        /// <summary>
        /// Only the Forge type moves the state to Host. Host makes IsOnline true and keeps
        /// IsCanSaveGame true; for any other type the state is left unchanged.
        /// </summary>
        public void StartServer()
        {
            if (MpType == MultiplayerType.Forge)
            {
                MpState = MultiplayerControllerState.Host;
            }
        }

        public void StartClient(string serverIp = null)
        {

        }

        public void Disconnect()
        {
        }

        public string GetMyIpAdress()
        {
            return "server wasnt created";
        }

        /// <summary>
        /// True only in Host or Connected, so Default and every other state count as offline.
        /// </summary>
        public bool IsOnline()
        {
            return MpState == MultiplayerControllerState.Host || MpState == MultiplayerControllerState.Connected;
        }

        /// <summary>
        /// Saving is allowed offline (Default) or as Host. Any other state, such as Connected,
        /// returns false.
        /// </summary>
        public bool IsCanSaveGame()
        {
            return MpState == MultiplayerControllerState.Default || MpState == MultiplayerControllerState.Host;
        }

        /// <summary>
        /// The encrypted send happens only for the GooglePlayGames type, but the warning is logged
        /// for every type.
        /// </summary>
        public void SendReliableJsonMessage(string originalJson)
        {
            if (MpType == MultiplayerType.GooglePlayGames)
            {
                GPlayMpController.SendEncryptedJsonMessage(originalJson);
            }

            Debug.LogWarning("Json message send");
        }

        public void SendReliableJsonMessagePacked(List<string> originalJsonMessages)
        {
            Debug.LogWarning("Pcked Json message send");
        }

        public void RemoveOpponent(string playerId)
        {
        
        }

        /// <summary>
        /// Losing the server always sends the player back to the main menu through GameManager.
        /// </summary>
        public void OnServerDisconnected()
        {
            GameManager.LoadMainMenu();
        }

        public void HostInfoReceived(string senderId)
        {

        }

        public void SetupMultiplayerGame()
        {

        }

        private void SendWorldInformation()
        {
            // The List constructor copies the pool's current values, so the factory receives a
            // snapshot rather than the live dictionary.
            List<Controllers.World.Base.WorldItem> worldItems = new List<Controllers.World.Base.WorldItem>(MultiplayerModels.MultiplayerWorld.WorldObjectsPool.WorldItemsPool.Values);
            var worldItemsJson = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateWorldItem", worldItems, null);

            Dictionary<IBaseInteractive, ItemBase> interactiveObjects = new Dictionary<IBaseInteractive, ItemBase>();
            // PlacedItems maps each placed GameObject to a key for ItemBasePool.GetItem. An entry
            // is skipped when the key resolves to no item or the object has no IBaseInteractive
            // component.
            foreach (KeyValuePair<GameObject, string> pair in GameManager.LevelManager.GroundPlacedItemsController.PlacedItems)
            {
                ItemBase item = FactoryManager.ItemBasePool.GetItem(pair.Value);
                IBaseInteractive interactiveObject = pair.Key.GetComponent<IBaseInteractive>();
                if (item != null && interactiveObject != null)
                {
                    interactiveObjects.Add(interactiveObject, item);
                }
            }
            var contentJson = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateInteractiveItem", interactiveObjects, null);

            List<Controllers.World.ResourceProducer> spawners = new List<Controllers.World.ResourceProducer>(MultiplayerModels.MultiplayerWorld.WorldObjectsPool.ResourceSpawnersPool.Values);
            var resJson = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateResourceSpawner", spawners, null);

            // The animals message is built with a null payload, unlike the three messages above.
            var animalJson = FactoryManager.JsonMessageFactory.BuildMessage("JM_CreateAnimals", null, null);
        }

        public void ReceiveWorldInformation()
        {

        }

        public void SendMyUpdate(Vector3 position, Vector3 eulerRotation)
        {
        }

        public void SendMyAnimationUpdate(int animType)
        {
            if (MpType == MultiplayerType.Forge)
            {
            }
        }

        public void SendAnimalUpdate(Vector3 position, Vector3 eulerRotation, int animalId)
        {

        }

        public void SendAnimalAnimationUpdate(int animationId, int animalId)
        {

        }

        public void SendAnimalDamaged(int damage, int animalId)
        {

        }

        public void UpdateReceived(string senderId, 
            float posX, float posY, float posZ,
            float rotX, float rotY, float rotZ)
        {
            if (IsOnline())
            {
            }
        }

        public void AnimationUpdateReceived(string senderId, int animationType)
        {
            if (IsOnline())
            {
            }
        }

        public void ActionUpdateReceived(string senderId, int actionType, int targetObjectId)
        {
            if (IsOnline())
            {
            }
        }

        /// <summary>
        /// Returns without doing anything when offline or when animalId is not a key in
        /// AnimalsPool. Checking ContainsKey first keeps the indexer from throwing
        /// KeyNotFoundException.
        /// </summary>
        public void AnimalUpdateReceived(Vector3 position, Vector3 rotation, int animalId)
        {
            if (IsOnline() && MultiplayerModels.MultiplayerWorld.WorldObjectsPool.AnimalsPool.ContainsKey(animalId))
            {
                var animalInstance = MultiplayerModels.MultiplayerWorld.WorldObjectsPool.AnimalsPool[animalId];
            }
        }

        public void AnimalAnimationUpdateReceived(int animation, int animalId)
        {
            if (IsOnline() && MultiplayerModels.MultiplayerWorld.WorldObjectsPool.AnimalsPool.ContainsKey(animalId))
            {
                var animalInstance = MultiplayerModels.MultiplayerWorld.WorldObjectsPool.AnimalsPool[animalId];
            }
        }

        public void AnimalDamageReceived(int damagePoints, int animalId)
        {
            if (IsOnline() && MultiplayerModels.MultiplayerWorld.WorldObjectsPool.AnimalsPool.ContainsKey(animalId))
            {
                var animalInstance = MultiplayerModels.MultiplayerWorld.WorldObjectsPool.AnimalsPool[animalId];
            }
        }

        /// <summary>
        /// The shared pool is cleared first, then ClearConstructions runs.
        /// </summary>
        public void ClearWorldInfo()
        {
            MultiplayerModels.MultiplayerWorld.WorldObjectsPool.ClearWorld();

            ClearConstructions();
        }

        /// <summary>
        /// Pending opponent ids. Update empties the list on every frame in which it holds any.
        /// </summary>
        List<string> _opponentsToRemove = new List<string>();

        public void ClearConstructions()
        {
        }

        /// <summary>
        /// Unity calls this once per frame while the component is enabled.
        /// </summary>
        private void Update()
        {
            if (_opponentsToRemove.Count > 0)
            {
                _opponentsToRemove.Clear();
            }
        }
    }
}
