/*
 * Stores spec records grouped by their runtime type name, each group a SortedList keyed by an int
 * index. AddSpec creates a group on first use and ignores a repeated index. The typed helpers look
 * up groups by the fixed names SPEC_SCBATTLENPC, SPEC_SCTITLEIMAGE, SPEC_SCWEAPONITEM and
 * SPEC_SCMONEYITEM. They return null, an empty string or 0 when the group or index is absent.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;

public class SpecManager : SCSingleton<SpecManager>
{
	/// <summary>
	/// Keyed by GetType().ToString(), the full type name including any namespace, while the helpers
	/// below look groups up by bare names.
	/// </summary>
	private Dictionary<string, SortedList>  m_dicSpecAll = new Dictionary<string, SortedList>();

	public void AddSpec(int nIndex, object xSpecObject)
	{
		SortedList slist = null;

		if( m_dicSpecAll.ContainsKey(xSpecObject.GetType().ToString()) )
		{
			 slist = m_dicSpecAll[xSpecObject.GetType().ToString()];
		}
		else
		{
			 slist = new SortedList();
			m_dicSpecAll.Add(xSpecObject.GetType().ToString(), slist);
		}

		// A repeated index keeps the first record and logs; the new record is dropped.
		if(slist.ContainsKey(nIndex))
		{
			Debug.Log( string.Format("[ERROR] AddSpec ObjectType {0} / Key {1}", xSpecObject.GetType().ToString(), nIndex ) );
			return;
		}

		slist.Add(nIndex, xSpecObject);
	}
	
	public object GetSpecData(string strSpecType, int nIndex)
	{
		if (m_dicSpecAll.ContainsKey(strSpecType) && m_dicSpecAll[strSpecType].ContainsKey(nIndex))
		{
			return m_dicSpecAll[strSpecType][nIndex];
		}
		
		return null;
	}

	public SortedList GetSpecListData(string strSpecType)
	{
		// Returns the stored list itself, so changes made by the caller change the stored specs.
		if (m_dicSpecAll.ContainsKey(strSpecType) )
		{
			return m_dicSpecAll[strSpecType];
		}
		
		return null;
	}
	
	public int GetSpecListCount(string strSpecType)
	{
		if (m_dicSpecAll.ContainsKey(strSpecType))
		{
			return m_dicSpecAll[strSpecType].Count;
		}
		
		return 0;
	}

	/// <summary>
	/// Fills the caller's array in place with distinct random NPC specs and returns that same
	/// array. It needs at least as many stored records as the array has slots; otherwise it returns
	/// null and leaves the array unchanged.
	/// </summary>
	public SPEC_SCBATTLENPC[] GetBettleRandomNpcArray(SPEC_SCBATTLENPC[] arrayBattleNpc)
	{
		if (arrayBattleNpc == null)
		{
			Debug.Log("SpecManager GetBettleNpcArray() arrayBattleNpc is NULL!!!");
			return null;
		}

		if (m_dicSpecAll.ContainsKey("SPEC_SCBATTLENPC"))
		{
			SortedList slist = m_dicSpecAll["SPEC_SCBATTLENPC"];

			if (slist.Count < arrayBattleNpc.Length)
			{
				Debug.Log("SpecManager -> GetBettleRandomNpcArray() m_slistBattleNcp.Count < arrayBattleNpc.Length");
				return null;
			}

			System.Random rand = new System.Random((int)DateTime.Now.Ticks);

			// Shuffles the indices by sorting them on random keys, then uses the first Length of
			// them. Example: 5 records and a 3-slot array might give 3,0,4,1,2, so the slots get
			// the records at sorted positions 3, 0 and 4.
			int[] randomSequence = Enumerable.Range(0, slist.Count).OrderBy(o => rand.Next()).ToArray();

			for (int i = 0; i < arrayBattleNpc.Length; i++)
			{
				arrayBattleNpc[i] = slist.GetByIndex(randomSequence[i]) as SPEC_SCBATTLENPC;
			}
		}
		else
		{
			Debug.Log("SpecManager m_dicSpecAll[SCBATTLENPC] is NULL!!!");
			return null;
		}

		return arrayBattleNpc;
	}

    public string GetPhotoSpriteName(int nPhotoTitleID)
	{
		if (m_dicSpecAll.ContainsKey("SPEC_SCTITLEIMAGE"))
		{
			SortedList slist = m_dicSpecAll["SPEC_SCTITLEIMAGE"];
			
			if (slist.ContainsKey(nPhotoTitleID))
			{
				 // Expects every record in this group to be this type; otherwise as yields null
				 // and reading strResource throws.
				 SPEC_SCTITLEIMAGE spec = slist[nPhotoTitleID] as SPEC_SCTITLEIMAGE;

				 return spec.strResource;
			}

		}

	    return string.Empty ;
	}

	public string GetWeaponSpriteName(int nWeaponID)
	{
		if (m_dicSpecAll.ContainsKey("SPEC_SCWEAPONITEM"))
		{
			SortedList slist = m_dicSpecAll["SPEC_SCWEAPONITEM"];

			if (slist.ContainsKey(nWeaponID))
			{
				SPEC_SCWEAPONITEM spec = slist[nWeaponID] as SPEC_SCWEAPONITEM;

				return spec.strIcon;
			}
		}

		return string.Empty;
	}

	public int GetWeaponStringID(int nWeaponID)
	{
		if (m_dicSpecAll.ContainsKey("SPEC_SCWEAPONITEM"))
		{
			SortedList slist = m_dicSpecAll["SPEC_SCWEAPONITEM"];
			
			if (slist.ContainsKey(nWeaponID))
			{
				SPEC_SCWEAPONITEM spec = slist[nWeaponID] as SPEC_SCWEAPONITEM;
				
				return spec.nName;
			}
		}
		
		return 0;
	}

	public  string GetMoneyIcon(int nMoneyID, int nIconType)
	{
		if (m_dicSpecAll.ContainsKey("SPEC_SCMONEYITEM"))
		{
			SortedList slist = m_dicSpecAll["SPEC_SCMONEYITEM"];
			
			if (slist.ContainsKey(nMoneyID))
			{
				SPEC_SCMONEYITEM spec = slist[nMoneyID] as SPEC_SCMONEYITEM;

				// 1, 2 and 3 select the small, middle and large icons; any other value returns an
				// empty string.
				if (nIconType == 1)
				{
					return spec.strSmallIcon;
				}
				else if (nIconType == 2)
				{
					return spec.strMiddleIcon;
				}
				else if (nIconType == 3)
				{
				    return spec.strLargeIcon;
				}

				return string.Empty;
			}
			
		}
		
		return string.Empty;
	}
}
