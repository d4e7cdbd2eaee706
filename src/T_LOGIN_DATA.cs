/*
 * Login identity: a type code, plus user and device IDs that GameData seeds from the device
 * identifier.
 */
using UnityEngine;

public class T_LOGIN_DATA
{

  public int nLoginType = 0;
  public string strUserID = string.Empty;
  public string strDeviceID = string.Empty;
}
