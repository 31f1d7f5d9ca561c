/*
 * Player animation states, from idle and movement to three attack kinds.
 */
namespace Assets.Scripts.Models
{
    public enum PlayerAnimationType
    {
        Idle,
        Walk,
        Run,
        MeleeAttack,
        Jump,
        BowAttack,
        ColtAttack
    }
}
