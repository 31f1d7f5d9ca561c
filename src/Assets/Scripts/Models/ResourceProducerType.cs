/*
 * Resource source kinds: trees, wood logs, and several stone types.
 */
namespace Assets.Scripts.Models
{
    public enum ResourceProducerType
    {
        None,
        Tree,
        WoodLogs,
        Stone,
        SandStone,
        MetalOreStone,
        SulfurOreStone,
        ClayStone
    }
}
