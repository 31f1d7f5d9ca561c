/*
 * An empty marker component; RequireComponent makes Unity add a WorldItem to any GameObject it is
 * attached to.
 */
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Network;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Controllers {
    [RequireComponent(typeof(WorldItem))]
    public class PrePlacedConstructions : MonoBehaviour
    { }
}
