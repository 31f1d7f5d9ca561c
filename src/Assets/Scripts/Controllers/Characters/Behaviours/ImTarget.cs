using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    /// <summary>
    /// Marks an object that a FieldOfView looks for.
    /// </summary>
    public class ImTarget : MonoBehaviour
    {
    }
}
