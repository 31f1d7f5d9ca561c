/*
 * Runs a timed event as a small state machine that ManualUpdate advances each frame with
 * Time.deltaTime. StartEvent moves it from Disabled to Starting. After the start delay it calls
 * StartEventAction and becomes InProgress, and after the event duration it calls StopEventAction
 * and waits. Once the repeat period has passed, it starts again. Subclasses must assign
 * StartEventAction and StopEventAction before updates reach those states.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.EventManager
{
    public class InGameEventBase
    {
        public InGameEvents EventType { get; protected set; }

        public EventState EventState { get; protected set; }

        protected TimeSpan StartDurationTime;
        protected TimeSpan EventDurationTime;
        protected TimeSpan RepeatDurationTime;

        protected float StartTimer;
        protected float RepeatTimer;
        protected float EventTimer;

        protected float StartTime;
        protected float RepeatTime;
        protected float EventTime;

        protected Action StartEventAction;
        protected Action StopEventAction;

        public InGameEventBase(TimeSpan startTime, TimeSpan eventDuration, TimeSpan repeatDuration)
        {
            // The event must end within one repeat period; equal values are allowed.
            if (eventDuration > repeatDuration)
            {
                throw new ArgumentException("eventEventDuration must be less than repeatDuration");
            }

            EventState = EventState.Disabled;

            StartDurationTime = startTime;
            EventDurationTime = eventDuration;
            RepeatDurationTime = repeatDuration;
            InitTimers();
        }

        public virtual void StartEvent()
        {
            EventState = EventState.Starting;
        }

        public virtual void ManualUpdate()
        {
            var deltaTime = Time.deltaTime;

            switch (EventState)
            {
                case EventState.Starting:
                    StartTimer += deltaTime;
                    if (StartTimer >= StartTime)
                    {
                        StartEventAction();
                        StartTimer = 0;
                        EventState = EventState.InProgress;
                    }

                    break;
                case EventState.InProgress:
                    // RepeatTimer keeps counting through InProgress and Wait, so the repeat period
                    // runs from one start to the next. With start 5 s, event 10 s and repeat 30 s,
                    // the event starts at 5 s, stops at 15 s and starts again at 35 s.
                    RepeatTimer += deltaTime;
                    EventTimer += deltaTime;

                    // The event check comes first, so when both timers elapse in the same frame
                    // the event stops and then starts again.
                    if (EventTimer >= EventTime)
                    {
                        EventTimerOnElapsed();
                    }

                    if (RepeatTimer >= RepeatTime)
                    {
                        RepeatTimerOnElapsed();
                    }

                    break;
                case EventState.Wait:
                    RepeatTimer += deltaTime;
                    if (RepeatTimer >= RepeatTime)
                    {
                        RepeatTimerOnElapsed();
                    }

                    break;
                case EventState.Disabled:
                    // Timers are zeroed here, on the first update after StopEvent, so a restart
                    // begins from zero.
                    StartTimer = 0;
                    EventTimer = 0;
                    RepeatTimer = 0;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public virtual void StopEvent()
        {
            // The stop action runs only while in progress, because in Starting the event has not
            // started yet and in Wait it has already stopped.
            if (EventState == EventState.InProgress)
            {
                StopEventAction();
            }
            EventState = EventState.Disabled;
        }

        protected virtual void RepeatTimerOnElapsed()
        {
            RepeatTimer = 0;
            EventState = EventState.InProgress;
            StartEventAction();
        }
        
        protected virtual void EventTimerOnElapsed()
        {
            StopEventAction();
            EventState = EventState.Wait;
            EventTimer = 0;
        }

        protected virtual void InitTimers()
        {
            StartTimer = 0;
            StartTime = (float)StartDurationTime.TotalSeconds;

            EventTimer = 0;
            EventTime = (float)EventDurationTime.TotalSeconds;

            RepeatTimer = 0;
            RepeatTime = (float)RepeatDurationTime.TotalSeconds;
        }
    }
}
