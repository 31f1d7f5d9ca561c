using UnityEngine;

namespace Assets.Scripts.Controllers.ZoneSystem.ZoneApi
{
    /// <summary>
    /// The area of a zone: the box of its object's position and scale.
    /// </summary>
    public class ZoneApi : MonoBehaviour
    {
        public Vector3 GetRandomPointVector3()
        {
            var center = transform.position;
            var half = transform.lossyScale * 0.5f;
            return new Vector3(Random.Range(center.x - half.x, center.x + half.x), center.y,
                Random.Range(center.z - half.z, center.z + half.z));
        }
    }
}
