// Stand-in for the AQUAS water package (global namespace): AQUAS_Reflection and RenderQueueWaterEditor, components that only hold state.
using UnityEngine;

public class AQUAS_Reflection : MonoBehaviour
{
}

public class RenderQueueWaterEditor : MonoBehaviour
{
    public int renderQueueIndex = -1;
}
