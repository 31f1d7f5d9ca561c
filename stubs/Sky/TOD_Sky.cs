// Stand-in for the Time of Day sky (TOD_Sky, global namespace): a component that only holds the hour the game sets.
using System;
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
}

[Serializable]
public class TOD_CycleParameters
{
    public float Hour;
}
