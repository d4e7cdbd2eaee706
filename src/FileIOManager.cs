using UnityEngine;

/// <summary>
/// Local save files through ES2: the device settings under SCDEFINE.SAVE_DATA_FILE_NAME and each
/// account's local data under "SC_{user_index}".
/// </summary>
public class FileIOManager : SCSingleton<FileIOManager>
{
	/// <summary>
	/// The object saved under strKey, or a new one when nothing is saved there yet.
	/// </summary>
	public T ES2_CLASS_LOAD<T>(string strKey) where T : new()
	{
		if (ES2.Exists(strKey))
			return ES2.Load<T>(strKey);

		return new T();
	}

	public void SaveLocalData()
	{
		ES2.Save(SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA, SCDEFINE.SAVE_DATA_FILE_NAME);
	}

	public void SaveLocalUserData()
	{
		ES2.Save(SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA, string.Format("SC_{0}", SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_index));
	}
}
