/*
 * Unity component that receives the decrypted JSON text from the multiplayer controller; Init
 * stores the GameManager it works with.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Multiplayer
{
    public class JsonMessagesManager : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void JsonMessageReceived(string receivedJson)
        {
        }
        
        private GameManager _gameManager;
    }
}
