/*
 * Common base class for world objects; it adds nothing to MonoBehaviour itself.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Base
{
    public class BaseWorldObject : MonoBehaviour
    {
    }
}
