/*
 * Popup info for the rank detail popup; it carries a rank detail packet and selects the popup's
 * prefab.
 */
using UnityEngine;
using YMPacket;

public class YMUIRankDetailPopupInfo : YMUIPopupInfo
{
    public YMPacketRankDetail PacketRankDetail;

    public YMUIRankDetailPopupInfo()
        : base(Shared.YMPopupType.YMPT_RANK_DETAIL, YMUIPopupLayer.MIDDLE)
    {
        this.UIPoupPrefab = YMGlobalUI.GetInstance().PopupRankDetailPrefab;
    }
}
