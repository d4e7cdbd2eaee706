/*
 * Fills and shows a reward popup from an array of goods entries, using one of three panels: a
 * weapon card, a currency box or a combined package view. RegisterControl binds all three close
 * buttons to the same handler and caches the three panels, hidden. InitRewardPopup hides the
 * panels again on each call and shows the one that matches the input. A single weapon is drawn
 * from its spec data and the player's item data, with gauges that show where each stat lies
 * between the spec's base and max values. A single gold or diamond entry shows its icon and count.
 * Any other length, zero included, uses the package view.
 */
using UnityEngine;
using System;

public class UIPopupReward : UIBase {

    private SCDEFINE.POPUPTYPE m_enumPopupType;
    private GameObject m_xGoodsBox;
    private GameObject m_xWeaponBox;
    private GameObject m_xPackageBox;
	
    public UIPopupReward() : base()
    {
    }
    public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);
        RegisterControl();
    }
    public override void InputBackButtonClicked()
    {
        // The back key does the same as every close button and only closes the popup.
        this.btn_reward_confirm_ok_onClicked();
    }
    public override void RegisterControl()
    {
        EventDelegate.Add(FindObject("btn_reward_confirm_ok").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_reward_confirm_ok_onClicked));
        EventDelegate.Add(FindObject("btn_getweapon_close").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_reward_confirm_ok_onClicked));
        EventDelegate.Add(FindObject("btn_reward_event_close").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_reward_confirm_ok_onClicked));
        m_xGoodsBox = FindObject("widget_reward_goods");
        m_xWeaponBox = FindObject("widget_reward_weapon");
        m_xPackageBox = FindObject("widget_reward_event");
        m_xGoodsBox.SetActive(false);
        m_xWeaponBox.SetActive(false);
        m_xPackageBox.SetActive(false);
    }
    public void InitRewardPopup(T_GOODS_DATA[] tGoodsArray)
    {
        // The panels are hidden again so that only the one chosen below is active, whatever an
        // earlier call left showing. A null array then returns with all three hidden and without
        // closing the popup.
        m_xGoodsBox.SetActive(false);
        m_xWeaponBox.SetActive(false);
        m_xPackageBox.SetActive(false);
        if (tGoodsArray == null)
            return;

        string strIcon = string.Empty;
        // Only an array of exactly one entry uses the type-specific layouts. An empty array has
        // length zero and falls through to the package view, which then shows both empty
        // placeholders.
        if (tGoodsArray.Length == 1)
        {
            if (tGoodsArray[0].goods_type == (int)SCDEFINE.GOODS_TYPE.GOODS_TYPE_WEAPON)
            {
                // Stays true when the spec lookup fails or the player has no item data for the
                // weapon; the popup then sends SCENE_MSG_REFRESH_UI and closes instead of showing
                // an empty card.
                bool bWeaponMissing = true;

                SPEC_SCWEAPONITEM tWeaponItemSpec = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCWEAPONITEM", tGoodsArray[0].goods_index) as SPEC_SCWEAPONITEM;
                if( tWeaponItemSpec != null )
                {
                    m_xWeaponBox.SetActive(true);
                    T_USER_ITEM_DATA tWeaponItemData = SCSingleton<MainApp>.instance.GAMEDATA.GetUserWeaponItemData(tWeaponItemSpec.nIndex, tWeaponItemSpec.nType);
                    if (tWeaponItemData != null)
                    {
                        bWeaponMissing = false;
						FindSpriteObject("img_getweapon_weapon").spriteName = tWeaponItemSpec.strIcon;
						SetSpriteName("img_getweapon_grade", String.Format("item_level{0}", tWeaponItemSpec.nWeaponGrade));
						SetLabelText("txt_getweapon_name", SCSingleton<UIManager>.instance.GetGameString(tWeaponItemSpec.nName));
						// Each gauge is at most 150 wide: 15000 * (current - base) / (max - base)
						// / 100 equals 150 times the stat's fraction of its range. For example,
						// base 10, max 20 and current 15 give a width of 75. When max equals base
						// the gauge is drawn full at 150, which also avoids a division by zero.
						FindSpriteObject("img_stability_gage").width        = (tWeaponItemSpec.fStabilityMax == tWeaponItemSpec.fStability ? 150 : (int)(15000f * (tWeaponItemData.item_stability - tWeaponItemSpec.fStability) / (tWeaponItemSpec.fStabilityMax - tWeaponItemSpec.fStability) / 100f)); 
						FindLabelObject("txt_stability_count").text = string.Format("{0} / {1}", tWeaponItemData.item_stability, tWeaponItemSpec.fStabilityMax);
						FindSpriteObject("img_moa_gage").width        = (tWeaponItemSpec.fMOAMax == tWeaponItemSpec.fMOA ? 150 : (int)(15000f * (tWeaponItemData.item_moa - tWeaponItemSpec.fMOA) / (tWeaponItemSpec.fMOAMax - tWeaponItemSpec.fMOA) / 100f)); 
						FindLabelObject("txt_moa_count").text = string.Format("{0} / {1}", tWeaponItemData.item_moa, tWeaponItemSpec.fMOAMax);
						FindSpriteObject("img_aimtime_gage").width        = (tWeaponItemSpec.fAimTimeMax == tWeaponItemSpec.fAimTime ? 150 : (int)(15000f * (tWeaponItemData.item_aim_time - tWeaponItemSpec.fAimTime) / (tWeaponItemSpec.fAimTimeMax - tWeaponItemSpec.fAimTime) / 100f)); 
						FindLabelObject("txt_aimtime_count").text = string.Format("{0} / {1}", tWeaponItemData.item_aim_time, tWeaponItemSpec.fAimTimeMax);
						// Only the aiming-distance gauge takes the absolute value. A range whose
						// max is below its base, or a current value below the base, therefore
						// still gives a positive width.
						FindSpriteObject("img_aimingdistance_gage").width = (tWeaponItemSpec.fAimingDistanceMax == tWeaponItemSpec.fAimingDistance ? 150 : Mathf.Abs((int)(15000f * (tWeaponItemData.item_aiming_distance - tWeaponItemSpec.fAimingDistance) / (tWeaponItemSpec.fAimingDistanceMax - tWeaponItemSpec.fAimingDistance) / 100f))); 
						FindLabelObject("txt_aimingdistance_count").text = string.Format("{0} / {1}",tWeaponItemData.item_aiming_distance, tWeaponItemSpec.fAimingDistanceMax);
						// Durability uses integer math and truncates at each division. For
						// example, base 100, max 200 and current 150 give 15000 * 50 / 100 / 100 =
						// 75.
						FindSpriteObject("img_durability_gage").width = (tWeaponItemSpec.nDurabilityMax == tWeaponItemSpec.nDurability ? 150 : 15000 * (tWeaponItemData.item_durability_max - tWeaponItemSpec.nDurability) / (tWeaponItemSpec.nDurabilityMax - tWeaponItemSpec.nDurability) / 100); 
						FindLabelObject("txt_durability_count").text = string.Format("{0} / {1}", tWeaponItemData.item_durability_max, tWeaponItemSpec.nDurabilityMax);

                        // The new mark shows only when all five stats exactly equal the spec's
                        // base values. The float stats are compared with ==.
                        if(tWeaponItemData.item_aiming_distance == tWeaponItemSpec.fAimingDistance && tWeaponItemData.item_aim_time == tWeaponItemSpec.fAimTime
                         && tWeaponItemData.item_durability_max == tWeaponItemSpec.nDurability && tWeaponItemData.item_moa == tWeaponItemSpec.fMOA
                         && tWeaponItemData.item_stability == tWeaponItemSpec.fStability )
                        {
							FindObject("img_new_mark").SetActive(true);
                        }
                        else
                        {
							FindObject("img_new_mark").SetActive(false);
                        }

						// goods_extra_data names a stat. It is inserted into object names such as
						// img_{0}_state and txt_{0}_state, so it has to match objects in the
						// layout. That text label then shows the stat's up value from the spec.
						if (tGoodsArray[0].goods_extra_data != null)
						{
							Debug.Log(string.Format("EXTRA DATA {0}", tGoodsArray[0].goods_extra_data));
							FindObject(string.Format("img_{0}_state", tGoodsArray[0].goods_extra_data)).SetActive(true);
							FindObject(string.Format("txt_{0}_state", tGoodsArray[0].goods_extra_data)).SetActive(true);
							float up_value = 0.0f;
							// A key not listed here leaves up_value at 0, and the label shows 0.
							switch(tGoodsArray[0].goods_extra_data)
							{ 
							case "item_stability" :
								up_value = tWeaponItemSpec.fStabilityUpValue;
								break;
							case "item_moa" : 
								up_value = tWeaponItemSpec.fMOAUpValue;
								break;
							case "item_aiming_distance" : 
								up_value = tWeaponItemSpec.fAimingDistanceUpValue;
								break;
							case "item_durability_max" : 
								up_value = tWeaponItemSpec.nDurabilityUpValue;
								break;
							case "item_aim_time" : 
								up_value = tWeaponItemSpec.fAimTimeUpValue;
								break;
							}
							FindLabelObject(string.Format("txt_{0}_state", tGoodsArray[0].goods_extra_data)).text = string.Format("{0}", up_value);
						} 
                    }
                }

                if (bWeaponMissing == true)
                {
                    SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);
                    ClosePopup();
                }
            }
            else if (tGoodsArray[0].goods_type == (int)SCDEFINE.GOODS_TYPE.GOODS_TYPE_GOLD)
            {
                m_xGoodsBox.SetActive(true);
                // Gold and diamond are drawn the same way. The icon comes from GetMoneyIcon with
                // the goods index, and the count uses N0 digit grouping, so 12345 shows as 12,345
                // in an English culture.
                strIcon = SCSingleton<SpecManager>.instance.GetMoneyIcon(tGoodsArray[0].goods_index, 1);
                SetSpriteName("img_reward_confirm_goods", strIcon);
                SetLabelText("txt_reward_confirm_goods", String.Format("{0:N0}", tGoodsArray[0].goods_count));
            }
            else if (tGoodsArray[0].goods_type == (int)SCDEFINE.GOODS_TYPE.GOODS_TYPE_DIAMOND)
            {
                m_xGoodsBox.SetActive(true);
                strIcon = SCSingleton<SpecManager>.instance.GetMoneyIcon(tGoodsArray[0].goods_index, 1);
                SetSpriteName("img_reward_confirm_goods", strIcon);
                SetLabelText("txt_reward_confirm_goods", String.Format("{0:N0}", tGoodsArray[0].goods_count));
            }
            else
            {
                // Any other single goods type cannot be shown here, so it is passed on as
                // SCENE_MSG_REFRESH_UI and the popup closes.
                SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);
                ClosePopup();
            }
        }
        else
        {
            // In the package view the first weapon entry fills the weapon card, and up to three
            // other entries fill etc slots 1 to 3 in array order. Later weapons and any further
            // entries are skipped.
            m_xPackageBox.SetActive(true);

            int nEtcIndex = 0;
            int nWeaponIndex = 0;
            // Every optional part starts hidden so that a slot filled by an earlier call does not
            // stay visible.
            FindObject(String.Format("img_reward_event_etc_1")).SetActive(false);
            FindObject(String.Format("img_reward_event_etc_2")).SetActive(false);
            FindObject(String.Format("img_reward_event_etc_3")).SetActive(false);
            FindObject("img_reward_event_empty_weapon").SetActive(false);
            FindObject("img_reward_event_empty_etc").SetActive(false);
            FindObject("widget_reward_event_weapon").SetActive(false);
            for (int i = 0; i < tGoodsArray.Length; i++)
            {
                if (tGoodsArray[i].goods_type == (int)SCDEFINE.GOODS_TYPE.GOODS_TYPE_WEAPON)
                {
                    if (nWeaponIndex != 0)
                        continue;

                    // The weapon is counted before its spec is looked up. A weapon whose spec is
                    // missing therefore still blocks later weapons and keeps the empty-weapon
                    // image hidden.
                    nWeaponIndex += 1;

                    SPEC_SCWEAPONITEM tWeaponItemSpec = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCWEAPONITEM", tGoodsArray[i].goods_index) as SPEC_SCWEAPONITEM;
                    if( tWeaponItemSpec != null )
                    {
                        FindObject("widget_reward_event_weapon").SetActive(true);
                        // Without item data for the weapon, as in the single-item path, its stats
                        // are not shown: only the name, grade and icon.
                        T_USER_ITEM_DATA tWeaponItemData = SCSingleton<MainApp>.instance.GAMEDATA.GetUserWeaponItemData(tWeaponItemSpec.nIndex, tWeaponItemSpec.nType);
                        FindLabelObject("txt_reward_event_weapon_name").text = string.Format(SCSingleton<UIManager>.instance.GetGameString(tWeaponItemSpec.nName));
                        FindSpriteObject("img_reward_event_weapon_grade").spriteName = string.Format("item_level{0}", tWeaponItemSpec.nWeaponGrade);
                        FindSpriteObject("img_reward_event_weapon").spriteName = tWeaponItemSpec.strIcon;
                        if (tWeaponItemData == null)
                            continue;
                        // Each looked-up game string is used as the format pattern, with the stat
                        // value as its {0} argument.
                        FindLabelObject("txt_reward_event_weapon_aimtime").text = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000121), tWeaponItemData.item_aim_time);
                        FindLabelObject("txt_reward_event_weapon_stability").text = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000122), tWeaponItemData.item_stability);
                        FindLabelObject("txt_reward_event_weapon_moa").text = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000123), tWeaponItemData.item_moa);
						FindLabelObject("txt_reward_event_weapon_aimdistance").text = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000124), tWeaponItemData.item_aiming_distance);
                        FindLabelObject("txt_reward_event_weapon_durability").text = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000125), tWeaponItemData.item_durability_max);
                        // This is the same all-stats-at-base test as the single weapon card, here
                        // applied to the package's new mark.
                        if(tWeaponItemData.item_aiming_distance == tWeaponItemSpec.fAimingDistance && tWeaponItemData.item_aim_time == tWeaponItemSpec.fAimTime
                            && tWeaponItemData.item_durability_max == tWeaponItemSpec.nDurability && tWeaponItemData.item_moa == tWeaponItemSpec.fMOA
                            && tWeaponItemData.item_stability == tWeaponItemSpec.fStability )
                        {
                            FindObject("img_reward_event_new_mark").SetActive(true);
                        }
                        else
                        {
                            FindObject("img_reward_event_new_mark").SetActive(false);
                        }
                    }
                }
                else
                {
                    // Entries of every non-weapon type go to the etc slots, and the fourth and
                    // later ones are dropped.
                    if (nEtcIndex >= 3)
                        continue;

                    nEtcIndex += 1;
                    // nEtcIndex is incremented before use, so the slots filled are 1, 2 and 3,
                    // which match the object names.
                    FindObject(String.Format("img_reward_event_etc_{0}", nEtcIndex)).SetActive(true);
                    strIcon = SCSingleton<SpecManager>.instance.GetMoneyIcon(tGoodsArray[i].goods_index, 1);
                    SetSpriteName(String.Format("img_reward_event_etc_{0}", nEtcIndex), strIcon);
                    SetLabelText(String.Format("txt_reward_event_etc_{0}", nEtcIndex), String.Format("{0:N0}", tGoodsArray[i].goods_count));

                }
            }

            // An empty placeholder shows for each section that received no entry.
            if (nEtcIndex == 0)
            {
                FindObject("img_reward_event_empty_etc").SetActive(true);
            }
            if (nWeaponIndex == 0)
            {
                FindObject("img_reward_event_empty_weapon").SetActive(true);
            }
        }

    }

    /// <summary>
    /// All three close buttons and the back key lead here. No callback or event follows the close.
    /// </summary>
    void btn_reward_confirm_ok_onClicked()
    {
        ClosePopup();
    }
}
