/*
 * WebSCStageStart wraps a payload in Data that holds user data and the stage index.
 */
using UnityEngine;

public class WebSCStageStart
{
    public T_WEB_SCSTAGESTART Data;
}

public class T_WEB_SCSTAGESTART
{
    public T_USER_DATA user_data;

    public int stage_index;
}
