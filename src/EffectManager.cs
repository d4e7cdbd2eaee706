/*
 * Plays particle effects through an orthographic camera that Awake places at (0, 100, 100) on top
 * of the other cameras. PlayCustomEffect creates an effect from its loaded prefab, puts it 10
 * units in front of that camera, parents it to the manager and caches it by name. A later call
 * with the same name replays the cached instance, and DeleteCustomEffect destroys it and drops it
 * from the cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : SCSingleton<EffectManager> 
{
	public SortedList<string,GameObject> slistCustomEffect = new SortedList<string, GameObject>();
	

	// Use this for initialization
	void Awake () 
	{
		// Used only as a template: Instantiate copies it, and the original is destroyed at the end
		// of Awake.
		GameObject emptyObject = new GameObject();

		GameObject EffectCamera = GameObject.Instantiate(emptyObject, 
		                                                     new Vector3(0, 100,100), 
		                                                      Quaternion.identity);
		EffectCamera.name = "EffectCamera";
		EffectCamera.transform.parent = transform;	
		EffectCamera.AddComponent<Camera>();
		EffectCamera.GetComponent<Camera>().orthographic = true;
		// Depth 11 with Depth clearing draws effects over cameras of lower depth without wiping
		// their picture.
		EffectCamera.GetComponent<Camera>().depth = 11;
		EffectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		// An orthographic size of 1 shows 2 units vertically around y 100, so effect Y offsets
		// from -1 to 1 fall inside the view.
		EffectCamera.GetComponent<Camera>().orthographicSize = 1;

		Destroy(emptyObject);
	}
		
	//custom effect
	public void PlayCustomEffect(string strEffectName, float fPositionX, float fPositionY)
	{
		if(slistCustomEffect.ContainsKey(strEffectName))
		{
			// A cached effect replays where it was first made; the new position arguments are
			// ignored, and its root must carry a ParticleSystem.
			slistCustomEffect[strEffectName].GetComponent<ParticleSystem>().Play();
			return;
		}

		GameObject effectPrefabObj = SCSingleton<ResourceManager>.instance.GetAssetLoaderEffectPrefabObject(strEffectName);
		GameObject effectInstance= GameObject.Instantiate(effectPrefabObj, 
		                                                  new Vector3(fPositionX, 100 + fPositionY, 110), 
		                                                  Quaternion.identity);
		effectInstance.name = strEffectName;
		effectInstance.transform.parent = transform;
		// Caching under the name is what lets replay and DeleteCustomEffect find the instance; the
		// ContainsKey check above keeps Add from getting a duplicate key.
		slistCustomEffect.Add(strEffectName, effectInstance);
	}

	public void DeleteCustomEffect(string strEffectName)
	{
		if(slistCustomEffect.ContainsKey(strEffectName))
		{
			GameObject.Destroy(slistCustomEffect[strEffectName]);
			slistCustomEffect.Remove(strEffectName);
		}
	}
}
