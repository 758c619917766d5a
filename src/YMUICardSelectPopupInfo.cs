/*
 * Carries the input for a card selection popup. IsCharacter chooses between the bag item list and
 * the character list, and each kind has its own delegate for reporting the picked card. Both lists
 * start empty, so callers can add to them directly.
 */
using System.Collections.Generic;
using UnityEngine;
using YMDebugDLL;
using YMPacket;
using Shared;

public class YMUICardSelectPopupInfo : YMUIPopupInfo
{
    public delegate void DelegateItemSelectMethod(YMBagItemObject Object);
    public delegate void DelegateCharacterSelectMethod(YMPacketCharacterInfo Object);

    public bool IsCharacter;

    public List<YMBagItemObject> ItmeCardList = new List<YMBagItemObject>();
    public List<YMPacketCharacterInfo> CharacterCardList = new List<YMPacketCharacterInfo>();

    public DelegateItemSelectMethod ItemSelect;
    public DelegateCharacterSelectMethod CharacterSelect;

    public YMUICardSelectPopupInfo()
        : base(YMPopupType.YMPT_CARD_SELECT, YMUIPopupLayer.DEFAULT)
    {
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupCardSelectPrefab;
    }
}
