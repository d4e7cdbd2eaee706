/*
 * WebSCEnterGame wraps a payload in Data that holds user data, user record data and a game record.
 */
using UnityEngine;

public class WebSCEnterGame
{
    public T_WEB_SCENTERGAME Data;
}

public class T_WEB_SCENTERGAME
{
    public T_USER_DATA user_data;

    public T_USER_RECORD_DATA user_record_data;

    public T_GAME_RECORD game_record;
}
