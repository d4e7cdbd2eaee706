/*
 * WebSCBuyShopItem wraps the T_WEB_BUY_GOODS payload, which holds goods to delete and create plus
 * refreshed server goods.
 */
using UnityEngine;

public class WebSCBuyShopItem
{
    public T_WEB_BUY_GOODS Data;
}
