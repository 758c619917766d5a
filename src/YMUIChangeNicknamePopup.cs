/*
 * Lets the player enter a new nickname, checks it locally and sends a change request to the
 * server, showing the price from the item table row keyed by ChangeNickNameItemID. Initialize
 * fills the buy button and caches the error label's color. OKClick runs the money, character,
 * empty-input and word-filter checks in that order and stops at the first failure. Errors go
 * through ShowErrorMessage, and Update fades that label out. ChangeNicknameAck maps server result
 * codes to messages, or on success stores the new name and cash, refreshes the opener's user info
 * popup if one was given, and closes.
 */
using UnityEngine;
using Shared;
using YMPacket;
using YMDebugDLL;

public class YMUIChangeNicknamePopup : YMUIPopup
{
    private YMUIChangeNicknamePopupInfo _UIPopupInfo;

    public UIInput NickNameInput;
    public UILabel  ErrorLabel;

    /// <summary>
    /// Key into the item table's TableData; Initialize and OKClick both read the price (buy type
    /// and value) from this row.
    /// </summary>
    int ChangeNickNameItemID = 98;
    public YMUIBuyTypeObject UIBuyTypeObject;
    /// <summary>
    /// Set by ShowErrorMessage and cleared by Update once the fade ends; while false, Update does
    /// nothing.
    /// </summary>
    bool _IsShowErrorMessage = false;
    float _CurrentTimeErrorMessage = 0.0f;
    float _TotalTimeErrorMessage = 5.0f;
    /// <summary>
    /// Starts white and takes the label's own color in Initialize, so the fade only changes alpha.
    /// </summary>
    Color _ErrorMessageColor = Color.white;

    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);

        _UIPopupInfo = UIPopupInfo as YMUIChangeNicknamePopupInfo;

        UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(5150, "변경", YMLanguageType.Language));

        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        // Returning here also skips hiding ErrorLabel and caching its color below.
        if (ItemTable == null)
            return;

        YMItemTable.ItemTableData ItemTableData = ItemTable.TableData[ChangeNickNameItemID];
        UIBuyTypeObject.SetBuyType((YMStoreBuyType)ItemTableData.StoreBuyType, ItemTableData.StoreBuyValue);
        ErrorLabel.gameObject.SetActive(false);
        _ErrorMessageColor = ErrorLabel.color;
    }

    public void OKClick()
    {
        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (ItemTable == null)
            return;

        YMItemTable.ItemTableData ItemTableData = ItemTable.TableData[ChangeNickNameItemID];
        // The price is checked before the input; a shortfall uses a mini message box, not the
        // fading label.
        if (YMUserDataManager.GetInstance().CheckMoney((YMStoreBuyType)ItemTableData.StoreBuyType, ItemTableData.StoreBuyValue) == false)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language),  false);
            return;
        }

        if (YMUICreateAccountPopup.CheckNickName(NickNameInput.value) == false)
        {
            ShowErrorMessage(YMDataManager.GetInstance().GetString(507, "영문, 숫자, 완성형 한글만 사용할 수 있습니다.", YMLanguageType.Language));
            return;
        }

        // This length check is reached only after CheckNickName has accepted the value.
        if (NickNameInput.value.Length <= 0)
        {
            ShowErrorMessage(YMDataManager.GetInstance().GetString(67, "닉네임을 입력하세요.", YMLanguageType.Language));
            return;
        }

        YMWordFilteringTable FilteringWorldTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_WORD_FILTERING) as YMWordFilteringTable;
        // When the filter table is missing, the name is sent without word filtering.
        if (FilteringWorldTable != null)
        {
            if (FilteringWorldTable.IsFilteringWorld(NickNameInput.value) == true)
            {
                ShowErrorMessage(YMDataManager.GetInstance().GetString(506, "사용할 수 없는 문자가 포함되어 있습니다.", YMLanguageType.Language));
                return;
            }
        }

        // Shown before sending; ChangeNicknameAck hides it on every reply, timeouts included.
        YMWaitingManager.GetInstance().VisibleWaitingObject(true);
                        
        YMMMChangeNicknameReq TimeReq = new YMMMChangeNicknameReq();

        TimeReq.m_NickName = NickNameInput.value;

        YMMMChangeNicknameAck TimeAck = new YMMMChangeNicknameAck();
        YMMMServer.Instance.Send(TimeReq, TimeAck, ChangeNicknameAck);
    }

    void ShowErrorMessage(string Message)
    {
        _IsShowErrorMessage = true;
        ErrorLabel.gameObject.SetActive(true);
        ErrorLabel.text = Message;
        // Resetting the timer and alpha means a new error during a fade shows at full strength for
        // the whole span again.
        _CurrentTimeErrorMessage = 0.0f;
        _ErrorMessageColor.a = 1.0f;
        ErrorLabel.color = _ErrorMessageColor;
    }


    void Update()
    {
        if (_IsShowErrorMessage == false)
            return;

        _CurrentTimeErrorMessage += Time.deltaTime;

        // Alpha falls linearly: with the 5 s total, 2.5 s in gives 1 - 0.5 = 0.5; past 5 s it dips
        // below zero for one frame before the check below hides the label.
        _ErrorMessageColor.a = 1.0f - (_CurrentTimeErrorMessage / _TotalTimeErrorMessage);

        ErrorLabel.color = _ErrorMessageColor;

        if (_CurrentTimeErrorMessage > _TotalTimeErrorMessage)
        {
            ErrorLabel.gameObject.SetActive(false);
            _IsShowErrorMessage = false;
        }
    }


    public void ChangeNicknameAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);

        // On timeout the popup stays open with the entered text and shows no message.
        if (TimeOut == true)
            return;

        YMMMChangeNicknameAck Ack = PacketBase as YMMMChangeNicknameAck;

        if (Ack.m_Result != YMMMChangeNicknameAck.YMMMPacketResultType.SUCCESS)
        {
            // Result codes not listed here show nothing, but the method still returns without
            // closing.
            switch (Ack.m_Result)
            {
            case YMMMChangeNicknameAck.YMMMPacketResultType.ERROR_ITEM_ID:
                ShowErrorMessage(YMDataManager.GetInstance().GetString(5151, "아이템 변경 아이템 오류", YMLanguageType.Language));
                break;
            case YMMMChangeNicknameAck.YMMMPacketResultType.ERROR_NICKNAME:
                ShowErrorMessage(YMDataManager.GetInstance().GetString(5152, "닉네임 오류", YMLanguageType.Language));
                break;
            case YMMMChangeNicknameAck.YMMMPacketResultType.ERROR_SAME_NAME:
                ShowErrorMessage(YMDataManager.GetInstance().GetString(68, "이미 사용중 입니다.", YMLanguageType.Language));
                break;
            case YMMMChangeNicknameAck.YMMMPacketResultType.ERROR_MONEY:
                ShowErrorMessage(YMDataManager.GetInstance().GetString(5153, "금액이 부족합니다 (닉네임 변경)", YMLanguageType.Language));
                break;
            case YMMMChangeNicknameAck.YMMMPacketResultType.ERROR_DB:
                ShowErrorMessage(YMDataManager.GetInstance().GetString(5145, "닉네임 변경 DB 오류", YMLanguageType.Language));
                break;
            }

            return;
        }
        else 
        {
            // Local user data takes the name and cash sent back by the server, not the typed text.
            YMUserDataManager.GetInstance().UserInfo.NickName = Ack.m_NickName;
            YMUserDataManager.GetInstance().UserInfo.Cash = Ack.m_Cash;
            // UIUserInfoPopup is optional and is refreshed only when the opener set it in the
            // popup info.
            if (_UIPopupInfo.UIUserInfoPopup != null)
                _UIPopupInfo.UIUserInfoPopup.UpdateNickName();
            
            ClosePopup();
        }
    }
}
