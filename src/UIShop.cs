/*
 * Runs a paged shop screen with four tabs: weapon gacha, gold, gem and title. Setup wires the
 * buttons and caches widgets, then asks the server for the list of the opening shop type; each tab
 * click asks again. InitUIShop applies a list reply: it resets the page and the tab looks, caches
 * the goods and gacha arrays, and draws either the four weapon gacha slots or one page of goods
 * slots. The drawing methods and BuyShopGoodsItem share the cached goods array and the current
 * page, so a slot number plus the page offset picks the item drawn in that slot. RegisterControl
 * must run before InitUIShop, which uses the widgets and tab buttons it finds.
 */
using UnityEngine;

public class UIShop : UIBase
{
    // 상점 위젯
    UnityEngine.GameObject m_widget_Goods_Item;
    /// <summary>
    /// Only one of the goods and weapon widgets is active after InitUIShop, chosen by shop type;
    /// both stay hidden when the reply has no shop list.
    /// </summary>
    UnityEngine.GameObject m_widget_Goods_Weapon;
    UnityEngine.GameObject m_widgetGetWeapon;

    //버튼
    UIButton m_btnWeaponTab;
    /// <summary>
    /// Kept so InitUIShop can reset all four tabs to the normal sprite, then give the selected tab
    /// the focus sprite and disable it.
    /// </summary>
    UIButton m_btnGoldTab;
    UIButton m_btnDiaTab;
    UIButton m_btnTitleTab;

    //상점 아이템보
    T_SHOP_ITEM[] m_listGoodsShopItem;
    /// <summary>
    /// Gacha rows are matched to goods by comparing gacha_index with goods_index; the weapon
    /// drawing reads rates from the matched row.
    /// </summary>
    T_SHOP_GACHA[] m_listShopGacha;
    /// <summary>
    /// Remembered so RefreshUI can redraw the right widget without a new server request.
    /// </summary>
    private int m_nCurrentShopType;

    /// <summary>
    /// One-based page number; InitUIShop resets it to 1 for every new list, and the page buttons
    /// keep it between 1 and m_nTotalPage.
    /// </summary>
    private int m_nCurrentPage = 1;
    /// <summary>
    /// Only recomputed by SetGoodsUIObject, so it reflects the last goods list that was drawn.
    /// </summary>
    private int m_nTotalPage = 1;

    public UIShop()
    {

    }

    /// <summary>
    /// The hardware back key and the close button send the same BACK event.
    /// </summary>
    public override void InputBackButtonClicked()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(UIEvent.BACK, null, null);
    }

    /// <summary>
    /// Base setup must run first, because RegisterControl finds controls through the base lookup
    /// helpers.
    /// </summary>
    public override void InitUI(UnityEngine.GameObject xObject)
    {
        base.InitUI(xObject);

        RegisterControl();
    }

    /// <summary>
    /// Wires every button, caches widgets and tab buttons, and finally requests the list for the
    /// shop type stored in game data.
    /// </summary>
    public override void RegisterControl()
    {
        UnityEngine.GameObject xObject = null;

        // Buttons looked up with a null check are optional, and a missing one is skipped.
        xObject = FindObject("btn_shop_goods_tab_1");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_shop_goods_tab_1_onClick);
        }

        xObject = FindObject("btn_shop_goods_tab_2");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_shop_goods_tab_2_onClick);
        }

        xObject = FindObject("btn_shop_goods_tab_3");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_shop_goods_tab_3_onClick);
        }

        xObject = FindObject("btn_shop_goods_tab_4");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_shop_goods_tab_4_onClick);
        }

        xObject = FindObject("btn_buy_goods_slot_1");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_1_onClick);
        }

        xObject = FindObject("btn_buy_goods_slot_2");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_2_onClick);
        }

        xObject = FindObject("btn_buy_goods_slot_3");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_3_onClick);
        }

        xObject = FindObject("btn_buy_goods_slot_4");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_4_onClick);
        }

        xObject = FindObject("btn_buy_goods_slot_5");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_5_onClick);
        }

        xObject = FindObject("btn_buy_goods_slot_6");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_6_onClick);
        }

        // The weapon buy buttons reuse the goods slot handlers, so weapon button N buys goods item
        // N−1 plus the page offset.
        xObject = FindObject("btn_buy_weapon_1");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_1_onClick);
        }

        xObject = FindObject("btn_buy_weapon_2");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_2_onClick);
        }

        xObject = FindObject("btn_buy_weapon_3");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_3_onClick);
        }

        xObject = FindObject("btn_buy_weapon_4");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_buy_goods_slot_4_onClick);
        }


        xObject = FindObject("btn_next_page");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_next_page_onClick);
        }
        xObject = FindObject("btn_prev_page");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_prev_page_onClick);
        }


        // The close button is looked up without a check, so the screen's object tree must contain
        // it.
        EventDelegate.Add(FindObject("btn_shop_close").GetComponent<UIButton>().onClick, btn_shop_back_onClick);

        // Cached here because InitUIShop switches these widgets on and off on every reply.
        m_widget_Goods_Weapon = FindObject("widget_Goods_Weapon");
        m_widget_Goods_Item = FindObject("widget_Goods_Item");
        m_widgetGetWeapon = FindObject("img_GetWeaponBG");

        m_btnWeaponTab = FindButtonObject("btn_shop_goods_tab_1");
        m_btnGoldTab = FindButtonObject("btn_shop_goods_tab_2");
        m_btnDiaTab = FindButtonObject("btn_shop_goods_tab_3");
        m_btnTitleTab = FindButtonObject("btn_shop_goods_tab_4");

        InitStaticText();

        // The reply is applied when InitUIShop is called with it; until then every slot keeps its
        // prefab state.
        SCSingleton<WebNetworkSendManager>.instance.SCGetShopList((int)SCSingleton<MainApp>.instance.GAMEDATA.OPEN_SHOP_TYPE);
    }


    /// <summary>
    /// Every call starts from a clean state: page 1, all widgets hidden and all tabs normal and
    /// enabled. Only then does it focus one tab and draw.
    /// </summary>
    public void InitUIShop(int nShopType, WebSCGetShopList TShopList)
    {
        // Reset 
        m_nCurrentPage = 1;
        m_nCurrentShopType = nShopType;

        m_widget_Goods_Weapon.SetActive(false);
        m_widget_Goods_Item.SetActive(false);
        m_widgetGetWeapon.SetActive(false);

        m_btnWeaponTab.normalSprite = "shop_tab_normal";
        m_btnGoldTab.normalSprite = "shop_tab_normal";
        m_btnDiaTab.normalSprite = "shop_tab_normal";
        m_btnTitleTab.normalSprite = "shop_tab_normal";

        m_btnWeaponTab.enabled = true;
        m_btnGoldTab.enabled = true;
        m_btnDiaTab.enabled = true;
        m_btnTitleTab.enabled = true;

        // A null shop list ends the method after the reset, so no widget is shown and no tab is
        // focused.
        m_listGoodsShopItem = TShopList.Data.shop_list;
        // A reply without a gacha list matches no weapon goods, so the weapon slots are cleared.
        m_listShopGacha = TShopList.Data.gacha_list ?? new T_SHOP_GACHA[0];

        if (m_listGoodsShopItem == null)
        {
            return;
        }

        // The weapon tab draws gacha slots; any other type uses the paged goods widget.
        if (nShopType == (int)T_SHOP_TYPE.WEAPON)
        {
            m_btnWeaponTab.normalSprite = "shop_tab_focus";
            m_btnWeaponTab.enabled = false;

            m_widget_Goods_Weapon.SetActive(true);

            if (m_listShopGacha != null)
            {
                // Counts goods that have a matching gacha row. For example, 3 goods with only 2
                // matches give count 2, not 3.
                int count = 0;
                for (int i = 0; i < m_listGoodsShopItem.Length; i++)
                {
                    for (int j = 0; j < m_listShopGacha.Length; j++)
                    {
                        if (m_listGoodsShopItem[i].goods_index == m_listShopGacha[j].gacha_index)
                        {
                            count++;
                            break;
                        }
                    }
                }

                // One unmatched item drops the whole list. SetWeaponLotteryUIObject then only
                // clears the four slots, and it never reads a missing gacha row.
                if (count != m_listGoodsShopItem.Length)
                {
                    m_listGoodsShopItem = null;
                }

                SetWeaponLotteryUIObject();
            }
        }
        else
        {
            // Any non-weapon type shows the goods widget. Gold, gem and title also get their tab
            // focused.
            m_widget_Goods_Item.SetActive(true);

            if (nShopType == (int)T_SHOP_TYPE.GOLD)
            {
                m_btnGoldTab.normalSprite = "shop_tab_focus";
                m_btnGoldTab.enabled = false;
            }
            else if (nShopType == (int)T_SHOP_TYPE.GEM)
            {
                m_btnDiaTab.normalSprite = "shop_tab_focus";
                m_btnDiaTab.enabled = false;
            }
            else if (nShopType == (int)T_SHOP_TYPE.TITLE)
            {
                m_btnTitleTab.normalSprite = "shop_tab_focus";
                m_btnTitleTab.enabled = false;
            }

            // An empty gold, gem or title list clears the slots drawn last time.
            SetGoodsUIObject();
        }
    }

    /// <summary>
    /// Returns whether the user can pay now. Gold and diamond prices compare the user's balance
    /// with price_goods_index, which serves as the price amount. Free goods always pass, and any
    /// other payment type fails. For example, 500 gold against a price of 800 returns false.
    /// </summary>
    private bool IsAbleBuyItem(T_SHOP_ITEM t_ShopItem)
    {
        if (t_ShopItem.price_goods_type == (int)T_PAYMENT_TYPE.GOLD)
        {
            if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_gold < (int)t_ShopItem.price_goods_index)
            {
                return false;
            }
        }
        else if (t_ShopItem.price_goods_type == (int)T_PAYMENT_TYPE.DIA)
        {
            if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_diamond < (int)t_ShopItem.price_goods_index)
            {
                return false;
            }
        }
        else if (t_ShopItem.price_goods_type == (int)T_PAYMENT_TYPE.FREE)
        {
            // Free goods skip the balance checks entirely.
            return true;
        }
        else
        {
            // An unknown payment type counts as unaffordable, so its buy button stays disabled.
            return false;
        }

        return true;
    }
    /// <summary>
    /// True only for title goods that the user's item data already holds; every other goods type
    /// returns false.
    /// </summary>
    private bool IsHaveInventory(T_SHOP_ITEM t_ShopItem)
    {
        if(t_ShopItem.goods_type == (int)T_REWARD_TYPE.TITLE)
        {
            if(SCSingleton<MainApp>.instance.GAMEDATA.GetUserItemData(t_ShopItem.goods_index)!=null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Draws the current page from the cached goods array: it sets the page label, resets every
    /// slot, then fills the slots for this page.
    /// </summary>
    public void SetGoodsUIObject()
    {
        // Pages are rounded up. With 6 slots per page and 13 items, (13−1)/6+1 = 3 pages. An empty
        // list gives (−1)/6+1 = 1 because integer division truncates toward zero, so the label
        // reads 1/1.
        m_nTotalPage = (m_listGoodsShopItem.Length - 1) / SCDEFINE.SHOP_PAGE_OBJECT_COUNT + 1;
        SetLabelText("label_page_index", string.Format("{0}/{1}", m_nCurrentPage, m_nTotalPage));

        // Every slot is hidden and its button disabled with the grey sprite first, so slots past
        // the end of the list stay empty.
        for (int i = 0; i < SCDEFINE.SHOP_PAGE_OBJECT_COUNT; i++)
        {
            FindObject(string.Format("img_goods_slot_{0}", i + 1)).SetActive(false);
            FindObject(string.Format("img_goods_sale_{0}", i + 1)).SetActive(false);

            var btn = FindButtonObject(string.Format("btn_buy_goods_slot_{0}", i + 1));
            btn.enabled = false;
            btn.normalSprite = "sc_common_btn_14";
        }

        // First item index of the page. For example, page 2 with 6 slots starts at item 6.
        int first_inext = (m_nCurrentPage - 1) * SCDEFINE.SHOP_PAGE_OBJECT_COUNT;
        for (int i = first_inext; i < m_listGoodsShopItem.Length; i++)
        {
            // Stops after one page's worth of items, e.g. items 6 to 11 on page 2.
            if (i >= SCDEFINE.SHOP_PAGE_OBJECT_COUNT + first_inext)
            {
                break;
            }

            // Maps the item index to a one-based slot: item 8 with 6 slots goes to slot 3.
            int index = (i % SCDEFINE.SHOP_PAGE_OBJECT_COUNT) + 1;

            FindObject(string.Format("txt_count_goods_slot_{0}", index)).GetComponent<UILabel>().text = SCSingleton<UIManager>.instance.GetGameString(m_listGoodsShopItem[i].title_string_id);
            FindObject(string.Format("img_goods_slot_{0}", index)).SetActive(true);
            FindObject(string.Format("img_goods_icon_{0}", index)).GetComponent<UISprite>().spriteName = m_listGoodsShopItem[i].shop_icon;


            // The sale badge appears only for a positive sale_view, which is shown as a
            // percentage.
            if (m_listGoodsShopItem[i].sale_view > 0)
            {
                FindObject(string.Format("img_goods_sale_{0}", index)).SetActive(true);
                SetLabelText(string.Format("txt_count_goods_sale_{0}", index), string.Format("{0}%", m_listGoodsShopItem[i].sale_view));
            }


            // Shown again on each draw because an owned title hides this price icon below.
            FindObject(string.Format("img_buy_goods_slot_{0}", index)).SetActive(true);
            FindObject(string.Format("img_buy_goods_slot_{0}", index)).GetComponent<UISprite>().spriteName = SCSingleton<MainApp>.instance.GAMEDATA.GetGoodsTypeSmailliconString(m_listGoodsShopItem[i].price_goods_type);
            FindObject(string.Format("txt_buy_goods_slot_{0}", index)).GetComponent<UILabel>().text = string.Format("{0:N0}", m_listGoodsShopItem[i].price_goods_index);

            UIButton BuyButton = FindButtonObject(string.Format("btn_buy_goods_slot_{0}", index));

            // Affordable items get an enabled button with the active sprite; others keep the
            // disabled state from the reset.
            if (IsAbleBuyItem(m_listGoodsShopItem[i]))
            {
                BuyButton.enabled = true;
                BuyButton.normalSprite = "sc_common_btn_11";
            }

            // Owned titles override the affordability state. The button turns into an equip button
            // with its own sprite and label, and the price icon is hidden.
            if (m_listGoodsShopItem[i].goods_type == (int)T_REWARD_TYPE.TITLE && IsHaveInventory(m_listGoodsShopItem[i]))
            {
                BuyButton.enabled = true;
                BuyButton.normalSprite = "sc_common_btn_13";

                FindObject(string.Format("img_buy_goods_slot_{0}", index)).SetActive(false);

                // The title already equipped gets a disabled button and a different label, so it
                // can't be re-equipped.
                if (m_listGoodsShopItem[i].goods_index == SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().equip_photo_title)
                {
                    BuyButton.enabled = false;
                    BuyButton.normalSprite = "sc_common_btn_14";
                    FindObject(string.Format("txt_buy_goods_slot_{0}", index)).GetComponent<UILabel>().text = SCSingleton<UIManager>.instance.GetGameString(900000131);
                }
                else
                {
                    FindObject(string.Format("txt_buy_goods_slot_{0}", index)).GetComponent<UILabel>().text = SCSingleton<UIManager>.instance.GetGameString(900000130);
                }
            }

        }
    }

    /// <summary>
    /// Draws up to four weapon gacha slots. A null goods list leaves all four cleared and disabled.
    /// </summary>
    public void SetWeaponLotteryUIObject()
    {
        // The weapon widget has four fixed slots, so goods past the fourth are never drawn.
        for (int i = 0; i < 4; i++)
        {
            FindObject(string.Format("img_weapon_{0}", i + 1)).SetActive(false);

            var btn = FindButtonObject(string.Format("btn_buy_weapon_{0}", i + 1));

            btn.enabled = false;
            btn.normalSprite = "sc_common_btn_14";
        }


        if (m_listGoodsShopItem != null)
        {
            for (int i = 0; i < m_listGoodsShopItem.Length; i++)
            {
                if (i >= 4)
                {
                    break;
                }

                // This lookup always finds a row, because InitUIShop nulls the list when any item
                // lacks a match.
                T_SHOP_GACHA t_ShopGhca = null;
                for (int j = 0; j < m_listShopGacha.Length; j++)
                {
                    if (m_listGoodsShopItem[i].goods_index == m_listShopGacha[j].gacha_index)
                    {
                        t_ShopGhca = m_listShopGacha[j];
                        break;
                    }
                }

                FindObject(string.Format("img_weapon_{0}", i + 1)).SetActive(true);
                FindObject(string.Format("img_buy_weapon_slot_{0}", i + 1)).GetComponent<UISprite>().spriteName = SCSingleton<MainApp>.instance.GAMEDATA.GetGoodsTypeSmailliconString(m_listGoodsShopItem[i].price_goods_type);
                FindObject(string.Format("txt_buy_weapon_slot_{0}", i + 1)).GetComponent<UILabel>().text = string.Format("{0:N0}", m_listGoodsShopItem[i].price_goods_index);


                // As with goods, only affordable weapon slots get an enabled buy button.
                if (IsAbleBuyItem(m_listGoodsShopItem[i]))
                {
                    UIButton BuyButton = FindButtonObject(string.Format("btn_buy_weapon_{0}", i + 1));

                    BuyButton.enabled = true;
                    BuyButton.normalSprite = "sc_common_btn_11";
                }

                // Rates are stored in hundredths of a percent and divided by 100 for whole-percent
                // labels. The badge shows only when retained_rate is at most 5000.
                if(t_ShopGhca.retained_rate <=5000)
                {
                    FindObject(string.Format("img_havingitem_{0}", i + 1)).SetActive(true);
                    // Shows the complement of retained_rate. For example, 3000 gives
                    // (10000−3000)/100 = 70%, and 2550 gives 7450/100 = 74% after truncation.
                    FindLabelObject(string.Format("txt_havingitem_per_{0}", i + 1)).text = string.Format("{0}%", (10000 - t_ShopGhca.retained_rate) / 100);
                }
                else
                {
                    FindObject(string.Format("img_havingitem_{0}", i + 1)).SetActive(false);
                }
                // Each grade rate is truncated to a whole percent; for example, 1250 is shown as
                // 12%.
                FindLabelObject(string.Format("txt_normal_per_{0}", i + 1)).text = string.Format("{0}%", (t_ShopGhca.item_rate_1 / 100));
                FindLabelObject(string.Format("txt_rare_per_{0}", i + 1)).text = string.Format("{0}%", (t_ShopGhca.item_rate_2 / 100));
                FindLabelObject(string.Format("txt_epic_per_{0}", i + 1)).text = string.Format("{0}%", (t_ShopGhca.item_rate_3 / 100));
                FindLabelObject(string.Format("txt_legend_per_{0}", i + 1)).text = string.Format("{0}%", (t_ShopGhca.item_rate_4 / 100));
            }
        }
    }

    /// <summary>
    /// Redraws the current tab from the cached lists. This re-runs the affordability and ownership
    /// checks against the current user data without asking the server again.
    /// </summary>
    public override void RefreshUI()
    {
        if (m_nCurrentShopType == (int)T_SHOP_TYPE.GOLD || m_nCurrentShopType == (int)T_SHOP_TYPE.GEM || m_nCurrentShopType == (int)T_SHOP_TYPE.TITLE)
        {
            SetGoodsUIObject();
        }
        if (m_nCurrentShopType == (int)T_SHOP_TYPE.WEAPON)
        {
            SetWeaponLotteryUIObject();
        }
    }

    public void InitStaticText()
    {

    }
    /// <summary>
    /// Buys or equips the item shown in a slot. A non-"0" Google id starts a store purchase.
    /// Otherwise a weapon buy plays a gacha movie, and then either an equip request for an owned
    /// title or a buy request is sent.
    /// </summary>
    private void BuyShopGoodsItem(int nBuyIndex)
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        // Converts the zero-based slot into a list index. For example, slot 3 (index 2) on page 2
        // with 6 slots gives 2 + 6 = 8.
        nBuyIndex += ((m_nCurrentPage - 1) * SCDEFINE.SHOP_PAGE_OBJECT_COUNT);

        // Store products are identified by the Google id being something other than "0"; both
        // platform ids go to the purchase manager.
        if (m_listGoodsShopItem[nBuyIndex].google_goods_id != "0")
        {
            SCSingleton<IAPManager>.instance.BuyProductID(m_listGoodsShopItem[nBuyIndex].google_goods_id, m_listGoodsShopItem[nBuyIndex].ios_goods_id);
        }
        else
        {
            // Diamond-priced weapon draws play the special movie; every other payment type plays
            // the normal one.
            if (m_listGoodsShopItem[nBuyIndex].shop_type == (int)T_SHOP_TYPE.WEAPON)
            {
                if (m_listGoodsShopItem[nBuyIndex].price_goods_type == (int)T_PAYMENT_TYPE.DIA)
                {    
                    Handheld.PlayFullScreenMovie("special_gacha.mp4", Color.black, FullScreenMovieControlMode.Hidden);
                }
                else
                {
                    Handheld.PlayFullScreenMovie("normal_gacha.mp4", Color.black, FullScreenMovieControlMode.Hidden);
                }
            }

            // An owned title is equipped instead of bought, matching the equip button drawn in
            // SetGoodsUIObject.
            if (m_listGoodsShopItem[nBuyIndex].goods_type == (int)T_REWARD_TYPE.TITLE && IsHaveInventory(m_listGoodsShopItem[nBuyIndex]))
            {
                SCSingleton<WebNetworkSendManager>.instance.SCEquipUserItem((int)T_REWARD_TYPE.TITLE,m_listGoodsShopItem[nBuyIndex].goods_index);
            }
            else
            {
                SCSingleton<WebNetworkSendManager>.instance.SCBuyShopItem(m_listGoodsShopItem[nBuyIndex].shop_index);
            }
        }
    }

    #region BUTTON DELEGATE
    /// <summary>
    /// Each slot handler passes its zero-based slot number, and BuyShopGoodsItem adds the page
    /// offset.
    /// </summary>
    void btn_buy_goods_slot_1_onClick()
    {
        BuyShopGoodsItem(0);
    }

    void btn_buy_goods_slot_2_onClick()
    {
        BuyShopGoodsItem(1);
    }

    void btn_buy_goods_slot_3_onClick()
    {
        BuyShopGoodsItem(2);
    }

    void btn_buy_goods_slot_4_onClick()
    {
        BuyShopGoodsItem(3);
    }

    void btn_buy_goods_slot_5_onClick()
    {
        BuyShopGoodsItem(4);
    }

    void btn_buy_goods_slot_6_onClick()
    {
        BuyShopGoodsItem(5);
    }

    void btn_next_page_onClick()
    {
        // Clicks on the last page are ignored without a sound; the previous-page button does the
        // same on page 1.
        if (m_nCurrentPage >= m_nTotalPage)
            return;

        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");

        m_nCurrentPage += 1;

        SetGoodsUIObject();
    }

    void btn_prev_page_onClick()
    {
        if (m_nCurrentPage <= 1)
            return;

        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");

        m_nCurrentPage -= 1;
        SetGoodsUIObject();
    }
    /// <summary>
    /// Tab clicks only request a list, and the screen changes once InitUIShop applies the reply.
    /// </summary>
    void btn_shop_goods_tab_1_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        SCSingleton<WebNetworkSendManager>.instance.SCGetShopList((int)T_SHOP_TYPE.WEAPON);
    }

    void btn_shop_goods_tab_2_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        SCSingleton<WebNetworkSendManager>.instance.SCGetShopList((int)T_SHOP_TYPE.GOLD);
    }

    void btn_shop_goods_tab_3_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        SCSingleton<WebNetworkSendManager>.instance.SCGetShopList((int)T_SHOP_TYPE.GEM);
    }

    void btn_shop_goods_tab_4_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        SCSingleton<WebNetworkSendManager>.instance.SCGetShopList((int)T_SHOP_TYPE.TITLE);
    }

    /// <summary>
    /// Same BACK event as the hardware back key.
    /// </summary>
    void btn_shop_back_onClick()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(UIEvent.BACK, null, null);
    }
    #endregion
}
