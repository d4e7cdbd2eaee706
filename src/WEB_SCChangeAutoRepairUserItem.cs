/*
 * Wraps a payload in Data that holds one user item's data after an auto-repair change.
 */
using UnityEngine;

public class WebSChangeAutoRepairUserItem
{
    public T_WEB_CHANGE_AUTO_REPAIR_USER_ITEM Data;
}

public class T_WEB_CHANGE_AUTO_REPAIR_USER_ITEM
{
    public T_USER_ITEM_DATA user_item_data;
}
