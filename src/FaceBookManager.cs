using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook sign-in, friends, invites and feed shares. UILogin's Facebook button only creates this
/// manager: creating it initialises Facebook, signs in and then sends the server login through
/// UILogin.SendFBLogin.
/// </summary>
public class FaceBookManager : SCSingleton<FaceBookManager>
{
	void Awake()
	{
		FB.Init(OnInitComplete, OnHideUnity);
	}

	/// <summary>
	/// The manager lives only while signed in: after a cancelled sign-in or a logout it ends itself,
	/// so the next tap on the Facebook button creates it again and signs in again.
	/// </summary>
	void Update()
	{
		if (FB.IsLoggedIn == false)
			Destroy(gameObject);
	}

	void OnInitComplete()
	{
		if (FB.IsLoggedIn == false)
			FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, OnLoginResult);
		else
			SendLogin();
	}

	void OnHideUnity(bool bIsGameShown)
	{
	}

	void OnLoginResult(ILoginResult result)
	{
		if (FB.IsLoggedIn)
			SendLogin();
		else
			Debug.Log("FB Login false : " + result);
	}

	void SendLogin()
	{
		if (SCSingleton<UIManager>.instance.CurrentUI() is UILogin)
			(SCSingleton<UIManager>.instance.CurrentUI() as UILogin).SendFBLogin();
	}

	/// <summary>
	/// Reads the friends list, keeps it in GAMEDATA.SC_FACEBOOKFRIEND and sends their ids to the
	/// server as one comma-separated string.
	/// </summary>
	public void InitFacebookFreinds()
	{
		FB.API("/me/friends", HttpMethod.GET, OnFriendsResult);
	}

	void OnFriendsResult(IGraphResult result)
	{
		if (!string.IsNullOrEmpty(result.Error) || result.ResultDictionary == null || !result.ResultDictionary.ContainsKey("data"))
		{
			Debug.Log("FB Friends Error : " + result.Error);
			return;
		}

		List<T_FACEBOOK_FRIEND_DATA> listFriend = new List<T_FACEBOOK_FRIEND_DATA>();
		List<string> listFriendID = new List<string>();
		foreach (object xData in (List<object>)result.ResultDictionary["data"])
		{
			Dictionary<string, object> dicFriend = (Dictionary<string, object>)xData;
			T_FACEBOOK_FRIEND_DATA tFriend = new T_FACEBOOK_FRIEND_DATA();
			tFriend.strID = dicFriend["id"] as string;
			tFriend.strName = dicFriend["name"] as string;
			listFriend.Add(tFriend);
			listFriendID.Add(tFriend.strID);
		}
		SCSingleton<MainApp>.instance.GAMEDATA.SC_FACEBOOKFRIEND = listFriend;

		SCSingleton<WebNetworkSendManager>.instance.SCFacebookFriendAdd(string.Join(",", listFriendID.ToArray()));
	}

	/// <summary>
	/// Invites friends to the game; a completed invite is rewarded by the server.
	/// </summary>
	public void AppInvite()
	{
		FB.Mobile.AppInvite(new System.Uri(SCDEFINE.URL_FACEBOOK_APP_LINK), null, OnAppInviteResult);
	}

	void OnAppInviteResult(IAppInviteResult result)
	{
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("AppInvite Error : " + result.Error);
			return;
		}
		SCSingleton<WebNetworkSendManager>.instance.SCFaceBookInvite();
	}

	/// <summary>
	/// Level-up boast: a feed post whose success is rewarded with the level share coin.
	/// </summary>
	public void FBFeedShare(string strName, string strDescription, string strCaption)
	{
		FBFeedShareCallBackEvent(strName, strDescription, strCaption, OnFeedShareResult);
	}

	/// <summary>
	/// A feed post linking the game's store page. The callers' callbacks treat a result with no
	/// error, no cancel and no post id as success.
	/// </summary>
	public void FBFeedShareCallBackEvent(string strName, string strDescription, string strCaption, FacebookDelegate<IShareResult> callback)
	{
		FB.FeedShare(string.Empty, new System.Uri(SCDEFINE.GetURL(SCDEFINE.URLType.APPSTORE)), strName, strCaption, strDescription, null, string.Empty, callback);
	}

	void OnFeedShareResult(IShareResult result)
	{
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("FeedShare Error : " + result.Error);
		}
		else if (!string.IsNullOrEmpty(result.PostId))
		{
			Debug.Log(result.PostId);
		}
		else
		{
			SCSingleton<WebNetworkSendManager>.instance.SCGetFaceBookLevelShareCoin();
		}
	}
}
