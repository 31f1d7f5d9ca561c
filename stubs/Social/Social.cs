// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the active social platform, its local user
// and achievement progress. The default platform signs a local player in and records progress per achievement id.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }

    public interface ILocalUser
    {
        string id { get; }

        string userName { get; }

        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    // A player on this machine: signing in always succeeds.
    internal sealed class LocalUser : ILocalUser
    {
        public LocalUser(string id, string userName)
        {
            this.id = id;
            this.userName = userName;
        }

        public string id { get; private set; }

        public string userName { get; private set; }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null) callback(true);
        }

        internal void SignOut() { authenticated = false; }
    }

    // The default platform: a local player and the last progress reported for each achievement id.
    internal sealed class Local : ISocialPlatform
    {
        private readonly LocalUser _user = new LocalUser("local-player", "Local Player");

        internal readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

        public ILocalUser localUser { get { return _user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Progress[achievementID] = progress;
            if (callback != null) callback(true);
        }
    }
}
