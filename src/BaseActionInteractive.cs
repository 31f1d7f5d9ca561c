/// <summary>
/// Counts down a duration set by Init and sets IsFinished once it reaches zero. Update does nothing
/// before Init or after finishing. For example, Init(2) followed by two 1-second updates finishes
/// it.
/// </summary>
public class BaseActionInteractive
{
    protected float ActionTime;
    protected bool IsInitialized;

    public bool IsFinished { get; protected set; }

    public void Init(float actionTime)
    {
        ActionTime = actionTime;
        IsFinished = false;
        IsInitialized = true;
    }

    public virtual void Update(float deltaTime)
    {
        if (IsFinished || !IsInitialized)
        {
            return;
        }

        ActionTime -= deltaTime;
        if (ActionTime <= 0)
        {
            IsFinished = true;
        }
    }
}
