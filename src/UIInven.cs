/*
 * Drives a weapon inventory screen with two tabs, one for AR weapons and one for the other type.
 * It lists up to twenty weapons of the selected type from the spec table and lets the player equip
 * or repair the ones they own. InitUI calls RegisterControl, which wires every button and draws
 * the AR tab through InitUIInven. That method rebuilds all slots and refills m_listWeapon in slot
 * order. Each slot's equip or repair handler reads m_listWeapon at its slot position and sends a
 * network request, so InitUIInven must have run before any slot button is used. m_nCurrentTab
 * remembers the shown tab so RefreshUI can redraw the same one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIInven : UIBase
{
	UIButton m_btnARTab;
	UIButton m_btnSRTab;
	UIScrollView m_scrollInventory;
	UIPanel m_xScrollPannel;

	/// <summary>
	/// Spec entries in the order they were drawn: entry k backs visible slot k+1, so slot buttons
	/// index into it directly; rebuilt on every InitUIInven call.
	/// </summary>
	List<SPEC_SCWEAPONITEM> m_listWeapon = new List<SPEC_SCWEAPONITEM>();

	/// <summary>
	/// Tab being shown; compared against each spec's nType, and any value other than AR_WEAPON is
	/// drawn as the sniper tab.
	/// </summary>
	int m_nCurrentTab = INVENTORY_WEAPON_TYPE.AR_WEAPON;

	/// <summary>
	/// Hardware back behaves exactly like the close button: both raise BACK_TO_LOBBY.
	/// </summary>
	public override void InputBackButtonClicked ()
	{
		SCSingleton<UIManager>.instance.SendUIEvent (UI_EVENT.BACK_TO_LOBBY);
	}

	public override void InitUI (GameObject xObject)
	{
		// Base setup runs first so the Find helpers used by RegisterControl can locate the child
		// objects.
		base.InitUI (xObject);

		RegisterControl ();
	}

	public override void RegisterControl ()
	{
		// Tab buttons are kept in fields because InitUIInven swaps their normalSprite to show
		// which tab is focused.
		m_btnARTab = FindButtonObject("btn_inven_tab_1");
		EventDelegate.Add(m_btnARTab.onClick, btn_inven_tab_1_onClick);

		m_btnSRTab = FindButtonObject("btn_inven_tab_2");
		EventDelegate.Add(m_btnSRTab.onClick, btn_inven_tab_2_onClick);

		UIButton btnCloseInven = FindObject("btn_inven_close").GetComponent<UIButton>();
		EventDelegate.Add(btnCloseInven.onClick, btn_inven_back_onClick);

		// Slot buttons are numbered 1 to 20 in the object names, while their handlers pass 0 to 19
		// as the m_listWeapon index.
		UIButton btnEquipWeaponSlotInven1 = FindObject("btn_equip_weaponslot_inven_1").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven1.onClick, btn_EQUIP_weaponslot_inven_1_onClick);

		UIButton btnEquipWeaponSlotInven2 = FindObject("btn_equip_weaponslot_inven_2").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven2.onClick, btn_EQUIP_weaponslot_inven_2_onClick);
		UIButton btnEquipWeaponSlotInven3 = FindObject("btn_equip_weaponslot_inven_3").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven3.onClick, btn_EQUIP_weaponslot_inven_3_onClick);
		UIButton btnEquipWeaponSlotInven4 = FindObject("btn_equip_weaponslot_inven_4").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven4.onClick, btn_EQUIP_weaponslot_inven_4_onClick);
		UIButton btnEquipWeaponSlotInven5 = FindObject("btn_equip_weaponslot_inven_5").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven5.onClick, btn_EQUIP_weaponslot_inven_5_onClick);
		UIButton btnEquipWeaponSlotInven6 = FindObject("btn_equip_weaponslot_inven_6").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven6.onClick, btn_EQUIP_weaponslot_inven_6_onClick);
		UIButton btnEquipWeaponSlotInven7 = FindObject("btn_equip_weaponslot_inven_7").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven7.onClick, btn_EQUIP_weaponslot_inven_7_onClick);
		UIButton btnEquipWeaponSlotInven8 = FindObject("btn_equip_weaponslot_inven_8").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven8.onClick, btn_EQUIP_weaponslot_inven_8_onClick);
		UIButton btnEquipWeaponSlotInven9 = FindObject("btn_equip_weaponslot_inven_9").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven9.onClick, btn_EQUIP_weaponslot_inven_9_onClick);
		UIButton btnEquipWeaponSlotInven10 = FindObject("btn_equip_weaponslot_inven_10").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven10.onClick, btn_EQUIP_weaponslot_inven_10_onClick);
		UIButton btnEquipWeaponSlotInven11 = FindObject("btn_equip_weaponslot_inven_11").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven11.onClick, btn_EQUIP_weaponslot_inven_11_onClick);
		UIButton btnEquipWeaponSlotInven12 = FindObject("btn_equip_weaponslot_inven_12").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven12.onClick, btn_EQUIP_weaponslot_inven_12_onClick);
		UIButton btnEquipWeaponSlotInven13 = FindObject("btn_equip_weaponslot_inven_13").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven13.onClick, btn_EQUIP_weaponslot_inven_13_onClick);
		UIButton btnEquipWeaponSlotInven14 = FindObject("btn_equip_weaponslot_inven_14").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven14.onClick, btn_EQUIP_weaponslot_inven_14_onClick);
		UIButton btnEquipWeaponSlotInven15 = FindObject("btn_equip_weaponslot_inven_15").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven15.onClick, btn_EQUIP_weaponslot_inven_15_onClick);
		UIButton btnEquipWeaponSlotInven16 = FindObject("btn_equip_weaponslot_inven_16").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven16.onClick, btn_EQUIP_weaponslot_inven_16_onClick);
		UIButton btnEquipWeaponSlotInven17 = FindObject("btn_equip_weaponslot_inven_17").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven17.onClick, btn_EQUIP_weaponslot_inven_17_onClick);
		UIButton btnEquipWeaponSlotInven18 = FindObject("btn_equip_weaponslot_inven_18").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven18.onClick, btn_EQUIP_weaponslot_inven_18_onClick);
		UIButton btnEquipWeaponSlotInven19 = FindObject("btn_equip_weaponslot_inven_19").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven19.onClick, btn_EQUIP_weaponslot_inven_19_onClick);
		UIButton btnEquipWeaponSlotInven20 = FindObject("btn_equip_weaponslot_inven_20").GetComponent<UIButton>();
		EventDelegate.Add(btnEquipWeaponSlotInven20.onClick, btn_EQUIP_weaponslot_inven_20_onClick);

		UIButton btnRepairWeaponSlotInven1 = FindObject("btn_repair_weaponslot_inven_1").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven1.onClick, btn_repair_weaponslot_inven_1_onClick);
		UIButton btnRepairWeaponSlotInven2 = FindObject("btn_repair_weaponslot_inven_2").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven2.onClick, btn_repair_weaponslot_inven_2_onClick);
		UIButton btnRepairWeaponSlotInven3 = FindObject("btn_repair_weaponslot_inven_3").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven3.onClick, btn_repair_weaponslot_inven_3_onClick);
		UIButton btnRepairWeaponSlotInven4 = FindObject("btn_repair_weaponslot_inven_4").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven4.onClick, btn_repair_weaponslot_inven_4_onClick);
		UIButton btnRepairWeaponSlotInven5 = FindObject("btn_repair_weaponslot_inven_5").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven5.onClick, btn_repair_weaponslot_inven_5_onClick);
		UIButton btnRepairWeaponSlotInven6 = FindObject("btn_repair_weaponslot_inven_6").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven6.onClick, btn_repair_weaponslot_inven_6_onClick);
		UIButton btnRepairWeaponSlotInven7 = FindObject("btn_repair_weaponslot_inven_7").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven7.onClick, btn_repair_weaponslot_inven_7_onClick);
		UIButton btnRepairWeaponSlotInven8 = FindObject("btn_repair_weaponslot_inven_8").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven8.onClick, btn_repair_weaponslot_inven_8_onClick);
		UIButton btnRepairWeaponSlotInven9 = FindObject("btn_repair_weaponslot_inven_9").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven9.onClick, btn_repair_weaponslot_inven_9_onClick);
		UIButton btnRepairWeaponSlotInven10 = FindObject("btn_repair_weaponslot_inven_10").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven10.onClick, btn_repair_weaponslot_inven_10_onClick);
		UIButton btnRepairWeaponSlotInven11 = FindObject("btn_repair_weaponslot_inven_11").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven11.onClick, btn_repair_weaponslot_inven_11_onClick);
		UIButton btnRepairWeaponSlotInven12 = FindObject("btn_repair_weaponslot_inven_12").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven12.onClick, btn_repair_weaponslot_inven_12_onClick);
		UIButton btnRepairWeaponSlotInven13 = FindObject("btn_repair_weaponslot_inven_13").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven13.onClick, btn_repair_weaponslot_inven_13_onClick);
		UIButton btnRepairWeaponSlotInven14 = FindObject("btn_repair_weaponslot_inven_14").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven14.onClick, btn_repair_weaponslot_inven_14_onClick);
		UIButton btnRepairWeaponSlotInven15 = FindObject("btn_repair_weaponslot_inven_15").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven15.onClick, btn_repair_weaponslot_inven_15_onClick);
		UIButton btnRepairWeaponSlotInven16 = FindObject("btn_repair_weaponslot_inven_16").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven16.onClick, btn_repair_weaponslot_inven_16_onClick);
		UIButton btnRepairWeaponSlotInven17 = FindObject("btn_repair_weaponslot_inven_17").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven17.onClick, btn_repair_weaponslot_inven_17_onClick);
		UIButton btnRepairWeaponSlotInven18 = FindObject("btn_repair_weaponslot_inven_18").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven18.onClick, btn_repair_weaponslot_inven_18_onClick);
		UIButton btnRepairWeaponSlotInven19 = FindObject("btn_repair_weaponslot_inven_19").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven19.onClick, btn_repair_weaponslot_inven_19_onClick);
		UIButton btnRepairWeaponSlotInven20 = FindObject("btn_repair_weaponslot_inven_20").GetComponent<UIButton>();
		EventDelegate.Add(btnRepairWeaponSlotInven20.onClick, btn_repair_weaponslot_inven_20_onClick);


		// The scroll view and its panel are both read from the same object; InitUIInven calls
		// ResetPosition on the scroll view after every redraw.
		m_scrollInventory = FindObject("widget_invenweapon_scrollview").GetComponent<UIScrollView>();
		m_xScrollPannel = FindObject("widget_invenweapon_scrollview").GetComponent<UIPanel>();

		// Badges start hidden here and InitUIInven only ever turns them on, so after this point a
		// badge stays visible until the screen is set up again.
		SetChildActive("img_inven_tab_1_new",false);
		SetChildActive("img_inven_tab_2_new",false);

		InitStaticText();

		// Must run before ClearNewWeaponList below, so the first draw still sees the new-weapon
		// IDs and can light the tab badges.
		InitUIInven (INVENTORY_WEAPON_TYPE.AR_WEAPON);

		SCSingleton<MainApp>.instance.GAMEDATA.ClearNewWeaponList();

	}

	/// <summary>
	/// Redraws the whole list for one tab. It flags tabs with new weapons, hides all twenty slots
	/// and collects this tab's specs keyed by nIndex. It moves the equipped weapon to the front,
	/// then fills slots 1..n in order. Slots past the last weapon stay hidden, and weapons past the
	/// twentieth are not shown.
	/// </summary>
	public void InitUIInven( int nTabIndex )
	{
		if(SCSingleton<MainApp>.instance.GAMEDATA.IsInventoryNew())
		{
			// For each new weapon ID, the spec's nType picks the badge: AR_WEAPON lights tab 1 and
			// any other type lights tab 2.
			for(int i=0;i<SCSingleton<MainApp>.instance.GAMEDATA.GetNewWeaponIDList().Count;i++)
			{
				SPEC_SCWEAPONITEM tItem = SCSingleton<SpecManager>.instance.GetSpecData( SPEC_RC.SPEC_SCWEAPONITEM, SCSingleton<MainApp>.instance.GAMEDATA.GetNewWeaponIDList()[i]) as SPEC_SCWEAPONITEM;
				if(tItem.nType == INVENTORY_WEAPON_TYPE.AR_WEAPON)
					SetChildActive("img_inven_tab_1_new",true);
				else
					SetChildActive("img_inven_tab_2_new",true);
			}
		}

		int cnt = 0;

		m_nCurrentTab = nTabIndex;

		// Both tabs are reset to the normal sprite first; only the current tab is switched to the
		// focus sprite further down.
		m_btnARTab.normalSprite = "shop_tab_normal";
		m_btnSRTab.normalSprite = "shop_tab_normal";

		// Hides every slot root so slots left over from a longer list on the other tab do not stay
		// visible.
		for(int i=0;i<20;i++)
		{
			FindObject(string.Format("img_weaponslot_inven_{0}", i+1)).SetActive(false);
		}
		m_listWeapon.Clear ();

		// SortedList orders this tab's specs by nIndex ascending; SortedList.Add throws
		// ArgumentException if two specs of the same type share an nIndex.
		SortedList tWPKeyList = new SortedList ();
		SortedList tWPList = SCSingleton<SpecManager>.instance.GetSpecListData (SPEC_RC.SPEC_SCWEAPONITEM) as SortedList;
		
		for (int i=0; i<tWPList.Count; i++)
		{
			if(m_nCurrentTab == (tWPList.GetByIndex (i) as SPEC_SCWEAPONITEM).nType)
			tWPKeyList.Add ((tWPList.GetByIndex (i) as SPEC_SCWEAPONITEM).nIndex, tWPList.GetByIndex (i) as SPEC_SCWEAPONITEM);
		}
		string strWeaponSlotInven = "";
		string strWeaponIconInven = "";
		string strWeaponGradeInven = "";
		string strWeaponName = "";
		
		int nEquipWeaponID = 0;

		if( tWPKeyList != null )
		{
			// weaponType starts as RIFLE and becomes SNIPER only on the non-AR tab; it is passed
			// to GetUserWeaponItemData to pick which owned-item set to search.
			SCDEFINE.WeaponType weaponType = SCDEFINE.WeaponType.RIFLE;
			if(m_nCurrentTab == INVENTORY_WEAPON_TYPE.AR_WEAPON)
			{
				m_btnARTab.normalSprite = "shop_tab_focus";
				nEquipWeaponID = SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().equip_weapon;
			}
			else
			{
				m_btnSRTab.normalSprite = "shop_tab_focus";
				weaponType = SCDEFINE.WeaponType.SNIPER;
				nEquipWeaponID = SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().equip_sniper;
			}
			for(int i=0;i<tWPKeyList.Count;i++)
			{
				// nEquipWeaponID above holds the equipped item's master id. The matching entry is
				// swapped into position 0 so the equipped weapon always fills the first slot.
				// SetByIndex swaps only the values; the nIndex keys stay where they were, so after
				// the swap the keys no longer follow the value order.
				if((tWPKeyList.GetByIndex (i) as SPEC_SCWEAPONITEM).nIndex == nEquipWeaponID)
				{
					// The equipped weapon is already first, so there is nothing to move.
					if(i == 0)
						break;

					// The swap moves the old first entry into the equipped one's place, so the
					// rest is no longer fully sorted. For example, nIndex order 10, 20, 30, 40
					// with 30 equipped becomes 30, 20, 10, 40.
					object item = tWPKeyList.GetByIndex (i);
					tWPKeyList.SetByIndex(i,tWPKeyList.GetByIndex (0));
					tWPKeyList.SetByIndex(0,item);

				}
			}
			// cnt counts filled slots and stops at 20; it is also the position the item gets in
			// m_listWeapon, which keeps slot k and m_listWeapon[k-1] in step.
			for (int i=0; i<tWPKeyList.Count && cnt < 20; i++)
			{
				SPEC_SCWEAPONITEM tItemData = tWPKeyList.GetByIndex(i) as SPEC_SCWEAPONITEM;
				// Skipped entries do not advance cnt, so no gap slot is left.
				if(tItemData.nType != m_nCurrentTab)
				{
					continue;
				}
				
				strWeaponSlotInven = string.Format("img_weaponslot_inven_{0}", cnt+1);
				FindObject(strWeaponSlotInven).SetActive(true);
				
				strWeaponIconInven = string.Format("img_weapon_inven_icon_{0}",cnt+1);
				strWeaponGradeInven = string.Format("img_grade_weaponslot_icon_{0}",cnt+1);
				
				FindObject(strWeaponIconInven).GetComponent<UISprite>().spriteName = tItemData.strIcon;
				FindObject(strWeaponGradeInven).GetComponent<UISprite>().spriteName = string.Format("item_level{0}",tItemData.nWeaponGrade);

				strWeaponName = string.Format("txt_name_weaponslot_inven_{0}",cnt+1);

				FindObject(strWeaponName).GetComponent<UILabel>().text = string.Format(SCSingleton<UIManager>.instance.GetGameString(tItemData.nName));

				// A null result means the player does not own this weapon; the slot then shows
				// spec stats with a disabled overlay and no buttons.
				T_USER_ITEM_DATA  userWeaponData = SCSingleton<MainApp>.instance.GAMEDATA.GetUserWeaponItemData(tItemData.nIndex,(int)weaponType);
				if( userWeaponData == null )
				{
					FindObject(string.Format("img_weaponslot_inven_disable_{0}", cnt+1)).SetActive(true);
					FindObject(string.Format("btn_equip_weaponslot_inven_{0}", cnt+1)).SetActive(false);
					FindObject(string.Format("btn_repair_weaponslot_inven_{0}", cnt+1)).SetActive(false);

					FindObject(string.Format("txt_stat_weaponslot_inven_{0}_1", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000121),tItemData.fAimTime);
					FindObject(string.Format("txt_stat_weaponslot_inven_{0}_2", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000122),tItemData.fStability);
					FindObject(string.Format("txt_stat_weaponslot_inven_{0}_3", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000123),tItemData.fMOA);
					FindObject(string.Format("txt_stat_weaponslot_inven_{0}_4", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000124),tItemData.fAimingDistance);
					// An unowned weapon shows its spec durability as both current and maximum,
					// e.g. "100/100".
					FindObject(string.Format("txt_stat_weaponslot_inven_{0}_5", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000125),tItemData.nDurability.ToString()+"/"+tItemData.nDurability.ToString());

				}
				else
				{
					FindObject(string.Format("img_weaponslot_inven_disable_{0}", cnt+1)).SetActive(false);
					FindObject(string.Format("btn_equip_weaponslot_inven_{0}", cnt+1)).SetActive(true);
					FindObject(string.Format("btn_repair_weaponslot_inven_{0}", cnt+1)).SetActive(true);
					

					// Equip is disabled when this item is the equipped weapon in either the weapon
					// or the sniper field.
					if(SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().equip_weapon == userWeaponData.item_master_id
					   ||SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().equip_sniper == userWeaponData.item_master_id)
					{
						FindButtonObject(string.Format("btn_equip_weaponslot_inven_{0}", cnt+1)).enabled = false;
						FindButtonObject(string.Format("btn_equip_weaponslot_inven_{0}", cnt+1)).state = UIButtonColor.State.Disabled;
					}
					else
					{
						FindButtonObject(string.Format("btn_equip_weaponslot_inven_{0}", cnt+1)).enabled = true;
						FindButtonObject(string.Format("btn_equip_weaponslot_inven_{0}", cnt+1)).state = UIButtonColor.State.Normal;

					}

					// Repair starts disabled and is re-enabled below only when the item has lost
					// durability.
					FindButtonObject(string.Format("btn_repair_weaponslot_inven_{0}", cnt+1)).enabled = false;
					FindButtonObject(string.Format("btn_repair_weaponslot_inven_{0}", cnt+1)).state = UIButtonColor.State.Disabled;

					FindObject(string.Format("txt_stat_weaponslot_inven_{0}_1", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000121),userWeaponData.item_aim_time);
					FindObject(string.Format("txt_stat_weaponslot_inven_{0}_2", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000122),userWeaponData.item_stability);
					FindObject(string.Format("txt_stat_weaponslot_inven_{0}_3", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000123),userWeaponData.item_moa);
					FindObject(string.Format("txt_stat_weaponslot_inven_{0}_4", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000124),userWeaponData.item_aiming_distance);
					// MAX_ITEM_DURABILITY is handled as its own case that shows "- / -" and FULL
					// instead of a current/maximum reading.
					if(userWeaponData.item_durability != SCDEFINE.MAX_ITEM_DURABILITY)
					{
						// nDiff is the missing durability: the spec maximum minus the owned item's
						// current value.
						int nDiff = tItemData.nDurability - userWeaponData.item_durability ;
						if(nDiff > 0)
						{
							FindButtonObject(string.Format("btn_repair_weaponslot_inven_{0}", cnt+1)).state = UIButtonColor.State.Normal;
							FindButtonObject(string.Format("btn_repair_weaponslot_inven_{0}", cnt+1)).enabled = true;
							
							FindObject(string.Format("btn_repair_weaponslot_inven_{0}", cnt+1)).GetComponent<UIButton>().state = UIButtonColor.State.Normal;;
							FindObject(string.Format("btn_repair_weaponslot_inven_{0}", cnt+1)).GetComponent<UIButton>().enabled  = true;
							
							// Cost is the per-point fee times missing points, formatted with N0
							// group separators. For example, maximum 100, current 70 and fee 500
							// give 30 × 500 = 15000, shown as "15,000" in a culture that uses
							// commas.
							SetLabelText (string.Format("txt_repair_weaponslot_inven_{0}", cnt+1),string.Format("{0:N0}", tItemData.nChargefee * nDiff)) ;
						}
						else
							SetLabelText (string.Format("txt_repair_weaponslot_inven_{0}", cnt+1),"FULL");
						
						// Shows owned durability against the spec maximum, e.g. "70/100".
						FindObject(string.Format("txt_stat_weaponslot_inven_{0}_5", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000125),userWeaponData.item_durability.ToString()+"/"+tItemData.nDurability.ToString());
					}
					else
					{
						FindObject(string.Format("txt_stat_weaponslot_inven_{0}_5", cnt+1)).GetComponent<UILabel>().text 	= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000125),"- / -");
						SetLabelText (string.Format("txt_repair_weaponslot_inven_{0}", cnt+1),"FULL");
					}
				}
				
				
				m_listWeapon.Add(tItemData);
				
				cnt++;
			}
		}
		

		// Scrolls back to the start so a new list is not shown at the old offset.
		m_scrollInventory.ResetPosition();
	}

	public override void RefreshUI()
	{
		// Redraws whichever tab is open, reusing the same full rebuild as a tab switch.
		InitUIInven(m_nCurrentTab);
	}
	
	public void InitStaticText()
	{

	}


	/// <summary>
	/// Sends an equip request for the spec nIndex of the weapon in slot nIndex+1. It uses
	/// GOODS_TYPE_WEAPON on both tabs. nIndex must be below m_listWeapon.Count, or the List indexer
	/// throws ArgumentOutOfRangeException. The screen is not redrawn here.
	/// </summary>
	void EquipWeaponItems( int nIndex )
	{
		SCSingleton<AudioManager>.instance.PlaySfx (SCDEFINE.UI_CLICK_BUTTON);
		SCSingleton<WebNetworkSendManager>.instance.SCEquipUserItem((int)SCDEFINE.GOODS_TYPE.GOODS_TYPE_WEAPON, m_listWeapon[nIndex].nIndex);
		
	}


	/// <summary>
	/// Sends a repair request by the spec nIndex of the weapon in slot nIndex+1; the same index
	/// bound as EquipWeaponItems applies.
	/// </summary>
	void RepairWeaponItems( int nIndex )
	{
		SCSingleton<AudioManager>.instance.PlaySfx (SCDEFINE.UI_CLICK_BUTTON);
		
		SCSingleton<WebNetworkSendManager>.instance.SCRepairUserItem(m_listWeapon[nIndex].nIndex);

	}
	
	/// <summary>
	/// Each equip handler passes its slot number minus one, matching the position InitUIInven gave
	/// that slot's weapon in m_listWeapon.
	/// </summary>
	void btn_EQUIP_weaponslot_inven_1_onClick()
	{
		EquipWeaponItems(0);
	}

	void btn_EQUIP_weaponslot_inven_2_onClick()
	{
		EquipWeaponItems(1);
	}

	void btn_EQUIP_weaponslot_inven_3_onClick()
	{
		EquipWeaponItems(2);
	}

	void btn_EQUIP_weaponslot_inven_4_onClick()
	{
		EquipWeaponItems(3);
	}

	void btn_EQUIP_weaponslot_inven_5_onClick()
	{
		EquipWeaponItems(4);
	}

	void btn_EQUIP_weaponslot_inven_6_onClick()
	{
		EquipWeaponItems(5);
	}

	void btn_EQUIP_weaponslot_inven_7_onClick()
	{
		EquipWeaponItems(6);
	}

	void btn_EQUIP_weaponslot_inven_8_onClick()
	{
		EquipWeaponItems(7);
	}

	void btn_EQUIP_weaponslot_inven_9_onClick()
	{
		EquipWeaponItems(8);
	}

	void btn_EQUIP_weaponslot_inven_10_onClick()
	{
		EquipWeaponItems(9);
	}

	void btn_EQUIP_weaponslot_inven_11_onClick()
	{
		EquipWeaponItems(10);
	}

	void btn_EQUIP_weaponslot_inven_12_onClick()
	{
		EquipWeaponItems(11);
	}

	void btn_EQUIP_weaponslot_inven_13_onClick()
	{
		EquipWeaponItems(12);
	}

	void btn_EQUIP_weaponslot_inven_14_onClick()
	{
		EquipWeaponItems(13);
	}

	void btn_EQUIP_weaponslot_inven_15_onClick()
	{
		EquipWeaponItems(14);
	}

	void btn_EQUIP_weaponslot_inven_16_onClick()
	{
		EquipWeaponItems(15);
	}

	void btn_EQUIP_weaponslot_inven_17_onClick()
	{
		EquipWeaponItems(16);
	}

	void btn_EQUIP_weaponslot_inven_18_onClick()
	{
		EquipWeaponItems(17);
	}

	void btn_EQUIP_weaponslot_inven_19_onClick()
	{
		EquipWeaponItems(18);
	}

	void btn_EQUIP_weaponslot_inven_20_onClick()
	{
		EquipWeaponItems(19);
	}

	/// <summary>
	/// Each repair handler maps slot N to m_listWeapon index N-1, the same way the equip handlers
	/// do.
	/// </summary>
	void btn_repair_weaponslot_inven_1_onClick()
	{
		RepairWeaponItems(0);
	}
	
	void btn_repair_weaponslot_inven_2_onClick()
	{
		RepairWeaponItems(1);
	}

	void btn_repair_weaponslot_inven_3_onClick()
	{
		RepairWeaponItems(2);
	}

	void btn_repair_weaponslot_inven_4_onClick()
	{
		RepairWeaponItems(3);
	}

	void btn_repair_weaponslot_inven_5_onClick()
	{
		RepairWeaponItems(4);
	}

	void btn_repair_weaponslot_inven_6_onClick()
	{
		RepairWeaponItems(5);
	}

	void btn_repair_weaponslot_inven_7_onClick()
	{
		RepairWeaponItems(6);
	}

	void btn_repair_weaponslot_inven_8_onClick()
	{
		RepairWeaponItems(7);
	}

	void btn_repair_weaponslot_inven_9_onClick()
	{
		RepairWeaponItems(8);
	}

	void btn_repair_weaponslot_inven_10_onClick()
	{
		RepairWeaponItems(9);
	}

	void btn_repair_weaponslot_inven_11_onClick()
	{
		RepairWeaponItems(10);
	}

	void btn_repair_weaponslot_inven_12_onClick()
	{
		RepairWeaponItems(11);
	}

	void btn_repair_weaponslot_inven_13_onClick()
	{
		RepairWeaponItems(12);
	}

	void btn_repair_weaponslot_inven_14_onClick()
	{
		RepairWeaponItems(13);
	}

	void btn_repair_weaponslot_inven_15_onClick()
	{
		RepairWeaponItems(14);
	}

	void btn_repair_weaponslot_inven_16_onClick()
	{
		RepairWeaponItems(15);
	}

	void btn_repair_weaponslot_inven_17_onClick()
	{
		RepairWeaponItems(16);
	}

	void btn_repair_weaponslot_inven_18_onClick()
	{
		RepairWeaponItems(17);
	}

	void btn_repair_weaponslot_inven_19_onClick()
	{
		RepairWeaponItems(18);
	}

	void btn_repair_weaponslot_inven_20_onClick()
	{
		RepairWeaponItems(19);
	}

	void btn_inven_tab_1_onClick()
	{
		SCSingleton<AudioManager>.instance.PlaySfx (SCDEFINE.UI_CLICK_BUTTON);
		// Switching tabs rebuilds the whole list; m_nCurrentTab is updated inside InitUIInven.
		InitUIInven(INVENTORY_WEAPON_TYPE.AR_WEAPON);
	}

	void btn_inven_tab_2_onClick()
	{
		SCSingleton<AudioManager>.instance.PlaySfx (SCDEFINE.UI_CLICK_BUTTON);
		// Passes 2, which InitUIInven treats as the non-AR tab: it selects the sniper equip field,
		// SNIPER ownership lookups and specs whose nType is 2.
		InitUIInven(2);
	}
	void btn_inven_back_onClick()
	{
		// Same effect as the hardware back button in InputBackButtonClicked.
		SCSingleton<UIManager>.instance.SendUIEvent (UI_EVENT.BACK_TO_LOBBY);
	}


}
