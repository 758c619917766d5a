/*
 * Represents one visible chat line: it shows a paragraph's text, forwards scroll and drag to the
 * owning list so lines scroll the list, and on click opens the user-info popup for the paragraph's
 * sender.
 */
using UnityEngine;
using YMDebugDLL;

public class YMUIChatItemObject : MonoBehaviour
{
    public UILabel UIChatText;
    public YMUIChatList UIChatList;

    private YMUIChatList.Paragraph _Paragraph = null;

    public void OnScroll(float val)
    {
        if(UIChatList == null)
            return ;
        UIChatList.OnScroll(val);
    }

    public void OnDrag(Vector2 delta)
    {
        if(UIChatList == null)
            return ;
        UIChatList.OnDrag(delta);
    }

    public void Setting(YMUIChatList.Paragraph InParagraph)
    {
        // The paragraph reference is kept for ClickItem, because the list reuses paragraph objects
        // and rebinds them.
        _Paragraph = InParagraph;
        UIChatText.text = _Paragraph.text;
    }
    
    public void ClickItem()
    {
        if(_Paragraph == null)
            return ;
        // System lines are stored with USN 0, so they never open a popup.
        if(_Paragraph.USN <= 0)
            return ;

        YMDebug.Log(YMLogType.LOG_UI , "USN: " + _Paragraph.USN + " Text: " + _Paragraph.text);
                                                                                    
        UIChatList.UIChatUserInfoPopup.ShowPopup((YMPacket.YMUSN)_Paragraph.USN , _Paragraph.NickName);
    }
}
