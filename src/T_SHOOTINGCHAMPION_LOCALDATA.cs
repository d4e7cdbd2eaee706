/*
 * Device-level settings: login type, language, both volumes defaulting to 1.0 and nVibrate
 * defaulting to 1; GameData gates achievements on nLoginType.
 */
using UnityEngine;
using SimpleJSON;
using Newtonsoft.Json;

public class T_SHOOTINGCHAMPION_LOCALDATA
{
    public int nLoginType = 0;
    public int nLanguage = 0;
    public float fBgmVolume = 1.0f;
    public float fSoundVolume = 1.0f;
    public int nVibrate = 1;
    // Constructor
    public T_SHOOTINGCHAMPION_LOCALDATA()
    {
    }
}
