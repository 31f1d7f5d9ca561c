/*
 * Sub-panel kinds: Tools, Devices, Enviroment, and ResourcesCraft.
 */
namespace Assets.Scripts.UI.HUD.raft
{
    public enum SubPanelType
    {
        Tools,
        Devices,
        Enviroment,
        ResourcesCraft
    }
}
