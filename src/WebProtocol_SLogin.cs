/*
 * Response wrappers for the login, nickname, inventory, record, invite, renewal, rank, ad reward,
 * roulette and shop calls. Each Web class holds its payload in a field named Data, typed by a
 * matching T_WEB class. UIManager.OnEvent passes several payloads on: T_WEB_GET_RANK to the
 * ranking screen, T_WEB_RENEWALDATA to the lobby, WebSCGetShopList to the shop or lobby, and the
 * roulette list and result to the roulette screen. Reward payloads share one shape made of deleted
 * goods, created goods and refreshed server goods.
 */
using System;

// restpack API
//---------------------------------
//로그인서버 상태 체크
[Serializable]
public class WebSLoginServerInfo
{
    public T_WEB_SLOGIN_SERVER_INFO Data;
}

[Serializable]
public class T_WEB_SLOGIN_SERVER_INFO
{
    public T_SERVER_INFO_DATA login_server_data;
}

//로그인 서버 처리
[Serializable]
public class WebSCLoginToServer
{
    public T_WEB_SCLOGIN_TO_SERVER Data;
}

[Serializable]
public class T_WEB_SCLOGIN_TO_SERVER
{
    public T_USER_DATA user_data;
}

//---------------------------------
//닉네임 생성 
[Serializable]
public class WebSCreateNickName
{
    public T_WEB_SCREATE_NICKNAME Data;
}

[Serializable]
public class T_WEB_SCREATE_NICKNAME
{
    public T_USER_DATA user_data;
}
//---------------------------------
//유저 인벤토리 정보가져오기 
[Serializable]
public class WebSGetUserItemInventory
{
    public T_WEB_GET_USER_ITEM_INVENTORY Data;
}

//유저 전적정보 가져오기
[Serializable]
public class WebSCGetRecord
{
    public T_WEB_GET_RECORD Data;
}

[Serializable]
public class WebSCFaceBookInvite //페이스북 초대 보상
{
    public T_WEB_SCFACEBOOKINVITE Data;
}

/// <summary>
/// delete_goods_data is a single entry, while created goods come as an array.
/// </summary>
[Serializable]
public class T_WEB_SCFACEBOOKINVITE
{
    public T_GOODS_DATA delete_goods_data;
    public T_GOODS_DATA[] create_goods_data_array;
    public T_SERVER_GOODS_DATA refresh_server_goods_data;
    public T_USER_DATA user_data;
}

[Serializable]
public class WebSCRenewalData //유저 정보 갱신
{
    public T_WEB_RENEWALDATA Data;
}

[Serializable]
public class WebSCGetRank
{
    public T_WEB_GET_RANK Data;
}

[Serializable]
public class WebSCADReward
{
    public T_WEB_AD_REWARD Data;
}

/// <summary>
/// Same reward shape as the invite reward, but with no deleted goods and no user row.
/// </summary>
[Serializable]
public class T_WEB_AD_REWARD
{
    public T_GOODS_DATA[] create_goods_data_array;
    public T_SERVER_GOODS_DATA refresh_server_goods_data;
}

[Serializable]
public class WebSCRankReward
{
    public T_WEB_RANK_REWARD Data;
}

/// <summary>
/// Adds the updated record row to the created and refreshed goods.
/// </summary>
[Serializable]
public class T_WEB_RANK_REWARD
{
    public T_USER_RECORD_DATA user_record_data;
    public T_GOODS_DATA[] create_goods_data_array;
    public T_SERVER_GOODS_DATA refresh_server_goods_data;
}

/// <summary>
/// Reaches UIRanking.InitRanking through RANKING_MSG_OPEN_UI; paging and season fields arrive with
/// every page.
/// </summary>
[Serializable]
public class T_WEB_GET_RANK
{
    public T_RANK_DATA my_rank_data; //내 순위
    public T_RANK_DATA[] rank_data_array; //랭킹 배열
    public int page_index; //페이지 인덱스
    public int season_index; //시즌 인덱스
    public int season_end_date; //시즌 종료 시간
    public int rank_total_count; //토탈 카운트(전체 무비제외한)
}


[Serializable]
public class T_RANK_DATA
{
    public int user_index; //유저 인덱스
    public int season_index; //시즌 인덱스
    public int score; //시즌 스코어
    public int rank; //현재메달
    public string nickname; //유저 닉네임
    public int user_equip_photo;
    public int user_level;
    public int user_equip_weapon;
    public int season_win;
    public int season_lose;
    public int total_win;
    public int total_lose;
}

/// <summary>
/// Handed to UILobby.SetRenewalData; shop_list uses the same T_SHOP_ITEM rows as the shop list
/// payload.
/// </summary>
[Serializable]
public class T_WEB_RENEWALDATA
{
    public T_USER_RECORD_DATA user_record_data;
    public T_SERVER_RENEWAL_DATA renewal_data;
    public T_SHOP_ITEM[] shop_list;
    public int message_count;
}

/// <summary>
/// Server-side renewal values; cdn_vsersion and user_rank are ints.
/// </summary>
[Serializable]
public class T_SERVER_RENEWAL_DATA
{
    public int new_season;
    public int cdn_vsersion;
    public int season_end_date_tick;
    public int user_rank;
}

[Serializable]
public class T_WEB_GET_RECORD
{
    public T_USER_RECORD_DATA user_record_data;
}

[Serializable]
public class T_WEB_GET_USER_ITEM_INVENTORY
{
    public T_USER_ITEM_DATA[] user_item;
}

[Serializable]
public class WebSBuyGoodsTypeitem
{
    public T_WEB_BUY_GOODS Data;
}

[Serializable]
public class WebSCRouletteReward
{
    public T_WEB_ROULETTE_REWARD Data;
}

/// <summary>
/// The stopping angle arrives from the server with the chosen prize and its goods changes.
/// </summary>
[Serializable]
public class T_WEB_ROULETTE_REWARD
{
    public T_ROULETTE roulette_data;
    public int stop_angle;
    public T_GOODS_DATA delete_goods_data;
    public T_GOODS_DATA[] create_goods_data_array;
    public T_SERVER_GOODS_DATA refresh_server_goods_data;
}


[Serializable]
public class WebSCGetRoulette
{
    public T_WEB_ROULETTE_LIST Data;
}

/// <summary>
/// Free and cash prizes are separate arrays, with a single roulette_cash_price field.
/// </summary>
[Serializable]
public class T_WEB_ROULETTE_LIST
{
    public T_ROULETTE_LIST roulette_data;
    public int roulette_cash_price;
}

[Serializable]
public class T_ROULETTE_LIST
{
    public T_ROULETTE[] free;
    public T_ROULETTE[] cash;
}

/// <summary>
/// One prize slot; its angle bounds, rate and reward goods are all plain fields.
/// </summary>
[Serializable]
public class T_ROULETTE
{
    public int roulette_index;
    public int roulette_type;
    public int roulette_position;
    public int roulette_high_good;
    public int roulette_rate;
    public int roulette_minangle;
    public int roulette_maxangle;
    public int roulette_reward_goods_type;
    public int roulette_reward_goods_index;
    public int roulette_reward_goods_count;
    public string roulette_reward_goods_image;
    public string roulette_reward_goods_color;
}

/// <summary>
/// In SHOP_GET_LIST this payload goes to UIShop, or, for the package shop type only, its shop_list
/// goes to the lobby.
/// </summary>
[Serializable]
public class WebSCGetShopList
{
    public T_WEB_SHOP_LIST Data;
}

[Serializable]
public class T_WEB_SHOP_LIST
{
    public int shop_type;
    public T_SHOP_ITEM[] shop_list;
    public T_SHOP_GACHA[] gacha_list;
}

/// <summary>
/// price_goods_index is a float, unlike the int goods_index. Store product IDs are kept per
/// platform, and the appear and sale bounds are strings.
/// </summary>
[Serializable]
public class T_SHOP_ITEM
{
    public int shop_index;
    public int title_string_id;
    public int des_string_id;
    public int shop_type;
    public int position;
    public int limit_level;
    public int goods_type;
    public int goods_index;
    public int goods_count;
    public string shop_icon;
    public int price_goods_type;
    public float price_goods_index;
    public int sale_view;
    public int add_vip_point;
    public string google_goods_id;
    public string ios_goods_id;
    public string appear_start;
    public string appear_end;
    public string sale_start;
    public string sale_end;
    public int sale_level;
    public int sale_price;
    public int purchase;
}

/// <summary>
/// Four level and rate pairs are separate fields, next to a retained_rate.
/// </summary>
[Serializable]
public class T_SHOP_GACHA
{
    public int gacha_index;
    public int retained_rate;
    public int item_level_1;
    public int item_rate_1;
    public int item_level_2;
    public int item_rate_2;
    public int item_level_3;
    public int item_rate_3;
    public int item_level_4;
    public int item_rate_4;
}
