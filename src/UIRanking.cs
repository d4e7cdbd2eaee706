using UnityEngine;

/// <summary>
/// Season ranking: the player's own row and one page of ranked players from the server. A page
/// shows at most 10 rows, bound to fixed scene objects numbered 01 to 10, so the server pages by 10.
/// </summary>
public class UIRanking : UIBase
{
	private const int			RANK_PAGE_ROW_COUNT = 10;

	private GameObject[]		m_xRankList;
	private UISprite[]			m_sprRankPortrait;
	private UILabel[]			m_labelRank;
	private UILabel[]			m_labelNickname;
	private UILabel[]			m_labelLevel;
	private UILabel[]			m_labelScore;

	private GameObject			m_xMyRank;

	private T_WEB_GET_RANK		m_tRankData = null;
	private int					m_nCurrentPage = 1;
	private int					m_nTotalPage = 1;

	public override void InitUI(GameObject xObject)
	{
		base.InitUI(xObject);

		RegisterControl();
	}

	public override void InputBackButtonClicked()
	{
		// Same as the close button: the renewal request leads back to the lobby.
		SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA, null, null);
	}

	public override void RegisterControl()
	{
		GameObject xObject = null;

		xObject = FindObject("btn_ranking_close");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_ranking_close_onClick);
		xObject = FindObject("btn_ranking_prev");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_ranking_prev_onClick);
		xObject = FindObject("btn_ranking_next");
		if(xObject != null)	EventDelegate.Add(xObject.GetComponent<UIButton>().onClick,	btn_ranking_next_onClick);

		m_xRankList			= new GameObject[RANK_PAGE_ROW_COUNT];
		m_sprRankPortrait	= new UISprite[RANK_PAGE_ROW_COUNT];
		m_labelRank			= new UILabel[RANK_PAGE_ROW_COUNT];
		m_labelNickname		= new UILabel[RANK_PAGE_ROW_COUNT];
		m_labelLevel		= new UILabel[RANK_PAGE_ROW_COUNT];
		m_labelScore		= new UILabel[RANK_PAGE_ROW_COUNT];

		for(int i=0; i<RANK_PAGE_ROW_COUNT; i++)
		{
			// Names are one-based and two-digit padded, as in the gift screen: "img_ranking_list_01".
			m_xRankList[i]			= FindObject(string.Format("img_ranking_list_{0:00}", i+1));
			m_sprRankPortrait[i]	= FindSpriteObject(string.Format("img_ranking_portrait_{0:00}", i+1));
			m_labelRank[i]			= FindLabelObject(string.Format("txt_ranking_rank_{0:00}", i+1));
			m_labelNickname[i]		= FindLabelObject(string.Format("txt_ranking_nickname_{0:00}", i+1));
			m_labelLevel[i]			= FindLabelObject(string.Format("txt_ranking_level_{0:00}", i+1));
			m_labelScore[i]			= FindLabelObject(string.Format("txt_ranking_score_{0:00}", i+1));

			// A row opens the profile popup of its player.
			int nRow = i;
			EventDelegate.Add(FindObject(string.Format("btn_ranking_list_{0:00}", i+1)).GetComponent<UIButton>().onClick, () => OpenUserInfo(nRow));
		}

		m_xMyRank = FindObject("widget_ranking_my");
	}

	public void InitRanking(T_WEB_GET_RANK tRankData)
	{
		m_tRankData = tRankData;
		m_nCurrentPage = m_tRankData.page_index;
		// 25 ranked players give 3 pages; no player still shows page 1 of 1.
		m_nTotalPage = (m_tRankData.rank_total_count + RANK_PAGE_ROW_COUNT - 1) / RANK_PAGE_ROW_COUNT;
		if(m_nTotalPage < 1)	m_nTotalPage = 1;

		SetLabelText("txt_ranking_page", string.Format("{0}/{1}", m_nCurrentPage, m_nTotalPage));

		if(m_tRankData.my_rank_data == null)
		{
			m_xMyRank.SetActive(false);
		}
		else
		{
			m_xMyRank.SetActive(true);
			SetSpriteName("img_ranking_my_portrait", SCDEFINE.GetPortraitSpriteName(m_tRankData.my_rank_data.user_equip_photo));
			SetLabelText("txt_ranking_my_rank", m_tRankData.my_rank_data.rank.ToString());
			SetLabelText("txt_ranking_my_nickname", m_tRankData.my_rank_data.nickname);
			SetLabelText("txt_ranking_my_level", m_tRankData.my_rank_data.user_level.ToString());
			SetLabelText("txt_ranking_my_score", string.Format("{0:N0}", m_tRankData.my_rank_data.score));
		}

		for(int i=0; i<RANK_PAGE_ROW_COUNT; i++)
		{
			// Rows beyond the page are hidden, so a shorter last page shows no old rows.
			if(m_tRankData.rank_data_array != null && i < m_tRankData.rank_data_array.Length)
			{
				T_RANK_DATA tRank = m_tRankData.rank_data_array[i];
				m_xRankList[i].SetActive(true);
				m_sprRankPortrait[i].spriteName	= SCDEFINE.GetPortraitSpriteName(tRank.user_equip_photo);
				m_labelRank[i].text				= tRank.rank.ToString();
				m_labelNickname[i].text			= tRank.nickname;
				m_labelLevel[i].text			= tRank.user_level.ToString();
				m_labelScore[i].text			= string.Format("{0:N0}", tRank.score);
			}
			else
			{
				m_xRankList[i].SetActive(false);
			}
		}
	}

	private void OpenUserInfo(int nRow)
	{
		if(m_tRankData == null || m_tRankData.rank_data_array == null || nRow >= m_tRankData.rank_data_array.Length)	return ;

		SCSingleton<UIManager>.instance.OpenPopup("UIPopupUserInfo");
		(SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupUserInfo).InitUserInfo(m_tRankData.rank_data_array[nRow]);
	}

	void btn_ranking_close_onClick()
	{
		SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA, null, null);
	}

	void btn_ranking_prev_onClick()
	{
		// Paging is bounded to 1..m_nTotalPage; the reply redraws this screen through InitRanking.
		if(m_nCurrentPage <= 1)	return ;

		SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.RANKING_MSG_DATA_GET, m_nCurrentPage - 1, null);
	}

	void btn_ranking_next_onClick()
	{
		if(m_nCurrentPage >= m_nTotalPage)	return ;

		SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.RANKING_MSG_DATA_GET, m_nCurrentPage + 1, null);
	}
}
