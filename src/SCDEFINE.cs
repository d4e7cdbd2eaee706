/// <summary>
/// Holds game-wide enums and constants, such as resource paths, ad and achievement keys and table
/// indexes, and static helpers. The helpers build the client version string, open store or site
/// URLs, quit the application, look up portrait sprites and derive a numeric device key. They read
/// the GameController, SpecManager and WebNetworkSendManager singletons.
/// </summary>
public class SCDEFINE
{
	public const int SC_FULL_VERSION = 1;
	public enum ERRORTYPE
	{
		NORMAL,
		UPDATE,
		QUIT
	}
	public enum TutorialProgress
	{
		ACCOUNT_CREATE,
		FIRST_ENTER_LOBBY,
		FIRST_ENTER_STAGE_SELECT,
		FIRST_ENTER_MATCH,
		FIRST_ENTER_GAME,
		FIRST_END_GAME
	}
	public enum UseAssetBundle
	{
		YES,
		NO
	}
	public enum ServerVersion
	{
		SHOOTINGCHAMPION_TEST_999,
		SHOOTINGCHAMPION_LIVE_DORRENIX,
		SHOOTINGCHAMPION_LIVE_CYBERO,
		SHOOTINGCHAMPION_LIVE_100,
		SHOOTINGCHAMPION_LIVE_IOS_12,
		SHOOTINGCHAMPION_LIVE_AOS_12
	}
	/// <summary>
	/// Numbering starts at 1, so the members run from 1 (WEAPON) to 10 (REAL_MONEY) and 0 is not a
	/// member.
	/// </summary>
	public enum GOODS_TYPE
	{
		GOODS_TYPE_WEAPON = 1,
		GOODS_TYPE_GOLD,
		GOODS_TYPE_DIAMOND,
		GOODS_TYPE_EXP,
		GOODS_TYPE_VIP,
		GOODS_TYPE_PACKAGE,
		GOODS_TYPE_LOTTERY,
		GOODS_TYPE_CHATTING,
		GOODS_TYPE_PHOTO,
		GOODS_TYPE_REAL_MONEY
	}
	public enum POPUPTYPE
	{
		NONE,
		CONFIRM_TYPE,
		INPUT_TYPE
	}
	public enum NOTICEPOPUPTYPE
	{
		NONE,
		OEN_BUTTON,
		TWO_BUTTON
	}
	public enum URLType
	{
		APPSTORE,
		OFFCIALSITE,
		HOMEPAGE
	}
	/// <summary>
	/// Both flags are negative.
	/// </summary>
	public enum SEASON_REWARD_FLAG
	{
		REWARD_COMPLETE = -2,
		REWARD_NONE = -1
	}
	public enum WeaponType
	{
		RIFLE = 1,
		SNIPER
	}
	public enum SOLMEMEX_CATEGORY
	{
		LEVELUP,
		MAINQUEST,
		SHOP,
		INAPP,
		TUTO,
		WORLD,
		LEAGUE,
		NEW
	}
	public enum Prefablist
	{
		TEST,
		LOGIN,
		LOBBY,
		NONE
	}
	public enum PushEvent
	{
		Roulette = 1,
		NewSeason
	}
	public enum LoginPlatform
	{
		NONE,
		FACEBOOK,
		GOOGLE,
		GUEST,
		GAMECENTER
	}
	public enum ACCOUNTBINDINGTYPE
	{
		TYPE_NONE,
		TYPE_FACEBOOK,
		TYPE_GOOGLE,
		TYPE_GUEST,
		TYPE_GAMECENTER
	}
	/// <summary>
	/// GOLD is 2 and GEM is 3.
	/// </summary>
	public enum E_PROD_TYPE
	{
		GOLD = 2,
		GEM
	}
	public enum E_SHOP_TYPE
	{
		GOLD = 4
	}
	/// <summary>
	/// MAX equals 13, the number of languages before it, so it can size arrays or bound loops over
	/// languages.
	/// </summary>
	public enum LANGUAGE
	{
		LANGUAGE_KOREAN,
		LANGUAGE_ENGLISH,
		LANGUAGE_JAPANESE,
		LANGUAGE_FRECH,
		LANGUAGE_GERMAN,
		LANGUAGE_RUSSIAN,
		LANGUAGE_SPANISN,
		LANGUAGE_ITALIAN,
		LANGUAGE_PORTUGUESE,
		LANGUAGE_INDONESIAN,
		LANGUAGE_TURKISH,
		LANGUAGE_POLISH,
		LANGUAGE_VIETNAM,
		MAX
	}
	public enum SC_MAX_BUTTON_TYPE
	{
		SIX = 6
	}
	public enum TUTORIAL_INDEX
	{
		PLAY_ENTERLOBBY_STEP = 1
	}
	public enum VIBRATE_USE
	{
		NOT_USE,
		USE
	}
	/// <summary>
	/// Event ids for UIManager.SendUIEvent/OnEvent; each equals the SceneMsgID case its payload fits.
	/// </summary>
	public static class UI_EVENT
	{
		/// <summary>
		/// UI_CLOSE and EVENT_WORLD_BACK share one SceneMsgID, as do UI_WEAPONINVEN_CLASS and
		/// EVENT_WEAPON_INVENTORY_OPEN, so a handler switching on the id treats each pair alike.
		/// </summary>
		public const uint UI_CLOSE = (uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA;
		public const uint UI_WEAPONINVEN_CLASS = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_INVEN;
	}
	public static class EVENT_ID
	{
		public const uint EVENT_WORLD_SELECT = (uint)SceneMsgID.SEND_ENTER_GAME;
		// Back from the match result. No case opens the stage map, so it goes back to the lobby.
		public const uint EVENT_WORLD_BACK = (uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA;
		public const uint EVENT_WEAPON_INVENTORY_OPEN = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_INVEN;
	}
	public static class LOBBYEVENT
	{
		/// <summary>
		/// These take their values from SceneMsgID, so renumbering that enum changes them too.
		/// </summary>
		public const uint DAILY_POPUP = (uint)SceneMsgID.LOBBY_MSG_EVENT_SHOP_OPEN;
		public const uint ROULETTE_POPUP = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_ROULETTE;
		public const uint CASINO_POPUP = (uint)SceneMsgID.SCENE_MSG_MOVE_TO_CHALLENGE;
	}
	public static class LOGINEVENT
	{
		// No case closes the game, so like the id 0 sent after login it is left unhandled.
		public const uint FOURCE_CLOSE = 0;
	}
	public const string IGAWORKS_IOS_APP_KEY = "YOUR_IGAWORKS_IOS_APP_KEY";
	public const string IGAWORKS_IOS_HASH_KEY = "YOUR_IGAWORKS_IOS_HASH_KEY";
	public const string ATLAS_PREFAB_PATH = "Atlas/";
	public const string UI_PREFAB_PATH = "Prefab/UI/";
	public const string EFFECT_PATH = "Prefab/Effect/";
	public const string UI_DEFAULT_PREFAB_PATH = "Prefab/UI/";
	public const string SPEC_PATH = "Assets/RawResources/Database/";
	public const string DEFAULT_SPEC_PATH = "Database/";
	/// <summary>
	/// AudioManager.GetClip prefixes this to every sound name before loading from Resources.
	/// </summary>
	public const string AUDIO_PATH = "Sounds/";
    public const string HTTP_HEADER_STATE = "STATUS";
    public const string HTTP_HEADER_STATE_OK = "HTTP/1.1 200 OK";
	public const int ERROR_CODE_OK = 0;
	public const int ERROR_CODE_ERROR = 1;
    public const string AD_UNITYADS_ANDROID = "YOUR_UNITYADS_ANDROID_GAME_ID";
    public const string AD_UNITYADS_IOS = "YOUR_UNITYADS_IOS_GAME_ID";
    public const string URL_FACEBOOK_APP_LINK = "https://fb.me/YOUR_APP_LINK_ID";
    public const string URL_OFFICIAL_SITE = "https://official-site.example/";
    public const string URL_ANDROID_STORE = "https://play.google.com/store/apps/details?id=com.vellefen.shootingchampion";
    /// <summary>
    /// The Unity Ads key that ADsManager.InitializeAds passes to Advertisement.Initialize.
    /// </summary>
    public const string AD_UNITYADS_KEY = "YOUR_UNITYADS_ANDROID_GAME_ID";
	public const string USER_DATA_FILE_NAME = "SHOOTINGCHAMPION_USER_DATA_FILE";
	public const string SAVE_DATA_FILE_NAME = "SHOOTINGCHAMPION_SAVEDATA_FILE";
	public const string EC2_BGM_KEY = "BGM_VOLUME";
	public const string EC2_SOUND_KEY = "SOUND_VOLUME";
	public const string DEFAULT_TITLE_SPRITE_NAME = "sc_common_title_0";
	public const int UI_LEVEL_GAGE_MAX = 120;
	public const int UI_WEAPON_UP_GAGE_MAX = 150;
	public const int UI_LEVEL_TABLE_BASE_INDEX = 100100000;
	public const int MASTER_FREECOINUI_INDEX_01 = 200700001;
	public const int MASTER_FREECOINUI_INDEX_02 = 200700002;
	public const int MASTER_STAMINA_DATA_INDEX = 200700003;
	/// <summary>
	/// GetLocalDeviceKey also uses this as its modulus, so changing it changes every derived device
	/// key.
	/// </summary>
	public const int GIFT_MESSAGE_MAX_COUNT = 10;
	public const int MAX_START_RANDOM_POSITION = 101;
	public const int MAX_GAME_ROUND = 5;
	public const int SHOOTING_PER_DURABILITY = 1;
	public const int SHOP_PAGE_OBJECT_COUNT = 6;
	/// <summary>
	/// Durability of a weapon that never wears out; worn weapons stay below it.
	/// </summary>
	public const int MAX_ITEM_DURABILITY = 100000;
	public const int USER_REVIEW_LEVEL = 3;
	public const string UI_CLICK_BUTTON = "ui_click_button";
	public const string GOOGLE_ARCHIEVE_LEVEL_25 = "YOUR_ACHIEVEMENT_ID_LEVEL_25";
	public const string GOOGLE_ARCHIEVE_LEVEL_40 = "YOUR_ACHIEVEMENT_ID_LEVEL_40";
	public const string GOOGLE_ARCHIEVE_LEVEL_60 = "YOUR_ACHIEVEMENT_ID_LEVEL_60";
	public const string GOOGLE_ARCHIEVE_TOTAL_WIN_20 = "YOUR_ACHIEVEMENT_ID_TOTAL_WIN_20";
	public const string GOOGLE_ARCHIEVE_TOTAL_WIN_30 = "YOUR_ACHIEVEMENT_ID_TOTAL_WIN_30";
	public const string GOOGLE_ARCHIEVE_TOTAL_WIN_50 = "YOUR_ACHIEVEMENT_ID_TOTAL_WIN_50";
	public const string GOOGLE_ARCHIEVE_TOTAL_GOLD_100000 = "YOUR_ACHIEVEMENT_ID_TOTAL_GOLD_100000";
	public const string GOOGLE_ARCHIEVE_TOTAL_GOLD_1000000 = "YOUR_ACHIEVEMENT_ID_TOTAL_GOLD_1000000";
	public const string GOOGLE_ARCHIEVE_TOTAL_GOLD_10000000 = "YOUR_ACHIEVEMENT_ID_TOTAL_GOLD_10000000";
	public const string GOOGLE_ARCHIEVE_BUY_COUNT_1 = "YOUR_ACHIEVEMENT_ID_BUY_COUNT_1";
	public const string GOOGLE_ARCHIEVE_BUY_COUNT_3 = "YOUR_ACHIEVEMENT_ID_BUY_COUNT_3";
	public const string GOOGLE_ARCHIEVE_BUY_COUNT_5 = "YOUR_ACHIEVEMENT_ID_BUY_COUNT_5";
	/// <summary>
	/// A new array is built on each call, so a caller may modify it without affecting others.
	/// </summary>
	public static char[] GetDelimiterChars()
	{
		return new char[] { '\t' };
	}
	/// <summary>
	/// Each of the six ServerVersion members has its own branch returning its name, so the final
	/// return is reached only for a value outside the enum.
	/// </summary>
	public static string GetClientVersionCode()
	{
		if (SCSingleton<GameController>.instance.Version == ServerVersion.SHOOTINGCHAMPION_LIVE_100)
		{
			return "SHOOTINGCHAMPION_LIVE_100";
		}
		else if (SCSingleton<GameController>.instance.Version == ServerVersion.SHOOTINGCHAMPION_LIVE_AOS_12)
		{
			return "SHOOTINGCHAMPION_LIVE_AOS_12";
		}
		else if (SCSingleton<GameController>.instance.Version == ServerVersion.SHOOTINGCHAMPION_LIVE_IOS_12)
		{
			return "SHOOTINGCHAMPION_LIVE_IOS_12";
		}
		else if (SCSingleton<GameController>.instance.Version == ServerVersion.SHOOTINGCHAMPION_TEST_999)
		{
			return "SHOOTINGCHAMPION_TEST_999";
		}
		else if (SCSingleton<GameController>.instance.Version == ServerVersion.SHOOTINGCHAMPION_LIVE_DORRENIX)
		{
			return "SHOOTINGCHAMPION_LIVE_DORRENIX";
		}
		else if (SCSingleton<GameController>.instance.Version == ServerVersion.SHOOTINGCHAMPION_LIVE_CYBERO)
		{
			return "SHOOTINGCHAMPION_LIVE_CYBERO";
		}
		return "SHOOTINGCHAMPION_LIVE_001";
	}

	public static void GetApplicationUpdateEvent()
	{
		// The store is opened before Quit, so the page is requested while the app is still
		// running.
		UnityEngine.Application.OpenURL(SCDEFINE.GetURL(URLType.APPSTORE));
		UnityEngine.Application.Quit();
	}

	public static void OpenAppStore()
	{
		// The server call is made before the store page opens.
		SCSingleton<WebNetworkSendManager>.instance.SCOpenAppStore();
      	UnityEngine.Application.OpenURL(SCDEFINE.GetURL(URLType.APPSTORE));

	}

	public static void OpenOfficialSite()
	{
		UnityEngine.Application.OpenURL(SCDEFINE.GetURL(SCDEFINE.URLType.OFFCIALSITE));
	}

	public static void ApplicationRestart()
	{
		// Like ApplicationQuit, this only calls Application.Quit.
		UnityEngine.Application.Quit();
	}

	public static void ApplicationQuit()
	{
		UnityEngine.Application.Quit();
	}

	public static string GetPortraitSpriteName(int nIndex)
	{
		// The default title sprite is returned when SpecManager has no SPEC_SCTITLEIMAGE row for
		// nIndex.
		string xPortraitSpriteName = DEFAULT_TITLE_SPRITE_NAME;	
		SPEC_SCTITLEIMAGE xData = (SPEC_SCTITLEIMAGE)SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCTITLEIMAGE", nIndex);
		if (xData != null)
		{
			xPortraitSpriteName = xData.strResource;
		}
		return xPortraitSpriteName;
	}

	public static string GetURL(URLType eType)
	{
		// APPSTORE and HOMEPAGE both return the Android store URL.
		if (eType == URLType.APPSTORE)
		{
			return URL_ANDROID_STORE;
		}

		if (eType == URLType.HOMEPAGE)
		{
			return URL_ANDROID_STORE;
		}

		if (eType == URLType.OFFCIALSITE)
		{
			return URL_OFFICIAL_SITE;
		}

		// Any other URLType value gets this fixed fallback address.
		return "http://naver.com";
	}
    
	/// <summary>
	/// Builds a number from the device identifier: characters are taken in groups of 4, each
	/// group's character codes are summed, and the sum modulo 10 becomes one decimal digit, earlier
	/// groups filling higher places. For "ABCDEFGH", A to D sum to 266 and give 6, E to H sum to
	/// 282 and give 2, so the key is 62.
	/// </summary>
	public static long GetLocalDeviceKey()
	{
		long nUniqueKey = 0;
		string strDeviceName = UnityEngine.SystemInfo.deviceUniqueIdentifier;
		UnityEngine.Debug.Log(strDeviceName);

		int nPer = 4;
		// This is the number of groups, the length divided by 4 rounded up; a length of 10 gives 3
		// groups of 4, 4 and 2.
		int nCount = strDeviceName.Length / nPer;
		if (strDeviceName.Length % nPer != 0)
		{
			nCount++;
		}
		
		int nTemp = 0;
		
		for (int i = 0; i < strDeviceName.Length; ++i)
		{
			nTemp += (int)strDeviceName[i];
			
			// A group ends after every fourth character, or at the last character, which closes a
			// shorter final group.
			if ((i + 1) % nPer == 0 || i == strDeviceName.Length - 1)
			{
				// Decrementing before use gives the first group the highest power of ten and the
				// last group the ones place; the guard keeps nCount from going below zero.
				if (nCount != 0)
					nCount--;
				
				// The remainder is a single digit from 0 to 9, so digits never carry into the next
				// place.
				nTemp %= GIFT_MESSAGE_MAX_COUNT;
				
				nUniqueKey += nTemp * (long)UnityEngine.Mathf.Pow(10f, (float)nCount);
				nTemp = 0;
			}
		}
		
		// An empty identifier never enters the loop, so the key is 0.
		return nUniqueKey;
	}
}
