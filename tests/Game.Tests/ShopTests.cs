using System;
using System.Collections.Generic;
using System.IO;
using StandInServer;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The shop, in-app purchase, inventory, the event shop and the reward popup against the server stand-in.</summary>
public class ShopTests
{
    /// <summary>
    /// Device id shared by the account key, the created account and the started host, so all three
    /// refer to the same player.
    /// </summary>
    private const string DEVICE = "shop-phone";

    /// <summary>
    /// Looks up the test account by the same "3:"+DEVICE key that Lobby creates it under, holding
    /// the server's SyncRoot so the lookup does not race the server's request handling.
    /// </summary>
    private static UserState User(GameServer xServer)
    {
        lock (xServer.SyncRoot) return xServer.Users["3:" + DEVICE];
    }

    /// <summary>
    /// A guest account past the tutorial (its free roulette spin not yet due), set up by fnSetUp,
    /// signs in with the saved start button; returns once the lobby has its package list.
    /// </summary>
    private static GameHost Lobby(GameServer xServer, Action<UserState> fnSetUp = null)
    {
        // The account key's "3:" prefix matches the nLoginType of 3 saved below, which is what
        // lets the saved start button sign this account in.
        TestHosts.Account(xServer, "3:" + DEVICE, DEVICE, "Buyer", 4, fnSetUp);
        // A fresh temporary folder per call keeps one test's saved data from leaking into the
        // next.
        string strData = Directory.CreateTempSubdirectory("game-test-").FullName;
        Application.persistentDataPath = strData;
        // Writes the local save before the host starts, so the title screen finds an existing
        // login and offers btn_start.
        ES2.Save(new T_SHOOTINGCHAMPION_LOCALDATA { nLoginType = 3 }, SCDEFINE.SAVE_DATA_FILE_NAME);
        GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), DEVICE, strData);
        // The click is only sent once the button is listed, since Execute on an object not yet
        // shown would not reach it.
        TestHosts.WaitFor(xHost, "[btn_start]");
        xHost.Execute("click btn_start");
        TestHosts.WaitFor(xHost, "screen: UILobby");
        // Waiting for the shop-list reply as well as the lobby screen means the package list is
        // loaded before any test opens the shop.
        TestHosts.WaitLog(xHost, "Success RecvSCGetShopList");
        return xHost;
    }

    /// <summary>
    /// Searches only inside the popup on top, so a name that also exists on the screen below is not
    /// matched.
    /// </summary>
    private static GameObject PopupObject(string strName)
    {
        return SCSingleton<UIManager>.instance.GetCurrentPopup().FindObject(strName);
    }

    /// <summary>Gives the account every rifle it lacks, fresh from the weapon table.</summary>
    private static void OwnAllRifles(GameServer xServer, UserState xUser)
    {
        // All three ids are added on each call; current and maximum durability both come from
        // column 21, so each rifle starts fully repaired.
        foreach (int nRifle in new[] { 200100002, 200100003, 200100004 })
        {
            string[] w = xServer.Specs.Row("SCWEAPONITEM", nRifle);
            xUser.Items.Add(new ItemData
            {
                user_index = xUser.Data.user_index, item_master_id = nRifle, item_master_type = 1,
                item_durability = SpecTables.I(w, 21), item_durability_max = SpecTables.I(w, 21), item_aim_time = SpecTables.F(w, 9),
                item_stability = SpecTables.F(w, 12), item_moa = SpecTables.F(w, 15), item_aiming_distance = SpecTables.F(w, 18),
            });
        }
    }

    [Fact]
    public void ShopShowsTheDrawsPagesTheGoodsAndBuysWithGoldAndDiamonds()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // First test covers the draw tab: rates and prices load asynchronously, so the buy
            // buttons are absent right after the click.
            GameHost xHost = Lobby(xServer);
            xHost.Execute("click btn_maininfo_shop");
            Assert.DoesNotContain("[btn_buy_weapon_1]", xHost.Show());
            string strShow = TestHosts.WaitFor(xHost, "[btn_buy_weapon_4]");
            // The tab being shown is not listed as a button, so tab 1 being missing means the draw
            // tab is the active one.
            Assert.DoesNotContain("[btn_shop_goods_tab_1]", strShow);
            Assert.Contains("txt_normal_per_1: 70%", strShow);
            Assert.Contains("txt_legend_per_2: 10%", strShow);
            Assert.Contains("txt_havingitem_per_2: 50%", strShow);
            Assert.Contains("txt_buy_weapon_slot_3: 5,000", strShow);

            // A draw costs 3,000 gold (the slot 1 price shown in the next test), so the starting
            // 10,000 gold falls to 7,000.
            xHost.Execute("click btn_buy_weapon_1");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.Contains("txt_getweapon_name: Scout Rifle", strShow);
            // The new-mark check below confirms this rifle was not owned before the draw.
            Assert.Contains("txt_stability_count: 45 / 75", strShow);
            Assert.Contains("txt_maininfo_gold: 7,000", strShow);
            Assert.True(PopupObject("img_new_mark").activeSelf);
            Assert.NotNull(User(xServer).FindItem(200100002));
            xHost.Execute("click btn_getweapon_close");

            xHost.Execute("click btn_shop_goods_tab_2");
            // Goods tab 2 spans two pages; page 2 holds a single slot, so slot 2 is absent there.
            strShow = TestHosts.WaitFor(xHost, "label_page_index: 1/2");
            Assert.Contains("txt_count_goods_slot_6: 130,000 Gold", strShow);
            Assert.Contains("txt_count_goods_sale_6: 40%", strShow);
            xHost.Execute("click btn_next_page");
            strShow = xHost.Show();
            Assert.Contains("label_page_index: 2/2", strShow);
            Assert.Contains("txt_count_goods_slot_1: 300,000 Gold", strShow);
            Assert.DoesNotContain("txt_count_goods_slot_2", strShow);
            xHost.Execute("click btn_prev_page");
            // Going back to page 1 first makes slot 2 refer to the page-1 item again.
            xHost.Execute("click btn_buy_goods_slot_2");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.Contains("txt_reward_confirm_goods: 5,500", strShow);
            // Gold rises by the 5,500 reward from 7,000 to 12,500 while diamonds fall from the
            // starting 50 to 0, so this item was paid in diamonds.
            Assert.Contains("txt_maininfo_gold: 12,500", strShow);
            Assert.Contains("txt_maininfo_dia: 0", strShow);
            Assert.Equal(0, User(xServer).Data.user_diamond);
            xHost.Execute("click btn_reward_confirm_ok");
            Assert.Contains("popup: -", xHost.Show());

            // A tab whose reply has no goods, and a draw tab whose reply has no gacha list, clear the slots drawn before.
            xServer.FaultCommand = "SCShop/SCGetShopList";
            // A gem-tab reply whose shop_list is empty: any goods slots drawn for tab 2 must be
            // removed, not left on screen.
            xServer.BadReply = "{\"PINDEX\":100203,\"Result\":0,\"CODE\":0,\"Data\":{\"shop_type\":5,\"shop_list\":[]}}";
            xHost.Execute("click btn_shop_goods_tab_3");
            // Waiting for tab 3 to stop being a button confirms the reply was applied before
            // checking the slots.
            TestHosts.WaitUntil(xHost, () => !xHost.Show().Contains("[btn_shop_goods_tab_3]"), "the empty gem tab");
            Assert.DoesNotContain("txt_count_goods_slot_", xHost.Show());
            // A draw-tab reply with one shop entry but no gacha list; the weapon draw buttons from
            // earlier must disappear.
            xServer.BadReply = "{\"PINDEX\":100203,\"Result\":0,\"CODE\":0,\"Data\":{\"shop_type\":12,\"shop_list\":[{\"shop_index\":200000011,\"shop_type\":12,\"goods_index\":1201,\"price_goods_type\":1,\"price_goods_index\":3000}]}}";
            xHost.Execute("click btn_shop_goods_tab_1");
            TestHosts.WaitUntil(xHost, () => !xHost.Show().Contains("[btn_shop_goods_tab_1]"), "the draw tab without draws");
            Assert.DoesNotContain("[btn_buy_weapon_1]", xHost.Show());
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void GoodsThePlayerCannotPayForSendNothingAndAnOwnedTitleIsEquipped()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // 100 gold and no diamonds make every priced item unaffordable, while the added type-9
            // item is a title the account already owns.
            GameHost xHost = Lobby(xServer, u =>
            {
                u.Data.user_gold = 100;
                u.Data.user_diamond = 0;
                u.Items.Add(new ItemData { user_index = u.Data.user_index, item_master_id = 200900003, item_master_type = 9 });
            });
            xHost.Execute("click btn_maininfo_gold");
            string strShow = TestHosts.WaitFor(xHost, "label_page_index: 1/2");
            Assert.DoesNotContain("[btn_buy_goods_slot_1]", strShow);
            // Clicking a disabled button returns this message and sends no request.
            Assert.Equal("button btn_buy_goods_slot_1 is disabled\n", xHost.Execute("click btn_buy_goods_slot_1"));
            xHost.Execute("click btn_shop_goods_tab_1");
            // The draw price still shows, but with 100 gold against 3,000 no draw button is
            // offered.
            strShow = TestHosts.WaitFor(xHost, "txt_buy_weapon_slot_1: 3,000");
            Assert.DoesNotContain("[btn_buy_weapon_", strShow);

            xHost.Execute("click btn_shop_goods_tab_4");
            // Tab 4 lists titles: slot 1 is an unowned title priced at 5,000 gold, slot 2 the
            // owned one.
            strShow = TestHosts.WaitFor(xHost, "txt_count_goods_slot_2: Red Title");
            Assert.Contains("txt_buy_goods_slot_1: 5,000", strShow);
            Assert.DoesNotContain("[btn_buy_goods_slot_1]", strShow);
            Assert.Contains("txt_buy_goods_slot_2: Equip", strShow);
            // An owned title shows Equip instead of a price; clicking it equips without buying.
            xHost.Execute("click btn_buy_goods_slot_2");
            strShow = TestHosts.WaitFor(xHost, "txt_buy_goods_slot_2: Equipped");
            Assert.DoesNotContain("[btn_buy_goods_slot_2]", strShow);
            Assert.Equal(200900003, User(xServer).Data.equip_photo_title);
            Assert.Equal(100, User(xServer).Data.user_gold);
            // Gold staying at 100 and no buy request in the log show equipping goes through a
            // different request than buying.
            Assert.DoesNotContain("SCBuyShopItem", TestHosts.Log.ToString());
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void StoreProductsGoThroughBillingAndOnlyAPaidPurchaseGrantsTheGoods()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer);
            // The diamond button opens the store-product tab, whose items are bought through
            // billing instead of with game currency.
            xHost.Execute("click btn_maininfo_dia");
            TestHosts.WaitFor(xHost, "txt_count_goods_slot_1: 60 Diamonds");
            xHost.Execute("click btn_buy_goods_slot_1");
            // TestAnswerPaid defaults to false, so this first attempt is declined by billing.
            TestHosts.WaitLog(xHost, "OnPurchaseFailed : gem_pack_60 PaymentDeclined");
            // A declined purchase must also remove the loading widget and leave no popup open.
            Assert.Null(GameObject.Find("widget_loading"));
            Assert.Contains("popup: -", xHost.Show());
            Assert.Equal(50, User(xServer).Data.user_diamond);
            // No receipt is sent to the server when billing declines, so diamonds stay at 50.
            Assert.DoesNotContain("SCReciptToProduct", TestHosts.Log.ToString());

            try
            {
                // The paid answer is switched on only around this click and reset in finally, so
                // later purchases, here and in other tests, fall back to being declined.
                StandardPurchasingModule.TestAnswerPaid = true;
                xHost.Execute("click btn_buy_goods_slot_1");
            }
            finally { StandardPurchasingModule.TestAnswerPaid = false; }
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.Contains("txt_reward_confirm_goods: 60", strShow);
            // 50 starting diamonds plus the 60 bought gives 110.
            Assert.Contains("txt_maininfo_dia: 110", strShow);
            Assert.Contains("\"product_id\":\"gem_pack_60\"", TestHosts.Log.ToString());
            Assert.Null(GameObject.Find("widget_loading"));
            UserState xUser = User(xServer);
            Assert.Equal(110, xUser.Data.user_diamond);
            // One purchase counted and one order recorded as used, so the receipt was applied
            // exactly once.
            Assert.Equal(1, xUser.PurchaseCount);
            Assert.Single(xUser.UsedOrders);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void InventoryListsEachTabClearsTheNewMarksEquipsAndRepairs()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // The starting rifle is worn down to 70 of 100 durability so the repair button has
            // something to do.
            GameHost xHost = Lobby(xServer, u => u.FindItem(200100001).item_durability = 70);
            xHost.Execute("click btn_maininfo_shop");
            TestHosts.WaitFor(xHost, "[btn_buy_weapon_1]");
            xHost.Execute("click btn_buy_weapon_1");
            TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            xHost.Execute("click btn_getweapon_close");
            // Drawing a weapon sets the new mark on the lobby's inventory button.
            Assert.NotNull(GameObject.Find("img_maininfo_inventory_new"));

            xHost.Execute("click btn_maininfo_inventory");
            string strShow = TestHosts.WaitFor(xHost, "screen: UIInven");
            UIBase xInven = SCSingleton<UIManager>.instance.CurrentUI();
            Assert.True(xInven.FindObject("img_inven_tab_1_new").activeSelf);
            Assert.False(xInven.FindObject("img_inven_tab_2_new").activeSelf);
            // Opening the inventory clears the lobby mark at once, while the tab mark stays until
            // the tab is left.
            Assert.Null(GameObject.Find("img_maininfo_inventory_new"));
            Assert.Contains("txt_name_weaponslot_inven_1: Training Rifle", strShow);
            // The equipped weapon is listed first and offers no equip button.
            Assert.DoesNotContain("[btn_equip_weaponslot_inven_1]", strShow);
            Assert.Contains("txt_stat_weaponslot_inven_1_5: Durability 70/100", strShow);
            // Repairing 30 missing durability is priced at 300 gold.
            Assert.Contains("txt_repair_weaponslot_inven_1: 300", strShow);
            Assert.Contains("txt_name_weaponslot_inven_2: Scout Rifle", strShow);
            Assert.Contains("[btn_equip_weaponslot_inven_2]", strShow);
            Assert.Contains("txt_name_weaponslot_inven_4: Champion Rifle", strShow);
            // Slot 4 is shown as disabled and offers no repair price.
            Assert.True(xInven.FindObject("img_weaponslot_inven_disable_4").activeSelf);
            Assert.DoesNotContain("txt_repair_weaponslot_inven_4", strShow);
            Assert.DoesNotContain("txt_name_weaponslot_inven_5", strShow);

            xHost.Execute("click btn_repair_weaponslot_inven_1");
            strShow = TestHosts.WaitFor(xHost, "txt_stat_weaponslot_inven_1_5: Durability 100/100");
            // 7,000 after the draw less the 300 repair gives 6,700.
            Assert.Contains("txt_maininfo_gold: 6,700", strShow);
            Assert.Equal(100, User(xServer).FindItem(200100001).item_durability);
            Assert.Equal(6700, User(xServer).Data.user_gold);

            xHost.Execute("click btn_equip_weaponslot_inven_2");
            // After equipping, the Scout Rifle moves to slot 1 and the old weapon becomes
            // equippable in slot 2.
            strShow = TestHosts.WaitFor(xHost, "txt_name_weaponslot_inven_1: Scout Rifle");
            Assert.DoesNotContain("[btn_equip_weaponslot_inven_1]", strShow);
            Assert.Contains("[btn_equip_weaponslot_inven_2]", strShow);
            Assert.Equal(200100002, User(xServer).Data.equip_weapon);

            // Switching tabs is handled on the client, so Show is read right away without waiting.
            xHost.Execute("click btn_inven_tab_2");
            strShow = xHost.Show();
            Assert.Contains("txt_name_weaponslot_inven_1: Hunter Sniper", strShow);
            Assert.Contains("txt_name_weaponslot_inven_3: Elite Sniper", strShow);
            // None of the sniper tab's weapons offers an equip button.
            Assert.DoesNotContain("[btn_equip_weaponslot_inven_", strShow);

            xHost.Execute("click btn_inven_close");
            TestHosts.WaitFor(xHost, "screen: UILobby");
            xHost.Execute("click btn_maininfo_inventory");
            TestHosts.WaitFor(xHost, "screen: UIInven");
            // Reopening confirms that viewing tab 1 cleared its new mark for good.
            Assert.False(SCSingleton<UIManager>.instance.CurrentUI().FindObject("img_inven_tab_1_new").activeSelf);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void EventShopPagesTheDailyOffersAndBuysOneWithDiamonds()
    {
        GameServer xServer = TestHosts.StartServer();
        // With DailyShop on, the server offers daily packages and the event shop opens by itself
        // after the lobby loads.
        xServer.DailyShop = true;
        try
        {
            GameHost xHost = Lobby(xServer);
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupEventshop");
            Assert.Contains("txt_eventshop_title: Daily Offer", strShow);
            Assert.Contains("txt_eventshop_price: 20", strShow);
            Assert.Contains("[btn_eventshop_right]", strShow);
            // The left arrow is hidden on the first page and the right arrow on the last, as the
            // next steps check.
            Assert.DoesNotContain("[btn_eventshop_left]", strShow);
            xHost.Execute("click btn_eventshop_right");
            strShow = xHost.Show();
            Assert.Contains("txt_eventshop_title: Starter Package", strShow);
            Assert.Contains("txt_eventshop_price: 3300", strShow);
            Assert.DoesNotContain("[btn_eventshop_right]", strShow);
            xHost.Execute("click btn_eventshop_left");
            Assert.Contains("txt_eventshop_title: Daily Offer", xHost.Show());

            // Buying replaces the event shop popup with the reward popup instead of stacking on
            // it.
            xHost.Execute("click btn_eventshop_price");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.DoesNotContain("[UIPopupEventshop]", strShow);
            Assert.Contains("txt_reward_event_etc_1: 3,000", strShow);
            Assert.Contains("txt_reward_event_etc_2: 20", strShow);
            // 10,000 starting gold plus the 3,000 reward gives 13,000.
            Assert.Contains("txt_maininfo_gold: 13,000", strShow);
            Assert.Equal(13000, User(xServer).Data.user_gold);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void EventShopStoreOfferGoesToBillingAndClosingAtTheReviewLevelAsksForAReview()
    {
        GameServer xServer = TestHosts.StartServer();
        xServer.DailyShop = true;
        try
        {
            // The account is set to level 3, the level at which closing the event shop asks for a
            // review.
            GameHost xHost = Lobby(xServer, u => u.Data.user_level = 3);
            TestHosts.WaitFor(xHost, "popup: UIPopupEventshop");
            xHost.Execute("click btn_eventshop_right");
            xHost.Execute("click btn_eventshop_price");
            // The starter package is a store product, so with the default declined answer it fails
            // in billing.
            TestHosts.WaitLog(xHost, "OnPurchaseFailed : daily_starter PaymentDeclined");
            // A declined purchase keeps the event shop open and leaves gold at 10,000.
            Assert.Contains("popup: UIPopupEventshop", xHost.Show());
            Assert.Null(GameObject.Find("widget_loading"));
            Assert.Equal(10000, User(xServer).Data.user_gold);

            xHost.Execute("click btn_eventshop_close");
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupNotice");
            Assert.Contains("txt_notice_message: Enjoying the game? Please leave a review.", strShow);
            // Accepting the notice makes the server record the review; user_review goes to 1.
            xHost.Execute("click btn_right");
            TestHosts.WaitLog(xHost, "Success RecvSCOpenAppStore");
            Assert.Equal(1, User(xServer).Data.user_review);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void RewardPopupShowsAPackagesWeaponAndGoodsAndARaisedStatOfAWeaponDrawnAgain()
    {
        GameServer xServer = TestHosts.StartServer();
        xServer.DailyShop = true;
        try
        {
            // The account owns the rifles before signing in, so rifles it draws later are already
            // owned.
            GameHost xHost = Lobby(xServer, u => OwnAllRifles(xServer, u));
            TestHosts.WaitFor(xHost, "popup: UIPopupEventshop");
            xHost.Execute("click btn_eventshop_right");
            try
            {
                // Paid answer only for this click, reset in finally as in the store test.
                StandardPurchasingModule.TestAnswerPaid = true;
                xHost.Execute("click btn_eventshop_price");
            }
            finally { StandardPurchasingModule.TestAnswerPaid = false; }
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.Contains("txt_reward_event_weapon_name: Marksman Rifle", strShow);
            Assert.Contains("txt_reward_event_weapon_stability: Stability 60", strShow);
            Assert.Contains("txt_reward_event_etc_1: 5,000", strShow);
            Assert.Contains("txt_reward_event_etc_2: 50", strShow);
            // No new mark, because the package's rifle is already owned; the empty-weapon image is
            // off because the package holds a weapon.
            Assert.False(PopupObject("img_reward_event_new_mark").activeSelf);
            Assert.False(PopupObject("img_reward_event_empty_weapon").activeSelf);
            xHost.Execute("click btn_reward_event_close");
            Assert.Contains("popup: -", xHost.Show());

            xHost.Execute("click btn_maininfo_shop");
            TestHosts.WaitFor(xHost, "[btn_buy_weapon_1]");
            xHost.Execute("click btn_buy_weapon_1");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            // Drawing a rifle already owned raises its stability by 5, shown on the state label,
            // instead of adding a new item.
            Assert.Contains("txt_getweapon_name: Training Rifle", strShow);
            Assert.Contains("txt_stability_count: 45 / 70", strShow);
            Assert.Contains("txt_item_stability_state: 5", strShow);
            Assert.Equal(25, PopupObject("img_stability_gage").GetComponent<UISprite>().width);
            Assert.False(PopupObject("img_new_mark").activeSelf);
            // The back key closes the reward popup the same way its close button does.
            xHost.Execute("key backspace");
            Assert.Contains("popup: -", xHost.Show());
        }
        finally { xServer.Stop(); }
    }
}
