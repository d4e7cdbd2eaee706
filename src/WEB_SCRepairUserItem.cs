/*
 * WebSCRepairUserItem wraps a payload in Data that holds user data and one repaired item's data.
 */
using UnityEngine;

public class WebSCRepairUserItem
{
    public T_WEB_REPAIR_USER_ITEM Data;
}

public class T_WEB_REPAIR_USER_ITEM
{
    public T_USER_DATA user_data;
    public T_USER_ITEM_DATA item_data;
}
