/*
 * Drives the intro cutscene. Awake finds the GameManager, stops the music, makes the fade quad
 * fully opaque and hides the engine fire. The public methods then fade the quad in or out while
 * playing engine sounds or a full-screen caption, switch to crash sounds, show the fire, and hand
 * off to SaveLoadManager to start a new game.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.ScriptedScenes
{
    public class CameraFadeControl : MonoBehaviour
    {
        public Renderer FadeQuadRenderer;
        public GameObject EngineFire;

        private GameManager _gameManager;

        private void Awake()
        {
            _gameManager = FindObjectOfType<GameManager>();
            _gameManager.SoundManager.StopMusic("exigence", 0.3f);

            // Renderer.material gives this renderer its own material instance, so changing the
            // alpha does not affect other objects.
            var mat = FadeQuadRenderer.material;
            mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1f);
            EngineFire.SetActive(false);
        }

        public void StartFadeIn()
        {
            // Alpha goes from 1 to 0 over 3.5 s, revealing the scene while the engine loop plays.
            StartCoroutine(ChangeAlpha(3.5f, 1f, 0f));
            _gameManager.SoundManager.PlayAtmoshere("airplane_engine_work", 0.5f, 1f, true);
        }

        public void StartFadeOut()
        {
            StartCoroutine(ChangeAlpha(4f, 0f, 1f));
            // Covers the scene over 4 s. The caption fades in over 3 s, holds for 4 s and fades
            // out over 2 s.
            _gameManager.DisplayManager.FullScreenText.ShowText("OCEAN IS HOME", 3f, 4, 2.0f);
        }

        /// <summary>
        /// Alpha follows the fraction of elapsed time, so with time 4 it is 0.5 after 2 s. The loop
        /// ends before the fraction reaches 1, so the final line sets the exact target. A time of 0
        /// applies it at once.
        /// </summary>
        private IEnumerator ChangeAlpha(float time, float from, float to)
        {
            Material mat = FadeQuadRenderer.material;

            float timeChange = 0f;
            while (timeChange < time)
            {
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, Mathf.Lerp(from, to, timeChange / time));

                timeChange += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, to);
        }

        public void StartEngineFailureSounds()
        {
            _gameManager.SoundManager.StopAtmoshere("airplane_engine_work", 0f);
            _gameManager.SoundManager.PlayAtmoshere("airplane_crash", 0f, 1f, false);
        }

        public void StartEngineFire()
        {
            EngineFire.SetActive(true);
        }

        public void StartNewGame()
        {
            _gameManager.DisplayManager.LoaderScreen.Show();
            _gameManager.DataManager.SaveLoadManager.StartNewGame();
        }
    }
}
