/*
 * Routes each JSON reply from the game's web server to a handler chosen by an integer packet code.
 * Most handlers deserialize the reply into a typed wrapper, copy its `Data` into the shared
 * `MainApp.GAMEDATA` store, and then notify screens through `UIManager.SendUIEvent` or by calling
 * the current UI directly. Several handlers also send the next request through
 * `WebNetworkSendManager`. This forms a startup chain: login or nickname creation requests the
 * inventory, the inventory handler requests the record, and the record handler requests the stage
 * list. Shared state lives in the `MainApp`, `UIManager` and `FileIOManager` singletons, so the
 * order inside each handler decides what listeners see.
 */
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.Advertisements;


/// <summary>
/// Singleton that holds no fields of its own. Every handler reads from or writes to other
/// singletons reached through `SCSingleton&lt;T&gt;.instance`.
/// </summary>
public class WebNetworkRecvManager : SCSingleton<WebNetworkRecvManager>
{
    public WebNetworkRecvManager()
    {
    }

    void Awake()
    {

    }

    /// <summary>
    /// Entry point for a received reply. `nPindex` selects the handler and `strJson` is passed
    /// through unchanged. Handlers other than `SCGetLoginServerInfo` have no try/catch, so a
    /// deserialization or null-reference exception inside them propagates out of this method to its
    /// caller.
    /// </summary>
    public void RecvDataProcess(int nPindex, string strJson)
    {
        // Each code maps to exactly one handler, and some handlers share a reply shape. For
        // example, 100502 and 100503 both end in a roulette reward event. A new code needs a case
        // here as well as its handler.
        switch(nPindex)
        {
            case 100001:
                SCGetLoginServerInfo(strJson);
                break;
                
            case 100002:
                RecvSCLoginToServer(strJson);
                break;

            case 100003:
                RecvSCreateNickName(strJson);
                break;
                
            case 100101:
                RecvSCGetUserItemInventory(strJson);
                break;

            case 100102:
                RecvSCEquipUserItem(strJson);
                break;

            case 100104:
                RecvSCRepairUserItem(strJson);
                break;

            case 100202:
                RecvSCBuyShopItem(strJson);
                break;

            case 100203:
                RecvSCGetShopList(strJson);
                break;

            case 100204:
                RecvSCReciptToProduct(strJson);
                break;
                
            case 100205:
                RecvSCGetDiamondShop(strJson);
                break;

            case 100401:
                RecvSCGetFreecoin(strJson);
                break;

            case 100402:
                RecvSCGetFaceBookLevelShareCoin(strJson);
                break;

            case 100403:
                RecvSCCouponReward(strJson);
                break;

            case 100404:
                RecvSCFacebookLikeReward(strJson);
                break;

            case 100501:
                RecvSCGetRoulette(strJson);
                break;

            case 100502:
                RecvSCRouletteReward(strJson);
                break;

            case 100503:
                RecvSCReciptToRouletteReward(strJson);
                break;

            case 100601:
                RecvSCMessageList(strJson);
                break;

            case 100602:
                RecvSCMessageReceive(strJson);
                break;

            case 100603:
                RecvSCMessageReceiveAll(strJson);
                break;

            case 100604:
                RecvSCSendUserList(strJson);
                break;

            case 100605:
                RecvSCRequestUserList(strJson);
                break;

            case 100606:
                RecvSCGiftSend(strJson);
                break;

            case 100607:
                RecvSCGiftSendAll(strJson);
                break;

            case 100608:
                RecvSCGiftRequest(strJson);
                break;

            case 100609:
                RecvSCGiftRequestAll(strJson);
                break;

            case 100610:
                // MY LIST GIFT RECV
                break;

            case 100701:
                RecvSCGGameRecord(strJson);
                break;
                
            case 100702:
                RecvSCGetMatchingUserData(strJson);
                break;

            case 100703:
                RecvSCGetRecord(strJson);
                break;

            case 100704:
                RecvSCADReward(strJson);
                break;

            case 100705:
                RecvSCGEnterGame(strJson);
                break;

            case 100707:
                RecvSCGoldRecover(strJson);
                break;

            case 100708:
                RecvSCFacebookShareReward(strJson);
                break;

            case 100801:
                RecvSCRenewalData(strJson);
                break;

            case 100802:
                RecvSCFaceBookInvite(strJson);
                break;

            case 100803:
                RecvSCOpenAppStore(strJson);
                break;

            case 100901:
                RecvSCGetRank(strJson);
                break;

            case 100902:
                RecvSCRankReward(strJson);
                break;

            case 101101:
                RecvSCStageClear(strJson);
                break;

            case 101102:
                RecvSCStageList(strJson);
                break;

            case 101103:
                RecvSCStageStart(strJson);
                break;

            case 101104:
                RecvSCCheckStamina(strJson);
                break;

            case 101105:
                RecvSCBuyStamina(strJson);
                break;

            case 101106:
                RecvSCBuyAddRound(strJson);
                break;

            case 101107:
                RecvSCStageBuyGoodsList(strJson);
                break;

            case 101108:
                RecvSCStageFacebookBonusReward(strJson);
                break;

            // Any code not listed only writes a log line. The reply is dropped without touching
            // game data or UI.
            default:
                Debug.Log("알수없는 PINDEX");
                break;
        }
    }

    /// <summary>
    /// Handles the server-info reply that comes first in the flow. The `state` value stored in
    /// `GAMEDATA` picks the outcome: 0 continues to patching, while 1 and 2 show a blocking popup
    /// whose YES button runs `SCDEFINE.GetApplicationUpdateEvent`. Any other state does nothing.
    /// This is the only handler that catches exceptions, so a malformed reply here still ends in a
    /// popup.
    /// </summary>
    void SCGetLoginServerInfo(string strJson)
    {
        Debug.Log("SCGetLoginServerInfo OK");

        try
        {
            // `TypeNameHandling.None` makes Json.NET ignore any `$type` metadata in the payload.
            // The JSON is mapped only onto the declared `WebSLoginServerInfo` shape, and the same
            // setting is used by every handler below.
            WebSLoginServerInfo Webs = JsonConvert.DeserializeObject<WebSLoginServerInfo>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
            // The server info must be stored first because the branches below read
            // `SC_SERVERINFODATA` from `GAMEDATA`, not from the local `Webs` object.
            SCSingleton<MainApp>.instance.GAMEDATA.SetServerInfo(Webs.Data);

            // State 0 calls `StartPatch` on the already-open `UIIntro` screen. If `GetUI` returns
            // something that is not a `UIIntro`, the `as` cast yields null and the resulting
            // exception is handled by the general catch below.
            if(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.state == 0)
            {
                UIIntro UIintro = SCSingleton<UIManager>.instance.GetUI("UIIntro") as UIIntro;
                UIintro.StartPatch();
            }
            else if(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.state == 1)
            {
                // State 1 shows the title and text sent by the server itself (`notice_title`,
                // `notice_value`). State 2 instead uses fixed client strings looked up by ID.
                UIPopupBasic poptmp = (UIPopupBasic)SCSingleton<UIManager>.instance.OpenPopup("UIPopupBasic");
                T_POPUP_CALLBACK check_callback_struct = new T_POPUP_CALLBACK("YES",() => SCDEFINE.GetApplicationUpdateEvent());

                poptmp.InitPopupBasic(SCDEFINE.POPUPTYPE.CONFIRM_TYPE, SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.notice_title,SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.notice_value,check_callback_struct,null);
            }
            else if(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.state == 2)
            {
                // Same popup and callback as state 1, but the wording comes from `GetForntString`
                // rather than from the server notice fields.
                UIPopupBasic poptmp = (UIPopupBasic)SCSingleton<UIManager>.instance.OpenPopup("UIPopupBasic");
                T_POPUP_CALLBACK check_callback_struct = new T_POPUP_CALLBACK("YES",() => SCDEFINE.GetApplicationUpdateEvent());

                poptmp.InitPopupBasic(SCDEFINE.POPUPTYPE.CONFIRM_TYPE, SCSingleton<UIManager>.instance.GetForntString(910000000),SCSingleton<UIManager>.instance.GetForntString(910000001),check_callback_struct,null);
            }
        }
        catch(Newtonsoft.Json.JsonSerializationException e)
        {
            // A `JsonSerializationException` must be caught before `System.Exception`, because C#
            // rejects a specific catch placed after a general one. This branch appends the full
            // exception text to the popup body, so the error detail is shown to the player.
            UIPopupBasic poptmp = (UIPopupBasic)SCSingleton<UIManager>.instance.OpenPopup("UIPopupBasic");
            T_POPUP_CALLBACK check_callback_struct = new T_POPUP_CALLBACK("YES",() => SCDEFINE.GetApplicationUpdateEvent());

            poptmp.InitPopupBasic(SCDEFINE.POPUPTYPE.CONFIRM_TYPE, SCSingleton<UIManager>.instance.GetForntString(910000002),SCSingleton<UIManager>.instance.GetForntString(910000003) + e.ToString(),check_callback_struct,null);
        }
        catch(System.Exception e)
        {
            // Any other failure, including one raised inside the state branches, is logged and
            // then shown with the same fixed strings as state 2. Every outcome of this method that
            // shows a popup offers only the update callback.
            Debug.Log(e);
            
            UIPopupBasic poptmp = (UIPopupBasic)SCSingleton<UIManager>.instance.OpenPopup("UIPopupBasic");
            T_POPUP_CALLBACK check_callback_struct = new T_POPUP_CALLBACK("YES",() => SCDEFINE.GetApplicationUpdateEvent());

            poptmp.InitPopupBasic(SCDEFINE.POPUPTYPE.CONFIRM_TYPE, SCSingleton<UIManager>.instance.GetForntString(910000000),SCSingleton<UIManager>.instance.GetForntString(910000001),check_callback_struct,null);
        }
    }

    /// <summary>
    /// Applies the login reply and sets up the session. It loads the per-user local save, stores
    /// the user data, and persists the login type. It then either starts the nickname-less first
    /// game or continues the startup chain with an inventory request, and finally sets up the
    /// social features for the current login.
    /// </summary>
    void RecvSCLoginToServer(string strJson)
    {
        Debug.Log("RecvSCLoginToServer OK");

        // `DeserializeObject` returns null for a payload that is the JSON literal `null`. In that
        // case the whole handler is skipped and no follow-up request is sent, so the startup chain
        // stops here.
        WebSCLoginToServer Webs = JsonConvert.DeserializeObject<WebSCLoginToServer>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSLoginToServer");

            // The local save is keyed by the server's user index. For example, `user_index` 42
            // gives the key "SC_42", so each account on the device reads its own saved data.
            SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA = SCSingleton<FileIOManager>.instance.ES2_CLASS_LOAD<T_SHOOTINGCHAMPION_LOCAL_USER_DATA>(string.Format("SC_{0}", Webs.Data.user_data.user_index));
            // The login type is copied from the freshly stored user data, so `SetUserData` must
            // run before this line. `SaveLocalData` then writes it to disk, which lets later code,
            // such as the purchase-achievement check, read `SC_LOCALDATA.nLoginType`.
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
            SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType = SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().login_type;
            SCSingleton<FileIOManager>.instance.SaveLocalData();

            // Event id 0 is sent with no payload, before the branch below opens a new UI or sends
            // a new request.
            SCSingleton<UIManager>.instance.SendUIEvent(0u, null, null);

            // Only an exact empty string counts as "no nickname". A null nickname is not equal to
            // `string.Empty`, so it takes the inventory branch instead.
            if(SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().nickname == string.Empty)
            {
                // The `UITestGame` screen is created first and then fetched through `CurrentUI()`,
                // so `CreateUI` must make it current for the cast to succeed. The world spec
                // passed in is looked up by a fixed ID.
                SCSingleton<UIManager>.instance.CreateUI("UITestGame");
                SPEC_SCWORLD Spec = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCWORLD",300000001) as SPEC_SCWORLD;
                (SCSingleton<UIManager>.instance.CurrentUI() as UITestGame).InitTestGame(Spec, null, true);
            }
            else
            {
                // This starts the startup chain. The inventory, record and stage-list requests are
                // each sent from the previous handler instead of all at once.
                SCSingleton<WebNetworkSendManager>.instance.SCGetUserItemInventory();
            }

            // Facebook friends are initialized only when the stored login type equals the Facebook
            // platform value.
            if(SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.LoginPlatform.FACEBOOK)
            {
                SCSingleton<FaceBookManager>.instance.InitFacebookFreinds();
            }

            // The main info screen may not exist yet, so the null check avoids refreshing a UI
            // that is not loaded.
            if(SCSingleton<UIManager>.instance.GetUIMainInfo() != null)
            {
                SCSingleton<UIManager>.instance.GetUIMainInfo().CheckFaceBookButton();
            }
        }
    }

    /// <summary>
    /// Finishes nickname creation. It stores the updated user data, starts the same inventory
    /// request as a normal login, and closes the nickname popup. Because the user data is stored
    /// before the popup closes, screens revealed underneath see the new nickname.
    /// </summary>
    void RecvSCreateNickName(string strJson)
    {
        Debug.Log("RecvSCreateNickName OK");

        WebSCreateNickName Webs = JsonConvert.DeserializeObject<WebSCreateNickName>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCreateNickName");

            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
            SCSingleton<WebNetworkSendManager>.instance.SCGetUserItemInventory();
            SCSingleton<UIManager>.instance.ClosePopup("UIPopupNickName");
        }
    }

    /// <summary>
    /// Second step of the startup chain. It replaces the inventory with the server's item list and
    /// then requests the user record.
    /// </summary>
    void RecvSCGetUserItemInventory(string strJson)
    {
        Debug.Log("RecvSGetUserItemInventory OK");
        
        WebSGetUserItemInventory Webs = JsonConvert.DeserializeObject<WebSGetUserItemInventory>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSGetUserItemInventory");

            // The `true` flag is used only here. All partial item refreshes in this class pass
            // `false`, and the meaning of the flag is defined by `SetUserItemData`.
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.user_item,true);
            SCSingleton<WebNetworkSendManager>.instance.SCGetRecord();
        }
    }

    /// <summary>
    /// Third step of the startup chain. It stores the user record, requests the stage list, and
    /// raises the renewal-data event.
    /// </summary>
    void RecvSCGetRecord(string strJson)
    {
        Debug.Log("RecvSCGetRecord OK");
                
        WebSCGetRecord Webs = JsonConvert.DeserializeObject<WebSCGetRecord>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGetRecord");
            
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserRecord(Webs.Data.user_record_data);
            // The stage-list request is sent before the renewal UI event, and its reply is applied
            // later by `RecvSCStageList` when code 101102 arrives.
            SCSingleton<WebNetworkSendManager>.instance.SCStageList();           
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA, null, null);
        }
    }

    /// <summary>
    /// Reuses the `WebSCRankReward` reply shape. It applies the refreshed currency and items and
    /// then shows the ranking reward popup with the created goods.
    /// </summary>
    void RecvSCFacebookShareReward(string strJson)
    {
        Debug.Log("RecvSCFacebookShareReward OK");
        
        WebSCRankReward Webs = JsonConvert.DeserializeObject<WebSCRankReward>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCFacebookShareReward");
            
            // `user_array` and `item_array` are applied independently, and each only when present.
            // A reply that changes only currency leaves the item store untouched, and the reverse
            // also holds.
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
			// The popup event goes out after `GAMEDATA` has been updated, so a listener that reads
			// `GAMEDATA` sees the new balances.
			SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.RANKING_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
        }
    }

    /// <summary>
    /// Same processing as `RecvSCFacebookShareReward`, including the ranking reward popup event,
    /// but for stage Facebook bonus code 101108.
    /// </summary>
    void RecvSCStageFacebookBonusReward(string strJson)
    {
        Debug.Log("RecvSCStageFacebookBonusReward OK");
        
        WebSCRankReward Webs = JsonConvert.DeserializeObject<WebSCRankReward>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCStageFacebookBonusReward");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.RANKING_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
        }
    }

    /// <summary>
    /// Same processing as `RecvSCFacebookShareReward`, for ad reward code 100704. The rewarded
    /// goods are shown through the ranking reward popup event.
    /// </summary>
    void RecvSCADReward(string strJson)
    {
        Debug.Log("RecvSCADReward OK");
        
        WebSCRankReward Webs = JsonConvert.DeserializeObject<WebSCRankReward>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCADReward");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.RANKING_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
        }
    }

    /// <summary>
    /// Does not store anything in `GAMEDATA`. The whole `Data` object is handed to the ranking UI
    /// as the event payload.
    /// </summary>
    void RecvSCGetRank(string strJson)
    {
        Debug.Log("RecvSCRenewalData OK");
        WebSCGetRank Webs = JsonConvert.DeserializeObject<WebSCGetRank>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCRenewalData");
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.RANKING_MSG_OPEN_UI, Webs.Data, null);
        }
    }

    /// <summary>
    /// Unlike the other `WebSCRankReward` users, this handler also stores `user_record_data` before
    /// the optional goods refresh. Updated ranking records are therefore in place when the reward
    /// popup opens.
    /// </summary>
    void RecvSCRankReward(string strJson)
    {
        Debug.Log("RecvSCRankReward OK");
        WebSCRankReward Webs = JsonConvert.DeserializeObject<WebSCRankReward>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCRenewalData");
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserRecord(Webs.Data.user_record_data);

            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.RANKING_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
        }
    }

    /// <summary>
    /// Shares the `WebSCFaceBookInvite` reply shape but uses only `user_data`. No UI event is sent,
    /// so screens must read `GAMEDATA` themselves to see the change.
    /// </summary>
    void RecvSCOpenAppStore(string strJson)
    {
        Debug.Log("RecvSCOpenAppStore OK");
        WebSCFaceBookInvite Webs = JsonConvert.DeserializeObject<WebSCFaceBookInvite>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCOpenAppStore");
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
        }
    }

    /// <summary>
    /// Applies the invite reward, shows the reward popup, and then requests a full UI refresh.
    /// </summary>
    void RecvSCFaceBookInvite(string strJson)
    {
        Debug.Log("RecvSCFaceBookInvite OK");
        WebSCFaceBookInvite Webs = JsonConvert.DeserializeObject<WebSCFaceBookInvite>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCFaceBookInvite");
            // `user_data` is applied without a null check, while the item array is guarded. Unlike
            // the other reward handlers, this one takes user data from `Data.user_data` rather
            // than `refresh_server_goods_data.user_array`.
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
            
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            // The reward popup is sent before the refresh event. Both fire after `GAMEDATA` has
            // been updated.
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);
        }
    }

    /// <summary>
    /// Stores the latest record and unread message count, then sends the whole `Data` with the
    /// move-to-lobby event.
    /// </summary>
    void RecvSCRenewalData(string strJson)
    {
        Debug.Log("RecvSCRenewalData OK");
        WebSCRenewalData Webs = JsonConvert.DeserializeObject<WebSCRenewalData>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCRenewalData");
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserRecord(Webs.Data.user_record_data);
            // `NEW_MESSAGE_COUNT` is overwritten with the server value, not added to.
            SCSingleton<MainApp>.instance.GAMEDATA.NEW_MESSAGE_COUNT = Webs.Data.message_count;
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_MOVE_TO_LOBBY, Webs.Data, null);
        }
    }

    void RecvSBuyGoodsTypeitem(string strJson)
    {
        Debug.Log("RecvSBuyGoodsTypeitem OK");
        WebSBuyGoodsTypeitem Webs = JsonConvert.DeserializeObject<WebSBuyGoodsTypeitem>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSBuyGoodsTypeitem");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);
        }
    }

    /// <summary>
    /// Applies the refreshed goods, shows the reward popup, and refreshes the UI. This is the same
    /// sequence as a shop purchase.
    /// </summary>
    void RecvSCGoldRecover(string strJson)
    {
        Debug.Log("RecvSCGoldRecover OK");
        
        WebScRecoverGold Webs = JsonConvert.DeserializeObject<WebScRecoverGold>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGoldRecover");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);
        }
    }

    /// <summary>
    /// Applies the purchase result: optional currency and item refresh, a reward popup for the
    /// created goods, and then a full UI refresh.
    /// </summary>
    void RecvSCBuyShopItem(string strJson)
    {
        Debug.Log("RecvSCBuyShopItem OK");
        WebSCBuyShopItem Webs = JsonConvert.DeserializeObject<WebSCBuyShopItem>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSBuyGoodsTypeNone");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);
        }
    }      

    /// <summary>
    /// Applies the free-coin reward and shows the reward popup. Unlike the shop handlers, it sends
    /// no separate refresh event.
    /// </summary>
    void RecvSCGetFreecoin(string strJson)
    {
        Debug.Log("RecvSCGetFreecoin OK");
        WebSCGetFreecoin Webs = JsonConvert.DeserializeObject<WebSCGetFreecoin>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGetFreecoin");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
        }
    }

    /// <summary>
    /// Same sequence as `RecvSCGetFreecoin`, with the `WebSCCouponReward` shape.
    /// </summary>
    void RecvSCCouponReward(string strJson)
    {
        Debug.Log("RecvSCCouponReward OK");
        WebSCCouponReward Webs = JsonConvert.DeserializeObject<WebSCCouponReward>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCCouponReward");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
        }
    }

    /// <summary>
    /// Deserializes into `WebSCGetFreecoin` and then follows the free-coin sequence: optional goods
    /// refresh and the reward popup.
    /// </summary>
    void RecvSCFacebookLikeReward(string strJson)
    {
        Debug.Log("SCFacebookLikeReward OK");
        WebSCGetFreecoin Webs = JsonConvert.DeserializeObject<WebSCGetFreecoin>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success SCFacebookLikeReward");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
        }
    }

    /// <summary>
    /// Also uses the `WebSCGetFreecoin` shape and the same sequence, for code 100402.
    /// </summary>
    void RecvSCGetFaceBookLevelShareCoin(string strJson)
    {
        Debug.Log("RecvSCGetFaceBookLevelShareCoin OK");
        WebSCGetFreecoin Webs = JsonConvert.DeserializeObject<WebSCGetFreecoin>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGetFaceBookLevelShareCoin");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
        }
    }

    /// <summary>
    /// Handles code 100503. It passes `Data` straight to the roulette reward event without changing
    /// `GAMEDATA`, so any balance change must be applied by the listener or by a later reply.
    /// </summary>
    public void RecvSCReciptToRouletteReward(string strJson)
    {
        Debug.Log("RecvSCRouletteReward OK");
        WebSCRouletteReward Webs = JsonConvert.DeserializeObject<WebSCRouletteReward>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCRouletteReward");
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.ROULETTE_MSG_REWARD, Webs.Data, null);
        }
    }

    /// <summary>
    /// Handles code 100502 in exactly the same way as `RecvSCReciptToRouletteReward`.
    /// </summary>
    public void RecvSCRouletteReward(string strJson)
    {
        Debug.Log("RecvSCRouletteReward OK");
        WebSCRouletteReward Webs = JsonConvert.DeserializeObject<WebSCRouletteReward>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCRouletteReward");

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.ROULETTE_MSG_REWARD, Webs.Data, null);
        }
    }

    /// <summary>
    /// Sends the roulette list to the UI as the event payload and does not store it.
    /// </summary>
    public void RecvSCGetRoulette(string strJson)
    {
        Debug.Log("RecvSCGetRoulette OK");
        WebSCGetRoulette Webs = JsonConvert.DeserializeObject<WebSCGetRoulette>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGetRoulette");

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.ROULETTE_MSG_GET_LIST, Webs.Data, null);
        }
    }


    /// <summary>
    /// Uses the `WebSCGetShopList` shape like `RecvSCGetShopList` but raises `SHOP_GET_DIAMOND`.
    /// Both pass `shop_type` as the first argument and the whole reply as the second, so a listener
    /// can tell shops apart by type.
    /// </summary>
    public void RecvSCGetDiamondShop(string strJson)
    {
        Debug.Log("RecvSCGetShopList OK");
        WebSCGetShopList Webs = JsonConvert.DeserializeObject<WebSCGetShopList>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGetShopList");

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SHOP_GET_DIAMOND, Webs.Data.shop_type, Webs);
        }
    }

    /// <summary>
    /// Raises `SHOP_GET_LIST` with the same argument layout as `RecvSCGetDiamondShop`.
    /// </summary>
    public void RecvSCGetShopList(string strJson)
    {
        Debug.Log("RecvSCGetShopList OK");
        WebSCGetShopList Webs = JsonConvert.DeserializeObject<WebSCGetShopList>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGetShopList");

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SHOP_GET_LIST, Webs.Data.shop_type, Webs);
        }
    }

    /// <summary>
    /// Applies a single repaired item and any updated user data, then refreshes the UI.
    /// </summary>
    void RecvSCRepairUserItem(string strJson)
    {
        Debug.Log("RecvSCRepairUserItem OK");
        
        WebSCRepairUserItem Webs = JsonConvert.DeserializeObject<WebSCRepairUserItem>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCRepairUserItem");

            if(Webs.Data.user_data != null){ 
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
            }
            
            if(Webs.Data.item_data != null){
                // The reply carries one item, but `SetUserItemData` takes an array, so the item is
                // wrapped in a one-element array. The `false` flag matches the other partial item
                // refreshes.
                T_USER_ITEM_DATA[] itemdata = {Webs.Data.item_data};
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(itemdata,false);
            }
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);
        }
    }
    
    /// <summary>
    /// Applies the user data changed by equipping, only when present, and then refreshes the UI.
    /// The item store is not touched here.
    /// </summary>
    void RecvSCEquipUserItem(string strJson)
    {
        Debug.Log("RecvSEquipUserItem OK");
        WebSEquipUserItem Webs = JsonConvert.DeserializeObject<WebSEquipUserItem>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSEquipUserItem");
            
            if(Webs.Data.user_data != null){ 
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
            }
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);
        }
    }

    void RecvSChangeAutoRepairUserItem(string strJson)
    {
        Debug.Log("RecvSChangeAutoRepairUserItem OK");
        
        WebSChangeAutoRepairUserItem Webs = JsonConvert.DeserializeObject<WebSChangeAutoRepairUserItem>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSChangeAutoRepairUserItem");
            
            if(Webs.Data.user_item_data != null){ 
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.user_item_data);
            }
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);
        }
    }                       

    /// <summary>
    /// Sends only `user_message` from the reply to the gift/message UI and does not store it.
    /// </summary>
    public void RecvSCMessageList(string strJson)
    {
        Debug.Log("RecvSCMessageList OK");

        WebSCMessageList Webs = JsonConvert.DeserializeObject<WebSCMessageList>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCMessageList");

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.GIFT_MSG_MESSAGE_LIST, Webs.Data.user_message, null);
        }
    }

    /// <summary>
    /// Claims one message. It applies the optional goods refresh, shows the reward popup, and then
    /// sends the message-received event so the list can update.
    /// </summary>
    void RecvSCMessageReceive(string strJson)
    {
        Debug.Log("RecvSCGetFreecoin OK");
        WebSCMessageReceive Webs = JsonConvert.DeserializeObject<WebSCMessageReceive>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGetFreecoin");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.GIFT_MSG_MESSAGE_RECEIVE, null, null);
        }
    }

    /// <summary>
    /// Same sequence as `RecvSCMessageReceive` for claiming every message. It sends the same
    /// `GIFT_MSG_MESSAGE_RECEIVE` event afterward.
    /// </summary>
    void RecvSCMessageReceiveAll(string strJson)
    {
        Debug.Log("RecvSCMessageReceiveAll OK");
        WebSCMessageReceiveAll Webs = JsonConvert.DeserializeObject<WebSCMessageReceiveAll>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCMessageReceiveAll");
            
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.GIFT_MSG_MESSAGE_RECEIVE, null, null);
        }
    }

    /// <summary>
    /// Sends `gift_user_list` to the UI under `GIFT_MSG_SEND_USER_LIST`.
    /// </summary>
    public void RecvSCSendUserList(string strJson)
    {
        Debug.Log("RecvSCSendUserList OK");
        WebSCSendUserList Webs = JsonConvert.DeserializeObject<WebSCSendUserList>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCSendUserList");

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.GIFT_MSG_SEND_USER_LIST, Webs.Data.gift_user_list, null);
        }
    }

    /// <summary>
    /// Reads `gift_user_list` from the `WebSCSRequestUserList` shape and sends it under
    /// `GIFT_MSG_REQUEST_USER_LIST`.
    /// </summary>
    public void RecvSCRequestUserList(string strJson)
    {
        Debug.Log("RecvSCSendUserList OK");
        WebSCSRequestUserList Webs = JsonConvert.DeserializeObject<WebSCSRequestUserList>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCSendUserList");

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.GIFT_MSG_REQUEST_USER_LIST, Webs.Data.gift_user_list, null);
        }
    }
    
    /// <summary>
    /// Only a non-null reply matters here. Its contents are not read, and the UI receives
    /// `GIFT_MSG_SEND` with no payload.
    /// </summary>
    public void RecvSCGiftSend(string strJson)
    {
        Debug.Log("RecvSCGiftSend OK");
        WebSCGiftSend Webs = JsonConvert.DeserializeObject<WebSCGiftSend>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGiftSend");
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.GIFT_MSG_SEND, null, null);
        }
    }

    /// <summary>
    /// Sends the same payload-less `GIFT_MSG_SEND` as the single-send handler, so listeners cannot
    /// tell the two apart.
    /// </summary>
    public void RecvSCGiftSendAll(string strJson)
    {
        Debug.Log("RecvSCGiftSendAll OK");
        WebSCGiftSendAll Webs = JsonConvert.DeserializeObject<WebSCGiftSendAll>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGiftSendAll");
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.GIFT_MSG_SEND, null, null);
        }
    }

    /// <summary>
    /// As with sending, the reply contents are unused and `GIFT_MSG_REQUEST` carries no payload.
    /// </summary>
    public void RecvSCGiftRequest(string strJson)
    {
        Debug.Log("RecvSCGiftRequest OK");
        WebSCGiftRequest Webs = JsonConvert.DeserializeObject<WebSCGiftRequest>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGiftRequest");
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.GIFT_MSG_REQUEST, null, null);
        }
    }

    /// <summary>
    /// Raises the same payload-less `GIFT_MSG_REQUEST` event as `RecvSCGiftRequest`.
    /// </summary>
    public void RecvSCGiftRequestAll(string strJson)
    {
        Debug.Log("RecvSCGiftRequestAll OK");
        WebSCGiftRequestAll Webs = JsonConvert.DeserializeObject<WebSCGiftRequestAll>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGiftRequestAll");
            
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.GIFT_MSG_REQUEST, null, null);
        }
    }
        
    /// <summary>
    /// Applies a verified store purchase. It refreshes goods, shows the reward popup, and refreshes
    /// the UI. For Google logins it unlocks purchase-count achievements, and it closes the buy
    /// panel if the single-game result screen is showing.
    /// </summary>
    public void RecvSCReciptToProduct(string strJson)
    {
        Debug.Log("RecvSCReciptToProduct OK");
        
        WebSCReciptToProduct Webs = JsonConvert.DeserializeObject<WebSCReciptToProduct>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCReciptToProduct");

            // Goods are applied before both UI events, matching the other purchase handlers.
            if(Webs.Data.refresh_server_goods_data.user_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.refresh_server_goods_data.user_array);
            }
            if(Webs.Data.refresh_server_goods_data.item_array != null){
                SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.refresh_server_goods_data.item_array,false);
            }

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_POPUP_REWARD, Webs.Data.create_goods_data_array, null);
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_REFRESH_UI, null, null);

            // The achievement block runs only when the saved login type equals the Google platform
            // value, and that value was written by `RecvSCLoginToServer`.
            if(SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.LoginPlatform.GOOGLE){
                // The thresholds are checked independently, not as else-if. For example, with
                // `total_purchase_count` 4 and none unlocked yet, the 1 and 3 achievements are
                // added, while 5 is not. The `Contains` check stops a key already in
                // `listGoogleAchieve` from being registered again on a later purchase.
                if(Webs.Data.total_purchase_count >= 1 && !SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("YOUR_ACHIEVEMENT_ID_PURCHASE_1")){
                    SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("YOUR_ACHIEVEMENT_ID_PURCHASE_1");
                    // The local list is saved right after each addition and before registering
                    // with Google Play Games Services, so the record of an unlocked key persists
                    // even if registration does not complete.
                    SCSingleton<FileIOManager>.instance.SaveLocalUserData( );
                    SCSingleton<GPGSManager>.instance.RegisterAchievements("YOUR_ACHIEVEMENT_ID_PURCHASE_1");
                }
                if(Webs.Data.total_purchase_count >= 3 && !SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("YOUR_ACHIEVEMENT_ID_PURCHASE_3")){
                    SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("YOUR_ACHIEVEMENT_ID_PURCHASE_3");
                    SCSingleton<FileIOManager>.instance.SaveLocalUserData( );
                    SCSingleton<GPGSManager>.instance.RegisterAchievements("YOUR_ACHIEVEMENT_ID_PURCHASE_3");
                }
                if(Webs.Data.total_purchase_count >= 5 && !SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Contains("YOUR_ACHIEVEMENT_ID_PURCHASE_5")){
                    SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCAL_USER_DATA.listGoogleAchieve.Add("YOUR_ACHIEVEMENT_ID_PURCHASE_5");
                    SCSingleton<FileIOManager>.instance.SaveLocalUserData( );
                    SCSingleton<GPGSManager>.instance.RegisterAchievements("YOUR_ACHIEVEMENT_ID_PURCHASE_5");
                }
            }

            // The buy panel is closed only when the current UI is `UISingleResult`. On any other
            // screen the purchase still applies but nothing is closed.
            if(SCSingleton<UIManager>.instance.CurrentUI() is UISingleResult){
                (SCSingleton<UIManager>.instance.CurrentUI() as UISingleResult).CloseBuyGoods();
            }
        }
    }

    /// <summary>
    /// Passes the opponent's `enemy_user_data` to the UI with the matching-start event and does not
    /// store it.
    /// </summary>
    void RecvSCGetMatchingUserData(string strJson)
    {
        Debug.Log("RecvSCGetMatchingUserData OK");
        
        WebSCGetMatchingUserData Webs = JsonConvert.DeserializeObject<WebSCGetMatchingUserData>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGetMatchingUserData");

            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.MATCHING_START, Webs.Data.enemy_user_data, null);
        }
    }

    /// <summary>
    /// Stores user data, user record and game record in that order, then raises `SEND_ENTER_START`,
    /// so the game starts with all three already in `GAMEDATA`.
    /// </summary>
    void RecvSCGEnterGame(string strJson)
    {
        Debug.Log("RecvSCGEnterGame OK");

        WebSCEnterGame Webs = JsonConvert.DeserializeObject<WebSCEnterGame>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGEnterGame");
            
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserRecord(Webs.Data.user_record_data);
            SCSingleton<MainApp>.instance.GAMEDATA.SetGameRecord(Webs.Data.game_record);
            SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SEND_ENTER_START, null, null);
        }
    }

    /// <summary>
    /// Applies the end-of-game user data, record and items. The result screen is told to continue
    /// only if it is the current UI.
    /// </summary>
    void RecvSCGGameRecord(string strJson)
    {
        Debug.Log("RecvSCGGameRecord OK");

        WebSCGameRecord Webs = JsonConvert.DeserializeObject<WebSCGameRecord>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCGGameRecord");
            
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserRecord(Webs.Data.user_record_data);
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(Webs.Data.user_item_data);
            
            // If another screen is current, the data is still stored but `WebRecvGameResult` is
            // never called for this reply.
            if(SCSingleton<UIManager>.instance.CurrentUI() is UIResult)
            {
                (SCSingleton<UIManager>.instance.CurrentUI() as UIResult).WebRecvGameResult();
            }
        }
    }

    /// <summary>
    /// Stores user data and passes the whole `Data` to `SetSingleStageClearData`. No UI event is
    /// sent.
    /// </summary>
    void RecvSCStageClear(string strJson)
    {
        Debug.Log("RecvSCStageClear OK");
        
        WebSCStageClear Webs = JsonConvert.DeserializeObject<WebSCStageClear>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCStageClear");
            
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
            SCSingleton<MainApp>.instance.GAMEDATA.SetSingleStageClearData(Webs.Data);
        }
    }

    /// <summary>
    /// Last step of the startup chain. It stores `stage_data_list` through the
    /// `SetSingleStageClearData` overload that takes the list.
    /// </summary>
    void RecvSCStageList(string strJson)
    {
        Debug.Log("RecvSCStageList OK");
        
        WebSCStageList Webs = JsonConvert.DeserializeObject<WebSCStageList>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCStageList");
            
            SCSingleton<MainApp>.instance.GAMEDATA.SetSingleStageClearData(Webs.Data.stage_data_list);
        }
    }

    /// <summary>
    /// Only updates user data from the stage-start reply, with no UI event.
    /// </summary>
    void RecvSCStageStart(string strJson)
    {
        Debug.Log("RecvSCStageStart OK");
        
        WebSCStageStart Webs = JsonConvert.DeserializeObject<WebSCStageStart>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCStageStart");
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
        }
    }

    /// <summary>
    /// Stores the stamina-related user data and then clears `SEND_CHECK_STAMINA`. A null reply
    /// skips both, so the flag stays set.
    /// </summary>
    void RecvSCCheckStamina(string strJson)
    {
        Debug.Log("RecvSCCheckStamina OK");
        
        WebSCCheckStamina Webs = JsonConvert.DeserializeObject<WebSCCheckStamina>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCCheckStamina");
            
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
            SCSingleton<MainApp>.instance.GAMEDATA.SEND_CHECK_STAMINA = false;
        }
    }

    /// <summary>
    /// Updates user data after buying stamina. No refresh event is sent here.
    /// </summary>
    void RecvSCBuyStamina(string strJson)
    {
        Debug.Log("RecvSCBuyStamina OK");
        
        WebSCBuyStamina Webs = JsonConvert.DeserializeObject<WebSCBuyStamina>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCBuyStamina");
            
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
        }
    }

    /// <summary>
    /// Updates user data from the `WebSCStageAddRound` shape and sends no UI event.
    /// </summary>
    void RecvSCBuyAddRound(string strJson)
    {
        Debug.Log("RecvSCBuyAddRound OK");
        
        WebSCStageAddRound Webs = JsonConvert.DeserializeObject<WebSCStageAddRound>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCBuyAddRound");
    
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(Webs.Data.user_data);
        }
    }
    
    /// <summary>
    /// Opens the buy-goods panel with `shop_list` only when the current UI is `UISingleResult`.
    /// Otherwise the list is discarded.
    /// </summary>
    public void RecvSCStageBuyGoodsList(string strJson)
    {
        Debug.Log("RecvSCStageBuyGoodsList OK");
        WebSCStageBuyGoodsList Webs = JsonConvert.DeserializeObject<WebSCStageBuyGoodsList>(strJson, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
        if(Webs != null)
        {
            Debug.Log("Success RecvSCStageBuyGoodsList");
    
            if(SCSingleton<UIManager>.instance.CurrentUI() is UISingleResult)
            {
                (SCSingleton<UIManager>.instance.CurrentUI() as UISingleResult).OpenBuyGoods(Webs.Data.shop_list);
            }
        }
    }
}
