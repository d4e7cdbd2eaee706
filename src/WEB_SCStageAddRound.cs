/*
 * WebSCStageAddRound wraps a payload in Data that holds user data and a stage index.
 */
using UnityEngine;

public class WebSCStageAddRound
{
    public T_WEB_SCSTAGEADDROUND Data;
}

public class T_WEB_SCSTAGEADDROUND
{
    public T_USER_DATA user_data;

    public int stage_index;
}
