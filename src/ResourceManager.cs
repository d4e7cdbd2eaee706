/*
 * Caches prefab GameObjects by name in four separate dictionaries: UI prefabs, atlas prefabs,
 * effect prefabs, and prefabs handed in by an external loader. The Get methods for UI, effect and
 * atlas prefabs check their dictionary first. On a miss, a Registration method loads the prefab
 * from Resources (under Prefab/UI/, Prefab/Effect/ or Atlas/) and stores it, so later calls hit
 * the cache. The loader dictionary is filled only through AddAssetLoaderPrefab, and its lookup
 * falls back to the UI path. Every Add path overwrites an existing name instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ResourceManager : SCSingleton<ResourceManager>
{
	/// <summary>
	/// UI prefabs keyed by name, filled by AddPrefab, InitDefaultPrefab and lazy loads from
	/// Prefab/UI/; it is the only dictionary that DeletePrefab removes from.
	/// </summary>
	Dictionary<string,GameObject>	m_dicPrefabsPool = new Dictionary<string, GameObject>();		
	Dictionary<string,GameObject>	m_dicAtlasPrefabsPool = new Dictionary<string, GameObject>();		
	Dictionary<string,GameObject>	m_dicEffectPrefabsPool = new Dictionary<string, GameObject>();		


	/// <summary>
	/// Filled only by AddAssetLoaderPrefab; nothing here loads into it from Resources.
	/// </summary>
	Dictionary<string,GameObject>	m_dicAssetLoaderPrefabsPool = new Dictionary<string, GameObject>();		


	void Awake()
	{
		// Only the UI dictionary is cleared here; the other three start empty from their field
		// initializers.
		m_dicPrefabsPool.Clear();
	}

	/// <summary>
	/// Preloads three UI prefabs into the UI dictionary; a missing one is logged as an error and
	/// the remaining ones still load.
	/// </summary>
	public void	InitDefaultPrefab()
	{
		bool result = RegistrationDefaultPrefab( "UIIntro");
		if( !result ) { Debug.LogError("ResourceManager/InitDefaultPrefab UIIntro"); }

		result = RegistrationDefaultPrefab( "UIBackground");
		if( !result ) { Debug.LogError("ResourceManager/InitDefaultPrefab UIBackground"); }

		result = RegistrationDefaultPrefab( "UIPopupBasic");
		if( !result ) { Debug.LogError("ResourceManager/InitDefaultPrefab UIPopupBasic"); }
	}

	public void	AddPrefab( string strPrefabName, GameObject objPrefab )
	{
		// Replaces the prefab stored under an existing name and logs it, where Dictionary.Add
		// alone would throw on the duplicate key.
		if( m_dicPrefabsPool.ContainsKey(strPrefabName) ) 
		{
			Debug.Log("ResourceManager/AddPrefabData Same PrefabName = " + strPrefabName);
			m_dicPrefabsPool[strPrefabName] = objPrefab;
		}
		else{
			m_dicPrefabsPool.Add( strPrefabName, objPrefab );
		}
	}

	public void	AddAssetLoaderPrefab( string strPrefabName, GameObject objPrefab )
	{
		// Same overwrite-on-duplicate rule as AddPrefab, applied to the loader dictionary.
		if( m_dicAssetLoaderPrefabsPool.ContainsKey(strPrefabName) ) 
		{
			Debug.Log("ResourceManager/AddAssetLoderPrefab Same PrefabName = " + strPrefabName);
			m_dicAssetLoaderPrefabsPool[strPrefabName] = objPrefab;
		}
		else{
			m_dicAssetLoaderPrefabsPool.Add( strPrefabName, objPrefab );
		}
	}

	public void	AddAssetLoaderEffectPrefab( string strPrefabName, GameObject objPrefab )
	{
		// Writes to the same dictionary that GetAssetLoaderEffectPrefabObject caches into, so a
		// prefab added here is returned instead of loading from Prefab/Effect/.
		if( m_dicEffectPrefabsPool.ContainsKey(strPrefabName) ) 
		{
			Debug.Log("ResourceManager/AddAssetLoaderEffectPrefab Same PrefabName = " + strPrefabName);
			m_dicEffectPrefabsPool[strPrefabName] = objPrefab;
		}
		else{
			m_dicEffectPrefabsPool.Add( strPrefabName, objPrefab );
		}
	}

	public GameObject	GetAssetLoaderEffectPrefabObject(string strPrefabName)
	{
		if( m_dicEffectPrefabsPool.ContainsKey(strPrefabName) )
		{
			return m_dicEffectPrefabsPool[strPrefabName];
		}

		// The second dictionary read cannot miss, because RegistrationEffectPrefab returns true
		// only after storing the entry.
		bool result = RegistrationEffectPrefab( strPrefabName );
		if( result )
		{
			return m_dicEffectPrefabsPool[strPrefabName];
		}
		else{
			Debug.Log("ResourceManager/GetPrefabObject Called by the incorrect Object name .. = " + strPrefabName);
		}

		// A failed load is not cached, so each later call with the same name tries Resources
		// again.
		return null;
	}

	public bool	RegistrationEffectPrefab( string strPrefabName )
	{
		GameObject objPrefab = LoadEffectPrefabData( strPrefabName );
		if( objPrefab == null )	return false;

		AddEffectPrefabData( strPrefabName, objPrefab );
		return true;
	}

	private GameObject	LoadEffectPrefabData( string strPrefabName )
	{
		GameObject prefab = Resources.Load<GameObject>( "Prefab/Effect/" + strPrefabName );  		
		
		if( prefab == null )
		{
			Debug.LogError("ResourceManager/RegistrationPrefab NotFound Object Name is " + strPrefabName);
			return null;
		}

		return prefab;
	}

	/// <summary>
	/// Always returns true; the replace-on-duplicate rule matches AddAssetLoaderEffectPrefab.
	/// </summary>
	private bool	AddEffectPrefabData( string strPrefabName, GameObject objPrefab )
	{
		if( m_dicEffectPrefabsPool.ContainsKey(strPrefabName) ) 
		{
			Debug.Log("ResourceManager/AddEffectPrefabData Same PrefabName = " + strPrefabName);
			m_dicEffectPrefabsPool[strPrefabName] = objPrefab;
		}
		else{
			m_dicEffectPrefabsPool.Add( strPrefabName, objPrefab );
		}	

		return true;
	}


	/// <summary>
	/// Loader entries take priority. On a miss this falls through to the UI dictionary and its
	/// Prefab/UI/ lazy load, so the result may come from either source, and nothing found that way
	/// is copied into the loader dictionary.
	/// </summary>
	public GameObject	GetAssetLoaderPrefabObject( string strPrefabName )
	{
		if( m_dicAssetLoaderPrefabsPool.ContainsKey(strPrefabName) )
		{
			return m_dicAssetLoaderPrefabsPool[strPrefabName];
		}

		return GetPrefabObject( strPrefabName );
	}

	public bool	RegistrationPrefab( string strPrefabName )
	{
		GameObject objPrefab = LoadPrefabData( strPrefabName );
		if( objPrefab == null )	return false;

		AddPrefabData( strPrefabName, objPrefab );
		return true;
	}

	/// <summary>
	/// Loads from the same Prefab/UI/ path as RegistrationPrefab and stores into the same UI
	/// dictionary; the two differ only in their names.
	/// </summary>
	public bool	RegistrationDefaultPrefab( string strPrefabName )
	{
		GameObject objPrefab = LoadDefaultPrefabData( strPrefabName );
		if( objPrefab == null )	return false;
		
		AddPrefabData( strPrefabName, objPrefab );
		return true;
	}

	private GameObject	LoadPrefabData( string strPrefabName )
	{
        GameObject prefab = Resources.Load<GameObject>( "Prefab/UI/" + strPrefabName );  		
	
		if( prefab == null )
		{
			Debug.LogError("ResourceManager/RegistrationPrefab NotFound Object Name is " + strPrefabName);
			return null;
		}
		
		return prefab;
	}
	
	private GameObject	LoadDefaultPrefabData( string strPrefabName )
	{
		GameObject prefab = Resources.Load<GameObject>( "Prefab/UI/" + strPrefabName );  		

		if( prefab == null )
		{
			Debug.LogError("ResourceManager/RegistrationPrefab NotFound Object Name is " + strPrefabName);
			return null;
		}
		
		return prefab;
	}

	private bool	AddPrefabData( string strPrefabName, GameObject objPrefab )
	{
		if( m_dicPrefabsPool.ContainsKey(strPrefabName) ) 
		{
			Debug.Log("ResourceManager/AddPrefabData Same PrefabName = " + strPrefabName);
			m_dicPrefabsPool[strPrefabName] = objPrefab;
		}
		else{
			m_dicPrefabsPool.Add( strPrefabName, objPrefab );
		}	

		return true;
	}
	
	public GameObject	GetPrefabObject( string strPrefabName )
	{
		if( m_dicPrefabsPool.ContainsKey(strPrefabName) )
		{
			return m_dicPrefabsPool[strPrefabName];
		}
		
		bool result = RegistrationPrefab( strPrefabName );
		if( result )
		{
			return m_dicPrefabsPool[strPrefabName];
		}
		else{
			Debug.Log("ResourceManager/GetPrefabObject Called by the incorrect Object name .. = " + strPrefabName);
		}
		
		return null;
	}
	
	/// <summary>
	/// Removes from the UI dictionary only; a later GetPrefabObject with this name loads it from
	/// Resources again.
	/// </summary>
	public void	DeletePrefab( string strPrefabName )
	{
		if( m_dicPrefabsPool.ContainsKey(strPrefabName) )
		{
			m_dicPrefabsPool.Remove( strPrefabName );
			return;
		}		

		Debug.Log("ResourceManager/DeletePrefab Called by the incorrect Object name .. = " + strPrefabName);
	}

	public void	AddAssetLoaderAtlasPrefab( string strPrefabName, GameObject objPrefab )
	{
		if( m_dicAtlasPrefabsPool.ContainsKey(strPrefabName) ) 
		{
			Debug.Log("ResourceManager/AddAssetLoaderAtlasPrefab Same PrefabName = " + strPrefabName);
			m_dicAtlasPrefabsPool[strPrefabName] = objPrefab;
		}
		else{
			m_dicAtlasPrefabsPool.Add( strPrefabName, objPrefab );
		}
	}


	/// <summary>
	/// Example: the first call with name X finds nothing cached, loads Resources Atlas/X, stores it
	/// and returns it; a second call returns the cached entry without touching Resources.
	/// </summary>
	public GameObject	GetAssetLoaderAtlasPrefabObject(string strPrefabName)
	{
		if( m_dicAtlasPrefabsPool.ContainsKey(strPrefabName) )
		{
			return m_dicAtlasPrefabsPool[strPrefabName];
		}
		
		bool result = RegistrationAtlasPrefab( strPrefabName );
		if( result )
		{
			return m_dicAtlasPrefabsPool[strPrefabName];
		}
		else{
			Debug.Log("ResourceManager/GetAssetLoaderAtlasPrefabObject Called by the incorrect Object name .. = " + strPrefabName);
		}
		
		return null;
	}

	public bool	RegistrationAtlasPrefab( string strPrefabName )
	{
		GameObject objPrefab = LoadAtlasPrefabData( strPrefabName );
		if( objPrefab == null )	return false;

		AddAtlasPrefabData( strPrefabName, objPrefab );
		return true;
	}
	
	private GameObject	LoadAtlasPrefabData( string strPrefabName )
	{
		GameObject prefab = Resources.Load<GameObject>( "Atlas/" + strPrefabName );  
		
		if( prefab == null )
		{
			Debug.LogError("ResourceManager/RegistrationPrefab NotFound Object Name is " + strPrefabName);
			return null;
		}
		
		return prefab;
	}
	
	private bool	AddAtlasPrefabData( string strPrefabName, GameObject objPrefab )
	{
		if( m_dicAtlasPrefabsPool.ContainsKey(strPrefabName) ) 
		{
			Debug.Log("ResourceManager/AddAtlasPrefabData Same PrefabName = " + strPrefabName);
			m_dicAtlasPrefabsPool[strPrefabName] = objPrefab;
		}
		else{
			m_dicAtlasPrefabsPool.Add( strPrefabName, objPrefab );
		}	
		
		return true;
	}

}
