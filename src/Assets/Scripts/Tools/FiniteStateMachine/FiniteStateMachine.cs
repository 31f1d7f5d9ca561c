/*
 * Runs one state at a time, and every state shares a single parameter object. GoTo builds the next
 * state and exits the old one. It then hands the new state the shared parameters and a back
 * reference, raises OnStateChanged, and only then calls Enter.
 */
using System;

namespace Assets.Scripts.Tools.FiniteStateMachine
{
    public class FiniteStateMachine<TStateParamsType>
        where TStateParamsType : class, new()
    {
        /// <summary>
        /// Starts in an empty ZeroState so that the first GoTo has something to exit. CurrentState
        /// stays null until that first GoTo, while CurrentStateType reports ZeroState.
        /// </summary>
        State<TStateParamsType> _state = new ZeroState();

        public FiniteStateMachine()
        {
            StateParams = new TStateParamsType();
        }

        protected event EventHandler OnStateChanged;

        public State<TStateParamsType> CurrentState;

        public void GoTo<TStateType>()
            where TStateType : class, new()
        {
            var nextState = new TStateType() as State<TStateParamsType>;

            _state.Exit();

            _state = nextState;

            _state.StateParams = StateParams;
            _state.Fsm = this;

            CurrentState = _state;

            if (OnStateChanged != null)
                OnStateChanged(this, EventArgs.Empty);

            _state.Enter();
        }

        public Type CurrentStateType { get { return _state.GetType(); } }

        public class ZeroState : State<TStateParamsType>
        {
            public override void Enter()
            {

            }

            public override void Exit()
            {

            }
        }

        protected TStateParamsType StateParams { get; set; }
    }
}
