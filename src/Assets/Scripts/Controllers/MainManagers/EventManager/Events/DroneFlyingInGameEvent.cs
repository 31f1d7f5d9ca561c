/*
 * Ties the base timed-event cycle to a helicopter AI: each start of the cycle calls StartFlying
 * and each stop calls StopFlying. The timings pass straight to the base, which rejects an event
 * duration longer than the repeat duration.
 */
using System;
using Assets.Scripts.Controllers.Characters.Behaviours;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.EventManager.Events
{
    public class DroneFlyingInGameEvent : InGameEventBase
    {
        private HelicopterAi _droneAi;

        public DroneFlyingInGameEvent(HelicopterAi droneAi, TimeSpan startTime, TimeSpan eventDuration,
            TimeSpan repeatDuration) : base(startTime, eventDuration, repeatDuration)
        {
            _droneAi = droneAi;
            EventType = InGameEvents.DroneFlying;
            StartEventAction = DroneStartFlying;
            StopEventAction = DroneStopFlying;
        }

        private void DroneStartFlying()
        {
            _droneAi.StartFlying();
            Debug.Log("START FLYING");
        }
        private void DroneStopFlying()
        {
            _droneAi.StopFlying();
            Debug.Log("STOP FLYING");
        }
    }
}
