/*
 * Gives each component type T one shared instance: instance returns the cached one, else finds one
 * in the scene, else creates a GameObject named after T and adds T to it.
 */
using UnityEngine;

public class SCSingleton<T> : MonoBehaviour where T : Component
{
	private static T m_xInstance;

	public static T GetInstance()
	{
		return instance;
	}

	public static T instance
	{
		get
		{
			if (m_xInstance == null)
			{
				m_xInstance = FindObjectOfType(typeof(T)) as T;
				if (m_xInstance == null)
				{
					GameObject xObject = new GameObject();
					xObject.hideFlags = HideFlags.None;
					xObject.name = typeof(T).ToString();
					m_xInstance = xObject.AddComponent(typeof(T)) as T;
				}
			}
			return m_xInstance;
		}
	}
}
