/*
 * Base class for states run by the machine. A state overrides Enter, Update and Exit as needed and
 * switches states through GoTo, which relies on Fsm having been set by the machine.
 */
namespace Assets.Scripts.Tools.FiniteStateMachine
{
    public abstract class State<TStateParamsType>
        where TStateParamsType : class, new()
    {
        public TStateParamsType StateParams;

        public FiniteStateMachine<TStateParamsType> Fsm;

        protected State()
        {

        }

        public virtual void Enter()
        {

        }

        public virtual void Update()
        {

        }

        public virtual void Exit()
        {

        }

        public void GoTo<TStateType>()
            where TStateType : class, new()
        {
            Fsm.GoTo<TStateType>();
        }
    }
}
