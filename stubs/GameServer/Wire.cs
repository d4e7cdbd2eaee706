// Stand-in for the game's own web server (not part of this repo): a plain stand-in. These are the
// rows the server sends, with the field names the client's reply classes use (T_USER_DATA,
// T_USER_ITEM_DATA, T_SHOP_ITEM, ...), and the state it keeps per user.
using System.Collections.Generic;

namespace StandInServer
{
    /// <summary>The user row (T_USER_DATA). Sent whole: the client replaces its copy with it.</summary>
    public class UserData
    {
        public int user_index;
        public string user_id;
        public string nickname = string.Empty;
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

    /// <summary>An owned item (T_USER_ITEM_DATA): a weapon (type 1) or a title (type 9).</summary>
    public class ItemData
    {
        public int user_index;
        public int item_master_id;
        public int item_master_type;
        public int item_equip_flag;
        public int item_durability;
        public int auto_repair;
        public float item_aim_time;
        public float item_stability;
        public float item_moa;
        public float item_aiming_distance;
        public int item_durability_max;
    }

    /// <summary>T_USER_RECORD_DATA.</summary>
    public class RecordData
    {
        public int user_index;
        public string user_shard_db = "shard_1";
        public int current_season_id = 1;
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

    /// <summary>T_GOODS_DATA: goods_type 1 weapon, 2 gold, 3 diamond, 9 title.</summary>
    public class GoodsData
    {
        public int goods_type;
        public int goods_index;
        public int goods_count;
        public string goods_extra_data;
    }

    /// <summary>T_SERVER_GOODS_DATA: the rows a reward or purchase changed.</summary>
    public class ServerGoods
    {
        public ItemData[] item_array;
        public UserData user_array;
    }

    /// <summary>T_SHOP_ITEM. price_goods_index is the price.</summary>
    public class ShopItem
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
        public string google_goods_id = "0";
        public string ios_goods_id = "0";
        public string appear_start = string.Empty;
        public string appear_end = string.Empty;
        public string sale_start = string.Empty;
        public string sale_end = string.Empty;
        public int sale_level;
        public int sale_price;
        public int purchase;
    }

    /// <summary>T_SHOP_GACHA: rates in hundredths of a percent.</summary>
    public class ShopGacha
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

    /// <summary>T_NPC_DATA: an opponent.</summary>
    public class NpcData
    {
        public int user_index;
        public int current_season_id;
        public int season_win;
        public int season_lose;
        public int season_get_gold;
        public int total_win;
        public int total_lose;
        public int total_get_gold;
        public string nickname;
        public string photo_name;
        public int user_exp;
        public int user_level;
        public int game_type1_equip_weapon;
        public int game_type2_equip_weapon;
    }

    /// <summary>T_ROULETTE: one slot of a wheel.</summary>
    public class RouletteSlot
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

    /// <summary>T_USER_MESSAGE: an inbox entry with goods attached.</summary>
    public class UserMessage
    {
        public int message_index;
        public int user_index;
        public int send_user_index;
        public int send_user_portrait;
        public string send_user_nickname;
        public int new_flag = 1;
        public int goods_type;
        public int goods_index;
        public int goods_count;
        public int delete_tick;
        public string register_date;
    }

    /// <summary>T_GIFT_USER: a friend to send gifts to or ask gifts from.</summary>
    public class GiftUser
    {
        public int user_value;
        public int friend_list_index;
        public int friend_user_index;
        public string friend_nickname;
        public int friend_portrait;
        public int friend_flag;
        public int send_tick;
        public int request_tick;
    }

    /// <summary>T_RANK_DATA.</summary>
    public class RankData
    {
        public int user_index;
        public int season_index;
        public int score;
        public int rank;
        public string nickname;
        public int user_equip_photo;
        public int user_level;
        public int user_equip_weapon;
        public int season_win;
        public int season_lose;
        public int total_win;
        public int total_lose;
    }

    /// <summary>Everything the server keeps about one account.</summary>
    public class UserState
    {
        public UserData Data = new UserData();
        public List<ItemData> Items = new List<ItemData>();
        public RecordData Record = new RecordData();
        /// <summary>Best clear count (1-3) per single stage index.</summary>
        public SortedDictionary<int, int> StageClears = new SortedDictionary<int, int>();
        public List<UserMessage> Messages = new List<UserMessage>();
        public List<GiftUser> Friends = new List<GiftUser>();
        public int NextMessageIndex = 1;
        public int RouletteSpins;
        public int PurchaseCount;
        public int ShareLevel;
        public bool SeasonRewardClaimed;
        public HashSet<string> UsedCoupons = new HashSet<string>();
        public HashSet<string> UsedOrders = new HashSet<string>();

        public ItemData FindItem(int nMasterID)
        {
            return Items.Find(x => x.item_master_id == nMasterID);
        }
    }
}
