using UnityEngine;
using Shared;

/// <summary>
/// Pairs a monster info with its index so that the original position survives sorting.
/// </summary>
public class YMSortMonsterInfo
{
    public int Index;
    public YMPacket.YMPacketMonsterInfo MonsterInfo;
}

/// <summary>
/// Opens the monster popup on the middle popup layer.
/// </summary>
public class YMUIMonsterPopupInfo : YMUIPopupInfo
{
    public YMUIMonsterPopupInfo()
        : base(YMPopupType.YMPT_MONSTER, YMUIPopupLayer.MIDDLE)
    {
        this.UIPoupPrefab = YMGlobalUI.GetInstance().PopupMonsterPrefab;
    }
}
