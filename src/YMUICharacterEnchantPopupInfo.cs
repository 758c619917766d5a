/*
 * Describes the character enchant popup (middle layer, its prefab) and carries the character that
 * the enchant button passes in.
 */
using UnityEngine;
using Shared;
using YMPacket;
using YMDebugDLL;

public class YMUICharacterEnchantPopupInfo : YMUIPopupInfo
{
    public YMPacketCharacterInfo EnchantCharacterInfo;
    public YMUICharacterEnchantPopupInfo()
        : base(YMPopupType.YMPT_CHARACTER_ENCHANT, YMUIPopupLayer.MIDDLE)
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupCharacterEnchantPrefab;
    }
}
