/*
 * WebSCGiftRequest and WebSCGiftRequestAll share the T_WEB_GIFTREQUEST payload type, which carries
 * a single gift request count.
 */
using UnityEngine;

public class WebSCGiftRequest
{
    public T_WEB_GIFTREQUEST Data;
}

public class WebSCGiftRequestAll
{
    public T_WEB_GIFTREQUEST Data;
}


public class T_WEB_GIFTREQUEST
{
    public int gift_request_count;
}
