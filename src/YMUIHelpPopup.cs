/*
 * Shows the help page that matches the requested HelpType. Every configured entry is switched on
 * when its type matches and off otherwise, and entries without an object are skipped.
 */
using System.Collections.Generic;

public class YMUIHelpPopupInfo : YMUIPopupInfo
{
    /// <summary>
    /// Set by the caller before the popup opens. Initialize compares it with each entry in
    /// HelpSprites.
    /// </summary>
    public YMUIHelpType HelpType;
    public YMUIHelpPopupInfo()
        : base(Shared.YMPopupType.YMPT_HELP, YMUIPopupLayer.DEFAULT)
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupHelpPrefab;
    }
}

public class YMUIHelpPopup : YMUIPopup
{
    private YMUIHelpPopupInfo _UIPopupInfo;
    public List<YMUIHelpInfo> HelpSprites;

    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = (UIPopupInfo as YMUIHelpPopupInfo);
        // Because every entry is set explicitly, several entries that share a type would all be
        // shown.
        for (int i = 0; i < HelpSprites.Count; i++)
        {
            if (_UIPopupInfo.HelpType == HelpSprites[i].HelpType)
            {
                if (HelpSprites[i].HelpObject != null)
                {
                    HelpSprites[i].HelpObject.SetActive(true);
                }
            }
            else
            {
                if (HelpSprites[i].HelpObject != null)
                {
                    HelpSprites[i].HelpObject.SetActive(false);
                }
            }
        }
    }
}
