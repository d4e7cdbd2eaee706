// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (the platform's player sign-in and
// achievements): a plain stand-in with no platform service. Sign-in succeeds at once as a fixed local
// player unless a test sets Social.TestSignInFails; achievements reported are kept in
// Social.ReportedProgress. Callbacks are called synchronously.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    internal sealed class LocalUser : ILocalUser
    {
        public string id { get; private set; } = string.Empty;
        public string userName { get; private set; } = string.Empty;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            if (!Social.TestSignInFails)
            {
                authenticated = true;
                id = Social.TestPlayerId;
                userName = Social.TestPlayerName;
            }
            Debug.Log("Social.localUser.Authenticate -> " + authenticated);
            if (callback != null) callback(authenticated);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The id and name a sign-in answers with.</summary>
        public static string TestPlayerId = "local-player";
        public static string TestPlayerName = "Local Player";
        /// <summary>Set by a test: sign-ins fail.</summary>
        public static bool TestSignInFails;
        /// <summary>Progress reported so far, by achievement id.</summary>
        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        private static readonly LocalUser s_xLocalUser = new LocalUser();

        public static ILocalUser localUser { get { return s_xLocalUser; } }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social.ShowAchievementsUI");
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool bSuccess = s_xLocalUser.authenticated;
            if (bSuccess) ReportedProgress[achievementID] = progress;
            Debug.Log(string.Format("Social.ReportProgress {0} {1} -> {2}", achievementID, progress, bSuccess));
            if (callback != null) callback(bSuccess);
        }
    }
}
