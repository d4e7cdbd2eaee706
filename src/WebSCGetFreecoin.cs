/*
 * WebSCGetFreecoin wraps the T_WEB_BUY_GOODS payload, the same goods payload used by the shop
 * purchase wrapper.
 */
using UnityEngine;

public class WebSCGetFreecoin
{
    public T_WEB_BUY_GOODS Data;
}
