// Stand-in for the Facebook.Unity SDK: a plain stand-in with no Facebook behind it. Init succeeds,
// sign-in succeeds at once as a fixed local test user (unless a test makes it cancel), shares and
// app invites answer success, and the friends graph call answers the friend list a test sets
// (empty by default). Every callback is called synchronously, inside the call that asked for it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }
        public string TokenString { get; private set; }

        internal AccessToken(string strUserId, string strToken)
        {
            UserId = strUserId;
            TokenString = strToken;
        }
    }

    public static class FB
    {
        /// <summary>The user id a sign-in answers with.</summary>
        public static string TestUserId = "fb-local-user";
        /// <summary>Set by a test: the next sign-ins are cancelled by the "user".</summary>
        public static bool TestLoginCancelled;
        /// <summary>Set by a test: the friends the graph call "/me/friends" answers (id, name).</summary>
        public static readonly List<KeyValuePair<string, string>> TestFriends = new List<KeyValuePair<string, string>>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Debug.Log("FB.Init");
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            CheckInit();
            LoginResult result;
            if (TestLoginCancelled)
            {
                result = new LoginResult(null);
                result.Cancelled = true;
                result.Set("cancelled", true);
            }
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken(TestUserId, "local-token-" + Guid.NewGuid().ToString("N"));
                result = new LoginResult(AccessToken.CurrentAccessToken);
                result.Set("user_id", TestUserId);
                result.Set("access_token", AccessToken.CurrentAccessToken.TokenString);
            }
            Debug.Log("FB.LogInWithReadPermissions " + result);
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            Debug.Log("FB.LogOut");
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>A feed post; nothing is posted anywhere, so the answer carries no post id.</summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
            Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            CheckInit();
            Debug.Log(string.Format("FB.FeedShare to='{0}' link='{1}' name='{2}' caption='{3}' description='{4}'", toId, link, linkName, linkCaption, linkDescription));
            ShareResult result = new ShareResult();
            if (!IsLoggedIn) result.Error = "not logged in";
            if (callback != null) callback(result);
        }

        /// <summary>Graph call. Only "me/friends" has data here: { "data": [ { "id", "name" }, ... ] }.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            CheckInit();
            GraphResult result = new GraphResult();
            string strPath = query == null ? string.Empty : query.Split('?')[0].Trim('/');
            if (!IsLoggedIn)
                result.Error = "not logged in";
            else if (method == HttpMethod.GET && strPath == "me/friends")
            {
                List<object> listData = new List<object>();
                foreach (KeyValuePair<string, string> friend in TestFriends)
                    listData.Add(new Dictionary<string, object> { { "id", friend.Key }, { "name", friend.Value } });
                result.Set("data", listData);
            }
            else
                result.Error = "unknown graph path " + query;
            Debug.Log("FB.API " + query + " " + result);
            if (callback != null) callback(result);
        }

        private static void CheckInit()
        {
            if (!IsInitialized) throw new InvalidOperationException("FB.Init has not been called");
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                CheckInit();
                Debug.Log(string.Format("FB.Mobile.AppInvite link='{0}' preview='{1}'", appLinkUrl, previewImageUrl));
                AppInviteResult result = new AppInviteResult();
                if (!IsLoggedIn) result.Error = "not logged in";
                else result.Set("didComplete", true);
                if (callback != null) callback(result);
            }
        }
    }
}
