/*
 * Wraps a payload in Data that holds the goods records to create, refreshed server goods data and
 * the total purchase count.
 */
using UnityEngine;

public class WebSCReciptToProduct
{
    public T_WEB_RECIPT_TO_PRODUCT Data;
}

public class T_WEB_RECIPT_TO_PRODUCT
{
    public T_GOODS_DATA[] create_goods_data_array;
    public T_SERVER_GOODS_DATA refresh_server_goods_data;
    public int total_purchase_count;
}
