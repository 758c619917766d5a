/*
 * Popup info for the nickname-change popup, giving its type, default layer and prefab, plus a
 * field holding a user-info popup.
 */
using UnityEngine;

using Shared;
using YMDebugDLL;
using YMPacket;


////////////////////////////////////////////////////////////////////
//YMUIChangeNicknamePopupInfo
public class YMUIChangeNicknamePopupInfo : YMUIPopupInfo {
	public YMUIChangeNicknamePopupInfo() : base( YMPopupType.YMPT_CHANGE_NICKNAME, YMUIPopupLayer.DEFAULT)	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupChangeNicknamePrefab;
	}

	public YMUIUserInfoPopup UIUserInfoPopup;
}
