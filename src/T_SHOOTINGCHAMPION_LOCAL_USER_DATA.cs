/*
 * Per-user local progress: a tutorial counter and achievement records. GameData appends
 * achievement ID strings to listGoogleAchieve and saves through FileIOManager, so each ID is
 * registered only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Newtonsoft.Json;

public class T_SHOOTINGCHAMPION_LOCAL_USER_DATA
{
    public int nTutorialProgress = 0;
    public SortedList<int, int> slistGoogleAchieve = new SortedList<int, int>();
    public List<string> listGoogleAchieve = new List<string>();

    // Constructor
    public T_SHOOTINGCHAMPION_LOCAL_USER_DATA()
    {
    }
}
