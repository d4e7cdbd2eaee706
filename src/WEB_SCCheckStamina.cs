/*
 * WebSCCheckStamina wraps a T_WEB_SCCHECKSTAMINA payload in Data, which carries only user data.
 */
using UnityEngine;

public class WebSCCheckStamina
{
    public T_WEB_SCCHECKSTAMINA Data;
}

public class T_WEB_SCCHECKSTAMINA
{
    public T_USER_DATA user_data;
}
