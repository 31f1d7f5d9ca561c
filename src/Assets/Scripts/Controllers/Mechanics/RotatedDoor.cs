/*
 * An interactive door that plays "Door_Open" or "Door_Close" on its Animation component, switching
 * between the two on each Use call.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics
{
    public class RotatedDoor : MonoBehaviour, IBaseInteractive
    {
        private Animation _animation;
        private bool _isOpened;

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public bool OneTimeUse
        {
            get;
            set;
        }

        /// <summary>
        /// MainGameObject points to the door's own object, and OneTimeUse is set to true for every
        /// door when it wakes.
        /// </summary>
        private void Awake()
        {
            MainGameObject = gameObject;
            OneTimeUse = true;
        }


        /// <summary>
        /// The Animation component is looked up on first use and cached. Every call returns true,
        /// and pvc is not read.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            if (_animation == null)
            {
                _animation = GetComponent<Animation>();
            }
            if (!_isOpened)
            {
                _animation.Play("Door_Open");
                _isOpened = true;
            }
            else
            {
                _animation.Play("Door_Close");
                _isOpened = false;
            }
            return true;
        }

        /// <summary>
        /// Always false, so the door never reports that it is busy.
        /// </summary>
        public bool IsUsing()
        {
            return false;
        }
    }
}
