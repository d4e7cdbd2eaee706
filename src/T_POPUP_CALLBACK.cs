/*
 * Pairs a text string with an NGUI EventDelegate callback; the constructor sets both.
 */
using UnityEngine;

public class T_POPUP_CALLBACK {

	public EventDelegate.Callback xCallback;
	public string strText = string.Empty;

	public T_POPUP_CALLBACK(string strTextData, EventDelegate.Callback xCallbackData)
	{
		strText = strTextData;
		xCallback = xCallbackData;
	}
}
