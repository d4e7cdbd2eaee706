/*
 * Holds one friend entry as a display name and an ID string.
 */
using UnityEngine;


public class T_FACEBOOK_FRIEND_DATA
{
    public 	string 		strName;
    public 	string 		strID;
}
