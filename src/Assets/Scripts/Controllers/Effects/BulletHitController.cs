using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{
    /// <summary>
    /// The hit effect that EffectsController holds.
    /// </summary>
    public class BulletHitController : MonoBehaviour
    {
    }
}
