/*
 * Client-side store for the logged-in player's state: the profile, inventories, records,
 * single-stage clear progress, a win/loss streak and a server clock offset. Inventories are split
 * into a general item dictionary and rifle and sniper weapon dictionaries, all keyed by
 * item_master_id. Server responses come in through the Set* methods, which replace or merge
 * records, and UI and game code read them back through the Get* methods and public fields.
 * SetUserData and SetUserRecord also act on other singletons: a level-up popup, a main-info
 * refresh and, for the GOOGLE login type, one-time achievement registration saved through
 * FileIOManager. SetServerInfo must run before GetClientTick reflects server time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData {
    //LOGIN
    private T_USER_DATA _userdata = null;

    /// <summary>
    /// Seconds added to the local Unix clock to approximate server time; SetServerInfo sets it,
    /// GetClientTick reads it, and it is zero until then.
    /// </summary>
    private int m_nServerTimeGap = 0;
    /// <summary>
    /// Signed streak: a positive value counts consecutive wins, a negative one consecutive losses,
    /// and zero means no result yet.
    /// </summary>
    private int m_nContinuousResult = 0;

    public T_LOCAL_USER_DATA USER_DATA = new T_LOCAL_USER_DATA();

    private T_SERVER_INFO_DATA _serverinfodata = new T_SERVER_INFO_DATA();

    private T_SHOOTINGCHAMPION_LOCALDATA _localdata = new T_SHOOTINGCHAMPION_LOCALDATA();

    public T_SHOOTINGCHAMPION_LOCALDATA SC_LOCALDATA { get { return _localdata; } set { _localdata = value; } }
    private T_SHOOTINGCHAMPION_LOCAL_USER_DATA _localuserdata = new T_SHOOTINGCHAMPION_LOCAL_USER_DATA();

    public T_SHOOTINGCHAMPION_LOCAL_USER_DATA SC_LOCAL_USER_DATA { get { return _localuserdata; } set { _localuserdata = value; } }
    private T_LOGIN_DATA _logindata = new T_LOGIN_DATA();

    public T_LOGIN_DATA SC_LOGINDATA { get { return _logindata; } set { _logindata = value; } }
    public ShopType OPEN_SHOP_TYPE = ShopType.NONE;
    public bool bFirestEnterLobbyCheck = false;
    /// <summary>
    /// Non-weapon items only; weapons go to the two dictionaries below, chosen in SetUserItemData
    /// by the weapon spec's nType.
    /// </summary>
    private Dictionary<int, T_USER_ITEM_DATA> _useritemdata = new Dictionary<int, T_USER_ITEM_DATA>();

    private Dictionary<int, T_USER_ITEM_DATA> _userrifleitemdata = new Dictionary<int, T_USER_ITEM_DATA>();

    private Dictionary<int, T_USER_ITEM_DATA> _usersniperitemdata = new Dictionary<int, T_USER_ITEM_DATA>();

    private T_USER_RECORD_DATA _userrecord = new T_USER_RECORD_DATA();

    private T_GAME_RECORD _gamerecord = new T_GAME_RECORD();

    private List<T_FACEBOOK_FRIEND_DATA> _facebookfriend = new List<T_FACEBOOK_FRIEND_DATA>();

    public List<T_FACEBOOK_FRIEND_DATA> SC_FACEBOOKFRIEND { get { return _facebookfriend; } set { _facebookfriend = value; } }
    /// <summary>
    /// Clear counts by single-stage index; SingleStageClearCount reads this together with
    /// CLEAR_SINGLE_INDEX.
    /// </summary>
    public Dictionary<int, T_WEB_SCSTAGECLEARDATA> SINGLESTAGE_DATA = new Dictionary<int, T_WEB_SCSTAGECLEARDATA>();
    public int NEW_MESSAGE_COUNT = 0;
    /// <summary>
    /// Highest stage index accepted by UpdateSingleStageClearData; this class only ever raises it,
    /// and ClearGameData does not reset it.
    /// </summary>
    public int CLEAR_SINGLE_INDEX = 0;
    public bool SEND_CHECK_STAMINA = false;

    /// <summary>
    /// Master IDs of weapons gained after the initial load; IsInventoryNew reports true while it
    /// holds any.
    /// </summary>
    private List<int> m_listNewWeapon = new List<int>();

    public GameData()
    {
        _userdata = new T_USER_DATA();
        _facebookfriend.Clear();


    }

    /// <summary>
    /// Three-way result. With CLEAR_SINGLE_INDEX at 4, stage 5 gives 0 (the next playable stage),
    /// stage 7 gives -1 (beyond it), and stage 2 gives SINGLESTAGE_DATA[2].clear_count.
    /// </summary>
    public int SingleStageClearCount(int nStargeIndex)
    {
        if (nStargeIndex == (CLEAR_SINGLE_INDEX + 1))
        {
            return 0;
        }
        else if (nStargeIndex > (CLEAR_SINGLE_INDEX + 1))
        {
            return -1;
        }
        else
        {
            if (SINGLESTAGE_DATA.ContainsKey(nStargeIndex))
            {
                return SINGLESTAGE_DATA[nStargeIndex].clear_count;
            }
            else
            {
                // A stage at or below the highest cleared index that has no entry also yields -1,
                // after an error is logged.
                Debug.LogError("BEGINTODO SingleStageClearCount");
                return -1;
            }
        }
    }

    /// <summary>
    /// Copies only stage_index and clear_count into a fresh record, so the dictionary never holds
    /// the caller's response object.
    /// </summary>
    public void SetSingleStageClearData(T_WEB_SCSTAGECLEAR tStageClearData)
    {
        T_WEB_SCSTAGECLEARDATA xData = new T_WEB_SCSTAGECLEARDATA();
        xData.stage_index = tStageClearData.stage_index;
        xData.clear_count = tStageClearData.clear_count;
        UpdateSingleStageClearData(xData);
    }

    /// <summary>
    /// A null array is ignored; entries are applied in order, so for a repeated stage index the
    /// last valid entry wins.
    /// </summary>
    public void SetSingleStageClearData(T_WEB_SCSTAGECLEARDATA[] tStageClearDataList)
    {
        if (tStageClearDataList != null)
        {
            for (int i = 0; i < tStageClearDataList.Length; ++i)
            {
                UpdateSingleStageClearData(tStageClearDataList[i]);
            }
        }
    }

    public void UpdateSingleStageClearData(T_WEB_SCSTAGECLEARDATA tStageClearData)
    {
        // Only clear counts from 1 to 3 are accepted; 0, negatives and values above 3 are dropped
        // without touching CLEAR_SINGLE_INDEX or the dictionary.
        if (tStageClearData.clear_count > 0 && tStageClearData.clear_count <= 3)
        {
            // Keeps the highest index seen, so records arriving out of order, such as stage 6 then
            // stage 3, leave it at 6.
            if (tStageClearData.stage_index > CLEAR_SINGLE_INDEX)
            {
                CLEAR_SINGLE_INDEX = tStageClearData.stage_index;
            }
            if (SINGLESTAGE_DATA.ContainsKey(tStageClearData.stage_index))
            {
                // Updates the stored record in place instead of replacing it.
                SINGLESTAGE_DATA[tStageClearData.stage_index].clear_count = tStageClearData.clear_count;
            }
            else
            {
                // A new stage stores the passed object itself, so later in-place updates change
                // that object.
                SINGLESTAGE_DATA.Add(tStageClearData.stage_index, tStageClearData);
            }


        }
    }

    public int GetContinuousResult()
    {
        return m_nContinuousResult;
    }

    /// <summary>
    /// Flips the sign when the outcome changes and extends the run otherwise: 3 then WIN gives 4, 3
    /// then LOSE gives -1, -2 then LOSE gives -3, and -2 then WIN gives 1. Any other result value
    /// leaves the count as it is.
    /// </summary>
    public void SetContinuousResult(SCGAMEDEFINE.GameResult eWinFlag)
    {
        if (eWinFlag == SCGAMEDEFINE.GameResult.WIN)
        {
            if (m_nContinuousResult <= 0)
            {
                m_nContinuousResult = 1;
            }
            else
            {
                m_nContinuousResult++;
            }
        }
        else if (eWinFlag == SCGAMEDEFINE.GameResult.LOSE)
        {
            if (m_nContinuousResult >= 0)
            {
                m_nContinuousResult = -1;
            }
            else
            {
                m_nContinuousResult--;
            }
        }
    }

    /// <summary>
    /// Resets the inventories, profile, records, login data and new-weapon list, then seeds the
    /// login IDs from the device as InitDeviceID does. Server info, local settings, stage-clear
    /// progress, the game record and the streak are kept.
    /// </summary>
    public void ClearGameData()
    {
        _useritemdata.Clear();
        _userrifleitemdata.Clear();
        _usersniperitemdata.Clear();
        _logindata = new T_LOGIN_DATA();
        _userdata = new T_USER_DATA();
        USER_DATA = new T_LOCAL_USER_DATA();
        _userrecord = new T_USER_RECORD_DATA();
        // Must follow the new T_LOGIN_DATA above; otherwise the IDs would go into the instance
        // that was just discarded.
        _logindata.strDeviceID = SystemInfo.deviceUniqueIdentifier.ToString();
        _logindata.strUserID = _logindata.strDeviceID;
        m_listNewWeapon.Clear();
    }

    /// <summary>
    /// The user ID is set to the device identifier, so the two IDs match until other code changes
    /// one of them.
    /// </summary>
    public void InitDeviceID()
    {
        _logindata.strDeviceID = SystemInfo.deviceUniqueIdentifier.ToString();
        _logindata.strUserID = _logindata.strDeviceID;
    }

    /// <summary>
    /// Local Unix seconds plus the server gap. If SetServerInfo saw server_tick 1000 at local time
    /// 990, the gap is 10, and a later local time of 1050 returns 1060. Before SetServerInfo the
    /// gap is 0, so this is just the local clock.
    /// </summary>
    public int GetClientTick()
    {
        int client_tick = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        return client_tick + m_nServerTimeGap;
    }

    //
    //GET API
    //
    public T_USER_DATA SC_USERDATA { get { return _userdata; } set { _userdata = value; } }
    public T_USER_DATA GetUserData()
    {
        return _userdata;
    }

    public T_SERVER_INFO_DATA SC_SERVERINFODATA { get { return _serverinfodata; } }
    /// <summary>
    /// Reads from whatever profile SetUserData last stored; after ClearGameData it comes from a
    /// fresh T_USER_DATA.
    /// </summary>
    public string GetSessionID()
    {
        return _userdata.session_id;
    }

    public void AddNewWeaponList(int nWeaponIndex)
    {
        // No duplicate check, so the same index can appear twice.
        m_listNewWeapon.Add(nWeaponIndex);
    }

    public void ClearNewWeaponList()
    {
        m_listNewWeapon.Clear();
    }

    public List<int> GetNewWeaponIDList()
    {
        // Returns the live list, so callers that edit it change what IsInventoryNew reports.
        return m_listNewWeapon;
    }

    public bool IsInventoryNew()
    {
        return (m_listNewWeapon.Count <= 0) ? false : true;
    }


    public bool IsFreeGoldNew()
    {
        return true;
    }

    public void Terminate()
    {
    }

    public void SettingUserUIData(UIBase xUIBase)
    {
        // Fills the gold, diamond, nickname and level labels, which are found by these names, from
        // the current profile.
        xUIBase.SetLabelText("txt_Gold", string.Format("{0}", _userdata.user_gold));
        xUIBase.SetLabelText("txt_Dia", string.Format("{0}", _userdata.user_diamond));
        xUIBase.SetLabelText("txt_Nickname", string.Format("{0}",_userdata.nickname));
        xUIBase.SetLabelText("txt_Level", string.Format("{0}",_userdata.user_level));
    }

    /// <summary>
    /// Returns null when no non-weapon item has this master ID; weapons are never found here.
    /// </summary>
    public T_USER_ITEM_DATA GetUserItemData(int nItemIndex)
    {
        if (_useritemdata.ContainsKey(nItemIndex))
        {
            return _useritemdata[nItemIndex];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Compares the type as an int against the weapon enum. An unknown type logs and returns null,
    /// and a known type with no matching entry also returns null.
    /// </summary>
    public T_USER_ITEM_DATA GetUserWeaponItemData(int nWeaponIndex, int nWeaponType)
    {
        if(nWeaponType == (int)SCDEFINE.WeaponType.RIFLE)
        {
            if(_userrifleitemdata.ContainsKey(nWeaponIndex))
            {
                return _userrifleitemdata[nWeaponIndex];
            }
        }
        else if(nWeaponType == (int)SCDEFINE.WeaponType.SNIPER)
        {
            if (_usersniperitemdata.ContainsKey(nWeaponIndex))
            {
                return _usersniperitemdata[nWeaponIndex];
            }
        }
        else
        {
            Debug.Log("GetUserWeaponItemData WEAPON TYPE ERROR");
        }

        return null;
    }

    public Dictionary<int, T_USER_ITEM_DATA> GetUserWeapon(SCDEFINE.WeaponType eWeaponType)
    {
        // Returns the live dictionary, so changes by the caller change this store; any type other
        // than rifle or sniper returns null.
        if(eWeaponType == SCDEFINE.WeaponType.RIFLE)
        {
            return _userrifleitemdata;
        }
        else if(eWeaponType == SCDEFINE.WeaponType.SNIPER)
        {
            return _usersniperitemdata;
        }

        return null;
    }

    public int GetSinperAllDurability()
    {
        // Sums item_durability over every sniper entry and returns 0 when none are held.
        int nSumDurability = 0;

        foreach (KeyValuePair<int, T_USER_ITEM_DATA> tUserItemData in _usersniperitemdata)
        {
            nSumDurability += tUserItemData.Value.item_durability;
        }
        return nSumDurability;
    }

    public void DeleteWeapoonDurability(SCDEFINE.WeaponType eWeaponType, int nDurability)
    {
        // Only the currently equipped weapon of the given type changes, and only when its
        // durability is at least the amount and below SCDEFINE.MAX_ITEM_DURABILITY. Durability 5
        // minus 2 leaves 3, while durability 1 minus 2 changes nothing, so it never goes negative.
        // If the equipped ID is not held, nothing happens.
        if (eWeaponType == SCDEFINE.WeaponType.RIFLE)
        {
            if (_userrifleitemdata.ContainsKey(_userdata.equip_weapon))
            {
                if (_userrifleitemdata[_userdata.equip_weapon].item_durability >= nDurability && _userrifleitemdata[_userdata.equip_weapon].item_durability < SCDEFINE.MAX_ITEM_DURABILITY)
                {
                    _userrifleitemdata[_userdata.equip_weapon].item_durability = _userrifleitemdata[_userdata.equip_weapon].item_durability - nDurability;
                }
            }
        }
        else if (eWeaponType == SCDEFINE.WeaponType.SNIPER)
        {
            if (_usersniperitemdata.ContainsKey(_userdata.equip_sniper))
            {
                if (_usersniperitemdata[_userdata.equip_sniper].item_durability >= nDurability && _usersniperitemdata[_userdata.equip_sniper].item_durability < SCDEFINE.MAX_ITEM_DURABILITY)
                {
                    _usersniperitemdata[_userdata.equip_sniper].item_durability = _usersniperitemdata[_userdata.equip_sniper].item_durability - nDurability;
                }
            }
        }
    }

    public T_USER_ITEM_DATA GetUserEquipWeapon(SCDEFINE.WeaponType eWeaponType)
    {
        // Rifles are looked up by equip_weapon and snipers by equip_sniper; returns null when that
        // ID is not held or the type is neither.
        if (eWeaponType == SCDEFINE.WeaponType.RIFLE)
        {
            if (_userrifleitemdata.ContainsKey(_userdata.equip_weapon))
            {
                return _userrifleitemdata[_userdata.equip_weapon];
            }
        }
        else if (eWeaponType == SCDEFINE.WeaponType.SNIPER)
        {
            if (_usersniperitemdata.ContainsKey(_userdata.equip_sniper))
            {
                return _usersniperitemdata[_userdata.equip_sniper];
            }
        }

        return null;
    }

    public bool IsEquipItem(int nItemIndex)
    {
        // Checks only equip_weapon and equip_photo_title.
        if (_userdata.equip_weapon == nItemIndex || _userdata.equip_photo_title == nItemIndex)
            return true;
        else
            return false;
    }

    public string GetWeaponGradeString(int nGrade)
    {
        // A grade of 3 gives "Grade3".
        return string.Format("Grade{0}", nGrade);
    }

    // GOODS MAP CALL STR
    public string GetGoodsTypeSmailliconString(int nGoodsType,int nGoodsIndex = 0)
    {
        // Matches the goods type by exact number and returns a sprite name; any unmatched type
        // returns an empty string.
        string strResult = string.Empty;
        if (nGoodsType == 3)
            strResult = "ui_icon_money_gem_001";
        else if (nGoodsType == 2)
            strResult = "ui_icon_money_gold_001";
        else if (nGoodsType == 10)
            strResult = "ui_icon_money_won_001";
        else if (nGoodsType == 1)
        {
            strResult = "123";
        }
        else if (nGoodsType == 9)
        {
            strResult = "123";
        }
        return strResult;
    }

    public string GetGradeSpriteName(int nGrade)
    {
        // Grades 3, 2 and 1 map to the s, a and b sprites; any other grade gives an empty string.
        string strResult = string.Empty;
        if (nGrade == 3)
            strResult = "inven_item_grade_s";
        else if (nGrade == 2)
            strResult = "inven_item_grade_a";
        else if (nGrade == 1)
            strResult = "inven_item_grade_b";
        return strResult;
    }

    public string GetPriceTypeSpriteName(int nPriceType)
    {
        // Price types 3, 2 and 1 map to these sprites; any other value gives an empty string.
        string strResult = string.Empty;
        if (nPriceType == 3)
            strResult = "common_mark_won";
        else if (nPriceType == 2)
            strResult = "common_dia_1";
        else if (nPriceType == 1)
            strResult = "common_gold_1";
        return strResult;
    }

    //
    //SET API
    //
    public void SetServerInfo(T_WEB_SLOGIN_SERVER_INFO tWebGetLoginServerInfo)
    {
        _serverinfodata = tWebGetLoginServerInfo.login_server_data;

        int client_tick = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        // Gap is server_tick minus the local Unix seconds at the moment of receipt; it is negative
        // when the device clock runs ahead.
        m_nServerTimeGap = _serverinfodata.server_tick - client_tick;

        Debug.Log(string.Format("Tick Gap : [{0}], server_tick[{1}], client_tick[{2}]", m_nServerTimeGap, _serverinfodata.server_tick, client_tick));
    }

    public void SetUserData(T_USER_DATA tUserData)
    {
        // The popup opens only when the stored level was already positive and the new one is
        // higher, so replacing a profile whose level is 0 or less never opens it. The new profile
        // is stored before the popup opens.
        if(_userdata.user_level > 0 && _userdata.user_level < tUserData.user_level)
        {
            _userdata = tUserData;
            SCSingleton<UIManager>.instance.OpenPopup("UIPopupLevelup");
        }
        else
        {
            _userdata = tUserData;
        }
        // Runs on every call, whether or not the level went up.
        SCSingleton<UIManager>.instance.UpdateMainInfo();

        // Achievements apply only to the GOOGLE login type. Each threshold checks
        // listGoogleAchieve, adds the ID, saves local user data and then registers it, so an ID is
        // sent once per saved list. One call can pass several thresholds: going from level 20 to
        // 45 registers 25 and 40 but not 60.
        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.LoginPlatform.GOOGLE)
        {
            if (_userdata.user_level >= 25 && SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("ACHIEVEMENT_ID_LEVEL_25") == false)
            {
                SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("ACHIEVEMENT_ID_LEVEL_25");
                SCSingleton<FileIOManager>.instance.SaveLocalUserData();
                SCSingleton<GPGSManager>.instance.RegisterAchievements("ACHIEVEMENT_ID_LEVEL_25");
            }
            if (_userdata.user_level >= 40 && SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("ACHIEVEMENT_ID_LEVEL_40") == false)
            {
                SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("ACHIEVEMENT_ID_LEVEL_40");
                SCSingleton<FileIOManager>.instance.SaveLocalUserData();
                SCSingleton<GPGSManager>.instance.RegisterAchievements("ACHIEVEMENT_ID_LEVEL_40");
            }
            if (_userdata.user_level >= 60 && SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("ACHIEVEMENT_ID_LEVEL_60") == false)
            {
                SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("ACHIEVEMENT_ID_LEVEL_60");
                SCSingleton<FileIOManager>.instance.SaveLocalUserData();
                SCSingleton<GPGSManager>.instance.RegisterAchievements("ACHIEVEMENT_ID_LEVEL_60");
            }
        }
    }


    public void SetUserRecord(T_USER_RECORD_DATA tUserRecord)
    {
        // Stored first; the achievement checks below read the passed record.
        _userrecord = tUserRecord;

        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.LoginPlatform.GOOGLE)
        {
            // Win thresholds 20, 30 and 50 and gold thresholds 100000, 1000000 and 10000000 follow
            // the same check, add, save and register order as the level achievements in
            // SetUserData.
            if (tUserRecord.total_win >= 20 && SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("ACHIEVEMENT_ID_WIN_20") == false)
            {
                SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("ACHIEVEMENT_ID_WIN_20");
                SCSingleton<FileIOManager>.instance.SaveLocalUserData();
                SCSingleton<GPGSManager>.instance.RegisterAchievements("ACHIEVEMENT_ID_WIN_20");
            }
            if (tUserRecord.total_win >= 30 && SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("ACHIEVEMENT_ID_WIN_30") == false)  
            {
                SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("ACHIEVEMENT_ID_WIN_30");
                SCSingleton<FileIOManager>.instance.SaveLocalUserData();
                SCSingleton<GPGSManager>.instance.RegisterAchievements("ACHIEVEMENT_ID_WIN_30");
            }
            if (tUserRecord.total_win >= 50 && SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("ACHIEVEMENT_ID_WIN_50") == false)
            {
                SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("ACHIEVEMENT_ID_WIN_50");
                SCSingleton<FileIOManager>.instance.SaveLocalUserData();
                SCSingleton<GPGSManager>.instance.RegisterAchievements("ACHIEVEMENT_ID_WIN_50");
            }
            if (tUserRecord.total_get_gold >= 100000 && SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("ACHIEVEMENT_ID_GOLD_100K") == false)
            {
                SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("ACHIEVEMENT_ID_GOLD_100K");
                SCSingleton<FileIOManager>.instance.SaveLocalUserData();
                SCSingleton<GPGSManager>.instance.RegisterAchievements("ACHIEVEMENT_ID_GOLD_100K");
            }
            if (tUserRecord.total_get_gold >= 1000000 && SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("ACHIEVEMENT_ID_GOLD_1M") == false)
            {
                SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("ACHIEVEMENT_ID_GOLD_1M");
                SCSingleton<FileIOManager>.instance.SaveLocalUserData();
                SCSingleton<GPGSManager>.instance.RegisterAchievements("ACHIEVEMENT_ID_GOLD_1M");
            }
            if (tUserRecord.total_get_gold >= 10000000 && SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("ACHIEVEMENT_ID_GOLD_10M") == false)
            {
                SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("ACHIEVEMENT_ID_GOLD_10M");
                SCSingleton<FileIOManager>.instance.SaveLocalUserData();
                SCSingleton<GPGSManager>.instance.RegisterAchievements("ACHIEVEMENT_ID_GOLD_10M");
            }
        }
    }

    public void SetGameRecord(T_GAME_RECORD tGameRecord)
    {
        _gamerecord = tGameRecord;
    }

    public float GetGameRecordRoundScore(int nRound)
    {
        // Rounds 1 to 5 return the stored score divided by 10, so a score_03 of 875 gives 87.5;
        // any other round or a null record gives 0.
        float fScore = 0;
        if(_gamerecord != null)
        {
            if(nRound == 1)
            {
                fScore = _gamerecord.score_01 / 10.0f;
            }else if(nRound == 2)
            {
                fScore = _gamerecord.score_02 / 10.0f;
            }else if(nRound == 3)
            {
                fScore = _gamerecord.score_03 / 10.0f;
            }else if(nRound == 4)
            {
                fScore = _gamerecord.score_04 / 10.0f;
            }else if(nRound == 5)
            {
                fScore = _gamerecord.score_05 / 10.0f;
            }
        }
        return fScore;
    }

    public void RemoveGameRecord()
    {
        // Zeroes all five round scores but keeps the record object.
        if(_gamerecord != null)
        {
            _gamerecord.score_01 = 0;
            _gamerecord.score_02 = 0;
            _gamerecord.score_03 = 0;
            _gamerecord.score_04 = 0;
            _gamerecord.score_05 = 0;
        }
    }

    public T_USER_RECORD_DATA GetUserRecord()
    {
        return _userrecord;
    }

    public void SetUserItemData(T_USER_ITEM_DATA[] tUserItemData, bool bFirstSetting = false)
    {
        // Items with item_master_type 1 are weapons and go to the rifle or sniper dictionary by
        // the spec's nType; every other type goes to the general dictionary. Keys are
        // item_master_id, so an incoming item with a known master ID replaces the stored one.
        for (int i = 0; i < tUserItemData.Length; ++i)
        {
            if (tUserItemData[i].item_master_type == 1)
            {
                //Weapon!
                SPEC_SCWEAPONITEM xSpec = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCWEAPONITEM", tUserItemData[i].item_master_id) as SPEC_SCWEAPONITEM;
                if (xSpec.nType == (int)SCDEFINE.WeaponType.RIFLE)
                {
                    //rifle
                    if (_userrifleitemdata.ContainsKey(tUserItemData[i].item_master_id))
                    {
                        _userrifleitemdata[tUserItemData[i].item_master_id] = tUserItemData[i];
                    }
                    else
                    {
                        _userrifleitemdata.Add(tUserItemData[i].item_master_id, tUserItemData[i]);
                        // Only weapons not already held are flagged, and only when bFirstSetting
                        // is false. The initial load flags nothing, while a later delivery of an
                        // unseen master ID adds it to the new-weapon list.
                        if (!bFirstSetting)
                        {
                            AddNewWeaponList(tUserItemData[i].item_master_id);
                        }
                    }
                }
                else if (xSpec.nType == (int)SCDEFINE.WeaponType.SNIPER)
                {
                    //sniper
                    if (_usersniperitemdata.ContainsKey(tUserItemData[i].item_master_id))
                    {
                        _usersniperitemdata[tUserItemData[i].item_master_id] = tUserItemData[i];
                    }
                    else
                    {
                        _usersniperitemdata.Add(tUserItemData[i].item_master_id, tUserItemData[i]);
                        if (!bFirstSetting)
                        {
                            AddNewWeaponList(tUserItemData[i].item_master_id);
                        }
                    }
                }
                else
                {
                    // A weapon whose spec type is neither rifle nor sniper is logged and not
                    // stored.
                    Debug.Log("SetUserItemData WEAPON TYPE ERROR");
                }
            }
            else
            {
                if (_useritemdata.ContainsKey(tUserItemData[i].item_master_id))
                {
                    _useritemdata[tUserItemData[i].item_master_id] = tUserItemData[i];
                }
                else
                {
                    _useritemdata.Add(tUserItemData[i].item_master_id, tUserItemData[i]);
                }
            }
        }
    }

    /// <summary>
    /// Routes items the same way as the array overload but never adds to the new-weapon list.
    /// </summary>
    public void SetUserItemData(T_USER_ITEM_DATA tUserItemData)
    {

        if (tUserItemData.item_master_type == 1)
        {
            //Weapon!
            SPEC_SCWEAPONITEM xSpec = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCWEAPONITEM", tUserItemData.item_master_id) as SPEC_SCWEAPONITEM;
            if (xSpec.nType == (int)SCDEFINE.WeaponType.RIFLE)
            {
                //rifle
                if (_userrifleitemdata.ContainsKey(tUserItemData.item_master_id))
                {
                    _userrifleitemdata[tUserItemData.item_master_id] = tUserItemData;
                }
                else
                {
                    _userrifleitemdata.Add(tUserItemData.item_master_id, tUserItemData);
                }
            }
            else if (xSpec.nType == (int)SCDEFINE.WeaponType.SNIPER)
            {
                //sniper
                if (_usersniperitemdata.ContainsKey(tUserItemData.item_master_id))
                {
                    _usersniperitemdata[tUserItemData.item_master_id] = tUserItemData;
                }
                else
                {
                    _usersniperitemdata.Add(tUserItemData.item_master_id, tUserItemData);
                }
            }
            else
            {
                Debug.Log("SetUserItemData WEAPON TYPE ERROR");
            }
        }
        else
        {
            if (_useritemdata.ContainsKey(tUserItemData.item_master_id))
            {
                _useritemdata[tUserItemData.item_master_id] = tUserItemData;
            }
            else
            {
                _useritemdata.Add(tUserItemData.item_master_id, tUserItemData);
            }
        }
    }
}
