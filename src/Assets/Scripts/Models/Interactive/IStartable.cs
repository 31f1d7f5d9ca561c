/*
 * Contract for objects whose action can be started and stopped.
 */
namespace Assets.Scripts.Models.Interactive
{
    public interface IStartable
    {
        void StartAction();
        void StopAction();
    }
}
