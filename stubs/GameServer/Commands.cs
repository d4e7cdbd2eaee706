// Stand-in for the game's own web server (not part of this repo): a plain stand-in. One handler per
// command: each reads the request's fields, changes the account as the command's name says and gives
// the reply's Data (the shape the client's handler for that PINDEX reads), or refuses with a code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
    public partial class GameServer
    {
        private void RegisterCommands()
        {
            Add("SCLogin/SCLoginServerInfo", 100001, LoginServerInfo, false);
            Add("SCLogin/SCLoginToServer", 100002, LoginToServer, false);
            Add("SCLogin/SCCreateNickName", 100003, CreateNickName);
            Add("SCCommon/SCSetTutorialStep", 0, SetTutorialStep);
            Add("SCItem/SCGetUserItemInventory", 100101, (u, m) => new { user_item = u.Items.ToArray() });
            Add("SCItem/SCEquipUserItem", 100102, EquipUserItem);
            Add("SCItem/SCRepairUserItem", 100104, RepairUserItem);
            Add("SCShop/SCBuyShopItem", 100202, BuyShopItem);
            Add("SCShop/SCGetShopList", 100203, (u, m) => ShopList(Int(m, "shop_type")));
            Add("SCShop/SCReciptToProduct", 100204, ReciptToProduct);
            Add("SCShop/SCGetDiamondShop", 100205, (u, m) => ShopList(Catalog.SHOP_GEM));
            Add("SCFreecoin/SCGetFreecoin", 100401, GetFreecoin);
            Add("SCFreecoin/SCGetFaceBookLevelShareCoin", 100402, GetFaceBookLevelShareCoin);
            Add("SCFreecoin/SCCouponReward", 100403, CouponReward);
            Add("SCFreecoin/SCFacebookLikeReward", 100404, FacebookLikeReward);
            Add("SCRoulette/SCGetRoulette", 100501, GetRoulette);
            Add("SCRoulette/SCRouletteReward", 100502, RouletteReward);
            Add("SCRoulette/SCReciptToRouletteReward", 100503, ReciptToRouletteReward);
            Add("SCGift/SCMessageList", 100601, (u, m) => new { user_message = OrNull(u.Messages.ToArray()) });
            Add("SCGift/SCMessageReceive", 100602, MessageReceive);
            Add("SCGift/SCMessageReceiveAll", 100603, MessageReceiveAll);
            Add("SCGift/SCSendUserList", 100604, (u, m) => new { gift_user_list = OrNull(u.Friends.Where(f => f.send_tick + Catalog.GIFT_CYCLE <= Now).ToArray()) });
            Add("SCGift/SCRequestUserList", 100605, (u, m) => new { gift_user_list = OrNull(u.Friends.Where(f => f.request_tick + Catalog.GIFT_CYCLE <= Now).ToArray()) });
            Add("SCGift/SCGiftSend", 100606, (u, m) => GiftSend(u, Int(m, "friend_list_index")));
            Add("SCGift/SCGiftSendAll", 100607, (u, m) => GiftSend(u, 0));
            Add("SCGift/SCGiftRequest", 100608, (u, m) => GiftRequest(u, Int(m, "friend_list_index")));
            Add("SCGift/SCGiftRequestAll", 100609, (u, m) => GiftRequest(u, 0));
            Add("SCGift/SCFacebookFriendAdd", 100610, (u, m) => null);
            Add("SCGame/SCGameRecord", 100701, GameRecord);
            Add("SCGame/SCGetMatchingUserData", 100702, GetMatchingUserData);
            Add("SCGame/SCGetRecord", 100703, (u, m) => new { user_record_data = RecordOf(u) });
            Add("SCGame/SCADReward", 100704, ADReward);
            Add("SCGame/SCEnterGame", 100705, EnterGame);
            Add("SCGame/SCGoldRecover", 100707, GoldRecover);
            Add("SCGame/SCFacebookShareReward", 100708, (u, m) => RecordGoods(u, GiveGold(u, 200), null));
            Add("SCLobby/SCRenewalData", 100801, RenewalData);
            Add("SCLobby/SCFaceBookInvite", 100802, FaceBookInvite);
            Add("SCLobby/SCOpenAppStore", 100803, OpenAppStore);
            Add("SCRank/SCGetRank", 100901, GetRank);
            Add("SCRank/SCRankReward", 100902, RankReward);
            Add("SCSingleGame/SCStageClear", 101101, StageClear);
            Add("SCSingleGame/SCStageList", 101102, StageList);
            Add("SCSingleGame/SCStageStart", 101103, StageStart);
            Add("SCSingleGame/SCCheckStamina", 101104, CheckStamina);
            Add("SCSingleGame/SCBuyStamina", 101105, BuyStamina);
            Add("SCSingleGame/SCStageAddRound", 101106, StageAddRound);
            Add("SCSingleGame/SCStageBuyGoodsList", 101107, (u, m) => new { shop_list = Catalog.StageGoods.Select(Catalog.FindShopItem).ToArray() });
            Add("SCSingleGame/SCStageFacebookBonusReward", 101108, (u, m) => RecordGoods(u, GiveGold(u, 100), null));
        }

        // ---- login ----

        private object LoginServerInfo(UserState u, Dictionary<string, string> m)
        {
            return new
            {
                login_server_data = new
                {
                    version = Str(m, "version"), server_url = BaseUrl + "core/", cdn_url = string.Empty,
                    notice_title = ServerState == 1 ? NoticeTitle : string.Empty, notice_value = ServerState == 1 ? NoticeValue : string.Empty,
                    state = ServerState, cdn_version = 0, server_tick = Now, event_flag = EventFlag,
                },
            };
        }

        private object LoginToServer(UserState u, Dictionary<string, string> m)
        {
            int nLoginType = Int(m, "login_type");
            string strUserID = Str(m, "user_id");
            if (strUserID.Length == 0)
                throw new Refusal(CODE_BAD_REQUEST);
            if (!Users.TryGetValue(nLoginType + ":" + strUserID, out u))
                u = CreateUser(nLoginType, strUserID, Str(m, "device"));
            if (u.Data.session_id != null)
                m_dicSessions.Remove(u.Data.session_id);
            u.Data.session_id = Guid.NewGuid().ToString("N");
            u.Data.session_update_time = u.Data.last_login_time = TimeText();
            m_dicSessions[u.Data.session_id] = u;
            RefillStamina(u, 0);
            return new { user_data = u.Data };
        }

        private object CreateNickName(UserState u, Dictionary<string, string> m)
        {
            string strNickName = Str(m, "nickname").Trim();
            if (strNickName.Length == 0 || strNickName.Length > 16
                || Users.Values.Any(x => x != u && string.Equals(x.Data.nickname, strNickName, StringComparison.OrdinalIgnoreCase)))
                throw new Refusal(CODE_NICKNAME);
            u.Data.nickname = strNickName;
            return new { user_data = u.Data };
        }

        private object SetTutorialStep(UserState u, Dictionary<string, string> m)
        {
            u.Data.tutorial_step = Int(m, "tutorial_step");
            return null;
        }

        // ---- items and shop ----

        private object EquipUserItem(UserState u, Dictionary<string, string> m)
        {
            int nType = Int(m, "master_item_type");
            int nID = Int(m, "master_item_id");
            ItemData xItem = u.FindItem(nID);
            if (xItem == null || xItem.item_master_type != nType)
                throw new Refusal(CODE_NOT_FOUND);
            int nSlot = nType;
            if (nType == Catalog.GOODS_WEAPON)
            {
                nSlot = SpecTables.I(SpecRow("SCWEAPONITEM", nID), 3);
                foreach (ItemData x in u.Items.Where(x => x.item_master_type == Catalog.GOODS_WEAPON && SpecTables.I(SpecRow("SCWEAPONITEM", x.item_master_id), 3) == nSlot))
                    x.item_equip_flag = 0;
                if (nSlot == 1)
                    u.Data.equip_weapon = nID;
                else
                    u.Data.equip_sniper = nID;
            }
            else
            {
                foreach (ItemData x in u.Items.Where(x => x.item_master_type == nType))
                    x.item_equip_flag = 0;
                u.Data.equip_photo_title = nID;
            }
            xItem.item_equip_flag = 1;
            return new { slot_number = nSlot, item_id = nID, user_data = u.Data };
        }

        private object RepairUserItem(UserState u, Dictionary<string, string> m)
        {
            ItemData xItem = u.FindItem(Int(m, "master_item_id"));
            if (xItem == null || xItem.item_master_type != Catalog.GOODS_WEAPON)
                throw new Refusal(CODE_NOT_FOUND);
            string[] w = SpecRow("SCWEAPONITEM", xItem.item_master_id);
            Pay(u, SpecTables.I(w, 24), SpecTables.I(w, 26) * Math.Max(0, xItem.item_durability_max - xItem.item_durability));
            xItem.item_durability = xItem.item_durability_max;
            return new { user_data = u.Data, item_data = xItem };
        }

        private object ShopList(int nShopType)
        {
            return new
            {
                shop_type = nShopType,
                shop_list = Catalog.ShopItems.Where(x => x.shop_type == nShopType).ToArray(),
                gacha_list = Catalog.Gachas,
            };
        }

        private object BuyShopItem(UserState u, Dictionary<string, string> m)
        {
            ShopItem xShop = Catalog.FindShopItem(Int(m, "shop_item_id"));
            if (xShop == null || xShop.google_goods_id != "0")
                throw new Refusal(CODE_NOT_FOUND);
            if (u.Data.user_level < xShop.limit_level)
                throw new Refusal(CODE_LEVEL);
            if (xShop.goods_type == Catalog.GOODS_TITLE && u.FindItem(xShop.goods_index) != null)
                throw new Refusal(CODE_ALREADY);
            GoodsData xPaid = Pay(u, xShop.price_goods_type, (int)xShop.price_goods_index);
            var listItems = new List<ItemData>();
            List<GoodsData> listGoods = xShop.shop_type == Catalog.SHOP_WEAPON
                ? Give(u, Catalog.GOODS_WEAPON, DrawWeapon(u, xShop.goods_index), 1, listItems)
                : Give(u, xShop.goods_type, xShop.goods_index, xShop.goods_count, listItems);
            return Goods(u, xPaid, listGoods, listItems);
        }

        /// <summary>
        /// The weapon a draw gives: of the draw's weapon type, the first one not owned (lowest grade
        /// first, highest first for a premium draw); when all are owned, the first one again.
        /// </summary>
        private int DrawWeapon(UserState u, int nGachaIndex)
        {
            int nType = Catalog.GachaWeaponType(nGachaIndex);
            var listWeapons = Specs.Rows("SCWEAPONITEM").Where(w => SpecTables.I(w, 3) == nType)
                .OrderBy(w => (Catalog.GachaPremium(nGachaIndex) ? -1 : 1) * SpecTables.I(w, 4)).Select(w => SpecTables.I(w, 0)).ToList();
            return listWeapons.FirstOrDefault(x => u.FindItem(x) == null, listWeapons[0]);
        }

        /// <summary>A store purchase: the shop item whose store product id it is, once per order id.</summary>
        private object ReciptToProduct(UserState u, Dictionary<string, string> m)
        {
            string strProduct = Str(m, "product_id");
            ShopItem xShop = Catalog.ShopItems.FirstOrDefault(x => x.google_goods_id != "0" && (x.google_goods_id == strProduct || x.ios_goods_id == strProduct));
            CheckOrder(u, Str(m, "order_id"), xShop != null);
            var listItems = new List<ItemData>();
            List<GoodsData> listGoods = Give(u, xShop.goods_type, xShop.goods_index, xShop.goods_count, listItems);
            u.PurchaseCount++;
            return new { create_goods_data_array = listGoods.ToArray(), refresh_server_goods_data = Refresh(u, listItems), total_purchase_count = u.PurchaseCount };
        }

        private static void CheckOrder(UserState u, string strOrderID, bool bValid)
        {
            if (!bValid || strOrderID.Length == 0)
                throw new Refusal(CODE_RECEIPT);
            if (!u.UsedOrders.Add(strOrderID))
                throw new Refusal(CODE_ALREADY);
        }

        // ---- free coins ----

        private object GetFreecoin(UserState u, Dictionary<string, string> m)
        {
            int nIndex = Int(m, "scfreecoin_index");
            string[] f = SpecRow("SCFREECOIN", nIndex);
            int nNow = Now;
            if (nIndex == 200700001)
            {
                if (u.Data.freecoin_tick > nNow)
                    throw new Refusal(CODE_NOT_YET);
                u.Data.freecoin_tick = nNow + SpecTables.I(f, 6);
            }
            else if (nIndex == 200700002)
            {
                if (u.Data.advertising_tick > nNow)
                    throw new Refusal(CODE_NOT_YET);
                u.Data.advertising_tick = nNow + SpecTables.I(f, 6);
            }
            else
            {
                throw new Refusal(CODE_NOT_FOUND);
            }
            var listItems = new List<ItemData>();
            return Goods(u, null, Give(u, SpecTables.I(f, 3), MoneyIndex(SpecTables.I(f, 3)), SpecTables.I(f, 5), listItems), listItems);
        }

        private object CouponReward(UserState u, Dictionary<string, string> m)
        {
            string strCoupon = Str(m, "coupon_id").Trim().ToUpperInvariant();
            int[] arrGoods;
            if (EventFlag != 1 || !Catalog.Coupons.TryGetValue(strCoupon, out arrGoods))
                throw new Refusal(CODE_COUPON);
            if (!u.UsedCoupons.Add(strCoupon))
                throw new Refusal(CODE_ALREADY);
            var listItems = new List<ItemData>();
            return Goods(u, null, Give(u, arrGoods[0], arrGoods[1], arrGoods[2], listItems), listItems);
        }

        private object GetFaceBookLevelShareCoin(UserState u, Dictionary<string, string> m)
        {
            if (u.ShareLevel >= u.Data.user_level)
                throw new Refusal(CODE_ALREADY);
            u.ShareLevel = u.Data.user_level;
            return Goods(u, null, GiveGold(u, 300), null);
        }

        private object FacebookLikeReward(UserState u, Dictionary<string, string> m)
        {
            if (u.Data.facebook_like != 0)
                throw new Refusal(CODE_ALREADY);
            u.Data.facebook_like = 1;
            return Goods(u, null, GiveGold(u, 500), null);
        }

        // ---- roulette (SCLOTTERY: group 1 free wheel, group 2 paid wheel) ----

        private RouletteSlot[] Wheel(int nGroup)
        {
            return Specs.Rows("SCLOTTERY").Where(r => SpecTables.I(r, 1) == nGroup).OrderBy(r => SpecTables.I(r, 2)).Select(r => new RouletteSlot
            {
                roulette_index = SpecTables.I(r, 0), roulette_type = nGroup, roulette_position = SpecTables.I(r, 2),
                roulette_high_good = SpecTables.I(r, 3), roulette_rate = SpecTables.I(r, 4), roulette_minangle = SpecTables.I(r, 5),
                roulette_maxangle = SpecTables.I(r, 6), roulette_reward_goods_type = SpecTables.I(r, 7), roulette_reward_goods_index = SpecTables.I(r, 8),
                roulette_reward_goods_count = SpecTables.I(r, 9), roulette_reward_goods_image = r[10], roulette_reward_goods_color = r[11],
            }).ToArray();
        }

        private object GetRoulette(UserState u, Dictionary<string, string> m)
        {
            return new { roulette_data = new { free = Wheel(1), cash = Wheel(2) }, roulette_cash_price = Catalog.ROULETTE_CASH_PRICE };
        }

        /// <summary>Spins a wheel: the slots are won in turn, and the wheel stops mid-slot.</summary>
        private object Spin(UserState u, int nGroup)
        {
            RouletteSlot[] arrWheel = Wheel(nGroup);
            RouletteSlot xSlot = arrWheel[u.RouletteSpins++ % arrWheel.Length];
            var listItems = new List<ItemData>();
            List<GoodsData> listGoods = Give(u, xSlot.roulette_reward_goods_type, xSlot.roulette_reward_goods_index, xSlot.roulette_reward_goods_count, listItems);
            return new
            {
                roulette_data = xSlot, stop_angle = (xSlot.roulette_minangle + xSlot.roulette_maxangle) / 2, delete_goods_data = (GoodsData)null,
                create_goods_data_array = listGoods.ToArray(), refresh_server_goods_data = Refresh(u, listItems),
            };
        }

        private object RouletteReward(UserState u, Dictionary<string, string> m)
        {
            if (Int(m, "roulette_type") != 1)
                throw new Refusal(CODE_BAD_REQUEST);
            if (u.Data.roulette_tick > Now)
                throw new Refusal(CODE_NOT_YET);
            u.Data.roulette_tick = Now + Catalog.ROULETTE_CYCLE;
            return Spin(u, 1);
        }

        private object ReciptToRouletteReward(UserState u, Dictionary<string, string> m)
        {
            CheckOrder(u, Str(m, "order_id"), Str(m, "product_id").Length > 0);
            return Spin(u, 2);
        }

        // ---- gifts and messages ----

        /// <summary>An empty list goes as null: the gift screen shows its empty text for null.</summary>
        private static T[] OrNull<T>(T[] arrRows)
        {
            return arrRows.Length > 0 ? arrRows : null;
        }

        private object MessageReceive(UserState u, Dictionary<string, string> m)
        {
            int nIndex = Int(m, "message_index");
            UserMessage xMessage = u.Messages.Find(x => x.message_index == nIndex);
            if (xMessage == null)
                throw new Refusal(CODE_NOT_FOUND);
            return ReceiveMessages(u, new List<UserMessage> { xMessage });
        }

        private object MessageReceiveAll(UserState u, Dictionary<string, string> m)
        {
            return ReceiveMessages(u, new List<UserMessage>(u.Messages));
        }

        private object ReceiveMessages(UserState u, List<UserMessage> listMessages)
        {
            var listItems = new List<ItemData>();
            var listGoods = new List<GoodsData>();
            foreach (UserMessage x in listMessages)
            {
                listGoods.AddRange(Give(u, x.goods_type, x.goods_index, x.goods_count, listItems));
                u.Messages.Remove(x);
            }
            return Goods(u, null, listGoods, listItems);
        }

        /// <summary>Sends a gift to one friend (or to every friend that can get one, for index 0).</summary>
        private object GiftSend(UserState u, int nFriendIndex)
        {
            foreach (GiftUser f in FriendsFor(u, nFriendIndex, x => x.send_tick))
                f.send_tick = Now;
            return new { gift_send_count = u.Friends.Count(f => f.send_tick + Catalog.GIFT_CYCLE > Now) };
        }

        /// <summary>Asks one friend (or every friend that can be asked) for a gift: each sends 100 gold as a message.</summary>
        private object GiftRequest(UserState u, int nFriendIndex)
        {
            foreach (GiftUser f in FriendsFor(u, nFriendIndex, x => x.request_tick))
            {
                f.request_tick = Now;
                AddMessage(u, f.friend_user_index, f.friend_nickname, f.friend_portrait, Catalog.GOODS_GOLD, MoneyIndex(Catalog.GOODS_GOLD), 100);
            }
            return new { gift_request_count = u.Friends.Count(f => f.request_tick + Catalog.GIFT_CYCLE > Now) };
        }

        private List<GiftUser> FriendsFor(UserState u, int nFriendIndex, Func<GiftUser, int> fnTick)
        {
            List<GiftUser> listFriends = u.Friends.Where(f => (nFriendIndex == 0 || f.friend_list_index == nFriendIndex) && fnTick(f) + Catalog.GIFT_CYCLE <= Now).ToList();
            if (nFriendIndex != 0 && listFriends.Count == 0)
                throw new Refusal(u.Friends.Any(f => f.friend_list_index == nFriendIndex) ? CODE_ALREADY : CODE_NOT_FOUND);
            return listFriends;
        }

        // ---- matches (SCWORLD: 3 enter level, 4 price type, 5 price, 6 win, 7 defeat, 8 exp, 10 game type, 46 recover diamonds) ----

        private NpcData[] Opponents()
        {
            return Specs.Rows("SCBATTLENPC").Select(r => new NpcData
            {
                user_index = SpecTables.I(r, 0), current_season_id = 1, nickname = r[1], photo_name = r[4],
                season_win = SpecTables.I(r, 2), season_lose = SpecTables.I(r, 3), season_get_gold = SpecTables.I(r, 2) * 1000,
                total_win = SpecTables.I(r, 2), total_lose = SpecTables.I(r, 3), total_get_gold = SpecTables.I(r, 2) * 1000,
                user_level = 1 + SpecTables.I(r, 2) / 5, user_exp = SpecTables.I(r, 2) * 100,
                game_type1_equip_weapon = SpecTables.I(r, 5), game_type2_equip_weapon = SpecTables.I(r, 6),
            }).ToArray();
        }

        private object GetMatchingUserData(UserState u, Dictionary<string, string> m)
        {
            return new { enemy_user_data = Opponents() };
        }

        private object EnterGame(UserState u, Dictionary<string, string> m)
        {
            int nWorld = Int(m, "world_index");
            string[] w = SpecRow("SCWORLD", nWorld);
            if (u.Data.user_level < SpecTables.I(w, 3))
                throw new Refusal(CODE_LEVEL);
            Pay(u, SpecTables.I(w, 4), SpecTables.I(w, 5));
            var xGameRecord = new { world_index = nWorld, user_index = u.Data.user_index, win_flag = 0, score_01 = RivalScores[0], score_02 = RivalScores[1],
                score_03 = RivalScores[2], score_04 = RivalScores[3], score_05 = RivalScores[4] };
            return new { user_data = u.Data, user_record_data = RecordOf(u), game_record = xGameRecord };
        }

        /// <summary>
        /// A finished match: win pays the world's prize (twice with double_reward), a draw gives the
        /// entry back, a loss pays the defeat amount; exp is added and the equipped weapon of the
        /// world's type loses use_durability.
        /// </summary>
        private object GameRecord(UserState u, Dictionary<string, string> m)
        {
            string[] w = SpecRow("SCWORLD", Int(m, "world_index"));
            int nWinFlag = Int(m, "win_flag");
            int nGold;
            if (nWinFlag == 1)
            {
                nGold = SpecTables.I(w, 6) * (Str(m, "double_reward") == "1" ? 2 : 1);
                u.Record.season_win++;
                u.Record.total_win++;
            }
            else if (nWinFlag == 2)
            {
                nGold = SpecTables.I(w, 5);
            }
            else
            {
                nGold = SpecTables.I(w, 7);
                u.Record.season_lose++;
                u.Record.total_lose++;
            }
            u.Data.user_gold += nGold;
            u.Record.season_get_gold += nGold;
            u.Record.total_get_gold += nGold;
            AddExp(u, SpecTables.I(w, 8));
            int nWeapon = SpecTables.I(w, 10) == 2 && u.FindItem(u.Data.equip_sniper) != null ? u.Data.equip_sniper : u.Data.equip_weapon;
            ItemData xItem = u.FindItem(nWeapon) ?? u.Items.First(x => x.item_master_type == Catalog.GOODS_WEAPON);
            xItem.item_durability = Math.Max(0, xItem.item_durability - Math.Max(0, Int(m, "use_durability")));
            return new { user_data = u.Data, user_record_data = RecordOf(u), user_item_data = xItem };
        }

        /// <summary>Gives the entry gold back for the world's recover price in diamonds.</summary>
        private object GoldRecover(UserState u, Dictionary<string, string> m)
        {
            string[] w = SpecRow("SCWORLD", Int(m, "world_index"));
            if (SpecTables.I(w, 46) <= 0)
                throw new Refusal(CODE_BAD_REQUEST);
            GoodsData xPaid = Pay(u, Catalog.GOODS_GEM, SpecTables.I(w, 46));
            return Goods(u, xPaid, GiveGold(u, SpecTables.I(w, 5)), null);
        }

        /// <summary>The bonus after watching an ad: the world's entry gold.</summary>
        private object ADReward(UserState u, Dictionary<string, string> m)
        {
            string[] w = SpecRow("SCWORLD", Int(m, "world_index"));
            return RecordGoods(u, GiveGold(u, SpecTables.I(w, 5)), null);
        }

        // ---- lobby and rank ----

        /// <summary>The record, with the pending last-season reward when PendingReward is set.</summary>
        private RecordData RecordOf(UserState u)
        {
            if (PendingReward && !u.SeasonRewardClaimed && u.Record.last_season_reward == 0)
            {
                u.Record.last_season_id = u.Record.current_season_id - 1;
                u.Record.last_season_rank = PendingRewardRank;
                u.Record.last_season_reward = 1;
            }
            return u.Record;
        }

        private object RenewalData(UserState u, Dictionary<string, string> m)
        {
            ShopItem[] arrDaily = DailyShop ? Catalog.ShopItems.Where(x => x.shop_type == Catalog.SHOP_DAILY).ToArray() : new ShopItem[0];
            return new
            {
                user_record_data = RecordOf(u),
                renewal_data = new { new_season = NewSeason ? 1 : 0, cdn_vsersion = 0, season_end_date_tick = SeasonEndTick, user_rank = Ranking().FindIndex(x => x.user_index == u.Data.user_index) + 1 },
                shop_list = arrDaily,
                message_count = u.Messages.Count,
            };
        }

        private object FaceBookInvite(UserState u, Dictionary<string, string> m)
        {
            u.Data.facebook_invite_count++;
            List<GoodsData> listGoods = GiveGold(u, 100);
            return new { delete_goods_data = (GoodsData)null, create_goods_data_array = listGoods.ToArray(), refresh_server_goods_data = Refresh(u, null), user_data = u.Data };
        }

        private object OpenAppStore(UserState u, Dictionary<string, string> m)
        {
            u.Data.user_review = 1;
            return new { user_data = u.Data };
        }

        /// <summary>Opponents and named accounts by season score (10 a win), best first.</summary>
        private List<RankData> Ranking()
        {
            var listRanks = Opponents().Select(n => new RankData
            {
                user_index = n.user_index, nickname = n.nickname, user_equip_photo = TitleOfPhoto(n.photo_name), user_level = n.user_level,
                user_equip_weapon = n.game_type1_equip_weapon, season_win = n.season_win, season_lose = n.season_lose, total_win = n.total_win, total_lose = n.total_lose,
            }).Concat(Users.Values.Where(x => x.Data.nickname.Length > 0).Select(x => new RankData
            {
                user_index = x.Data.user_index, nickname = x.Data.nickname, user_equip_photo = x.Data.equip_photo_title, user_level = x.Data.user_level,
                user_equip_weapon = x.Data.equip_weapon, season_win = x.Record.season_win, season_lose = x.Record.season_lose, total_win = x.Record.total_win, total_lose = x.Record.total_lose,
            })).OrderByDescending(x => x.season_win).ThenBy(x => x.season_lose).ThenBy(x => x.user_index).ToList();
            for (int i = 0; i < listRanks.Count; i++)
            {
                listRanks[i].rank = i + 1;
                listRanks[i].score = listRanks[i].season_win * 10;
                listRanks[i].season_index = 1;
            }
            return listRanks;
        }

        /// <summary>A page of 10 ranks (page_index from 1).</summary>
        private object GetRank(UserState u, Dictionary<string, string> m)
        {
            int nPage = Math.Max(1, Int(m, "page_index"));
            List<RankData> listRanks = Ranking();
            RankData xMine = listRanks.Find(x => x.user_index == u.Data.user_index)
                ?? new RankData { user_index = u.Data.user_index, nickname = u.Data.nickname, season_index = 1, user_equip_photo = u.Data.equip_photo_title, user_level = u.Data.user_level, user_equip_weapon = u.Data.equip_weapon };
            return new
            {
                my_rank_data = xMine, rank_data_array = listRanks.Skip((nPage - 1) * 10).Take(10).ToArray(), page_index = nPage,
                season_index = 1, season_end_date = SeasonEndTick, rank_total_count = listRanks.Count,
            };
        }

        /// <summary>The last-season reward of SCRANKREWARD for the record's rank, once.</summary>
        private object RankReward(UserState u, Dictionary<string, string> m)
        {
            RecordData r = RecordOf(u);
            if (r.last_season_reward <= 0)
                throw new Refusal(CODE_ALREADY);
            string[] arrReward = Specs.Rows("SCRANKREWARD").FirstOrDefault(x => SpecTables.I(x, 2) <= r.last_season_rank && r.last_season_rank <= SpecTables.I(x, 3));
            if (arrReward == null)
                throw new Refusal(CODE_NOT_FOUND);
            var listItems = new List<ItemData>();
            var listGoods = new List<GoodsData>();
            for (int i = 0; i < SpecTables.I(arrReward, 4); i++)
                listGoods.AddRange(Give(u, SpecTables.I(arrReward, 5 + i * 3), SpecTables.I(arrReward, 6 + i * 3), SpecTables.I(arrReward, 7 + i * 3), listItems));
            r.last_season_reward = 0;
            u.SeasonRewardClaimed = true;
            return RecordGoods(u, listGoods, listItems);
        }

        // ---- single stages (SCSINGLESTAGE: 3 stamina cost, 7 add-round price type, 8 add-round price, 17+3k clear point/gold/exp) ----

        private object StageList(UserState u, Dictionary<string, string> m)
        {
            return new { stage_data_list = u.StageClears.Select(x => new { stage_index = x.Key, clear_count = x.Value }).ToArray() };
        }

        private object StageStart(UserState u, Dictionary<string, string> m)
        {
            int nStage = Int(m, "stage_index");
            string[] s = SpecRow("SCSINGLESTAGE", nStage);
            RefillStamina(u, 0);
            if (u.Data.stage_stamina < SpecTables.I(s, 3))
                throw new Refusal(CODE_STAMINA);
            if (u.Data.stage_stamina >= StaminaMax())
                u.Data.stage_stamina_tick = Now;
            u.Data.stage_stamina -= SpecTables.I(s, 3);
            return new { user_data = u.Data, stage_index = nStage };
        }

        /// <summary>Pays the tier's gold and exp for clear_count 1-3 and keeps the best count.</summary>
        private object StageClear(UserState u, Dictionary<string, string> m)
        {
            int nStage = Int(m, "stage_index");
            string[] s = SpecRow("SCSINGLESTAGE", nStage);
            int nCount = Math.Max(0, Math.Min(3, Int(m, "clear_count")));
            int nBest;
            u.StageClears.TryGetValue(nStage, out nBest);
            if (nCount > 0)
            {
                u.Data.user_gold += SpecTables.I(s, 18 + (nCount - 1) * 3);
                AddExp(u, SpecTables.I(s, 19 + (nCount - 1) * 3));
                nBest = Math.Max(nBest, nCount);
                u.StageClears[nStage] = nBest;
            }
            return new { user_data = u.Data, stage_index = nStage, clear_count = nBest };
        }

        /// <summary>Refills stamina whose time has come (2 seconds early for the client's rounding of the clock).</summary>
        private object CheckStamina(UserState u, Dictionary<string, string> m)
        {
            RefillStamina(u, 2);
            return new { user_data = u.Data };
        }

        /// <summary>Fills stamina, each missing point at SCFREECOIN 200700003's nItemIndex in its nItemType.</summary>
        private object BuyStamina(UserState u, Dictionary<string, string> m)
        {
            RefillStamina(u, 0);
            int nMissing = StaminaMax() - u.Data.stage_stamina;
            if (nMissing <= 0)
                throw new Refusal(CODE_ALREADY);
            string[] f = SpecRow("SCFREECOIN", 200700003);
            Pay(u, SpecTables.I(f, 3), nMissing * SpecTables.I(f, 4));
            u.Data.stage_stamina = StaminaMax();
            u.Data.stage_stamina_tick = 0;
            return new { user_data = u.Data };
        }

        private object StageAddRound(UserState u, Dictionary<string, string> m)
        {
            int nStage = Int(m, "stage_index");
            string[] s = SpecRow("SCSINGLESTAGE", nStage);
            Pay(u, SpecTables.I(s, 7), SpecTables.I(s, 8));
            return new { user_data = u.Data, stage_index = nStage };
        }
    }
}
