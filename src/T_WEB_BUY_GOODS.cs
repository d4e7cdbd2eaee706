/*
 * Groups one goods record to delete, an array to create, and refreshed server goods.
 */
using UnityEngine;

public class T_WEB_BUY_GOODS
{
    public T_GOODS_DATA delete_goods_data;
    public T_GOODS_DATA[] create_goods_data_array;
    public T_SERVER_GOODS_DATA refresh_server_goods_data;
}
