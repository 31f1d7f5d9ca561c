/*
 * Disable timing with Direction's signs: -1 reverse, 0 never, 1 forward.
 */
namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1
    }
}
