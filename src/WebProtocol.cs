/*
 * Serializable data classes that mirror the web server's messages: a common result header, server
 * information, purchase results, error logs, and the user, record, item and goods rows that other
 * payloads embed. They hold only public fields, and apart from one constructor they have no
 * behaviour, so their field names and types are all a serializer sees.
 */
using System;

[System.Serializable]
public class WebBaseProtocol
{
    public int PINDEX;
    public int Result;
    public int CODE;
}

[System.Serializable]
public class WebserverInfo
{
    public WebloginserverData Data;
}

[System.Serializable]
public class WebloginserverData
{
    public T_WEB_SERVER_INFO_DATA login_server_data;
}

/// <summary>
/// String fields start as empty strings rather than null. This differs from T_SERVER_INFO_DATA,
/// which has the same fields plus event_flag.
/// </summary>
[System.Serializable]
public class T_WEB_SERVER_INFO_DATA
{
    public string version = string.Empty;
    public string server_url = string.Empty;
    public string cdn_url = string.Empty;
    public string notice_title = string.Empty;
    public string notice_value = string.Empty;
    public int state;
    public int cdn_version;
    public int server_tick;
}

/// <summary>
/// Built from its two messages and passed to OpenErrorPopup, which sends it to the server through
/// WebNetworkSendManager.
/// </summary>
[System.Serializable]
public class T_LOG_ERROR_DATA
{
    public string admin_message;
    public string system_message;

    public T_LOG_ERROR_DATA(string strAdminMessage, string strSystemMessage)
    {
        admin_message = strAdminMessage;
        system_message = strSystemMessage;
    }
}

[Serializable]
public class IOSPurchaseResult
{
    public string Payload;
}

[Serializable]
public class GooglePurchaaseResult
{
    public string Payload;
}

/// <summary>
/// Holds the Google payload's json as one string, next to GoogleRecipt, which lists the receipt's
/// fields.
/// </summary>
[Serializable]
public class GooglePurchaasePayLoad
{//구글 페이로드 json
    public string json;
}

[Serializable]
public class GoogleRecipt
{
    public string packageName;
    public string productId;
    public string purchaseToken;
    public int purchaseState;
}


//----------------------------------------------------
// Tables
//----------------------------------------------------
//서버 정보
[System.Serializable]
public class T_SERVER_INFO_DATA
{
    public string version;
    public string server_url;
    public string cdn_url;
    public string notice_title;
    public string notice_value;
    public int state;
    public int cdn_version;
    public int server_tick;
    public int event_flag;
}

[System.Serializable]
public class T_USER_RECORD_DATA
{
    public int user_index;
    public string user_shard_db;

    public int current_season_id;
    public int season_win;
    public int season_lose;
    public int season_get_gold;

    public int total_win;
    public int total_lose;
    public int total_get_gold;

    public int last_season_id;
    public int last_season_rank;
    public int last_season_reward;
}

/// <summary>
/// Scores are five numbered fields rather than an array, and win_flag is an int.
/// </summary>
[System.Serializable]
public class T_GAME_RECORD
{
    public int world_index;
    public int user_index;
    public int win_flag;
    
    public int score_01;
    public int score_02;
    public int score_03;
    public int score_04;
    public int score_05;
}


/// <summary>
/// Login, nickname and invite payloads return this whole row; ticks are ints while times are
/// strings.
/// </summary>
[System.Serializable]
public class T_USER_DATA
{
    public int user_index;
    public string user_id;
    public string nickname;
    public string session_id;
    public string session_update_time;
    public string device;
    public int nation;
    public int login_type;
    public int user_level;
    public int user_exp;
    public int user_gold;
    public int user_diamond;
    public int tutorial_step;
    public int region;
    public string last_login_time;
    public string register_time;
    public int equip_weapon;
    public int equip_sniper;
    public int equip_photo_title;
    public int freecoin_tick;
    public int advertising_tick;
    public int roulette_tick;
    public int facebook_invite_count;
    public int user_review;
    public int facebook_like;
    public int stage_stamina;
    public int stage_stamina_tick;
}
/// <summary>
/// Aim and accuracy stats are floats; durability has both a current and a maximum value.
/// </summary>
[System.Serializable]
public class T_USER_ITEM_DATA
{
    public int user_index;
    public int item_master_id;
    public int item_master_type;
    public int item_equip_flag;
    public int item_durability;
    public int auto_repair;
    public float item_aim_time;			//조준 시간
    public float item_stability;		//안정도
    public float item_moa;
	public float item_aiming_distance;
    public int item_durability_max;

}

/// <summary>
/// One good in a reward; arrays of these reach the reward popup through InitRewardPopup.
/// </summary>
[System.Serializable]
public class T_GOODS_DATA
{
    public int goods_type;
    public int goods_index;
    public int goods_count;
    public string goods_extra_data;
}

/// <summary>
/// user_array holds one T_USER_DATA row, not an array, alongside the refreshed item list.
/// </summary>
[System.Serializable]
public class T_SERVER_GOODS_DATA
{
    public T_USER_ITEM_DATA[] item_array;
    public T_USER_DATA user_array;
}
