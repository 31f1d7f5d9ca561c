/*
 * Keeps the sound state as data: the shared effect and music volumes, maps of playing music and
 * looped atmospheres to their volumes, and the name of the last one-shot sound. Initialize sets
 * the static Instance, so code that reaches the manager through Instance needs Initialize to have
 * run first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Keeps the volumes and what is playing: the music, the atmosphere sounds and the last effect.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private const string MENU_MUSIC = "exigence";

        public static SoundManager Instance { get; private set; }

        private GameManager _gameManager;

        private float _commonFxVolume = 1f;
        private float _commonMusicVolume = 1f;

        /// <summary>
        /// Both maps are keyed by name, so playing a name that is already in a map only replaces
        /// its volume.
        /// </summary>
        private Dictionary<string, float> _playingMusic = new Dictionary<string, float>();
        private Dictionary<string, float> _playingAtmospheres = new Dictionary<string, float>();
        private string _lastFx;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            Instance = this;
        }

        public void SetCommonFxVolume(float volume)
        {
            _commonFxVolume = volume;
        }

        public void SetCommonMusicVolume(float volume)
        {
            _commonMusicVolume = volume;
        }

        public void PlayUiSound(string soundName)
        {
            _lastFx = soundName;
        }

        public void PlayGameFxForced(string soundName, float delay, float volume, bool loop)
        {
            _lastFx = soundName;
        }

        public void StopMusic(string musicName, float fadeTime)
        {
            _playingMusic.Remove(musicName);
        }

        /// <summary>
        /// A looped atmosphere stays in the map until StopAtmoshere removes it. A one-shot
        /// atmosphere only becomes the last effect, the same way a UI sound does.
        /// </summary>
        public void PlayAtmoshere(string atmosphereName, float fadeTime, float volume, bool loop)
        {
            if (loop)
            {
                _playingAtmospheres[atmosphereName] = volume;
            }
            else
            {
                _lastFx = atmosphereName;
            }
        }

        public void StopAtmoshere(string atmosphereName, float fadeTime)
        {
            _playingAtmospheres.Remove(atmosphereName);
        }

        private void PlayMusic(string musicName, float volume)
        {
            _playingMusic[musicName] = volume;
        }

        private void OnLevelWasLoaded(int level)
        {
            // Menu music is added each time the scene at the main menu's index loads, and it stays
            // in the map until StopMusic removes it.
            if (level == SaveLoadManager.SCENE_MAIN_MENU)
            {
                PlayMusic(MENU_MUSIC, 1f);
            }
        }
    }
}
