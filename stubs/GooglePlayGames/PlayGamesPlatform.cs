// Stand-in for Google Play Games (GooglePlayGames): the platform and its client configuration. It signs the
// local player in, records achievement progress and shows nothing.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;

        private readonly LocalUser _user = new LocalUser("local-player", "Local Player");

        // Steps added per achievement id (IncrementAchievement) and the last progress reported (ReportProgress).
        internal readonly Dictionary<string, int> Steps = new Dictionary<string, int>();
        internal readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            Configuration = configuration;
            RealTime = new LocalRealTimeClient(_user);
        }

        internal PlayGamesClientConfiguration Configuration { get; private set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null) _instance = new PlayGamesPlatform(new PlayGamesClientConfiguration());
                return _instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _instance = new PlayGamesPlatform(configuration);
        }

        /// <summary>Makes this platform Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return _user; } }

        public IRealTimeMultiplayerClient RealTime { get; private set; }

        /// <summary>
        /// silent is ignored here, unlike the plugin, where a silent call shows no sign-in UI.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            _user.Authenticate(callback);
        }

        public void SignOut()
        {
            _user.SignOut();
        }

        /// <summary>
        /// Unlike the plugin, nothing reaches Google Play: steps only add up in Steps, an id not
        /// seen before starts from 0, and a given callback always gets true.
        /// </summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            int total;
            Steps.TryGetValue(achievementID, out total);
            Steps[achievementID] = total + steps;
            if (callback != null) callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress[achievementID] = progress;
            if (callback != null) callback(true);
        }

        public void ShowAchievementsUI()
        {
        }
    }

    public class PlayGamesClientConfiguration
    {
        internal PlayGamesClientConfiguration()
        {
        }

        internal bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            private bool _savedGames;

            public Builder EnableSavedGames()
            {
                _savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { SavedGamesEnabled = _savedGames };
            }
        }
    }
}
