/*
 * WebSCMessageList wraps an array of T_USER_MESSAGE entries in Data. Each entry records its index,
 * its recipient and sender, a new flag, a goods type, index and count, a delete tick and a
 * register date string.
 */
using UnityEngine;


public class WebSCMessageList
{
    public T_WEB_MESSAGE_LIST Data;
}
public class T_WEB_MESSAGE_LIST
{
    public T_USER_MESSAGE[] user_message;
}
public class T_USER_MESSAGE
{
    public int message_index;

    public int user_index;

    public int send_user_index;

    public int send_user_portrait;

    public string send_user_nickname;

    public int new_flag;

    public int goods_type;

    public int goods_index;

    public int goods_count;

    public int delete_tick;

    public string register_date;
}
