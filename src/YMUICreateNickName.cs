/*
 * Handles the nickname entry screen. The first Update fills the localized labels.
 * SelectButtonClick sends the typed name to the login server and locks input until
 * SetCreateNickNameResult is called. A success destroys the screen; a failure shows the result
 * label and unlocks input for another try.
 */
using UnityEngine;
using YMPacket;
using YMDebugDLL;
using Shared;

public class YMUICreateNickName : MonoBehaviour
{
    public UILabel TitleLabe;
    public UILabel ResultLabel;
    public UILabel InputLabel;
    public BoxCollider InputCollider;
    public UILabel SelectLabel;

    bool AnswerWaiting;

    /// <summary>
    /// Makes FirstUpdate run once, on the first frame.
    /// </summary>
    bool bInit = true;

    void Update()
    {
        if (bInit)
        {
            FirstUpdate();
        } 
    }

    void FirstUpdate()
    {
        ResultLabel.gameObject.SetActive(false);
        TitleLabe.text = YMDataManager.GetInstance().GetString(67, "닉네임을 입력하세요.", YMLanguageType.Language);
        ResultLabel.text = YMDataManager.GetInstance().GetString(68, "이미 사용중 입니다.", YMLanguageType.Language);
        InputLabel.text = string.Empty;
        SelectLabel.text = YMDataManager.GetInstance().GetString(114, "확인", YMLanguageType.Language);

        bInit = false;
        AnswerWaiting = false;
    }

    void SelectButtonClick()
    {
        // Blocks a second request while one is pending; only a failed result clears it.
        if(AnswerWaiting)
        {
            return;
        }

        string NickName = InputLabel.text;
        // Empty input shows a message box and sends nothing.
        if(NickName.Length <= 0)
        {
            YMUIPopupManager.GetInstance().MessageBox("에러", YMDataManager.GetInstance().GetString(548, "초기 아이디를 입력하세요.", YMLanguageType.Language), null, false);
            return;
        }

        ResultLabel.gameObject.SetActive(false);
        InputCollider.enabled = false;

        AnswerWaiting = true;

        //닉네임을 보낸다.
        YMLSPacketKakaoCreateAccountReq NickNamePacket = new YMLSPacketKakaoCreateAccountReq();
        NickNamePacket.m_NickName = NickName;
        YMLoginServer.Instance.Send(NickNamePacket);

        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);

        
    }

    public void SetCreateNickNameResult(bool IsCreate)
    {
        if (IsCreate)
        {
            Destroy(this.gameObject);
        }
        else
        {
            ResultLabel.gameObject.SetActive(true);
            InputCollider.enabled = true;
            AnswerWaiting = false;
        }       
    }

    public void SetResultLabel(string Desc)
    {
        // Sets the text only; the label becomes visible when a failed result activates it.
        ResultLabel.text = Desc;
    }
}
