/*
 * One row of the blocked-user list: it shows the 1-based position and nickname, and marks or
 * unmarks that user for removal in the owning popup. Delete and Cancel swap which button is
 * visible, so only the action that applies is offered.
 */
using System.Text;
using UnityEngine;
using YMPacket;

public class YMUIBlockUserItemObject : MonoBehaviour {
    public UILabel DescLabel = null;
    public UIButton DeleteButton = null;
    public UIButton CancelButton = null; // 삭제 취소

    YMUIBlockUserPopup _UIBlockUserPopup = null;
    YMPacketUserBuddyInfo _PacketUserBuddyInfo = null;
    
    public void Initialize(YMUIBlockUserPopup UIBlockUserPopup, int Index, YMPacketUserBuddyInfo PacketUserBuddyInfo)
    {
        _UIBlockUserPopup = UIBlockUserPopup;
        _PacketUserBuddyInfo = PacketUserBuddyInfo;

        StringBuilder Builder = new StringBuilder();
        Builder.Append(Index + 1);
        Builder.Append(". ");
        Builder.Append(PacketUserBuddyInfo.m_TargetNickName);
        DescLabel.text = Builder.ToString();
        DeleteButton.gameObject.SetActive(true);
        CancelButton.gameObject.SetActive(false);
    }

    public void DeleteButtonClick()
    {
        // Marking is only recorded in the popup; nothing is sent until the popup closes.
        _UIBlockUserPopup.AddDeleteBuddyUser(_PacketUserBuddyInfo.m_TargetUSN);
        DeleteButton.gameObject.SetActive(false);
        CancelButton.gameObject.SetActive(true);
    }
     public void CancelButtonClick()
    {
        _UIBlockUserPopup.RemoveDeleteBuddyUser(_PacketUserBuddyInfo.m_TargetUSN);
        DeleteButton.gameObject.SetActive(true);
        CancelButton.gameObject.SetActive(false);
    }
}
