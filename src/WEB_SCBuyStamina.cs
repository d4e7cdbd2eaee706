/*
 * WebSCBuyStamina wraps a T_WEB_SCBUYSTAMINA payload in Data, which carries only user data.
 */
using UnityEngine;

public class WebSCBuyStamina
{
    public T_WEB_SCBUYSTAMINA Data;
}

public class T_WEB_SCBUYSTAMINA
{
    public T_USER_DATA user_data;

}
