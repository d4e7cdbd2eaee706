/*
 * Wraps a payload in Data with a slot number, an item id and user data.
 */
using UnityEngine;

public class WebSEquipUserItem
{
    public T_WEB_EQUIP_USER_ITEM Data;
}
public class T_WEB_EQUIP_USER_ITEM
{
    public int slot_number;
    public int item_id;
    public T_USER_DATA user_data;
}
