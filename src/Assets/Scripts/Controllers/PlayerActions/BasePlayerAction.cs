/*
 * Implements timed player actions. The base class adds each frame's delta time and marks IsDone
 * once the total reaches ActionTime. The three attack classes each set a duration and a hit moment
 * and invoke OnAttackTime once the time passes that moment. Callers run Init, then call OnUpdate
 * every frame.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.PlayerActions
{
    /// <summary>
    /// With ActionTime left at 0, the first OnUpdate finishes the action, even with a delta of 0.
    /// </summary>
    public class BasePlayerAction
    {
        public bool IsDone { get; protected set; }
        protected float CurrentActionTime = 0f;
        protected float ActionTime = 0f;

        public virtual void Init()
        {
        }

        /// <summary>
        /// Once done, time stops accumulating, so CurrentActionTime keeps the value from the
        /// finishing frame.
        /// </summary>
        public virtual void OnUpdate(float deltaTime)
        {
            if (IsDone)
                return;

            CurrentActionTime += deltaTime;
            if (CurrentActionTime >= ActionTime)
            {
                IsDone = true;
            }
        }
    }

    /// <summary>
    /// Lasts 2.7 s and hits after 2.4 s. With 0.5 s frames the total reaches 2.5 on the fifth
    /// update, which fires the hit, and 3.0 on the sixth, which sets IsDone.
    /// </summary>
    public class BowAttack : BasePlayerAction
    {
        public Action OnAttackTime;
        private float _attackTime;
        /// <summary>
        /// Init never clears this flag, so one instance invokes OnAttackTime at most once.
        /// </summary>
        private bool _attacked;

        public override void Init()
        {
            base.Init();
            ActionTime = 2.7f;
            _attackTime = 2.4f;
            CurrentActionTime = 0f;
        }

        public override void OnUpdate(float deltaTime)
        {
            // The base call runs first so the check below sees this frame's time. Being done needs
            // at least 2.7 and the hit needs more than 2.4, so a finished action has always hit. A
            // single 3.0 s frame does both in one call.
            base.OnUpdate(deltaTime);

            if (!_attacked && CurrentActionTime > _attackTime)
            {
                _attacked = true;
                if (OnAttackTime != null)
                {
                    OnAttackTime();
                }
            }
        }
    }

    /// <summary>
    /// Lasts 1.3 s and hits after 1 s. With 0.25 s frames the total is exactly 1.0 after four
    /// updates, which does not pass the strict &gt;, so the hit fires at 1.25 on the fifth.
    /// </summary>
    public class HandAttack : BasePlayerAction
    {
        public Action OnAttackTime;
        private float _attackTime;
        private bool _attacked;

        public override void Init()
        {
            base.Init();
            ActionTime = 1.3f;
            _attackTime = 1f;
            CurrentActionTime = 0f;
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (!_attacked && CurrentActionTime > _attackTime)
            {
                _attacked = true;
                if (OnAttackTime != null)
                {
                    OnAttackTime();
                }
            }
        }
    }

    /// <summary>
    /// The shortest attack: it hits once past 0.4 s and is done at 0.6 s.
    /// </summary>
    public class MeleeAttack : BasePlayerAction
    {
        public Action OnAttackTime;
        private float _attackTime;
        private bool _attacked;

        public override void Init()
        {
            base.Init();
            ActionTime = 0.6f;
            _attackTime = 0.4f;
            CurrentActionTime = 0f;
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (!_attacked && CurrentActionTime > _attackTime)
            {
                _attacked = true;
                if (OnAttackTime != null)
                {
                    OnAttackTime();
                }
            }
        }
    }
}
