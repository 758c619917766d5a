/*
 * Lists every blocked user as a row and gathers the users marked for removal, sending them in one
 * request when the popup is destroyed. Rows call AddDeleteBuddyUser and RemoveDeleteBuddyUser,
 * which ignore repeats, so toggling a row several times leaves at most one entry per user.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using YMPacket;

public class YMUIBlockUserPopup : YMUIPopup {
    YMUIBlockUserPopupInfo _UIPopupInfo = null;
    public GameObject BlockUserItemObjectPrefab = null;
    public UIGrid BlockUserParentObject = null;

    /// <summary>
    /// Used as a set: key and value are the same USN.
    /// </summary>
    Dictionary<YMUSN, YMUSN> _DeleteBuddyUsers = new Dictionary<YMUSN, YMUSN>();
    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = UIPopupInfo as YMUIBlockUserPopupInfo;
        UpdateItems();
    }
    protected override void DestoryPopup()
    {
        // Sending before base.DestoryPopup makes closing the popup the step that commits the
        // removals.
        SendDeleteBuddyUsers();
        base.DestoryPopup();
    }
    void UpdateItems()
    {
        int Index = 0;
        foreach(KeyValuePair<long, YMPacketUserBuddyInfo> Pair in YMBuddyManager.GetInstance().GetBlockUsers())
        {
            GameObject UIObject = NGUITools.AddChild(BlockUserParentObject.gameObject, BlockUserItemObjectPrefab);
            YMUIBlockUserItemObject UIBlockUserItemObject = UIObject.GetComponent<YMUIBlockUserItemObject>();
            UIBlockUserItemObject.Initialize(this, Index, Pair.Value);
            ++Index;
        }
    }
    public void AddDeleteBuddyUser(YMUSN USN)
    {
        if (_DeleteBuddyUsers.ContainsKey(USN))
            return;
        _DeleteBuddyUsers.Add(USN,USN);
    }
    public void RemoveDeleteBuddyUser(YMUSN USN)
    {
        if (_DeleteBuddyUsers.ContainsKey(USN) == false)
            return;
        _DeleteBuddyUsers.Remove(USN);
    }
    void SendDeleteBuddyUsers()
    {
        if (_DeleteBuddyUsers.Count <= 0)
            return;
        YMMMPacketBuddyDeleteReq PacketReq = new YMMMPacketBuddyDeleteReq();
        PacketReq.m_USNs = new List<long>();
        foreach (KeyValuePair<YMUSN, YMUSN> Pair in _DeleteBuddyUsers)
            PacketReq.m_USNs.Add((long)Pair.Key);
        // Only a failed send shows a message; the request has no reply handler.
        if (MonoSingleton<YMMMServer>.Instance.Send(PacketReq) == false)
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(5251, "차단된 사용자 삭제 오류입니다. 다시 시도해주세요", YMLanguageType.Language), false);
    }
}
