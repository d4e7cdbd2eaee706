/*
 * WebSCStageClear wraps a payload in Data that holds user data, a stage index and its clear count.
 */
using UnityEngine;

public class WebSCStageClear
{
    public T_WEB_SCSTAGECLEAR Data;
}

public class T_WEB_SCSTAGECLEAR
{
    public T_USER_DATA user_data;

    public int stage_index;

    public int clear_count;
}
