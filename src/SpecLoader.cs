/*
 * Turns delimited text tables held in Unity TextAssets into spec records and registers each row
 * with SpecManager, keyed by the row's first column. There are two entry points.
 * InitDefaultSpec_LoadAll loads the bundled front-text table from Resources. Spec_Assetbundle_Load
 * takes a table name and an asset from the caller and hands the asset to the loader for that name.
 * Every loader follows the same pattern: skip the header line, split each later line with
 * SCDEFINE.GetDelimiterChars(), read columns by fixed position, then return 0 on success or 1 when
 * the asset is null. A malformed row throws instead of returning, and rows read before it stay
 * registered.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// @brief       Spec Load Class
/// </summary>
public class SpecLoader : SCSingleton<SpecLoader>
{
	static Dictionary<string, int> m_HashCheck = new Dictionary<string, int>();

	public void Spec_Debug_LoadAll()
	{
		Debug.LogError("error popup create plz");
	}

	/// <summary>
	/// Loads only the front-text table from Resources, so it must run before any code that looks up
	/// SPEC_SCFRONTSTRING entries in SpecManager. Every other table comes in through
	/// Spec_Assetbundle_Load.
	/// </summary>
	public void InitDefaultSpec_LoadAll()
	{
		// Resources.Load returns null when no asset exists at the path, and "as TextAsset" also
		// gives null when the asset is of another type. Either way SpecLoad_Text logs and returns
		// 1.
		int ncheck = SpecLoad_Text(Resources.Load( "Database/sc_front_text" ) as TextAsset);
		// The result is nonzero only for a null asset. A malformed row throws out of
		// SpecLoad_Text, so it never reaches this check.
		if ( ncheck != 0 )
		{
			Debug.LogError("Need Error Popup");	
		}
	}

	/// <summary>
	/// Maps a table name to its loader and passes that loader's result through: 0 on success, 1 on
	/// a null asset or an unknown name. The front-text table has no case here and can only be
	/// loaded through InitDefaultSpec_LoadAll.
	/// </summary>
	public int Spec_Assetbundle_Load(string objName, TextAsset xText)
	{
		// Matching ignores case because the name is upper-cased with invariant rules first, so
		// "scWorld" and "SCWorld" both become "SCWORLD" and reach SpecLoad_SCWORLD. A null objName
		// throws before any loader runs.
		switch (objName.ToUpperInvariant())
		{
			case "SCDEFAULTUSER": return SpecLoad_SCDEFAULTUSER(xText);
			case "SCUSERLEVEL": return SpecLoad_SCUSERLEVEL(xText);
			case "SCWORLD": return SpecLoad_SCWORLD(xText);
			case "SCWEAPONITEM": return SpecLoad_SCWEAPONITEM(xText);
			case "SCMONEYITEM": return SpecLoad_SCMONEYITEM(xText);
			case "SCTITLEIMAGE": return SpecLoad_SCTITLEIMAGE(xText);
			case "SCLOTTERY": return SpecLoad_SCLOTTERY(xText);
			case "SCPACKAGE": return SpecLoad_SCPACKAGE(xText);
			case "SCFREECOIN": return SpecLoad_SCFREECOIN(xText);
			case "SCRANKSEASON": return SpecLoad_SCRANKSEASON(xText);
			case "SCRANKREWARD": return SpecLoad_SCRANKREWARD(xText);
			case "SCSTRING": return SpecLoad_SCSTRING(xText);
			case "SCBATTLENPC": return SpecLoad_SCBATTLENPC(xText);
			case "SCERRORSTRING": return SpecLoad_SCERRORSTRING(xText);
			case "SCTARGETPOSITION": return SpecLoad_SCTARGETPOSITION(xText);
			case "SCSINGLESTAGE": return SpecLoad_SCSINGLESTAGE(xText);
			case "SCSINGLEFLOW": return SpecLoad_SCSINGLEFLOW(xText);
			case "SCSINGLETARGET": return SpecLoad_SCSINGLETARGET(xText);
			// An unknown name returns the same 1 as a null asset and logs nothing, so a caller
			// cannot tell a misspelled table name from a missing asset by the return value alone.
			default: return 1;
		}
	}
	/// <summary>
	/// Reads seven columns per row, in this order: index, name, win count, lose count, photo name,
	/// and one weapon value for each of the two game types. A row with fewer than seven tokens
	/// throws IndexOutOfRangeException.
	/// </summary>
	private int SpecLoad_SCBATTLENPC(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				// ReadLine returns null only at the end of the text, and it accepts both "\n" and
				// "\r\n" endings, so tables saved on any platform split into the same rows.
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					// RemoveEmptyEntries drops empty fields, so an empty cell in the middle of a
					// row shifts every later column one place to the left. For example, a row
					// whose third field is empty puts the lose count where the win count is
					// expected.
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					// Blank lines, and lines made only of delimiters, give zero tokens and are
					// skipped rather than parsed.
					if (tokens.Length > 0)
					{
						SPEC_SCBATTLENPC tempData = new SPEC_SCBATTLENPC();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.strName = tokens[1];
						tempData.nWin = int.Parse(tokens[2]);
						tempData.nLose = int.Parse(tokens[3]);
						tempData.strPhoto = tokens[4];
						tempData.nGameType1Weapon = int.Parse(tokens[5]);
						tempData.nGameType2Weapon = int.Parse(tokens[6]);

						// The first column is the key handed to SpecManager, so every table needs
						// a numeric first column. int.Parse throws FormatException on anything
						// else.
						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				// Success is logged only after every row has parsed. An exception in any row skips
				// both this message and the failure message below.
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCBATTLENPC] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCBATTLENPC] Failed"));
		return 1;
	}
	
	/// <summary>
	/// Reads the front-text table: a numeric string id followed by thirteen text columns, fourteen
	/// tokens in all. Each row becomes a SPEC_SCFRONTSTRING registered under its id.
	/// </summary>
	private int SpecLoad_Text(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				// 주석문 한줄 넘김
				xStringReader.ReadLine();       

				string tempLine = string.Empty;

				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCFRONTSTRING tempData = new SPEC_SCFRONTSTRING();
						tempData.nStringID = int.Parse(tokens[0]);
						// Writes strTextValue[0] through [12] from tokens 1 through 13. This
						// relies on a new SPEC_SCFRONTSTRING already holding an array of at least
						// thirteen entries, since nothing here allocates it.
						tempData.strTextValue[0] = tokens[1];
						tempData.strTextValue[1] = tokens[2];
						tempData.strTextValue[2] = tokens[3];
						tempData.strTextValue[3] = tokens[4];
						tempData.strTextValue[4] = tokens[5];
						tempData.strTextValue[5] = tokens[6];
						tempData.strTextValue[6] = tokens[7];
						tempData.strTextValue[7] = tokens[8];
						tempData.strTextValue[8] = tokens[9];
						tempData.strTextValue[9] = tokens[10];
						tempData.strTextValue[10] = tokens[11];
						tempData.strTextValue[11] = tokens[12];
						tempData.strTextValue[12] = tokens[13];


						// Rows are registered one at a time as they are parsed, so a failure
						// partway through leaves the earlier strings in SpecManager.
						SpecManager.instance.AddSpec(tempData.nStringID, tempData);
					}

				}
			}else{
				Debug.LogError(string.Format("[SpecLoader::SpecLoad_Text] xStringReader Failed "));
				return 1;
			}
		}else{
			// Only this branch and the reader branch return 1. The log text tells the two cases
			// apart, unlike the single "Failed" message the other loaders use.
			Debug.LogError(string.Format("[SpecLoader::SpecLoad_Text] xFile NULL" ));
			return 1;
		}
		// Unlike the other loaders, this one logs nothing on success.
		return 0;
	}

	/// <summary>
	/// Has the same layout as the front-text table, plus one more integer column, nCloseFlag, at
	/// token 14. Each row needs fifteen tokens and is registered as a SPEC_SCERRORSTRING.
	/// </summary>
	private int SpecLoad_SCERRORSTRING(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				// 주석문 한줄 넘김
				xStringReader.ReadLine();       

				string tempLine = string.Empty;

				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCERRORSTRING tempData = new SPEC_SCERRORSTRING();
						tempData.nStringID = int.Parse(tokens[0]);
						// Like the front-text loader, this assumes strTextValue already has at
						// least thirteen slots when the record is constructed.
						tempData.strTextValue[0] = tokens[1];
						tempData.strTextValue[1] = tokens[2];
						tempData.strTextValue[2] = tokens[3];
						tempData.strTextValue[3] = tokens[4];
						tempData.strTextValue[4] = tokens[5];
						tempData.strTextValue[5] = tokens[6];
						tempData.strTextValue[6] = tokens[7];
						tempData.strTextValue[7] = tokens[8];
						tempData.strTextValue[8] = tokens[9];
						tempData.strTextValue[9] = tokens[10];
						tempData.strTextValue[10] = tokens[11];
						tempData.strTextValue[11] = tokens[12];
						tempData.strTextValue[12] = tokens[13];
						// A row copied from the front-text layout has only fourteen tokens and
						// throws here, on the last column.
						tempData.nCloseFlag = int.Parse(tokens[14]);

						SpecManager.instance.AddSpec(tempData.nStringID, tempData);
					}

				}
			}else{
				Debug.LogError(string.Format("[SpecLoader::SpecLoad_Text] xStringReader Failed "));
				return 1;
			}
		}else{
			// These messages carry the SpecLoad_Text tag, so a log line alone does not show
			// whether the front-text or error-string table was missing.
			Debug.LogError(string.Format("[SpecLoader::SpecLoad_Text] xFile NULL" ));
			return 1;
		}
		return 0;
	}
	#region Default User Spec
	/// <summary>
	/// Reads six integer columns per row: index, then the starting weapon, gold, dia, title image
	/// and chatting values for a new user.
	/// </summary>
	private int SpecLoad_SCDEFAULTUSER(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCDEFAULTUSER tempData = new SPEC_SCDEFAULTUSER();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.nStandardWeapon = int.Parse(tokens[1]);
						tempData.nStandardGold = int.Parse(tokens[2]);
						tempData.nStandardDia = int.Parse(tokens[3]);
						tempData.nStandardTitleImage = int.Parse(tokens[4]);
						tempData.nStandardChatting = int.Parse(tokens[5]);

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCDEFAULTUSER] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCDEFAULTUSER] Failed"));
		return 1;
	}
	#endregion

	#region User Level Spec
	/// <summary>
	/// Reads four integer columns per row: index, level, and that level's minimum and maximum EXP.
	/// </summary>
	private int SpecLoad_SCUSERLEVEL(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCUSERLEVEL tempData = new SPEC_SCUSERLEVEL();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.nLevel = int.Parse(tokens[1]);
						tempData.nMinEXP = int.Parse(tokens[2]);
						tempData.nMaxEXP = int.Parse(tokens[3]);

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCUSERLEVEL] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCUSERLEVEL] Failed"));
		return 1;
	}
	#endregion

	#region World Info Spec
	/// <summary>
	/// Reads forty-seven columns per row: nineteen fixed columns (tokens 0 to 18), five target
	/// groups of five columns each (tokens 19 to 43), then fMOAMin, fMOAMax and nRecoverNeedDiamond
	/// (tokens 44 to 46).
	/// </summary>
	private int SpecLoad_SCWORLD(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCWORLD tempData = new SPEC_SCWORLD();
						// Name and description are stored as integers, which fits the numeric
						// indexes that SCSTRING rows are keyed by.
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.nName = int.Parse(tokens[1]);
						tempData.nDesc = int.Parse(tokens[2]);
						tempData.nEnterLevel = int.Parse(tokens[3]);
						tempData.nEnterPriceType = int.Parse(tokens[4]);
						tempData.nEnterPrice = int.Parse(tokens[5]);
						tempData.nWinningPrice = int.Parse(tokens[6]);
						tempData.nDefeatPrice = int.Parse(tokens[7]);
						tempData.nTakenEXP = int.Parse(tokens[8]);
						tempData.nTax = int.Parse(tokens[9]);
						tempData.nGameType = int.Parse(tokens[10]);
						tempData.strImgStageSelectBodyAtlas = tokens[11];
						tempData.strImgStageSelectBodyImage = tokens[12];
						tempData.strImgStageSelectTopAtlas = tokens[13];
						tempData.strImgStageSelectTopImage = tokens[14];
						tempData.strBGMName = tokens[15];
						tempData.strImgBGName = tokens[16];
						tempData.strImgBGAtlasName = tokens[17];
						tempData.strPrefabBGName = tokens[18];

						// next points at the first column of the current target group. It starts
						// right after strPrefabBGName at token 18.
						int next = 19;
						// Trace: i = 0 reads tokens 19 to 23, i = 1 reads 24 to 28, and i = 4
						// reads 39 to 43. That leaves next at 44 for the MOA columns.
						for( int i = 0; i < 5; i++ )
						{
							// The five target arrays on SPEC_SCWORLD must already hold at least
							// five slots each, since this loop fills them by index.
							tempData.strImgTargetName[i] = tokens[next];
							tempData.nImgTargetPositionX[i] = int.Parse(tokens[next + 1]);
							tempData.nImgTargetPositionY[i] = int.Parse(tokens[next + 2]);
							// The tables write decimals with a period whatever the device's
							// culture.
							tempData.fImgTargetScale[i] = float.Parse(tokens[next + 3], System.Globalization.CultureInfo.InvariantCulture);
							tempData.strTargetSound[i] = tokens[next + 4];
							next += 5;
						}

						// next++ reads a column and then advances, so fMOAMin takes token 44 and
						// fMOAMax takes token 45.
						tempData.fMOAMin = float.Parse(tokens[next++], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fMOAMax = float.Parse(tokens[next++], System.Globalization.CultureInfo.InvariantCulture);

						// Token 46 is the last column read. A row with extra trailing tokens
						// parses without error, and the extras are ignored.
						tempData.nRecoverNeedDiamond = int.Parse(tokens[next++]);

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCWORLD] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCWORLD] Failed"));
		return 1;
	}
	#endregion

	#region Single Stage Spec
	/// <summary>
	/// Reads twenty-six columns per row: seventeen fixed columns (tokens 0 to 16) followed by three
	/// clear tiers of three columns each (tokens 17 to 25).
	/// </summary>
	private int SpecLoad_SCSINGLESTAGE(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCSINGLESTAGE tempData = new SPEC_SCSINGLESTAGE();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.nString = int.Parse(tokens[1]);
						tempData.nCostIndex = int.Parse(tokens[2]);
						tempData.nCost = int.Parse(tokens[3]);
						tempData.nUseRifel = int.Parse(tokens[4]);
						tempData.nLimitTime = int.Parse(tokens[5]);
						tempData.nLimitRound = int.Parse(tokens[6]);
						tempData.nAddRoundCostIndex = int.Parse(tokens[7]);
						tempData.nAddRoundCost = int.Parse(tokens[8]);
						tempData.nAddRound = int.Parse(tokens[9]);
						tempData.strBGMName = tokens[10];
						tempData.strImgBGName = tokens[11];
						tempData.strImgBGAtlasName = tokens[12];

						tempData.strBFName2 = tokens[13];
						// nFlowIndex holds an integer, which matches the index column of
						// SCSINGLEFLOW rows.
						tempData.nFlowIndex = int.Parse(tokens[14]);

						// The wind range bounds are read as written. Nothing here checks that
						// fWindMin is at most fWindMax.
						tempData.fWindMin = float.Parse(tokens[15], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fWindMax = float.Parse(tokens[16], System.Globalization.CultureInfo.InvariantCulture);

						// Trace: tier 0 reads tokens 17 to 19, tier 1 reads 20 to 22, and tier 2
						// reads 23 to 25. Each tier gives a clear point followed by its gold and
						// EXP.
						int next = 17;
						for( int i = 0; i < 3; i++ )
						{
							tempData.nClearPoint[i] = int.Parse(tokens[next]);
							tempData.nGetGold[i] = int.Parse(tokens[next + 1]);
							tempData.nGetExp[i] = int.Parse(tokens[next + 2]);

							next += 3;
						}

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCSINGLESTAGE] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCSINGLESTAGE] Failed"));
		return 1;
	}
	#endregion

	#region Single Flow Spec
	/// <summary>
	/// Reads nineteen integer columns per row: the index, then nine pairs of target index and spawn
	/// second (tokens 1 to 18).
	/// </summary>
	private int SpecLoad_SCSINGLEFLOW(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCSINGLEFLOW tempData = new SPEC_SCSINGLEFLOW();
						tempData.nIndex = int.Parse(tokens[0]);

						// Pair i starts at token 1 + 2i. For example, pair 8 reads tokens 17 and
						// 18, the last two columns.
						int next = 1;
						for( int i = 0; i < 9; i++ )
						{
							// The two arrays on SPEC_SCSINGLEFLOW must already hold nine slots
							// each. A flow with fewer targets still needs all eighteen pair
							// columns filled, because an empty cell shifts the rest of the row.
							tempData.nTargetIndex[i] = int.Parse(tokens[next]);
							tempData.nTargetSpawnSec[i] = int.Parse(tokens[next + 1]);

							next += 2;
						}

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				// This loader's log tag uses the record type name rather than the method name, so
				// search for SPEC_SCSINGLEFLOW when tracing it.
				Debug.Log(string.Format("[SpecLoader::SPEC_SCSINGLEFLOW] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SPEC_SCSINGLEFLOW] Failed"));
		return 1;
	}
	#endregion

	#region Single Target Spec
	/// <summary>
	/// Reads twenty-five columns per row: seven fixed columns (tokens 0 to 6), then six movement
	/// steps of X, Y and seconds (tokens 7 to 24).
	/// </summary>
	private int SpecLoad_SCSINGLETARGET(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCSINGLETARGET tempData = new SPEC_SCSINGLETARGET();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.strTargetName = tokens[1];
						// Scale, start position and every movement value are floats parsed with
						// the invariant culture, so they need a period as the decimal mark. The
						// delete values are integers.
						tempData.fScale = float.Parse(tokens[2], System.Globalization.CultureInfo.InvariantCulture);
						tempData.nDeleteSec = int.Parse(tokens[3]);
						tempData.nDeleteFlag = int.Parse(tokens[4]);
						tempData.fStartX = float.Parse(tokens[5], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fStartY = float.Parse(tokens[6], System.Globalization.CultureInfo.InvariantCulture);

						// Step i starts at token 7 + 3i. For example, step 5 reads tokens 22 to
						// 24.
						int next = 7;
						for( int i = 0; i < 6; i++ )
						{
							tempData.fMoveX[i] = float.Parse(tokens[next], System.Globalization.CultureInfo.InvariantCulture);
							tempData.fMoveY[i] = float.Parse(tokens[next + 1], System.Globalization.CultureInfo.InvariantCulture);
							tempData.fMoveSec[i] = float.Parse(tokens[next + 2], System.Globalization.CultureInfo.InvariantCulture);

							next += 3;
						}

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				Debug.Log(string.Format("[SpecLoader::SPEC_SCSINGLETARGET] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SPEC_SCSINGLETARGET] Failed"));
		return 1;
	}
	#endregion

	#region Target Position Spec
	/// <summary>
	/// Reads forty-six columns per row: index and name, then eleven positions of four columns each
	/// (X, Y, range, range flag) at tokens 2 to 45.
	/// </summary>
	private int SpecLoad_SCTARGETPOSITION(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCTARGETPOSITION tempData = new SPEC_SCTARGETPOSITION();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.strName = tokens[1];

						// Position i starts at token 2 + 4i. For example, position 10 reads tokens
						// 42 to 45, and next then stops at 46.
						int next = 2;
						for( int i = 0; i < 11; i++ )
						{
							tempData.fPositionX[i] = float.Parse(tokens[next], System.Globalization.CultureInfo.InvariantCulture);
							tempData.fPositionY[i] = float.Parse(tokens[next + 1], System.Globalization.CultureInfo.InvariantCulture);
							tempData.fRange[i] = float.Parse(tokens[next + 2], System.Globalization.CultureInfo.InvariantCulture);
							// The range flag is the only integer in each group of four, so a
							// decimal value written in this column throws FormatException.
							tempData.nRangeFlag[i] = int.Parse(tokens[next + 3]);

							next += 4;
						}

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCTARGETPOSITION] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCTARGETPOSITION] Failed"));
		return 1;
	}
	#endregion

	#region Weapon Item Spec
	/// <summary>
	/// Reads thirty-four columns per row (tokens 0 to 33), all at fixed positions with no repeating
	/// groups. A column inserted anywhere shifts every field after it.
	/// </summary>
	private int SpecLoad_SCWEAPONITEM(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCWEAPONITEM tempData = new SPEC_SCWEAPONITEM();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.nName = int.Parse(tokens[1]);
						tempData.nExplanation = int.Parse(tokens[2]);
						tempData.nType = int.Parse(tokens[3]);
						tempData.nWeaponGrade = int.Parse(tokens[4]);
						tempData.nGachaRate = int.Parse(tokens[5]);
						tempData.strIcon = tokens[6];
						tempData.strAimAtlas = tokens[7];
						tempData.strAimImage = tokens[8];
						// Tokens 9 to 20 come in fours of base value, maximum and increase for aim
						// time, stability, MOA and aiming distance. All twelve are
						// invariant-culture floats.
						tempData.fAimTime = float.Parse(tokens[9], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fAimTimeMax = float.Parse(tokens[10], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fAimTimeUpValue = float.Parse(tokens[11], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fStability = float.Parse(tokens[12], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fStabilityMax = float.Parse(tokens[13], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fStabilityUpValue = float.Parse(tokens[14], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fMOA = float.Parse(tokens[15], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fMOAMax = float.Parse(tokens[16], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fMOAUpValue = float.Parse(tokens[17], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fAimingDistance = float.Parse(tokens[18], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fAimingDistanceMax = float.Parse(tokens[19], System.Globalization.CultureInfo.InvariantCulture);
						tempData.fAimingDistanceUpValue = float.Parse(tokens[20], System.Globalization.CultureInfo.InvariantCulture);
						// Durability follows the same base, maximum and increase pattern as the
						// stats above, but as integers at tokens 21 to 23.
						tempData.nDurability = int.Parse(tokens[21]);
						tempData.nDurabilityMax = int.Parse(tokens[22]);
						tempData.nDurabilityUpValue = int.Parse(tokens[23]);
						tempData.nChargeItemType = int.Parse(tokens[24]);
						tempData.nChargeItem = int.Parse(tokens[25]);
						tempData.nChargefee = int.Parse(tokens[26]);
						// Tokens 27, 28, 32 and 33 are asset names stored as raw text. Nothing
						// here checks that the named resources exist.
						tempData.strGetIcon = tokens[27];
						tempData.strShotEffect = tokens[28];
						tempData.nShotEffectPositionX = int.Parse(tokens[29]);
						tempData.nShotEffectPositionY = int.Parse(tokens[30]);
						tempData.nAimPositionY = int.Parse(tokens[31]);
						tempData.strShotSoundName = tokens[32];
						tempData.strReloadSoundName = tokens[33];

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCWEAPONITEM] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCWEAPONITEM] Failed"));
		return 1;
	}
	#endregion

	#region Money Item Spec
	/// <summary>
	/// Reads five columns per row: index, item type, and the small, middle and large icon names.
	/// </summary>
	private int SpecLoad_SCMONEYITEM(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCMONEYITEM tempData = new SPEC_SCMONEYITEM();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.nItemType = int.Parse(tokens[1]);
						tempData.strSmallIcon = tokens[2];
						tempData.strMiddleIcon = tokens[3];
						tempData.strLargeIcon = tokens[4];

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}

				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCMONEYITEM] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCMONEYITEM] Failed"));
		return 1;
	}
	#endregion
	#region TitleImage Item Spec
	/// <summary>
	/// Reads two columns per row: the index and a resource name. Because empty fields are dropped,
	/// a row with an empty resource cell throws on tokens[1].
	/// </summary>
	private int SpecLoad_SCTITLEIMAGE(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCTITLEIMAGE tempData = new SPEC_SCTITLEIMAGE();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.strResource = tokens[1];

						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}
				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCTITLEIMAGE] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCTITLEIMAGE] Failed"));
		return 1;
	}
	#endregion
	#region Lottery Item Spec
	/// <summary>
	/// Reads twelve columns per row: ten integers (index, group, order, high-goods flag, rate,
	/// angle range, item type, item index, count) followed by image and color text.
	/// </summary>
	private int SpecLoad_SCLOTTERY(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCLOTTERY tempData = new SPEC_SCLOTTERY();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.nGroupIndex = int.Parse(tokens[1]);
						tempData.nOrder = int.Parse(tokens[2]);
						tempData.nHighgoods = int.Parse(tokens[3]);
						tempData.nRate = int.Parse(tokens[4]);
						// The angle bounds are stored as written. Nothing here checks that
						// nMinAngle is at most nMaxAngle or that the ranges within a group avoid
						// overlap.
						tempData.nMinAngle = int.Parse(tokens[5]);
						tempData.nMaxAngle = int.Parse(tokens[6]);
						tempData.nItemType = int.Parse(tokens[7]);
						tempData.nItemIndex = int.Parse(tokens[8]);
						tempData.nCount = int.Parse(tokens[9]);
						tempData.strImage = tokens[10];
						tempData.strColor = tokens[11];
						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}

				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCLOTTERY] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCLOTTERY] Failed"));
		return 1;
	}
	#endregion

	#region Package Data
	/// <summary>
	/// Reads nineteen integer columns per row: index, name, explanation, total count, then five
	/// item slots of type, index and count at tokens 4 to 18.
	/// </summary>
	private int SpecLoad_SCPACKAGE(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCPACKAGE tempData = new SPEC_SCPACKAGE();
						tempData.nIndex = int.Parse(tokens[0]);
						tempData.nName = int.Parse(tokens[1]);
						tempData.nExplanation = int.Parse(tokens[2]);
						// nTotalCount is stored but does not limit parsing. All five slots are
						// always read, so a package with fewer items still needs filler values in
						// every unused slot.
						tempData.nTotalCount = int.Parse(tokens[3]);
						tempData.nItemType01 = int.Parse(tokens[4]);
						tempData.nItemIndex01 = int.Parse(tokens[5]);
						tempData.nCount01 = int.Parse(tokens[6]);
						tempData.nItemType02 = int.Parse(tokens[7]);
						tempData.nItemIndex02 = int.Parse(tokens[8]);
						tempData.nCount02 = int.Parse(tokens[9]);
						tempData.nItemType03 = int.Parse(tokens[10]);
						tempData.nItemIndex03 = int.Parse(tokens[11]);
						tempData.nCount03 = int.Parse(tokens[12]);
						tempData.nItemType04 = int.Parse(tokens[13]);
						tempData.nItemIndex04 = int.Parse(tokens[14]);
						tempData.nCount04 = int.Parse(tokens[15]);
						tempData.nItemType05 = int.Parse(tokens[16]);
						tempData.nItemIndex05 = int.Parse(tokens[17]);
						tempData.nCount05 = int.Parse(tokens[18]);
						
						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}

				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCPACKAGE] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCPACKAGE] Failed"));
		return 1;
	}
	#endregion

	#region Free Coin Data
	/// <summary>
	/// Reads seven integer columns per row: index, name, free-coin type, item type, item index,
	/// count, and appear cycle.
	/// </summary>
	private int SpecLoad_SCFREECOIN(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCFREECOIN tempData = new SPEC_SCFREECOIN();
						tempData.nIndex = int.Parse( tokens[0] );
						tempData.nName = int.Parse( tokens[1] );
						tempData.nFreeCoinType = int.Parse(tokens[2]);
						tempData.nItemType = int.Parse(tokens[3]);
						tempData.nItemIndex = int.Parse(tokens[4]);
						tempData.nCount = int.Parse(tokens[5]);
						tempData.nAppearCycle = int.Parse(tokens[6]);
						
						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}

				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCFREECOIN] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCFREECOIN] Failed"));
		return 1;
	}
	#endregion

	#region Rank Season Data
	/// <summary>
	/// Reads three columns per row: the index and the season start and end as text.
	/// </summary>
	private int SpecLoad_SCRANKSEASON(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCRANKSEASON tempData = new SPEC_SCRANKSEASON();
						tempData.nIndex = int.Parse( tokens[0] );
						// The season bounds stay as raw strings, so any date parsing and its
						// culture rules are left to whatever reads SPEC_SCRANKSEASON.
						tempData.strStartSeason = tokens[1] ;
						tempData.strEndSeason = tokens[2];
						
						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}

				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCRANKSEASON] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCRANKSEASON] Failed"));
		return 1;
	}
	#endregion

	#region Rank Reward Data
	/// <summary>
	/// Reads fourteen integer columns per row: index, group, ranking range, reward count, then
	/// three reward slots of type, index and count at tokens 5 to 13.
	/// </summary>
	private int SpecLoad_SCRANKREWARD(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length > 0)
					{
						SPEC_SCRANKREWARD tempData = new SPEC_SCRANKREWARD();
						tempData.nIndex = int.Parse( tokens[0] );
						tempData.nGroupIndex = int.Parse( tokens[1] );
						tempData.nMinRanking = int.Parse(tokens[2]);
						tempData.nMaxRanking = int.Parse(tokens[3]);
						// nRewardCount does not limit parsing either. All three reward slots are
						// read from every row.
						tempData.nRewardCount = int.Parse(tokens[4]);
						tempData.nItemType01 = int.Parse(tokens[5]);
						tempData.nItemIndex01 = int.Parse(tokens[6]);
						tempData.nCount01 = int.Parse(tokens[7]);
						tempData.nItemType02 = int.Parse(tokens[8]);
						tempData.nItemIndex02 = int.Parse(tokens[9]);
						tempData.nCount02 = int.Parse(tokens[10]);
						tempData.nItemType03 = int.Parse(tokens[11]);
						tempData.nItemIndex03 = int.Parse(tokens[12]);
						tempData.nCount03 = int.Parse(tokens[13]);
						
						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}

				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCRANKREWARD] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCRANKREWARD] Failed"));
		return 1;
	}
	#endregion

	#region SC_String Spec
	/// <summary>
	/// Reads the main string table: a numeric index followed by thirteen description columns,
	/// fourteen tokens per row, stored in strDesc[0] to [12].
	/// </summary>
	private int SpecLoad_SCSTRING(TextAsset xFile)
	{
		if( xFile != null )
		{
			StringReader xStringReader = new StringReader(xFile.text);
			if( xStringReader != null )
			{
				xStringReader.ReadLine();       // 주석문 한줄 넘김
				string tempLine = string.Empty;
				while ((tempLine = xStringReader.ReadLine()) != null)
				{
					// Unlike every other loader, this one keeps empty fields, so an empty
					// description stays in its own column and the columns after it do not shift.
					// For example, a row with an empty third field still puts the fourth field in
					// strDesc[3].
					string[] tokens = tempLine.Split(SCDEFINE.GetDelimiterChars(), System.StringSplitOptions.None);
					// With empty entries kept, a blank line still gives one empty token and passes
					// this check. int.Parse then throws on it, so a blank line, including one at
					// the end of the file, stops the load.
					if (tokens.Length > 0)
					{
						SPEC_SCSTRING tempData = new SPEC_SCSTRING();
						tempData.nIndex = int.Parse(tokens[0]);
						// strDesc must already have at least thirteen slots, and every row needs
						// all thirteen delimiters even when trailing descriptions are empty.
						tempData.strDesc[0] = tokens[1];
						tempData.strDesc[1] = tokens[2];
						tempData.strDesc[2] = tokens[3];
						tempData.strDesc[3] = tokens[4];
						tempData.strDesc[4] = tokens[5];
						tempData.strDesc[5] = tokens[6];
						tempData.strDesc[6] = tokens[7];
						tempData.strDesc[7] = tokens[8];
						tempData.strDesc[8] = tokens[9];
						tempData.strDesc[9] = tokens[10];
						tempData.strDesc[10] = tokens[11];
						tempData.strDesc[11] = tokens[12];
						tempData.strDesc[12] = tokens[13];
						
						SpecManager.instance.AddSpec(tempData.nIndex, tempData);
					}

				}
				Debug.Log(string.Format("[SpecLoader::SpecLoad_SCSTRING] Success"));
				return 0;
			}
		}
		Debug.LogError(string.Format("[SpecLoader::SpecLoad_SCSTRING] Failed"));
		return 1;
	}
	#endregion

}
