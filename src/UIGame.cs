/*
 * Runs a nine-reel slot machine screen in which each reel is a strip of ten 66-unit symbols
 * scrolled by its own TweenPosition. A per-reel state flag and end value take each reel from a
 * paid start, through full laps that slow down, to a stop chosen by a line button or made
 * automatically. GameStart charges gold and arms every reel, and the line buttons start or stop
 * three reels at a time through RollingAction. Each tween's finish callback re-enters
 * FinishedRolling to loop, slow or settle its reel. Once all nine end values are set,
 * ProcessGameEnd scores the eight lines, pays gold and saves the user data.
 */
using UnityEngine;
using System;

public class UIGame : UIBase
{
	/// <summary>
	/// Reels are numbered 1..9 by the public methods and 0..8 in the arrays, and the object names
	/// built in RegisterControl assume this count stays single-digit.
	/// </summary>
	private int SLOT_COUNT = 9;
	private int LINE_COUNT = 8;
	/// <summary>
	/// Results are taken modulo 10 in FinishedRolling, so this count and that 10 must agree.
	/// </summary>
	private int PATTERN_COUNT = 10;
	/// <summary>
	/// RegisterControl derives these three values: with SLOT_SIZE 66 and ten patterns, the start is
	/// 627, the pivot is -33 and a full strip is 660.
	/// </summary>
	private float PATTERN_START_POSITION;
	private float PATTERN_PIVOT;
	private float PATTERN_SET_SIZE;
	private float SLOT_SIZE = 66;
	/// <summary>
	/// Lap duration at which a looping reel switches from full laps to its automatic final stop.
	/// </summary>
	private float MAX_DURATION = 0.65f;
	
	private GameObject[] m_xSlot;
	/// <summary>
	/// Per-reel state: 0 means idle or on its final stop, 1 looping full laps, 2 reached
	/// MAX_DURATION and about to auto-stop, 3 stopped by the player.
	/// </summary>
	private int[] m_nSlotFlag;
	/// <summary>
	/// Seconds added to the lap duration after each full lap while the reel is in state 1.
	/// </summary>
	private float[] fDuration;
	/// <summary>
	/// Per-reel result: -2 means armed by GameStart, -1 spinning with no result yet, and 0..9 the
	/// symbol it stopped on.
	/// </summary>
	private int[] nEndValue;
	private GameObject[] m_xLine;

	/// <summary>
	/// Holds 1 from a paid start until all nine results are in, otherwise 0; only 0 lets GameStart
	/// charge and arm the reels.
	/// </summary>
	private int m_nGameState;

	private UIButton m_btnAll;
	private UILabel m_labelGold;
	private UILabel m_labelUserData;

	public UIGame()
	{
	}

	public override void InitUI(GameObject xObject)
	{
		base.InitUI(xObject);
		RegisterControl();
	}


	public override void RegisterControl()
	{
		// 초기화;
		PATTERN_START_POSITION = SLOT_SIZE * PATTERN_COUNT - SLOT_SIZE / 2;
		PATTERN_PIVOT = 0 - SLOT_SIZE / 2;
		PATTERN_SET_SIZE = PATTERN_COUNT * SLOT_SIZE;

		m_xSlot = new GameObject[SLOT_COUNT];
		m_nSlotFlag = new int[SLOT_COUNT];
		fDuration = new float[SLOT_COUNT];
		nEndValue = new int[SLOT_COUNT];
		m_xLine = new GameObject[LINE_COUNT];

		SetButtonEvent(FindObject("btn_line_01"), btn_line_01_onClick);
		SetButtonEvent(FindObject("btn_line_02"), btn_line_02_onClick);
		SetButtonEvent(FindObject("btn_line_03"), btn_line_03_onClick);

		m_labelGold = FindLabelObject("txt_user_gold").GetComponent<UILabel>();
		m_labelGold.text = string.Format("GOLD : {0}", MainApp.instance.GAMEDATA.USER_DATA.nGold);

		m_labelUserData = FindLabelObject("txt_user_data").GetComponent<UILabel>();
		m_labelUserData.text = string.Format("{0}", MainApp.instance.GAMEDATA.USER_DATA.ToJsonString());

		m_btnAll = FindObject("btn_line_all").GetComponent<UIButton>();
		SetButtonEvent(m_btnAll.gameObject, btn_line_all_onClick);
		


		// Slot 초기화
		for (int i = 0; i < SLOT_COUNT; ++i)
		{
			// Reel tweens start disabled, so a reel only moves once RollingAction enables it.
			m_xSlot[i] = FindObject(string.Format("img_game_roll_00{0}", i + 1));
			m_xSlot[i].GetComponentInChildren<TweenPosition>().enabled = false;
			// Puts each reel on a random symbol boundary: k from 0..9 gives y from 627 down to 33,
			// all congruent to 33 modulo 66, which is the grid FinishedRolling reads results from.
			m_xSlot[i].transform.localPosition =
				new Vector3(0, PATTERN_START_POSITION - (SLOT_SIZE * UnityEngine.Random.Range(0, PATTERN_COUNT)), 0);
			m_nSlotFlag[i] = 0;
			fDuration[i] = 0.1f;
			nEndValue[i] = -1;
		}

		// Each callback is a wrapper that passes its 1-based reel number into FinishedRolling.
		m_xSlot[0].GetComponentInChildren<TweenPosition>().SetOnFinished(FinishedRolling_1);
		m_xSlot[1].GetComponentInChildren<TweenPosition>().SetOnFinished(FinishedRolling_2);
		m_xSlot[2].GetComponentInChildren<TweenPosition>().SetOnFinished(FinishedRolling_3);
		m_xSlot[3].GetComponentInChildren<TweenPosition>().SetOnFinished(FinishedRolling_4);
		m_xSlot[4].GetComponentInChildren<TweenPosition>().SetOnFinished(FinishedRolling_5);
		m_xSlot[5].GetComponentInChildren<TweenPosition>().SetOnFinished(FinishedRolling_6);
		m_xSlot[6].GetComponentInChildren<TweenPosition>().SetOnFinished(FinishedRolling_7);
		m_xSlot[7].GetComponentInChildren<TweenPosition>().SetOnFinished(FinishedRolling_8);
		m_xSlot[8].GetComponentInChildren<TweenPosition>().SetOnFinished(FinishedRolling_9);

		// Line 초기화;
		for (int i = 0; i < LINE_COUNT; ++i)
		{
			m_xLine[i] = FindObject(string.Format("img_line_0{0}", i + 1));
			// Line images start hidden; ProcessGameEnd shows the matching ones and then counts
			// them by activeSelf.
			m_xLine[i].SetActive(false);
		}
	}

	/// <summary>
	/// Acts on reels nLineIndex, nLineIndex+3 and nLineIndex+6, so button 1 drives reels 1, 4 and 7
	/// (array slots 0, 3, 6).
	/// </summary>
	public void ClickLineButton(int nLineIndex)
	{
		for (int i = 0; i < 3; ++i)
		{
			int nIndex = nLineIndex + (i * 3);
			RollingAction(nIndex);
		}
	}

	/// <summary>
	/// Toggles one reel by its 1-based number: an armed idle reel starts spinning and a looping
	/// reel with no result is told to stop; in any other state the call does nothing.
	/// </summary>
	public void RollingAction(int nIndex)
	{
		int nListIndex = nIndex - 1;
		TweenPosition itemTweenPosition = m_xSlot[nListIndex].GetComponentInChildren<TweenPosition>();

		// The start case is reachable only after GameStart sets -2; resetting it to -1 keeps a
		// second press from restarting the reel.
		if (m_nSlotFlag[nListIndex] == 0 && !itemTweenPosition.enabled && nEndValue[nListIndex] == -2)
		{
			nEndValue[nListIndex] = -1;

			// Moves the reel up one full strip once it has scrolled to the pivot, so the tween
			// starts above -33.
			if (m_xSlot[nListIndex].transform.localPosition.y <= PATTERN_PIVOT)
			{
				m_xSlot[nListIndex].transform.localPosition =
					new Vector3(0, m_xSlot[nListIndex].transform.localPosition.y + PATTERN_SET_SIZE, 0);
			}
			// One lap scrolls the whole 660-unit strip in 0.5 s; FinishedRolling replays it and
			// lengthens the duration each time.
			itemTweenPosition.from = new Vector3(0, m_xSlot[nListIndex].transform.localPosition.y, 0);
			itemTweenPosition.to = new Vector3(0, m_xSlot[nListIndex].transform.localPosition.y - PATTERN_SET_SIZE, 0);
			itemTweenPosition.duration = 0.5f;
			itemTweenPosition.enabled = true;
			itemTweenPosition.style = UITweener.Style.Once;
			itemTweenPosition.ResetToBeginning();
			m_nSlotFlag[nListIndex] = 1;
			fDuration[nListIndex] = 0.05f;
		}
		else if (m_nSlotFlag[nListIndex] == 1 && itemTweenPosition.enabled && nEndValue[nListIndex] == -1)
		{
			// Stop case: the player halted a looping reel before it slowed to MAX_DURATION.
			itemTweenPosition.enabled = false;

			if (m_xSlot[nIndex - 1].transform.localPosition.y <= PATTERN_PIVOT)
			{
				m_xSlot[nIndex - 1].transform.localPosition =
					new Vector3(0, m_xSlot[nIndex - 1].transform.localPosition.y + PATTERN_SET_SIZE, 0);
			}

			// Random.Range with int bounds excludes the upper one, so the reel travels 1 to 4 more
			// symbols.
			int nCount = UnityEngine.Random.Range(1, 5);

			// fSpace snaps the stop onto the grid: at y 100, 100 % 66 is 34, so fSpace is 66 - 34
			// - 33 = -1 and the target is 99 - 66n; C#'s signed % gives the same grid for y
			// between -33 and 0.
			float fSpace = SLOT_SIZE - (m_xSlot[nListIndex].transform.localPosition.y % SLOT_SIZE) + PATTERN_PIVOT;
			itemTweenPosition.from = new Vector3(0, m_xSlot[nListIndex].transform.localPosition.y, 0);
			itemTweenPosition.to = new Vector3(0, m_xSlot[nListIndex].transform.localPosition.y - (nCount * SLOT_SIZE) + fSpace, 0);
			// Scales the current lap time by the fraction of the strip travelled; for example,
			// 0.55 s for 3 symbols becomes 0.165 s.
			itemTweenPosition.duration = (itemTweenPosition.duration * nCount / 10);
			itemTweenPosition.enabled = true;
			itemTweenPosition.ResetToBeginning();
			// State 3 makes FinishedRolling record the result when this short tween ends.
			m_nSlotFlag[nListIndex] = 3;
		}
	}

	/// <summary>
	/// Runs whenever a reel's tween ends: it wraps the reel, records a result for states 0 and 3,
	/// replays or finishes the spin for states 1 and 2, then ends the game once every reel has a
	/// result.
	/// </summary>
	public void FinishedRolling(int nIndex)
	{
		if (m_xSlot[nIndex - 1].transform.localPosition.y <= PATTERN_PIVOT)
		{
			m_xSlot[nIndex - 1].transform.localPosition =
				new Vector3(0, m_xSlot[nIndex - 1].transform.localPosition.y + PATTERN_SET_SIZE, 0);
		}
		// State 0 here means the automatic final stop started by the state-2 branch has just
		// finished.
		if (m_nSlotFlag[nIndex - 1] == 0)
		{
			Debug.Log(string.Format("System End :  nIndex [{0}] / Position [{1}] / Value [{2}]",
				nIndex, m_xSlot[nIndex - 1].transform.localPosition.y, ((m_xSlot[nIndex - 1].transform.localPosition.y + PATTERN_START_POSITION) / SLOT_SIZE) % 10));

			// Reads the symbol from the grid position: y 33 gives (33 + 627) / 66 = 10, which is 0
			// after % 10; y 99 gives 1 and y 627 gives 9.
			nEndValue[nIndex - 1] = (int)(((m_xSlot[nIndex - 1].transform.localPosition.y + PATTERN_START_POSITION) / SLOT_SIZE) % 10);
		}
		else if (m_nSlotFlag[nIndex - 1] == 3)
		{
			// Clearing the state to 0 before the checks below keeps the 1 and 2 branches from
			// restarting a reel the player stopped.
			m_nSlotFlag[nIndex - 1] = 0;

			Debug.Log(string.Format("User End :  nIndex [{0}] / Position [{1}] / Value [{2}]",
				nIndex, m_xSlot[nIndex - 1].transform.localPosition.y, ((m_xSlot[nIndex - 1].transform.localPosition.y + PATTERN_START_POSITION) / SLOT_SIZE) % 10));

			nEndValue[nIndex - 1] = (int)(((m_xSlot[nIndex - 1].transform.localPosition.y + PATTERN_START_POSITION) / SLOT_SIZE) % 10);
		}

		TweenPosition itemTweenPosition = m_xSlot[nIndex - 1].GetComponentInChildren<TweenPosition>();

		if (m_nSlotFlag[nIndex - 1] == 1)
		{
			// The replay reuses the lap's from and to values, so only its speed changes: 0.5 s
			// grows by 0.05 s per lap until it reaches MAX_DURATION.
			itemTweenPosition.duration = itemTweenPosition.duration + fDuration[nIndex - 1];
			if (itemTweenPosition.duration >= MAX_DURATION)
			{
				// Reaching the limit still replays this lap; the automatic stop starts when that
				// lap ends.
				m_nSlotFlag[nIndex - 1] = 2;
			}

			itemTweenPosition.enabled = true;
			itemTweenPosition.ResetToBeginning();
		}
		else if (m_nSlotFlag[nIndex - 1] == 2)
		{
			// The automatic stop travels 1 to 10 whole symbols, so a reel that started on the grid
			// stays on it.
			int nCount = UnityEngine.Random.Range(1, PATTERN_COUNT + 1);
			
			itemTweenPosition.from = new Vector3(0, m_xSlot[nIndex - 1].transform.localPosition.y, 0);
			itemTweenPosition.to = new Vector3(0, m_xSlot[nIndex - 1].transform.localPosition.y - (nCount * SLOT_SIZE), 0);
			itemTweenPosition.duration = (itemTweenPosition.duration * nCount / 10);
			itemTweenPosition.enabled = true;
			itemTweenPosition.ResetToBeginning();
			// Setting the state back to 0 makes the next finish record the result in the branch
			// above.
			m_nSlotFlag[nIndex - 1] = 0;
		}

		// 모두 종료 되었는지 확인;
		bool isEnd = true;
		// A negative end value, either -2 or -1, means that reel has not settled yet.
		for (int i = 0; i < SLOT_COUNT; ++i)
		{
			if (nEndValue[i] < 0)
			{
				isEnd = false;
				break;
			}
		}

		if (isEnd)
		{
			// Clearing the game state before scoring lets the next GameStart charge and arm the
			// reels again.
			m_nGameState = 0;
			Debug.Log(string.Format("Game End"));
			ProcessGameEnd();
		}
	}

	/// <summary>
	/// Charges 8 gold and arms all reels only when no game is running; the three ClickLineButton
	/// calls run either way, starting every armed reel or, during a spin, stopping every looping
	/// one.
	/// </summary>
	private void GameStart()
	{
		// 유저 게임 시작 데이터 처리;
		if (m_nGameState == 0 && MainApp.instance.GAMEDATA.USER_DATA.nGold >= 8)
		{
			// 슬롯 종료 값;
			for (int i = 0; i < SLOT_COUNT; ++i)
			{
				nEndValue[i] = -2;
			}

			// 라인 체크 초기화;
			for (int i = 0; i < LINE_COUNT; ++i)
			{
				m_xLine[i].SetActive(false);
			}

			m_nGameState = 1;
			MainApp.instance.GAMEDATA.USER_DATA.nGold -= 8;
			MainApp.instance.GAMEDATA.USER_DATA.nStartCount++;
			// Progress is saved right after the charge, under the same key ProcessGameEnd uses.
			ES2.Save(MainApp.instance.GAMEDATA.USER_DATA.ToJsonString(), "SHOOTINGCHAMPION_USER_DATA_FILE");
			
			m_labelGold.text = string.Format("GOLD : {0}", MainApp.instance.GAMEDATA.USER_DATA.nGold);
			m_labelUserData.text = string.Format("{0}", MainApp.instance.GAMEDATA.USER_DATA.ToJsonString());
		}

		ClickLineButton(1);
		ClickLineButton(2);
		ClickLineButton(3);
	}

	/// <summary>
	/// Checks eight fixed triples of result slots; each triple of equal symbols bumps that symbol's
	/// counter (index 0..9) and shows its line image.
	/// </summary>
	private void ProcessGameEnd()
	{
		if (nEndValue[3] == nEndValue[4] && nEndValue[3] == nEndValue[5])
		{
			MainApp.instance.GAMEDATA.USER_DATA.nPatternMatchCount[nEndValue[3]]++;
			m_xLine[0].SetActive(true);
		}

		if (nEndValue[6] == nEndValue[7] && nEndValue[6] == nEndValue[8])
		{
			MainApp.instance.GAMEDATA.USER_DATA.nPatternMatchCount[nEndValue[6]]++;
			m_xLine[1].SetActive(true);
		}

		if (nEndValue[0] == nEndValue[1] && nEndValue[0] == nEndValue[2])
		{
			MainApp.instance.GAMEDATA.USER_DATA.nPatternMatchCount[nEndValue[0]]++;
			m_xLine[2].SetActive(true);
		}

		if (nEndValue[6] == nEndValue[4] && nEndValue[6] == nEndValue[2])
		{
			MainApp.instance.GAMEDATA.USER_DATA.nPatternMatchCount[nEndValue[6]]++;
			m_xLine[3].SetActive(true);
		}

		if (nEndValue[0] == nEndValue[4] && nEndValue[0] == nEndValue[8])
		{
			MainApp.instance.GAMEDATA.USER_DATA.nPatternMatchCount[nEndValue[0]]++;
			m_xLine[4].SetActive(true);
		}

		if (nEndValue[6] == nEndValue[3] && nEndValue[6] == nEndValue[0])
		{
			MainApp.instance.GAMEDATA.USER_DATA.nPatternMatchCount[nEndValue[6]]++;
			m_xLine[5].SetActive(true);
		}

		if (nEndValue[7] == nEndValue[4] && nEndValue[7] == nEndValue[1])
		{
			MainApp.instance.GAMEDATA.USER_DATA.nPatternMatchCount[nEndValue[7]]++;
			m_xLine[6].SetActive(true);
		}

		if (nEndValue[8] == nEndValue[5] && nEndValue[8] == nEndValue[2])
		{
			MainApp.instance.GAMEDATA.USER_DATA.nPatternMatchCount[nEndValue[8]]++;
			m_xLine[7].SetActive(true);
		}

		// Line 체크
		int nCheckLine = 0;
		bool isMatch = false;
		// Scoring reads the line images' activeSelf, so it counts only the lines the checks above
		// turned on after GameStart hid them all.
		for (int i = 0; i < LINE_COUNT; ++i)
		{
			if (m_xLine[i].activeSelf)
			{
				nCheckLine++;
				MainApp.instance.GAMEDATA.USER_DATA.nLineMatchCount[i]++;
				MainApp.instance.GAMEDATA.USER_DATA.nTotalMatchCount++;
				isMatch = true;
			}
		}

		if (isMatch)
		{
			MainApp.instance.GAMEDATA.USER_DATA.nGameMatchCount++;
		}

		MainApp.instance.GAMEDATA.USER_DATA.nEndCount++;
		// The payout is 100 gold per matching line; for example, two lines pay 200 against the
		// 8-gold stake.
		MainApp.instance.GAMEDATA.USER_DATA.nGold += 100 * nCheckLine;

		ES2.Save(MainApp.instance.GAMEDATA.USER_DATA.ToJsonString(), "SHOOTINGCHAMPION_USER_DATA_FILE");

		m_labelGold.text = string.Format("GOLD : {0}", MainApp.instance.GAMEDATA.USER_DATA.nGold);
		m_labelUserData.text = string.Format("{0}", MainApp.instance.GAMEDATA.USER_DATA.ToJsonString());

		#region Debug
		Debug.Log(MainApp.instance.GAMEDATA.USER_DATA.ToJsonString());
		#endregion
	}

	#region Button Event Method
	public void btn_line_01_onClick()
	{
		ClickLineButton(1);
	}

	public void btn_line_02_onClick()
	{
		ClickLineButton(2);
	}

	public void btn_line_03_onClick()
	{
		ClickLineButton(3);
	}

	/// <summary>
	/// The all button goes through GameStart, so it both starts a paid spin and stops every reel
	/// mid-spin.
	/// </summary>
	public void btn_line_all_onClick()
	{
		GameStart();
	}
	#endregion

	#region TweenPosition Event Method
	public void FinishedRolling_1()
	{
		FinishedRolling(1);
	}

	public void FinishedRolling_2()
	{
		FinishedRolling(2);
	}

	public void FinishedRolling_3()
	{
		FinishedRolling(3);
	}

	public void FinishedRolling_4()
	{
		FinishedRolling(4);
	}

	public void FinishedRolling_5()
	{
		FinishedRolling(5);
	}

	public void FinishedRolling_6()
	{
		FinishedRolling(6);
	}

	public void FinishedRolling_7()
	{
		FinishedRolling(7);
	}

	public void FinishedRolling_8()
	{
		FinishedRolling(8);
	}

	public void FinishedRolling_9()
	{
		FinishedRolling(9);
	}
	#endregion
}
