/*
 * Lets a dummy head object point to the player's real head object.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using BeautifyEffect;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class DummyPlayerHeadObject : MonoBehaviour
    {
        public PlayerHeadObject PlayerRealHead;
    }
}
