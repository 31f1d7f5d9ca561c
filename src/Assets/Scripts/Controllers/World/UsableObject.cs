/*
 * Interactive object whose Use succeeds and returns true only while Locked is false.
 * MainGameObject is set to its own game object in Awake.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;

using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class UsableObject : MonoBehaviour, IBaseInteractive
    {
        public bool Locked;

        public bool OneTimeUse { get; set; }

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        void Awake()
        {
            MainGameObject = gameObject;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            // A locked object refuses use and returns false without starting its action.
            if(!Locked)
            {
                StartAction();
                return true;
            }

            return false;
        }

        public bool IsUsing()
        {
            return true;
        }

        private void StartAction()
        {

        }


    }
}
