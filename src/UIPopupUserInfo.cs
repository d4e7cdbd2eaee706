/*
 * Shows a player profile from a rank record: nickname, level, total and season win/loss records
 * with win rates, photo and equipped weapon. RegisterControl sets the static titles and binds the
 * close, shop and achievements buttons. The achievements button stays hidden until InitUserInfo
 * decides whether to show it. The shop button sends a move-to-shop UI event and closes the popup.
 */
using UnityEngine;

public class UIPopupUserInfo : UIBase {

    private SCDEFINE.POPUPTYPE m_enumPopupType;
    private UILabel m_labelTitle;
    private UILabel m_labelDesc;
    private UILabel m_labelConfirm;
    private UILabel m_labelCancel;
    private GameObject m_objConfirm;
    private GameObject m_objCancel;

    public UIInput InputField;
    public UIPopupUserInfo()
        : base()
    {

    }
    public override void InputBackButtonClicked()
    {
        ClosePopup();
    }

    public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);
        RegisterControl();
    }
    public override void RegisterControl()
    {
        InitStaticText();
        EventDelegate.Add(FindObject("btn_close").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_back_onClicked));
        EventDelegate.Add(FindObject("btn_shop").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_shop_onClicked));
        EventDelegate.Add(FindObject("btn_achieve").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_achieve_onClicked));
        // The button starts hidden, and only InitUserInfo can turn it on.
        SetChildActive("btn_achieve", false);
    }
    public void InitStaticText()
    {
        SetLabelText("label_level_title", SCSingleton<UIManager>.instance.GetGameString(900000177));
        SetLabelText("label_nickname_title", SCSingleton<UIManager>.instance.GetGameString(900000176));
        SetLabelText("label_record_title", SCSingleton<UIManager>.instance.GetGameString(900000178));
        SetLabelText("label_seasonrecord_title", SCSingleton<UIManager>.instance.GetGameString(900000262));
        SetLabelText("label_weapon_title", SCSingleton<UIManager>.instance.GetGameString(900000179));
        SetLabelText("label_shop", SCSingleton<UIManager>.instance.GetGameString(900000180));
        // The close label is fixed English text, unlike the other titles, which come from
        // GetGameString.
        SetLabelText("label_close", "CLOSE");
    }

    public void InitUserInfo(T_RANK_DATA tUserInfo)
    {
        // Achievements open only when login type 2 is active and the profile belongs to the local
        // player; any other profile hides the button.
        if(SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GOOGLE && (tUserInfo.user_index == SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_index))
        {
            SetChildActive("btn_achieve", true);
        }
        else
        {
            SetChildActive("btn_achieve", false);
        }
        SetLabelText("label_nickname", tUserInfo.nickname);
        // The level is shown as a plain number without digit grouping.
        SetLabelText("label_level", tUserInfo.user_level.ToString());
        // Win rate is win / (win + lose) * 100, for example 30W/10L gives 75. With no games it is
        // 0 / 1, which is 0.
        SetLabelText("label_record_record", string.Format("{0:N0}W/{1:N0}L({2}%)", tUserInfo.total_win, tUserInfo.total_lose, ((float)tUserInfo.total_win / System.Math.Max(1f, (float)tUserInfo.total_win + (float)tUserInfo.total_lose)) * 100f ));
        // The season rate uses the same formula. The percentage is a float printed without a
        // format, so 2 wins in 3 games shows as 66.66667.
        SetLabelText("label_seasonrecord_record", string.Format("{0:N0}W/{1:N0}L({2}%)", tUserInfo.season_win, tUserInfo.season_lose, ((float)tUserInfo.season_win / System.Math.Max(1f, (float)tUserInfo.season_win + (float)tUserInfo.season_lose)) * 100f));
        SetSpriteName("spr_user_photo", SCSingleton<SpecManager>.instance.GetPhotoSpriteName(tUserInfo.user_equip_photo));
        SetSpriteName("spr_weapon_icon", SCSingleton<SpecManager>.instance.GetWeaponSpriteName(tUserInfo.user_equip_weapon));
        // The weapon name takes two lookups: SpecManager maps the equipped weapon to a string id,
        // and UIManager turns that id into text.
        SetLabelText("label_weapon", SCSingleton<UIManager>.instance.GetGameString(SCSingleton<SpecManager>.instance.GetWeaponStringID(tUserInfo.user_equip_weapon)));
    }
    void btn_back_onClicked()
    {
        this.ClosePopup();
    }

    void btn_shop_onClicked()
    {
        // The event carries ShopType.WEAPON_LOTTERY as its argument, and the popup closes right
        // after it is sent.
        SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_MOVE_TO_SHOP, ShopType.WEAPON_LOTTERY, null);
        this.ClosePopup();
    }
    void btn_achieve_onClicked()
    {
        // This only opens the achievements view and leaves the popup open.
        SCSingleton<GPGSManager>.instance.OpenAchievements();
    }
    
}
