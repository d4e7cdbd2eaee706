/*
 * WebSCGameRecord wraps a payload in Data that holds user data, user record data and user item
 * data.
 */
using UnityEngine;

public class WebSCGameRecord
{
    public T_WEB_SCGAMERECORD Data;
}

public class T_WEB_SCGAMERECORD
{
    public T_USER_DATA user_data;
    public T_USER_RECORD_DATA user_record_data;
    public T_USER_ITEM_DATA user_item_data;
}
