/*
 * WebSCStageList wraps an array of per-stage entries in Data, each pairing a stage index with its
 * clear count.
 */
using UnityEngine;

public class WebSCStageList
{
    public T_WEB_SCSTAGELIST Data;
}
public class T_WEB_SCSTAGELIST
{
    public T_WEB_SCSTAGECLEARDATA[] stage_data_list;
}
public class T_WEB_SCSTAGECLEARDATA
{
    public int stage_index;

    public int clear_count;
}
