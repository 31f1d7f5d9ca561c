/*
 * Keeps one integer per RatingType, all starting at 0, and moves them between PlayerPrefs and the
 * network service. SaveLocalRatings writes them under one PlayerPrefs key as JSON keyed by enum
 * name, encrypted with AES. DeserializeRatingsToModel reads that string back into the dictionary.
 * On Init, if the string exists and the user is logged in, the stored values are loaded and passed
 * to NetworkService.SaveRatings along with the PlayerPrefs key name.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.MainMenuControllers;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// The player's ratings, one number per RatingType. As with the achievements, they are kept in
    /// PlayerPrefs until the account has them.
    /// </summary>
    public class RatingsController : MonoBehaviour
    {
        private GameManager _gameManager;
        /// <summary>
        /// Holds an entry for every RatingType from Init on, so a lookup by any enum value
        /// succeeds.
        /// </summary>
        private Dictionary<RatingType, int> _ratingsDictionary;
        /// <summary>
        /// The PlayerPrefs key used by both saving and loading.
        /// </summary>
        private const string NOT_UPLOADED_RATINGS = "NotUploadedRatings";

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            _ratingsDictionary = new Dictionary<RatingType, int>();
            foreach (RatingType ratingType in Enum.GetValues(typeof(RatingType)))
            {
                _ratingsDictionary[ratingType] = 0;
            }

            //check if we have saved ratings in local storage
            if (PlayerPrefs.HasKey(NOT_UPLOADED_RATINGS) && _gameManager.NetworkService.User.IsLoggedIn)
            {
                DeserializeRatingsToModel();
                SendParseRatings();
            }
        }

        /// <summary>
        /// Public, so callers can load the stored values without sending them; it returns without
        /// change when nothing is stored.
        /// </summary>
        public void DeserializeRatingsToModel()
        {
            if (!PlayerPrefs.HasKey(NOT_UPLOADED_RATINGS))
            {
                return;
            }

            var ratingsString = AES.Decrypt(PlayerPrefs.GetString(NOT_UPLOADED_RATINGS), "RATINGS_KEY_PLACEHOLDER");
            Debug.Log("RATINGS FROM LOCAL" + ratingsString);
            foreach (var rating in new JSONObject(ratingsString).ConvertToDictStringObject())
            {
                // Keys are the enum names written by SaveLocalRatings, and Enum.Parse throws
                // ArgumentException for a name that is no longer a RatingType. Values are cast to
                // int, so 12.9 becomes 12. Types missing from the string keep their current value.
                var ratingType = (RatingType) Enum.Parse(typeof(RatingType), rating.Key);
                _ratingsDictionary[ratingType] = (int) rating.Value.n;
            }
        }

        private void SendParseRatings()
        {
            Debug.Log("SendParseRatings()");
            _gameManager.NetworkService.SaveRatings(_ratingsDictionary, NOT_UPLOADED_RATINGS);
        }

        public void SaveLocalRatings()
        {
            var json = new JSONObject();
            foreach (var rating in _ratingsDictionary)
            {
                json.AddField(rating.Key.ToString(), rating.Value);
            }
            Debug.Log("SaveLocalRatings : " + json);

            // PlayerPrefs.Save writes to disk now instead of waiting for application exit.
            PlayerPrefs.SetString(NOT_UPLOADED_RATINGS, AES.Encrypt(json.ToString(), "RATINGS_KEY_PLACEHOLDER"));
            PlayerPrefs.Save();
        }

        public void ShowUI()
        {
            UiMenuPanel.ShowPanel("RatingsPanel").Init();
        }
    }
}
