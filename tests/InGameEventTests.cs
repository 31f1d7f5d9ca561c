/*
 * Drives an InGameEventBase subclass by hand, one second of engine time per step, with
 * ManualUpdate called after each step, and counts its start and stop actions. With the 2, 3 and 10
 * second settings it is in progress after 3 steps, waiting after 6 and in progress again after 13.
 * A StopEvent call while it runs disables it and still runs the stop action.
 */
using System;
using Assets.Scripts.Controllers.MainManagers.EventManager;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class InGameEventTests
    {
        private class CountingEvent : InGameEventBase
        {
            public int Started, Stopped;

            public CountingEvent() : base(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(3), TimeSpan.FromSeconds(10))
            {
                StartEventAction = () => Started++;
                StopEventAction = () => Stopped++;
            }
        }

        [Fact]
        public void AnEventStartsAfterItsDelayStopsAfterItsDurationRepeatsAndRunsItsStopActionWhenStoppedInProgress()
        {
            // Reset gives a clean engine clock, so the step counts below line up with the event's
            // times.
            Engine.Reset();
            var e = new CountingEvent();
            e.StartEvent();
            for (int i = 0; i < 3; i++) { Engine.Step(1f); e.ManualUpdate(); }
            Assert.Equal(EventState.InProgress, e.EventState);
            Assert.Equal(1, e.Started);
            for (int i = 0; i < 3; i++) { Engine.Step(1f); e.ManualUpdate(); }
            Assert.Equal(EventState.Wait, e.EventState);
            Assert.Equal(1, e.Stopped);
            for (int i = 0; i < 7; i++) { Engine.Step(1f); e.ManualUpdate(); }
            Assert.Equal(EventState.InProgress, e.EventState);
            Assert.Equal(2, e.Started);

            // Stopped while in progress, it runs its stop action.
            e.StopEvent();
            // Stopping while in progress moves the event to Disabled and raises Stopped from 1 to
            // 2.
            Assert.Equal(EventState.Disabled, e.EventState);
            Assert.Equal(2, e.Stopped);
        }
    }
}
