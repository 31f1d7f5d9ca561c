/*
 * Holds a GameObject reference named HitableObject, which is set on the component.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class HitableReference : MonoBehaviour
    {
        public GameObject HitableObject;
    }
}
