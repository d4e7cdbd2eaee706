/*
 * Runs a two-tab popup: a gift tab, where the player first picks send or request and then sees up
 * to ten friends, and a message tab listing up to ten messages. RegisterControl binds the buttons,
 * caches each row's widgets in parallel ten-slot arrays and forces the first gift-menu layout.
 * InitUIGift switches panels and sends a network request; the reply later arrives through
 * SetGiftUserList or SetMessageList, which store the array and fill the rows. Row clicks pass a
 * 1-based row number to MessageReceive or GitfProcess, which look up the stored entry and send the
 * matching request.
 */
using UnityEngine;

public class UIGift : UIBase
{
	private UIButton		m_btnGiftGift;
	private UIButton		m_btnGiftMessage;


	/// <summary>
	/// Current tab and gift submenu; InitUIGift sets them, and SetGiftUserList, GitfProcess and
	/// GiftProcessAll read them to decide what a reply or click means.
	/// </summary>
	private GiftTabType		m_enumTabType;
	private GiftMenuType	m_enumMenuType;

	private GameObject		m_xGiftMenu;
	private GameObject		m_xGiftList;
	private GameObject		m_xGiftMessage;

	private GameObject			m_xGiftListBox;
	private GameObject			m_xGiftListEmpty;
	private UISprite[]			m_sprGiftListBar;
	private UISprite[]			m_sprGiftListPortrait;
	private UILabel[]			m_labelGiftListNickname;
	private UILabel[]			m_labelGiftListButton;
	private UILabel				m_labelGiftListAllButton;

	/// <summary>
	/// Last gift list stored by SetGiftUserList; on-screen row N maps to element N-1, and null
	/// means no list has been stored.
	/// </summary>
	private T_GIFT_USER[]		m_xGiftUserList	= null;


	private GameObject		m_xGiftMessageBox;
	private GameObject		m_xGiftMessageEmpty;

	private UISprite[]			m_sprMessageBar;
	private UISprite[]			m_sprMessagePortrait;
	private UILabel[]			m_labelMessageNickname;

	/// <summary>
	/// Last message list stored by SetMessageList, indexed the same way as the gift list.
	/// </summary>
	private T_USER_MESSAGE[]	m_xMessageList	= null;

	public override void InitUI(GameObject xObject)
	{
		base.InitUI(xObject);

		RegisterControl();
	}
	public override void InputBackButtonClicked()
	{
		// Sends the same event as the close button, so back and close leave the popup the same
		// way.
		SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA, null, null);
	}


	public override void RegisterControl()
	{
		GameObject xObject = null;

		xObject = FindObject("btn_gift_close");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_gift_close_onClick);

		// 탭 버튼 (선물, 메세지)
		xObject = FindObject("btn_gift_gift");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_gift_gift_onClick);
		xObject = FindObject("btn_gift_message");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_gift_message_onClick);


		// 선물 - 메뉴 클릭
		xObject = FindObject("btn_gift_menu_send");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_gift_menu_send_onClick);
		xObject = FindObject("btn_gift_menu_request");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_gift_menu_request_onClick);


		// 메세지 - 버튼이 붙어 있다.
		EventDelegate.Add(FindObject("btn_message_receive_01").GetComponent<UIButton>().onClick,	btn_message_receive_01_onClick);
		EventDelegate.Add(FindObject("btn_message_receive_02").GetComponent<UIButton>().onClick,	btn_message_receive_02_onClick);
		EventDelegate.Add(FindObject("btn_message_receive_03").GetComponent<UIButton>().onClick,	btn_message_receive_03_onClick);
		EventDelegate.Add(FindObject("btn_message_receive_04").GetComponent<UIButton>().onClick,	btn_message_receive_04_onClick);
		EventDelegate.Add(FindObject("btn_message_receive_05").GetComponent<UIButton>().onClick,	btn_message_receive_05_onClick);
		EventDelegate.Add(FindObject("btn_message_receive_06").GetComponent<UIButton>().onClick,	btn_message_receive_06_onClick);
		EventDelegate.Add(FindObject("btn_message_receive_07").GetComponent<UIButton>().onClick,	btn_message_receive_07_onClick);
		EventDelegate.Add(FindObject("btn_message_receive_08").GetComponent<UIButton>().onClick,	btn_message_receive_08_onClick);
		EventDelegate.Add(FindObject("btn_message_receive_09").GetComponent<UIButton>().onClick,	btn_message_receive_09_onClick);
		EventDelegate.Add(FindObject("btn_message_receive_10").GetComponent<UIButton>().onClick,	btn_message_receive_10_onClick);
		xObject = FindObject("btn_message_receive_all");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_message_receive_all_onClick);


		// 선물 - 버튼이 붙어 있다.
		EventDelegate.Add(FindObject("btn_gift_list_01").GetComponent<UIButton>().onClick,	btn_gift_list_01_onClick);
		EventDelegate.Add(FindObject("btn_gift_list_02").GetComponent<UIButton>().onClick,	btn_gift_list_02_onClick);
		EventDelegate.Add(FindObject("btn_gift_list_03").GetComponent<UIButton>().onClick,	btn_gift_list_03_onClick);
		EventDelegate.Add(FindObject("btn_gift_list_04").GetComponent<UIButton>().onClick,	btn_gift_list_04_onClick);
		EventDelegate.Add(FindObject("btn_gift_list_05").GetComponent<UIButton>().onClick,	btn_gift_list_05_onClick);
		EventDelegate.Add(FindObject("btn_gift_list_06").GetComponent<UIButton>().onClick,	btn_gift_list_06_onClick);
		EventDelegate.Add(FindObject("btn_gift_list_07").GetComponent<UIButton>().onClick,	btn_gift_list_07_onClick);
		EventDelegate.Add(FindObject("btn_gift_list_08").GetComponent<UIButton>().onClick,	btn_gift_list_08_onClick);
		EventDelegate.Add(FindObject("btn_gift_list_09").GetComponent<UIButton>().onClick,	btn_gift_list_09_onClick);
		EventDelegate.Add(FindObject("btn_gift_list_10").GetComponent<UIButton>().onClick,	btn_gift_list_10_onClick);
		xObject = FindObject("btn_gift_list_all");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_gift_list_all_onClick);


		// Each row's widgets share one index across these arrays; object names are numbered from
		// 01, so the {0:00} format turns i=8 into "09".
		m_sprGiftListBar		= new UISprite[10];
		m_sprGiftListPortrait	= new UISprite[10];
		m_labelGiftListNickname	= new UILabel[10];
		m_labelGiftListButton	= new UILabel[10];

		for(int i=0; i<10; i++)
		{
			m_sprGiftListBar[i]			= FindSpriteObject(string.Format("img_gift_list_{0:00}", i+1));
			m_sprGiftListPortrait[i]	= FindSpriteObject(string.Format("img_gift_list_portrait_{0:00}", i+1));
			m_labelGiftListNickname[i]	= FindLabelObject(string.Format("txt_gift_list_nickname_{0:00}", i+1));

			m_labelGiftListButton[i]	= FindLabelObject(string.Format("txt_gift_list_{0:00}", i+1));
		}

		m_labelGiftListAllButton	= FindLabelObject(string.Format("txt_gift_list_all"));



		m_sprMessageBar					= new UISprite[10];
		m_sprMessagePortrait			= new UISprite[10];
		m_labelMessageNickname			= new UILabel[10];

		for(int i=0; i<10; i++)
		{
			m_sprMessageBar[i]			= FindSpriteObject(string.Format("img_message_list_{0:00}", i+1));
			m_sprMessagePortrait[i]		= FindSpriteObject(string.Format("img_message_portrait_{0:00}", i+1));
			m_labelMessageNickname[i]	= FindLabelObject(string.Format("txt_message_nickname_{0:00}", i+1));
		}

		m_xGiftMenu			= FindObject("widget_gift_menu");
		m_xGiftList			= FindObject("widget_gift_list");
		m_xGiftMessage		= FindObject("widget_gift_message");

		m_btnGiftGift		= FindButtonObject("btn_gift_gift");
		m_btnGiftMessage	= FindButtonObject("btn_gift_message");

		m_xGiftMessageBox	= FindObject("widget_gift_message_box");
		m_xGiftMessageEmpty	= FindObject("txt_message_empty");

		m_xGiftListBox		= FindObject("widget_gift_list_box");
		m_xGiftListEmpty	= FindObject("txt_gift_list_empty");


		InitStaticText();

		// Forced so the panels and tab sprites are applied even when the stored tab and menu
		// already equal GIFT and NONE, which the early return in InitUIGift would otherwise skip.
		InitUIGift(GiftTabType.GIFT, GiftMenuType.NONE, true);
	}

	/// <summary>
	/// Clicking the current selection again returns early unless bForce is set. All three panels
	/// are hidden first, then only the one for the new state is shown, and the list or message box
	/// is reset to its empty label until a reply fills it.
	/// </summary>
	public void InitUIGift(GiftTabType enumTabType, GiftMenuType enumMenuType, bool bForce = false)
	{
		if(bForce == false && m_enumTabType == enumTabType && m_enumMenuType == enumMenuType)	return ;

		m_enumTabType = enumTabType;
		m_enumMenuType = enumMenuType;

		m_xGiftMenu.SetActive(false);
		m_xGiftList.SetActive(false);
		m_xGiftMessage.SetActive(false);


		if(m_enumTabType == GiftTabType.GIFT)
		{
			// The selected tab gets the second sprite and the other tab the first; the message
			// branch swaps them.
			m_btnGiftGift.normalSprite		= "sc_common_btn_2";
			m_btnGiftMessage.normalSprite	= "sc_common_btn_1";


			// NONE shows only the send/request menu and sends no request.
			if(m_enumMenuType == GiftMenuType.NONE)
			{
				m_xGiftMenu.SetActive(true);
			}
			else if(m_enumMenuType == GiftMenuType.SEND)
			{
				// The list panel is shown before the request; its rows come later through
				// SetGiftUserList with the matching menu type.
				m_xGiftList.SetActive(true);


				// 선물 보내기 친구 리스트 요청
				SCSingleton<WebNetworkSendManager>.instance.SCSendUserList();
			}
			else if(m_enumMenuType == GiftMenuType.REQUEST)
			{
				m_xGiftList.SetActive(true);


				// 선물 받기 친구 리스트 요청
				SCSingleton<WebNetworkSendManager>.instance.SCRequestUserList();
			}


			// 내부 탭 초기화
			m_xGiftListEmpty.SetActive(true);
			// Together with the line above, this runs for every gift submenu, so rows from an
			// earlier list stay hidden until the new reply arrives.
			m_xGiftListBox.SetActive(false);
		}
		else // if(GiftTabType.MESSAGE)
		{
			m_btnGiftGift.normalSprite		= "sc_common_btn_1";
			m_btnGiftMessage.normalSprite	= "sc_common_btn_2";

			// The message request is sent on every switch to this tab, so each visit asks for the
			// list again.
			m_xGiftMessage.SetActive(true);


			// 메세지 탭 초기화
			m_xGiftMessageEmpty.SetActive(true);
			m_xGiftMessageBox.SetActive(false);


			// 메세지 리스트 요청
			SCSingleton<WebNetworkSendManager>.instance.SCMessageList();
		}
	}


	// 메세지 리스트 처리
	public void SetMessageList(T_USER_MESSAGE[] tMessageList)
	{
		// Stores the reply with no tab check, unlike SetGiftUserList. Only null shows the empty
		// label; a zero-length array shows the box with all ten rows hidden. Entries past the
		// tenth stay in the array but get no row.
		m_xMessageList = tMessageList;

		if(m_xMessageList == null)
		{
			m_xGiftMessageEmpty.SetActive(true);
			m_xGiftMessageBox.SetActive(false);
		}
		else
		{
			m_xGiftMessageBox.SetActive(true);
			m_xGiftMessageEmpty.SetActive(false);


			// With a 3-entry list, rows 0 to 2 are filled and shown and rows 3 to 9 are hidden;
			// hidden rows keep whatever portrait and nickname they had before.
			for(int i=0; i<10; i++)
			{
				if(i < m_xMessageList.Length)
				{
					m_sprMessageBar[i].gameObject.SetActive(true);
					m_sprMessagePortrait[i].spriteName	= SCDEFINE.GetPortraitSpriteName(m_xMessageList[i].send_user_portrait);
					m_labelMessageNickname[i].text		= m_xMessageList[i].send_user_nickname;
				}
				else
				{
					m_sprMessageBar[i].gameObject.SetActive(false);
				}
			}
		}
	}


	// 선물 보내기, 받기 리스트 처리
	public void SetGiftUserList(T_GIFT_USER[] tGiftUserList, GiftMenuType enumMenuType)
	{
		// Drops replies that no longer match the screen: if the SEND list was requested and the
		// user then switched to REQUEST, the late reply has enumMenuType SEND while m_enumMenuType
		// is REQUEST, so it is logged and ignored and the stored list is left as it was.
		if(m_enumTabType != GiftTabType.GIFT || m_enumMenuType != enumMenuType)
		{
			Debug.LogError("SetGiftUserList TabType is not GIFT Type or enumMenuType is miss matching.");
			return ;
		}

		m_xGiftUserList = tGiftUserList;

		// Same rule as the message list: only null shows the empty label, and only the first ten
		// entries get rows.
		if(m_xGiftUserList == null)
		{
			m_xGiftListEmpty.SetActive(true);
			m_xGiftListBox.SetActive(false);
		}
		else
		{
			m_xGiftListBox.SetActive(true);
			m_xGiftListEmpty.SetActive(false);


			for(int i=0; i<10; i++)
			{
				if(i < m_xGiftUserList.Length)
				{
					m_sprGiftListBar[i].gameObject.SetActive(true);
					m_sprGiftListPortrait[i].spriteName	= SCDEFINE.GetPortraitSpriteName(m_xGiftUserList[i].friend_portrait);
					m_labelGiftListNickname[i].text		= m_xGiftUserList[i].friend_nickname;

					// Each visible row's button label follows the current menu type; the REQUEST
					// branch uses the same string id as the request menu label set in
					// InitStaticText.
					if(m_enumMenuType == GiftMenuType.SEND)
					{
						// 보내기 가능
						m_labelGiftListButton[i].text	= SCSingleton<UIManager>.instance.GetGameString(900000156);
					}
					else
					{
						// 받기 가능
						m_labelGiftListButton[i].text	= SCSingleton<UIManager>.instance.GetGameString(900000154);
					}
				}
				else
				{
					m_sprGiftListBar[i].gameObject.SetActive(false);
				}
			}


			// The all-button label is only set when a non-null list arrives.
			if(m_enumMenuType == GiftMenuType.SEND)
			{
				// 전체 보내기
				m_labelGiftListAllButton.text = SCSingleton<UIManager>.instance.GetGameString(900000157);
			}
			else
			{
				// 전체 받기
				m_labelGiftListAllButton.text = SCSingleton<UIManager>.instance.GetGameString(900000158);
			}
		}
	}


	// 한건 수신
	private void MessageReceive(int nIndex)
	{
		// Row buttons are numbered from 1, so button 3 reads element 2.
		int nRealIndex = nIndex - 1;


		// Ignores clicks before any list is stored or on rows without data; with a 4-entry list,
		// button 5 gives index 4 and returns.
		if(m_xMessageList == null || nRealIndex < 0 || nRealIndex >= m_xMessageList.Length)	return ;


		// Only sends the request; the stored list and rows are not changed here.
		SCSingleton<WebNetworkSendManager>.instance.SCMessageReceive(m_xMessageList[nRealIndex].message_index);
	}


	// 전부 수신
	private void MessageReceiveAll()
	{
		// Sent without checking the stored list, so it runs even if no message list has arrived.
		SCSingleton<WebNetworkSendManager>.instance.SCMessageReceiveAll();
	}


	// 선물 보내기 or 받기
	private void GitfProcess(int nIndex)
	{
		int nRealIndex = nIndex - 1;



		// Same bounds rule as MessageReceive; with a 2-entry list, buttons 3 to 10 do nothing.
		if(m_xGiftUserList == null || nRealIndex < 0 || nRealIndex >= m_xGiftUserList.Length)	return ;



		// In the NONE menu neither branch matches, so a click does nothing. Both requests pass the
		// entry's friend_list_index and user_value.
		if(m_enumMenuType == GiftMenuType.SEND)
		{
			// 선물 보내기
			SCSingleton<WebNetworkSendManager>.instance.SCGiftSend(m_xGiftUserList[nRealIndex].friend_list_index, m_xGiftUserList[nRealIndex].user_value);
		}
		else if(m_enumMenuType == GiftMenuType.REQUEST)
		{
			// 선물 받기
			SCSingleton<WebNetworkSendManager>.instance.SCGiftRequest(m_xGiftUserList[nRealIndex].friend_list_index, m_xGiftUserList[nRealIndex].user_value);
		}
	}


	// 전부 선물 보내기 or 받기
	private void GiftProcessAll()
	{
		// Needs no stored list since the request carries no row data; as with single rows, the
		// NONE menu does nothing.
		if(m_enumMenuType == GiftMenuType.SEND)
		{
			// 전체 선물 보내기
			SCSingleton<WebNetworkSendManager>.instance.SCGiftSendAll();
		}
		else if(m_enumMenuType == GiftMenuType.REQUEST)
		{
			// 전체 선물 받기
			SCSingleton<WebNetworkSendManager>.instance.SCGiftRequestAll();
		}
	}


	/// <summary>
	/// Sets the fixed labels once at registration; the gift row labels and the all-gift label are
	/// set later in SetGiftUserList because they depend on the menu type.
	/// </summary>
	public void InitStaticText()
	{
		// 선물
		SetLabelText("txt_gift_gift",		SCSingleton<UIManager>.instance.GetGameString(900000152));	// 선물
		// 메세지
		SetLabelText("txt_gift_message",	SCSingleton<UIManager>.instance.GetGameString(900000151));	// 메세지


		// 보내기
		SetLabelText("txt_gift_menu_send",	SCSingleton<UIManager>.instance.GetGameString(900000153));	// 보내기
		// 받기
		SetLabelText("txt_gift_menu_request",	SCSingleton<UIManager>.instance.GetGameString(900000154));	// 받기


		// 받기
		for(int i=0; i<10; i++)
		{
			// Ten receive labels, numbered _01 to _10 to match the message row buttons.
			SetLabelText(string.Format("txt_message_receive_{0:00}", i+1),	SCSingleton<UIManager>.instance.GetGameString(900000150));	// 받기
		}


		// 전체 받기
		SetLabelText("txt_message_receive_all",	SCSingleton<UIManager>.instance.GetGameString(900000155));	// 전체 받기
	}



	void btn_gift_close_onClick()
	{
		SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA, null, null);
	}

	void btn_gift_gift_onClick()
	{
		// Clicking the active tab does nothing, since InitUIGift returns early without bForce;
		// from a submenu it returns to the send/request menu.
		InitUIGift(GiftTabType.GIFT, GiftMenuType.NONE);
	}

	void btn_gift_message_onClick()
	{
		// Always resets the menu type to NONE, so returning to the gift tab later shows the menu,
		// not the last list.
		InitUIGift(GiftTabType.MESSAGE, GiftMenuType.NONE);
	}

	void btn_gift_menu_send_onClick()
	{
		InitUIGift(GiftTabType.GIFT, GiftMenuType.SEND);
	}

	void btn_gift_menu_request_onClick()
	{
		InitUIGift(GiftTabType.GIFT, GiftMenuType.REQUEST);
	}

	void btn_message_receive_01_onClick()
	{
		// Handlers 01 to 10 each pass their own row number; MessageReceive maps it to the array.
		MessageReceive(1);
	}
	
	void btn_message_receive_02_onClick()
	{
		MessageReceive(2);
	}
	
	void btn_message_receive_03_onClick()
	{
		MessageReceive(3);
	}
	
	void btn_message_receive_04_onClick()
	{
		MessageReceive(4);
	}
	
	void btn_message_receive_05_onClick()
	{
		MessageReceive(5);
	}
	
	void btn_message_receive_06_onClick()
	{
		MessageReceive(6);
	}
	
	void btn_message_receive_07_onClick()
	{
		MessageReceive(7);
	}
	
	void btn_message_receive_08_onClick()
	{
		MessageReceive(8);
	}
	
	void btn_message_receive_09_onClick()
	{
		MessageReceive(9);
	}
	
	void btn_message_receive_10_onClick()
	{
		MessageReceive(10);
	}
	
	void btn_message_receive_all_onClick()
	{
		MessageReceiveAll();
	}


	void btn_gift_list_01_onClick()
	{
		// As with messages, GitfProcess maps the 1-based row number to the stored gift list.
		GitfProcess(1);
	}

	void btn_gift_list_02_onClick()
	{
		GitfProcess(2);
	}

	void btn_gift_list_03_onClick()
	{
		GitfProcess(3);
	}

	void btn_gift_list_04_onClick()
	{
		GitfProcess(4);
	}

	void btn_gift_list_05_onClick()
	{
		GitfProcess(5);
	}

	void btn_gift_list_06_onClick()
	{
		GitfProcess(6);
	}

	void btn_gift_list_07_onClick()
	{
		GitfProcess(7);
	}

	void btn_gift_list_08_onClick()
	{
		GitfProcess(8);
	}

	void btn_gift_list_09_onClick()
	{
		GitfProcess(9);
	}

	void btn_gift_list_10_onClick()
	{
		GitfProcess(10);
	}

	void btn_gift_list_all_onClick()
	{
		GiftProcessAll();
	}
}
