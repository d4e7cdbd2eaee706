/*
 * WebSCSendUserList and WebSCSRequestUserList share T_WEB_GIFTUSER_LIST as their payload. That
 * payload is an array of T_GIFT_USER entries, each with a friend's list index, user index,
 * nickname, portrait, flag, send and request ticks, and user_value.
 */
using UnityEngine;


public class WebSCSendUserList
{
    public T_WEB_GIFTUSER_LIST Data;
}
public class WebSCSRequestUserList
{
    public T_WEB_GIFTUSER_LIST Data;
}

public class T_WEB_GIFTUSER_LIST
{
    public T_GIFT_USER[] gift_user_list;
}

public class T_GIFT_USER
{
    public int user_value;

    public int friend_list_index;

    public int friend_user_index;

    public string friend_nickname;

    public int friend_portrait;

    public int friend_flag;

    public int send_tick;

    public int request_tick;
}
