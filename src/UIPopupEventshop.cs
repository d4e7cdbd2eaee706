/*
 * Pages through event shop items one at a time and starts a purchase of the item shown.
 * InitPopupEventShop merges the given items into a list, skipping any shop_index already present,
 * and shows the first one. The left and right buttons step m_nCurrentIndex, and SetButton hides
 * whichever arrow would step past either end. Closing the popup can also prompt for an app store
 * review when the user is at the review level and has not reviewed yet.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPopupEventshop : UIBase
{
    SCDEFINE.POPUPTYPE m_enumPopupType;
    /// <summary>
    /// Kept across calls, so a second InitPopupEventShop appends only items whose shop_index is
    /// new.
    /// </summary>
    List<T_SHOP_ITEM> m_listShopArray = new List<T_SHOP_ITEM>();
    int m_nCurrentIndex = 0;

    public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);

        RegisterControl();
    }
    public override void InputBackButtonClicked()
    {
        btn_ok_onClicked();
    }

    public override void RegisterControl()
    {
        EventDelegate.Add(FindObject("btn_eventshop_close").GetComponent<UIButton>().onClick, btn_ok_onClicked);
        EventDelegate.Add(FindObject("btn_eventshop_left").GetComponent<UIButton>().onClick, btn_eventshop_left_onClicked);
        EventDelegate.Add(FindObject("btn_eventshop_right").GetComponent<UIButton>().onClick, btn_eventshop_right_onClicked);
        EventDelegate.Add(FindObject("btn_eventshop_price").GetComponent<UIButton>().onClick, btn_eventshop_price_onClicked);
    }

    public void InitPopupEventShop(T_SHOP_ITEM[] tShopArray)
    {
        // Duplicates inside a single array are dropped too, because each added item joins the list
        // being searched. For example, shop_index values 5, 7, 5 give a list of 5 and 7.
        for (int i = 0; i < tShopArray.Length; i++)
        {
            bool bNotListed = true;
            
            for (int j = 0; j < m_listShopArray.Count; j++)
            {
                if(tShopArray[i].shop_index == m_listShopArray[j].shop_index)
                {
                    bNotListed = false;
                    break;
                }
            }

            if(bNotListed)
            {
                m_listShopArray.Add(tShopArray[i]);
            }
        }
        

        // The item passed in sets the background only; price and text come from m_nCurrentIndex.
        // The two agree because the index is set back to 0 here.
        m_nCurrentIndex = 0;
        SetEventShop(m_listShopArray[0]);
        SetButton();
    }

    void SetEventShop(T_SHOP_ITEM tShopItem)
    {
        SetSpriteName("img_eventshop_bg", tShopItem.shop_icon);
        SetSpriteName("img_eventshop_price", SCSingleton<MainApp>.instance.GAMEDATA.GetGoodsTypeSmailliconString(m_listShopArray[m_nCurrentIndex].price_goods_type, 0));
        SetLabelText("txt_eventshop_price", m_listShopArray[m_nCurrentIndex].price_goods_index.ToString());
        SetLabelText("txt_eventshop_title", SCSingleton<UIManager>.instance.GetGameString(m_listShopArray[m_nCurrentIndex].title_string_id));
        SetLabelText("txt_eventshop_explanation", SCSingleton<UIManager>.instance.GetGameString(m_listShopArray[m_nCurrentIndex].des_string_id));

    }

    void SetButton()
    {
        // With three items, index 0 hides left and shows right, while index 2 shows left and hides
        // right. This is what keeps the arrow handlers inside the list.
        if (m_nCurrentIndex <= 0)
        {
            SetChildActive("btn_eventshop_left", false);
        }
        else
        {
            SetChildActive("btn_eventshop_left", true);
        }

        if (m_nCurrentIndex + 1 >= m_listShopArray.Count)
        {
            SetChildActive("btn_eventshop_right", false);
        }
        else
        {
            SetChildActive("btn_eventshop_right", true);
        }
    }

    void btn_ok_onClicked()
    {
        // The popup closes first. The review prompt then opens as a separate notice popup whose
        // confirm button runs SCDEFINE.OpenAppStore.
        ClosePopup();

        if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_level == SCDEFINE.USER_REVIEW_LEVEL
            && SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_review == 0)
        {
            string desc = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000259));

            SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
            T_POPUP_CALLBACK tConfirmData = new T_POPUP_CALLBACK("callback", SCDEFINE.OpenAppStore);
            (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(tConfirmData, desc, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.TWO_BUTTON);
        }
    }

    void btn_eventshop_left_onClicked()
    {
        m_nCurrentIndex = m_nCurrentIndex - 1;
        SetEventShop(m_listShopArray[m_nCurrentIndex]);
        SetButton();
    }

    void btn_eventshop_right_onClicked()
    {
        m_nCurrentIndex = m_nCurrentIndex + 1;
        SetEventShop(m_listShopArray[m_nCurrentIndex]);
        SetButton();
    }

    void btn_eventshop_price_onClicked()
    {
        // A google_goods_id of "0" sends the purchase to the game server by shop_index. Any other
        // value goes to the store purchase, passing both the Google and iOS product IDs.
        if (m_listShopArray[m_nCurrentIndex].google_goods_id != "0")
        {
            SCSingleton<IAPManager>.instance.BuyProductID(m_listShopArray[m_nCurrentIndex].google_goods_id, m_listShopArray[m_nCurrentIndex].ios_goods_id);
            return;
        }

        SCSingleton<WebNetworkSendManager>.instance.SCBuyShopItem(m_listShopArray[m_nCurrentIndex].shop_index);
    }

}
