/*
 * Holds session-wide settings as public serialized fields on a singleton object whose Awake
 * exempts its GameObject from scene unloading, so values set in the inspector or by other code
 * last for the whole run.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SimpleJSON;

public class GameController : SCSingleton<GameController> {

	public SCDEFINE.UseAssetBundle _UseAssetBundle;
	public SCDEFINE.ServerVersion Version = SCDEFINE.ServerVersion.SHOOTINGCHAMPION_LIVE_DORRENIX;
	public bool bViewBackgroundLog = false;
	public bool bConsoleLog = false;
	public bool bCustomGuestID = false;
	public string strStartURL = string.Empty;
	public int nShotLimitSecond = 10;
	public string strGuestID = string.Empty;

	//============================================================================//
	//Unity Engine Function
	//============================================================================//
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	
}
