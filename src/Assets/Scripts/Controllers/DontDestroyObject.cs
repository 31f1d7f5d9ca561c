/*
 * Keeps this GameObject alive when Unity loads a new scene.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class DontDestroyObject : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(transform.gameObject);
        }
    }
}
