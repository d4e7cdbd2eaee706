// Stand-in for the game's own web server (not part of this repo): a plain stand-in. The small fixed
// data the server has of its own: shop lists, weapon draws, coupons and the welcome messages. Ids
// of goods, titles, weapons and strings are those of the spec tables.
using System.Collections.Generic;

namespace StandInServer
{
    public static class Catalog
    {
        // shop_type codes (T_SHOP_TYPE / ShopType). DAILY is only sent in SCRenewalData's shop_list.
        public const int SHOP_GOLD = 4;
        public const int SHOP_GEM = 5;
        public const int SHOP_PACKAGE = 6;
        public const int SHOP_TITLE = 7;
        public const int SHOP_DAILY = 8;
        public const int SHOP_WEAPON = 12;

        // goods_type / price_goods_type codes.
        public const int GOODS_WEAPON = 1;
        public const int GOODS_GOLD = 2;
        public const int GOODS_GEM = 3;
        public const int GOODS_PACKAGE = 6;
        public const int GOODS_TITLE = 9;
        public const int PRICE_FREE = 10;

        /// <summary>Seconds between free roulette spins.</summary>
        public const int ROULETTE_CYCLE = 4 * 3600;
        /// <summary>Price label of the paid spin (bought in the store).</summary>
        public const int ROULETTE_CASH_PRICE = 1200;
        /// <summary>Seconds before the same friend can be sent or asked again.</summary>
        public const int GIFT_CYCLE = 24 * 3600;

        public static readonly ShopItem[] ShopItems =
        {
            Item(200000001, SHOP_GOLD, 1, 901000501, 901000601, GOODS_GOLD, 200200001, 1000, "shop_gold_1", GOODS_GEM, 10, 0),
            Item(200000002, SHOP_GOLD, 2, 901000502, 901000601, GOODS_GOLD, 200200001, 5500, "shop_gold_2", GOODS_GEM, 50, 10),
            Item(200000003, SHOP_GOLD, 3, 901000503, 901000601, GOODS_GOLD, 200200001, 12000, "shop_gold_3", GOODS_GEM, 100, 20),
            Store(Item(200000004, SHOP_GEM, 1, 901000504, 901000602, GOODS_GEM, 200300001, 60, "shop_gem_1", PRICE_FREE, 1200, 0), "gem_pack_60"),
            Store(Item(200000005, SHOP_GEM, 2, 901000505, 901000602, GOODS_GEM, 200300001, 330, "shop_gem_2", PRICE_FREE, 5900, 10), "gem_pack_330"),
            Store(Item(200000006, SHOP_GEM, 3, 901000506, 901000602, GOODS_GEM, 200300001, 700, "shop_gem_3", PRICE_FREE, 11000, 20), "gem_pack_700"),
            Item(200000007, SHOP_TITLE, 1, 901000507, 901000603, GOODS_TITLE, 200900002, 1, "sc_common_title_2", GOODS_GOLD, 5000, 0),
            Item(200000008, SHOP_TITLE, 2, 901000508, 901000603, GOODS_TITLE, 200900003, 1, "sc_common_title_3", GOODS_GOLD, 10000, 0),
            Item(200000009, SHOP_TITLE, 3, 901000509, 901000603, GOODS_TITLE, 200900004, 1, "sc_common_title_4", GOODS_GEM, 50, 0),
            Item(200000010, SHOP_TITLE, 4, 901000510, 901000603, GOODS_TITLE, 200900005, 1, "sc_common_title_5", GOODS_GEM, 100, 0),
            Item(200000011, SHOP_WEAPON, 1, 901000511, 901000604, GOODS_WEAPON, 1201, 1, "shop_draw_rifle", GOODS_GOLD, 3000, 0),
            Item(200000012, SHOP_WEAPON, 2, 901000512, 901000604, GOODS_WEAPON, 1202, 1, "shop_draw_rifle_premium", GOODS_GEM, 30, 0),
            Item(200000013, SHOP_WEAPON, 3, 901000513, 901000604, GOODS_WEAPON, 1203, 1, "shop_draw_sniper", GOODS_GOLD, 5000, 0),
            Item(200000014, SHOP_WEAPON, 4, 901000514, 901000604, GOODS_WEAPON, 1204, 1, "shop_draw_sniper_premium", GOODS_GEM, 50, 0),
            Item(200000015, SHOP_PACKAGE, 1, 901000701, 901000702, GOODS_PACKAGE, 200500001, 1, "package_starter", GOODS_GEM, 100, 30),
            Item(200000016, SHOP_DAILY, 1, 901000703, 901000704, GOODS_PACKAGE, 200500002, 1, "package_daily", GOODS_GEM, 20, 50),
            Item(200000017, SHOP_GOLD, 4, 901000515, 901000601, GOODS_GOLD, 200200001, 25000, "shop_gold_4", GOODS_GEM, 200, 25),
            Item(200000018, SHOP_GOLD, 5, 901000516, 901000601, GOODS_GOLD, 200200001, 60000, "shop_gold_5", GOODS_GEM, 450, 30),
            Item(200000019, SHOP_GOLD, 6, 901000517, 901000601, GOODS_GOLD, 200200001, 130000, "shop_gold_6", GOODS_GEM, 900, 40),
            Item(200000020, SHOP_GOLD, 7, 901000518, 901000601, GOODS_GOLD, 200200001, 300000, "shop_gold_7", GOODS_GEM, 1800, 50),
            Store(Item(200000021, SHOP_DAILY, 2, 901000701, 901000702, GOODS_PACKAGE, 200500001, 1, "package_starter", PRICE_FREE, 3300, 40), "daily_starter"),
            Item(200000022, SHOP_GEM, 4, 901000519, 901000602, GOODS_GEM, 200300001, 10, "shop_gem_4", GOODS_GOLD, 3000, 0),
        };

        /// <summary>Draws: 1201/1202 rifles, 1203/1204 snipers; the premium ones favour high grades.</summary>
        public static readonly ShopGacha[] Gachas =
        {
            Gacha(1201, 3000, 7000, 2500, 500, 0),
            Gacha(1202, 5000, 0, 5000, 4000, 1000),
            Gacha(1203, 3000, 7000, 2500, 500, 0),
            Gacha(1204, 5000, 0, 5000, 4000, 1000),
        };

        /// <summary>Shop items offered on the single-stage result screen.</summary>
        public static readonly int[] StageGoods = { 200000001, 200000002, 200000004, 200000005 };

        /// <summary>Coupon code -> (goods_type, goods_index, goods_count).</summary>
        public static readonly Dictionary<string, int[]> Coupons = new Dictionary<string, int[]>
        {
            { "WELCOME", new[] { GOODS_GOLD, 200200001, 1000 } },
            { "DIAMONDS", new[] { GOODS_GEM, 200300001, 20 } },
            { "SNIPER", new[] { GOODS_WEAPON, 200100101, 1 } },
        };

        public static ShopItem FindShopItem(int nShopIndex)
        {
            return System.Array.Find(ShopItems, x => x.shop_index == nShopIndex);
        }

        /// <summary>Weapon type a draw gives (1 rifle, 2 sniper) and whether it favours high grades.</summary>
        public static int GachaWeaponType(int nGachaIndex) { return nGachaIndex <= 1202 ? 1 : 2; }
        public static bool GachaPremium(int nGachaIndex) { return nGachaIndex % 2 == 0; }

        private static ShopItem Item(int nIndex, int nShopType, int nPosition, int nTitle, int nDesc, int nGoodsType, int nGoodsIndex, int nGoodsCount, string strIcon, int nPriceType, int nPrice, int nSale)
        {
            return new ShopItem
            {
                shop_index = nIndex, shop_type = nShopType, position = nPosition, title_string_id = nTitle, des_string_id = nDesc,
                limit_level = 1, goods_type = nGoodsType, goods_index = nGoodsIndex, goods_count = nGoodsCount, shop_icon = strIcon,
                price_goods_type = nPriceType, price_goods_index = nPrice, sale_view = nSale, sale_price = nPrice,
            };
        }

        private static ShopItem Store(ShopItem xItem, string strProductID)
        {
            xItem.google_goods_id = strProductID;
            xItem.ios_goods_id = strProductID + "_ios";
            return xItem;
        }

        private static ShopGacha Gacha(int nIndex, int nRetained, int nRate1, int nRate2, int nRate3, int nRate4)
        {
            return new ShopGacha
            {
                gacha_index = nIndex, retained_rate = nRetained,
                item_level_1 = 1, item_rate_1 = nRate1, item_level_2 = 2, item_rate_2 = nRate2,
                item_level_3 = 3, item_rate_3 = nRate3, item_level_4 = 4, item_rate_4 = nRate4,
            };
        }
    }
}
