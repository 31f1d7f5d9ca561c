/*
 * Holds a list of timed events and advances each one once per frame. StartEvent starts every event
 * of the given type that is currently Disabled and leaves running ones alone. StopAllEvents stops
 * all of them.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.EventManager
{
    public class InGameEventManager : MonoBehaviour, IInitializable
    {
        public List<InGameEventBase> Events;

        private void Update()
        {
            // Events stays null until Init, so updates do nothing before then. Init replaces the
            // list, so any events added earlier are dropped.
            if (Events == null)
            {
                return;
            }

            for (int i = 0; i < Events.Count; i++)
            {
                Events[i].ManualUpdate();
            }
        }

        public void Init(GameManager gameManager)
        {
            Events = new List<InGameEventBase>();
        }

        public void StartEvent(InGameEvents inGameEvent)
        {
            for (int i = 0; i < Events.Count; i++)
            {
                var _event = Events[i];

                if (_event.EventType == inGameEvent && _event.EventState == EventState.Disabled)
                {
                    _event.StartEvent();
                }
            }
        }

        public void StopAllEvents()
        {
            for (int i = 0; i < Events.Count; i++)
            {
                Events[i].StopEvent();
            }
        }
    }
}
