/*
 * Passes the head's water state to the player: going under water toggles the underwater effect
 * object and underwater mode on both the player and its move controller, while being in water only
 * sets the move controller's flag.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using BeautifyEffect;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class PlayerHeadObject : MonoBehaviour
    {
        public PlayerViewController Player;
        public Beautify EnhanceImageEffect;
        public GameObject UnderWaterEffect;
        public GameObject DummyHeadObj;

        public void UnderWater(bool under)
        {
            UnderWaterEffect.SetActive(under);
            Player.MoveController.UnderWaterMode = under;
            Player.SetUnderwaterMode(under);
        }

        public void InWaterMode(bool inWater)
        {
            Player.MoveController.InWaterMode = inWater;
        }
    }
}
