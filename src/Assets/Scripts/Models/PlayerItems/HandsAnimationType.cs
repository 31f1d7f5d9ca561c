/*
 * Hand animation states: show, idle, run, attack, reload, or custom.
 */
namespace Assets.Scripts.Models.PlayerItems
{
    public enum HandsAnimationType
    {
        Show,
        Idle,
        Run,
        Attack,
        Reload,
        Custom
    }
}
