using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// The main menu's background: one of its cameras, chosen at random, is on.
    /// </summary>
    public class BackgroundCameraSelector : MonoBehaviour
    {
        public GameObject[] BackgroundCameras;

        public void Initialize()
        {
            var selected = Random.Range(0, BackgroundCameras.Length);
            for (int i = 0; i < BackgroundCameras.Length; i++)
            {
                BackgroundCameras[i].SetActive(i == selected);
            }
        }
    }
}
