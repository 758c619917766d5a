/*
 * Queues pop-ups for each YMUIPopupLayer and decides which one is shown. Every layer has a
 * YMUIPopupLayerInfo with a PopupList and a CurrentPopup. Ordinary pop-ups go through AddPoup,
 * which keeps the list sorted and shows its first entry, and RemovePopup, which shows the next
 * entry. MIDDLE-layer pop-ups work as a stack instead: AddMiddlePopup hides the current one and
 * pushes the new one, and RemoveCurrentMiddlePopup pops it and shows the one below. A shared
 * MiddleTopInfos object is visible while that stack has entries. The constructor must run before
 * GetInstance is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YMDebugDLL;
using YMPacketDLL;
using UnityEngine;
using Shared;

public class YMUIPopupManager : YMManager
{
    /// <summary>
    /// Callback type used for message box buttons; it receives a GameObject.
    /// </summary>
    public delegate void DelegateMethod(GameObject Object);

    /// <summary>
    /// Set by the constructor, so the most recently constructed manager is the one GetInstance
    /// returns.
    /// </summary>
    static YMUIPopupManager instance = null;

    public YMUIPopupManager()
    {
        instance = this;

        // Creates one layer entry for each enum value below MAX. Most lookups below index the
        // dictionary directly, so a layer without an entry would throw.
        for (int i = 0; i < (int)YMUIPopupLayer.MAX; i++) 
            m_PopupLayerInfos.Add((YMUIPopupLayer)i, new YMUIPopupLayerInfo());
    }

    public static YMUIPopupManager GetInstance()
    {
        // Only logs; the caller still gets null back.
        if (instance == null)
            Debug.LogError("New YMUIPopupManager()");

        return instance;
    }

    /// <summary>
    /// Created the first time a MIDDLE pop-up is added, then shown or hidden as the middle stack
    /// fills or empties.
    /// </summary>
    public YMUIMiddleTopInfos MiddleTopInfos { get; private set; }
    Dictionary<YMUIPopupLayer, YMUIPopupLayerInfo> m_PopupLayerInfos = new Dictionary<YMUIPopupLayer, YMUIPopupLayerInfo>();


    /// <summary>
    /// Builds an OK-only box and queues it on its layer, or on TOPMOST when Topmost is set. The
    /// returned info is what RemovePopup expects.
    /// </summary>
    public YMUIPopupInfo MessageBox(string Title, string message, DelegateMethod method = null, bool Topmost = false)
    {
        YMUIMessageBoxInfo MessageBox = new YMUIMessageBoxInfo(YMMessageBoxType.YMMBT_OK);
        MessageBox.Title = Title;
        MessageBox.Message = message;
        MessageBox.OkMethod = method;
        MessageBox.IsTopmost = Topmost;
        AddPoup(MessageBox);
        return MessageBox;
    }

    public YMUIPopupInfo MessageBoxYesOrNo(string Title, string message, DelegateMethod OkMethod, DelegateMethod CancelMethod = null, bool Topmost = false)
    {
        YMUIMessageBoxInfo MessageBox = new YMUIMessageBoxInfo(YMMessageBoxType.YMMBT_YES_OR_NO);
        MessageBox.Title = Title;
        MessageBox.Message = message;
        MessageBox.OkMethod = OkMethod;
        MessageBox.CancelMethod = CancelMethod;
        MessageBox.IsTopmost = Topmost;
        AddPoup(MessageBox);
        return MessageBox;
    }

    //MiniMessageBox
    public YMUIPopupInfo MiniMessageBox(string message, bool Topmost = false)
    {
        // Mini boxes bypass the layer queues because CreatePopup is called directly. They never
        // enter a PopupList, so GetIsShowPopup, GetTopPopup and AllClosePopup do not see them.
        YMUIMiniMessageBoxInfo MessageBox = new YMUIMiniMessageBoxInfo();
        MessageBox.Message = message;
        MessageBox.IsTopmost = Topmost;
        MessageBox.CreatePopup();
        return MessageBox;
    }

    //MiniMessageBoxItem
    public YMUIPopupInfo MiniMessageBoxItem(string message, int ItemID, int ItemCount, bool Topmost = false)
    {
        YMUIMiniMessageBoxItemInfo MessageBox = new YMUIMiniMessageBoxItemInfo();
        MessageBox.Message = message;
        MessageBox.IsTopmost = Topmost;
        MessageBox.ItemID = ItemID;
        MessageBox.ItemCount = ItemCount;
        MessageBox.CreatePopup();
        return MessageBox;
    }

    /// <summary>
    /// MIDDLE pop-ups use stack handling; every other layer uses the sorted queue.
    /// </summary>
    public void Popup(YMUIPopupInfo PopupInfo)
    {
        if (PopupInfo.PopupLayer == YMUIPopupLayer.MIDDLE)
            AddMiddlePopup(PopupInfo);
        else
            AddPoup(PopupInfo);
    }

    /// <summary>
    /// The last PopupList entry always matches CurrentPopup. Earlier entries are hidden, not
    /// destroyed, so they can be shown again when the top one is removed.
    /// </summary>
    void AddMiddlePopup(YMUIPopupInfo PopupInfo)
    {
        YMUIPopupLayerInfo UIPopupLayerInfo = m_PopupLayerInfos[PopupInfo.PopupLayer];

        // The info bar is placed on its own MIDDLE_TOP_INFOS layer and is reused on later calls.
        if (MiddleTopInfos == null)
        {
            GameObject MiddleTopInfosObject = YMUIPopup.CreateUIObject(YMGlobalUI.GetInstance().PopupMiddleTopInfosPrefab, YMUIPopupLayer.MIDDLE_TOP_INFOS);
            MiddleTopInfos = MiddleTopInfosObject.GetComponent<YMUIMiddleTopInfos>();
            if (MiddleTopInfos == null)
                    YMDebug.Log(YMLogType.YMLOG_ERROR, "YMUIMiddleTopInfos == null Error!!");
        }
        else
        {
			MiddleTopInfos.gameObject.SetActive(true);
        }

        //최초의 PopupInfo이면 생성후 리턴
        if (UIPopupLayerInfo.CurrentPopup == null)
        {
            // When the stack is empty, the pop-up is shown at once with nothing to hide.
            UIPopupLayerInfo.CurrentPopup = PopupInfo.CreatePopup();
            UIPopupLayerInfo.PopupList.Add(PopupInfo);
            return;
        }

        // A request for the type already on top is dropped and is not pushed.
        if (UIPopupLayerInfo.CurrentPopup.GetUIPopupInfo().PopupType == PopupInfo.PopupType)
            return;

        YMUIPopup SamePopup = null;

        // Looks for an earlier single-instance entry of the same type so its existing object is
        // reused instead of creating a second one.
        for (int i = 0; i < UIPopupLayerInfo.PopupList.Count; i++)
        {
            if (UIPopupLayerInfo.PopupList[i].IsCreateMultiPopup == false && UIPopupLayerInfo.PopupList[i].PopupType == PopupInfo.PopupType)
            {
                SamePopup = UIPopupLayerInfo.PopupList[i].UIPopup;
                break;
            }
        }

        // Hidden rather than destroyed so RemoveCurrentMiddlePopup can show it again.
        UIPopupLayerInfo.CurrentPopup.SetActive(false);

        if (SamePopup != null)
        {
            // The reused object is brought back on top. From then on, two list entries refer to
            // the same object.
            PopupInfo.CopyPopup(SamePopup.GetUIPopupInfo().UIPopup);
            UIPopupLayerInfo.CurrentPopup = SamePopup;
            UIPopupLayerInfo.CurrentPopup.SetActive(true);
        }
        else
        {
            UIPopupLayerInfo.CurrentPopup = PopupInfo.CreatePopup();
        }

        UIPopupLayerInfo.PopupList.Add(PopupInfo);
    }

    /// <summary>
    /// Does nothing unless the given pop-up is the one on top. It always pops the last list entry.
    /// </summary>
    public void RemoveCurrentMiddlePopup(YMUIPopup UIPopup)
    {
        if (UIPopup == null)
            return ;

        YMUIPopupLayerInfo UIPopupLayerInfo = m_PopupLayerInfos[UIPopup.GetUIPopupInfo().PopupLayer];

        if (UIPopupLayerInfo.CurrentPopup != UIPopup)
            return;

        //const 팝업을 숨길 것인가?
        bool IsHideConst = false;

        // Stops before the last entry, which is the current pop-up's own. A match means an earlier
        // entry shares this object. Example: for [X, Y, X reused], the search finds X at index 0,
        // so X is only hidden and Y is shown.
        for (int i = 0; i < UIPopupLayerInfo.PopupList.Count - 1; i++)
        {
            if (UIPopupLayerInfo.PopupList[i].IsCreateMultiPopup == false && UIPopupLayerInfo.PopupList[i].PopupType == UIPopupLayerInfo.CurrentPopup.GetUIPopupInfo().PopupType)
            {
                IsHideConst = true;
                break;
            }
        }

        UIPopupLayerInfo.CurrentPopup.SetActive(false);

        //팝업을 숨기는게 아니라 삭제한다.
        if (IsHideConst == false)
        {
            // Destroyed only when no lower entry still refers to this object.
            UIPopupLayerInfo.CurrentPopup.ForceDestory();
        }

        UIPopupLayerInfo.PopupList.RemoveAt(UIPopupLayerInfo.PopupList.Count - 1);

        //다음 팝업을 열어준다.
        UIPopupLayerInfo.CurrentPopup = null;

        if (UIPopupLayerInfo.PopupList.Count <= 0)
        {
            // The middle stack is now empty, so the shared info bar is hidden.
            MiddleTopInfos.gameObject.SetActive(false);
            return;
        }

        // The entry below becomes current again and its object, hidden when it was covered, is
        // reactivated.
        UIPopupLayerInfo.CurrentPopup = UIPopupLayerInfo.PopupList.Last().UIPopup;

        UIPopupLayerInfo.CurrentPopup.SetActive(true);
    }

    //팝업 Show 정보를 가져옴
    public bool GetIsShowPopup()
    {
        // Counts queued entries that are not yet created, not just visible ones.
        for (int i = 0; i < (int)YMUIPopupLayer.MAX; i++)
            if (m_PopupLayerInfos[(YMUIPopupLayer)i].PopupList.Count > 0)
                return true;

        return false;
    }

    //특정 Layer에 Show 팝업을 가져옴
    public bool GetIsShowPopup(YMUIPopupLayer PopupLayer)
    {
        // Only layer keyed lookup here that guards against a missing key.
        if (m_PopupLayerInfos.ContainsKey(PopupLayer) == false)
            return false;

        if (m_PopupLayerInfos[PopupLayer].PopupList.Count > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Scans from the highest layer down and returns the pop-up currently shown on the first
    /// non-empty layer, or null when nothing is queued.
    /// </summary>
    public YMUIPopup GetTopPopup()
    {
        for (int i = (int)YMUIPopupLayer.MAX - 1; i >= 0; i--)
        {
            int Count = m_PopupLayerInfos[(YMUIPopupLayer)i].PopupList.Count;

            if (Count > 0)
                return m_PopupLayerInfos[(YMUIPopupLayer)i].CurrentPopup;
        }

        return null;
    }

    void AddPoup(YMUIPopupInfo PopupInfo)
    {
        // Topmost overrides the layer stored on the info, so RemovePopup later finds it on
        // TOPMOST.
        if (PopupInfo.IsTopmost == true)
            PopupInfo.PopupLayer = YMUIPopupLayer.TOPMOST;

        YMUIPopupLayerInfo UIPopupLayerInfo = m_PopupLayerInfos[PopupInfo.PopupLayer];
        
        UIPopupLayerInfo.PopupList.Add(PopupInfo);
        // Uses YMUIPopupInfo's own ordering, so a later pop-up can be placed ahead of queued ones.
        UIPopupLayerInfo.PopupList.Sort();

        //순서 정렬 한후 이 팝업을 현재 팝업으로 만들수 있는지 검사한다.

        //첫번째가 2개이상의 리스트들어옴 처음일 경우 바로 팝업
        if (UIPopupLayerInfo.PopupList.Count <= 1)
        {
            // A pop-up is only created when it is alone in the list. Otherwise it waits until
            // RemovePopup advances the queue. A new entry sorted first does not replace the one
            // already shown.
            NextPoup(UIPopupLayerInfo);
        }
    }

    /// <summary>
    /// After removing the shown pop-up the first remaining entry is created; the removed pop-up's
    /// object is not destroyed here.
    /// </summary>
    public void RemovePopup(YMUIPopupInfo PopupInfo)
    {
        if (PopupInfo == null)
            return;

        YMUIPopupLayerInfo UIPopupLayerInfo = m_PopupLayerInfos[PopupInfo.PopupLayer];
        UIPopupLayerInfo.PopupList.Remove(PopupInfo);
        // Removing a queued entry that was never shown only drops it. The queue advances only when
        // the shown pop-up, or no pop-up, was current.
        if (UIPopupLayerInfo.CurrentPopup == null || UIPopupLayerInfo.CurrentPopup == PopupInfo.UIPopup)
            NextPoup(UIPopupLayerInfo);
    }

    /// <summary>
    /// Shows whatever sorts first. With an empty list it clears CurrentPopup, so GetTopPopup skips
    /// the layer.
    /// </summary>
    public void NextPoup(YMUIPopupLayerInfo UIPopupLayerInfo)
    {
        if (UIPopupLayerInfo.PopupList.Count <= 0)
        {
            UIPopupLayerInfo.CurrentPopup = null;
            return;
        }

        YMUIPopupInfo PopupInfo = UIPopupLayerInfo.PopupList.First<YMUIPopupInfo>();
        UIPopupLayerInfo.CurrentPopup = PopupInfo.CreatePopup();
    }

    /// <summary>
    /// Destroys every created object on every layer, top layer first, and empties each list.
    /// </summary>
    public void AllClosePopup()
    {
        for (int i = (int)YMUIPopupLayer.MAX - 1; i >= 0; i--)
        {
            List<YMUIPopupInfo> PopupInfos = m_PopupLayerInfos[(YMUIPopupLayer)i].PopupList;

            for (int j = 0; j < PopupInfos.Count; j++)
            {
                // Entries still waiting in a queue have no object yet and are skipped.
                if (PopupInfos[j].UIPopup != null)
                    PopupInfos[j].UIPopup.ForceDestory();
            }

            PopupInfos.Clear();
        }
    }
}
