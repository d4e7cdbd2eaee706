/*
 * Adds a click callback to an object's UIButton through EventDelegate.Add, and only logs when the
 * object is null or has no UIButton.
 */
using UnityEngine;

public class EventManager : SCSingleton<EventManager> 
{
	void Awake () 
	{
	
	}

	public void SetButtonEvent(GameObject xObject, EventDelegate.Callback xCallBackFunction)
	{
		if(xObject != null)
		{
			if(xObject.GetComponent<UIButton>() != null)
			{
				EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, xCallBackFunction);
			}
			else 
			{
				Debug.Log("EventManager SetButtonEvent Target Object GetComponent UIButton Fail Object Name is " + xObject.name);
			}
		}
		else
		{
			Debug.Log("EventManager SetButtonEvent Target Button Object Is Null");
		}
	}
}
