namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class RaftHookController : BaseItemController
    {
        public enum HookMode
        {
            Stay,
            Thrown,
            Pulling
        }

        public HookMode HookState { get; private set; }
    }
}
