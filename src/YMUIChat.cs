/*
 * Runs the chat panel: it sends the player's typed line to the server and renders incoming chat
 * and system notices into a scrolling list and a fading one-line preview. OnSubmit passes text
 * through a level gate, an on/off option, a one-second resend gap, an optional paid colour and the
 * word filter before sending a chat packet. The AddMessage, AddErrorMessage, AddCommandMessage and
 * AddChatLimit methods build NGUI colour-tagged strings and all end in AddChatMessage, which fills
 * both the list and the preview. ActiveClick and DeactiveClick open and close the panel through
 * one tween, and AnimationEnd swaps the object groups after closing.
 */
using UnityEngine;
using System.Collections;
using YMPacket;
using YMDebugDLL;
using System.Collections.Generic;

public class YMUIChat : MonoBehaviour
{
    /// <summary>
    /// Seconds CheckDelayTime waits after a successful send before it sets _IsUseChat to true.
    /// </summary>
    public float DelayTime = 1.0f;

    public YMUIChatList textList;
    public UIInput Input;                 //INPUT
    public GameObject ActiveObjects;
    public GameObject DeactiveObjects;
    public UIPopupList PopupList;
    public TweenPosition TweenActive;
    public GameObject MiniMessageObjects;
    /// <summary>
    /// Widgets of the collapsed preview; Update, AddChatMessage and ActiveClick all write
    /// _MiniAlpha into each of them.
    /// </summary>
    public List<UIWidget> MiniAlphaObjects;
    public UILabel MiniMessageLabel;

    /// <summary>
    /// Palette for the paid chat colour; index 0 is treated as no colour, so only indices 1 to
    /// Count-1 are ever sent.
    /// </summary>
    public List<Color32> ChatColors;
    private bool _IsActiveChat = false;
    private bool _IsUseChat = true;
    /// <summary>
    /// DateTime.Now ticks of the last send the server accepted; 0 means nothing has been sent yet,
    /// which skips the resend check.
    /// </summary>
    private long _LastSendTicks = 0;
    /// <summary>
    /// Current preview alpha; at 0 or below, Update does nothing until AddChatMessage resets it to
    /// 1.
    /// </summary>
    private float _MiniAlpha = 1.0f;
    /// <summary>
    /// Seconds the preview stays fully visible before it starts fading.
    /// </summary>
    private float _ShowMiniMessageTime = 5.0f;

    /// <summary>
    /// Players below this level get a notice in OnSubmit and a hint in the input box from
    /// ActiveClick.
    /// </summary>
    private int ChatLevelLimit = 8;

    /// <summary>
    /// Makes ActiveClick post the help notice only on the first opening for this component
    /// instance.
    /// </summary>
    private bool AddInfoMessage = true;

    void Start()
    {
		// Factor 1 is where PlayForward ends, which DeactiveClick uses to close, so the panel
		// starts in the closed position to match the objects toggled below.
		TweenActive.tweenFactor = 1;
        ActiveObjects.SetActive(false);
        DeactiveObjects.SetActive(true);

        _IsActiveChat = false;

        MiniMessageObjects.SetActive(false);

        // Keeps the input to a single line so pressing submit sends instead of wrapping.
        Input.label.maxLineCount = 1;

        PopupList.AddItem(YMDataManager.GetInstance().GetString(5655, "전체 채팅"));
    }

    IEnumerator ChatTest()
    {
        int Count = 1;
        while(true)
        {
            textList.AddChat(100000, "메르시" + Count, "채팅 테스트 " +Count);
            ++Count;
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void OnSubmit()
    {
        //명령어 및 소켓 전송
        //레벨 제한 검사.
        if((short)YMUserDataManager.GetInstance().UserInfo.Level < ChatLevelLimit)
        {
            AddCommandMessage(YMDataManager.GetInstance().GetString(5650, "유저 레벨 8미만의 유저는 채팅을 사용할 수 없습니다."));
            Input.value = string.Empty;
			Input.isSelected = false;
        }

        if(_IsUseChat == false)
            return ;

        // Removes NGUI colour and symbol tags so players cannot inject markup; if nothing is left,
        // the send stops here.
        string text = NGUIText.StripSymbols(Input.value);
        if(string.IsNullOrEmpty(text))
            return ;

        // Option "Option_UserChat" defaults to 1 (enabled); 0 clears the input and shows a popup
        // instead of sending.
        int UseOption = PlayerPrefs.GetInt("Option_UserChat" , 1);
        if(UseOption == 0)
        {
            Input.value = string.Empty;
            Input.isSelected = false;
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9022, "옵션에서 채팅창 사용이 중지 되어 있습니다.") , false);
            return ;
        }

        if(_LastSendTicks != 0)
        {
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds; a resend 0.4 s later
            // gives 4,000,000 / 10000 = 400, which is under 1000 and is rejected.
            double ChatDelay = (System.DateTime.Now.Ticks - _LastSendTicks) / 10000f;
            if(ChatDelay < 1000d)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9023, "채팅을 빠르게 반복하였습니다.") , false);
                return ;
            }
        }

        int ChatColor = 0;
        long ChatColorItemUniqueID = 0;
        // The colour is applied only while the colour item is in the bag and its period has not
        // ended; otherwise colour and item ID stay 0.
        YMBagItemObject ChatColorItem = YMBagManager.GetInstance().GetSameItem(YMUIChangeChatColorPopup.ChangeChatColorItemID);
        if(ChatColorItem != null && YMGlobalFunc.IsProidTimeEnd(ChatColorItem) == false)
        {
            // A saved index of 0 or one past the palette falls back to no colour.
            int SelectColorIndex = PlayerPrefs.GetInt(SettingNames.ChangeChatColor , 0);
            if(SelectColorIndex >= 1 && SelectColorIndex < ChatColors.Count)
            {
                // The packed colour is cast to int for the packet, and AddMessage casts it back to
                // uint.
                ChatColor = (int)YMGlobalFunc.ColorToUInt(ChatColors[SelectColorIndex]);
                ChatColorItemUniqueID = ChatColorItem.ItemUniqueID;
            }
        }
        YMWordFilteringTable WordFilteringTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_WORD_FILTERING) as YMWordFilteringTable;
        if(WordFilteringTable != null)
        {
            // Filtering runs after the colour step and only when the table is loaded, so
            // unfiltered text is sent if the table is missing.
            text = WordFilteringTable.GetFilteringWorld(text);
        }

        YMPacket.YMMMPacketChatReq MMPacket = new YMPacket.YMMMPacketChatReq();
        // Chat type 1 is the only type this panel sends, matching the single "all" entry added to
        // PopupList in Start.
        MMPacket.m_ChatType = 1;
        MMPacket.m_Chat = text;
        MMPacket.m_ChatColor = ChatColor;
        MMPacket.m_ChatColorItemUniqueID = ChatColorItemUniqueID;
        bool SendResult = MonoSingleton<YMMMServer>.Instance.Send(MMPacket);

        // On a failed send the timestamp and the input text are kept, so the player can retry at
        // once.
        if(SendResult == false)
            return ;

        _LastSendTicks = System.DateTime.Now.Ticks;
        Input.value = string.Empty;
        Input.isSelected = false;

        // Starts the timer that sets _IsUseChat back to true after DelayTime seconds.
        StartCoroutine(CheckDelayTime());
    }

    void Update()
    {
        if(_MiniAlpha <= 0)
            return ;

        // Countdown for the fully visible phase uses the manager's delta, while the fade below
        // uses Time.deltaTime.
        _ShowMiniMessageTime -= YMManagerOfManager.DeltaTime;
        if(_ShowMiniMessageTime > 0)
            return ;

        // Fades at 3 units per second, so going from 1 to 0 takes about 0.33 s after the 5 s hold.
        _MiniAlpha -= Time.deltaTime * 3.0f;
        if(_MiniAlpha <= 0)
        {
            _MiniAlpha = 0;
        }

        for(int i=0; i<MiniAlphaObjects.Count; ++i)
        {
            MiniAlphaObjects[i].alpha = _MiniAlpha;
        }
    }

    IEnumerator CheckDelayTime()
    {
        yield return new WaitForSeconds(DelayTime);

        _IsUseChat = true;
    }

    public void AddCommandMessage(string Message)
    {
        //특별하게 에러메세지와 같이 명령어 메세지는 빨강색
        System.Text.StringBuilder ChatMessage = new System.Text.StringBuilder();
        ChatMessage.Append("[FF0000]");
        ChatMessage.Append(Message);
        ChatMessage.Append("[-]");
        // A null packet makes AddChatMessage store the line with USN 0, so clicking it opens no
        // user popup.
        AddChatMessage(null, ChatMessage.ToString());
    }

    public void AddErrorMessage(string NickName, int Level, int SelectAchivementID , string Message)
    {
        System.Text.StringBuilder ChatMessage = new System.Text.StringBuilder();
        ChatMessage.Append(NickName);
        // A positive achievement ID adds its description in brackets after the name, giving for
        // example "Name[desc](Lv.12) : text".
        if(SelectAchivementID > 0)
        {
            ChatMessage.Append("[");
            ChatMessage.Append(YMUserDataManager.GetInstance().GetAchievementDsec(SelectAchivementID));
            ChatMessage.Append("]");
        }
        ChatMessage.Append("(Lv.");
        ChatMessage.Append(Level);
        ChatMessage.Append(")");
        ChatMessage.Append(" : ");
        ChatMessage.Append(Message);
        AddChatMessage(null , ChatMessage.ToString());
    }

    public void AddMessage(YMPacket.YMMMPacketChatAck MMPacketChatAck)
    {
        System.Text.StringBuilder ChatMessage = new System.Text.StringBuilder();

        // A sender whose name matches a master name gets the whole line in one fixed colour,
        // without level or achievement.
        bool IsMaster = GetIsMaster(MMPacketChatAck.m_NickName);
        if(IsMaster)
        {
            //메르시일 경우 색상을 바꾼다.
            ChatMessage.Append("[5AEC6D]");
            ChatMessage.Append("[");
            ChatMessage.Append(MMPacketChatAck.m_NickName);
            ChatMessage.Append("]");
            ChatMessage.Append(" : ");
            ChatMessage.Append(MMPacketChatAck.m_Chat);
            ChatMessage.Append("[-]");
        }
        else
        {
            //나머지는 아이디 # 색상 필터
            ChatMessage.Append(MMPacketChatAck.m_NickName);
            if(MMPacketChatAck.m_SelectAchivementID > 0)
            {
                ChatMessage.Append("[");
                ChatMessage.Append(YMUserDataManager.GetInstance().GetAchievementDsec(MMPacketChatAck.m_SelectAchivementID));
                ChatMessage.Append("]");
            }
            ChatMessage.Append("(Lv.");
            ChatMessage.Append(MMPacketChatAck.m_UserLevel);
            ChatMessage.Append(")");
            ChatMessage.Append(" : ");
            // A nonzero colour is unpacked from uint and wrapped around only the message body,
            // leaving the name uncoloured.
            if(MMPacketChatAck.m_ChatColor != 0)
            {
                Color32 ChatColor = YMGlobalFunc.UIntToColor((uint)MMPacketChatAck.m_ChatColor);
                ChatMessage.Append("["+ YMGlobalFunc.ColorToHex(ChatColor) +"]");
                ChatMessage.Append(MMPacketChatAck.m_Chat);
                ChatMessage.Append("[-]");
            }
            else
            {
                ChatMessage.Append(MMPacketChatAck.m_Chat);
            }
            
        }
        // Passes the packet so the list keeps the sender's USN and nickname for the click popup.
        AddChatMessage(MMPacketChatAck , ChatMessage.ToString());
    }

    bool GetIsMaster(string NickName)
    {
        YMLocalizationTable LocalData = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_LOCALIZATION) as YMLocalizationTable;
        
        // Reads localization entry 5651 directly and compares the name with the first string of
        // the Korea, English, Japanese and Chinese columns; any exact match counts.
        YMLocalizationTable.LocalizationTableData LocalTable = LocalData.TableData[5651];

        if(NickName == LocalTable.Korea[0]) return true;
        if(NickName == LocalTable.English[0]) return true;
        if(NickName == LocalTable.Japanese[0]) return true;
        if(NickName == LocalTable.Chinese[0]) return true;

        return false;
    }

    public void AddChatLimit(long m_DeleteTime)
    {
        System.DateTime DeleteDateTime = YMGlobalFunc.YMInt64ToDateTime(m_DeleteTime);
        // Converts the server's end time to a local DateTime by adding the server offset before
        // subtracting now.
        DeleteDateTime += YMUserDataManager.GetInstance().GetServerOffectTime();
        System.TimeSpan Remain = DeleteDateTime - System.DateTime.Now;
        // The remaining time is truncated to whole seconds, and a past end time gives a negative
        // count.
        AddChatMessage(null , GetChatLimitMessage((int)Remain.TotalSeconds));
    }

    string GetChatLimitMessage(int Seconds)
    {
        System.Text.StringBuilder ChatMessage = new System.Text.StringBuilder();
        ChatMessage.Append("[FF0000]");
        // The localized format gets the seconds as {0}; the whole notice is wrapped in a red tag.
        ChatMessage.Append(string.Format(YMDataManager.GetInstance().GetString(5651, "채팅이 차단되었습니다. 남은시간: {0}초"), Seconds));
        ChatMessage.Append("[-]");
        return ChatMessage.ToString();
    }

    void AddChatMessage(YMPacket.YMMMPacketChatAck MMPacketChatAck , string Message)
    {
        // Empty messages are not added to the list, but the preview label below is still
        // overwritten with them.
        if(string.IsNullOrEmpty(Message) == false)
        {
            if(MMPacketChatAck != null)
            {
                textList.AddChat((long)MMPacketChatAck.m_USN , MMPacketChatAck.m_NickName , Message);
            }
            else
            {
                textList.AddChat(0, string.Empty, Message);
            }
        }

        // The preview shows the newest line whether or not the panel is open; only its visibility
        // depends on _IsActiveChat.
        MiniMessageLabel.text = Message;
        
        // While the panel is closed, each new line restarts the preview: fully visible for 5 s,
        // then the Update fade.
        if(_IsActiveChat == false)
        {
            MiniMessageObjects.SetActive(true);

            _MiniAlpha = 1.0f;
            _ShowMiniMessageTime = 5.0f;
            for(int i=0; i<MiniAlphaObjects.Count; ++i)
            {
                MiniAlphaObjects[i].alpha = _MiniAlpha;
            }
        }
    }

    public void ActiveClick()
    {
        ActiveObjects.SetActive(true);
        DeactiveObjects.SetActive(false);
        _IsActiveChat = true;
        // Opening plays the tween in reverse, back toward factor 0, from the closed position set
        // in Start.
        TweenActive.PlayReverse();

        // Hides the preview at once, and at alpha 0 Update stops fading it.
        _MiniAlpha = 0;
        for(int i=0; i<MiniAlphaObjects.Count; ++i)
        {
            MiniAlphaObjects[i].alpha = _MiniAlpha;
        }

        // Below the level limit, the input shows the refusal text as its placeholder.
        if((short)YMUserDataManager.GetInstance().UserInfo.Level < ChatLevelLimit)
        {
            Input.defaultText = YMDataManager.GetInstance().GetString(5650, "유저 레벨 8미만의 유저는 채팅을 사용할 수 없습니다.")  ;
        }
        else
        {
            Input.defaultText = string.Empty;
        }

        if(AddInfoMessage)
        {
            AddInfoMessage = false;

            System.Text.StringBuilder ChatMessage = new System.Text.StringBuilder();
            ChatMessage.Append("[5AEC6D]");
            ChatMessage.Append(YMDataManager.GetInstance().GetString(5653, "질문하기 전에 도움말(? 버튼) 또는 커뮤니티를 활용하세요"));
            ChatMessage.Append("[-]");
            AddChatMessage(null, ChatMessage.ToString());
        }
    }

    public void DeactiveClick()
    {
        // The flag is cleared before the tween so that AnimationEnd, when it runs, knows the panel
        // is closing.
        _IsActiveChat = false;
        TweenActive.PlayForward();
    }

    public void AnimationEnd()
    {
        // The groups are swapped only if the panel is still closed, so reopening during the tween
        // keeps the open objects visible.
        if(_IsActiveChat == false)
        {
            ActiveObjects.SetActive(false);
            DeactiveObjects.SetActive(true);
        }
    }

    public void OptionClick()
    {
        YMUIOptionPopupInfo OptionPopupInfo = new YMUIOptionPopupInfo();
        YMUIPopupManager.GetInstance().Popup(OptionPopupInfo);
    }
    
    public void ChangeChatColorClick()
    {
        YMUIChangeChatColorPopupInfo PopupInfo = new YMUIChangeChatColorPopupInfo();
        YMUIPopupManager.GetInstance().Popup(PopupInfo);
    }
}
