/*
 * WebSCStageBuyGoodsList wraps a payload in Data that holds an array of T_SHOP_ITEM entries.
 */
using UnityEngine;

public class WebSCStageBuyGoodsList
{
    public T_WEB_SCSTAGEBUYGOODSLIST Data;
}

public class T_WEB_SCSTAGEBUYGOODSLIST
{
    public T_SHOP_ITEM[] shop_list;
}
