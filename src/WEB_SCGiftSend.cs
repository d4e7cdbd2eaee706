/*
 * WebSCGiftSend and WebSCGiftSendAll share the T_WEB_GIFTSEND payload type, which carries a single
 * gift send count.
 */
using UnityEngine;

public class WebSCGiftSend
{
    public T_WEB_GIFTSEND Data;
}

public class WebSCGiftSendAll
{
    public T_WEB_GIFTSEND Data;
}

public class T_WEB_GIFTSEND
{
    public int gift_send_count;
}
