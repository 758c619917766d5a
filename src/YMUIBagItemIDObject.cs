/*
 * Shows one item cell in the bag popup. Initialize stores the item and the owning popup, and only
 * on its first call creates an icon child and links the cell's drag camera to the popup's camera.
 * Every frame, Update redraws the icon and shows the check mark when the popup's selected item is
 * this cell's item. Clicks are forwarded to the popup.
 */
using UnityEngine;
using YMPacket;
using Shared;
using YMDebugDLL;

public class YMUIBagItemIDObject : MonoBehaviour {

	public UIDragCamera DrageCamera;

	private YMBagItemObject 		_UserItemInfo;
	private YMUIBagPopup			_UIBagPopup;
	private YMUIIconObject			_UIIconObject;


	public void Initialize(YMUIBagPopup UIBagPopup, YMBagItemObject UserItemInfo)
	{
		_UserItemInfo = UserItemInfo;
		_UIBagPopup = UIBagPopup;

		if(null == _UIIconObject)
		{
			GameObject InstObject = (GameObject)NGUITools.AddChild(gameObject, YMGlobalUI.GetInstance().IconObjectPrefab);
			_UIIconObject = InstObject.GetComponent<YMUIIconObject>();
			YMGlobalFunc.SetLayerRecursively(_UIIconObject.gameObject, gameObject.layer);
			DrageCamera.draggableCamera = _UIBagPopup.BagDraggableCamera;
		}
	}

	void Update()
	{
		if(null == _UserItemInfo)
		{
			return;
		}
		_UIIconObject.SetItem(_UserItemInfo);

		if(null != _UIBagPopup)
		{
			if(_UIBagPopup.SelectItemInfo == _UserItemInfo)
			{
				_UIIconObject.SetCheckSprite(true);
			} else {
				_UIIconObject.SetCheckSprite(false);
			}
		}
	}

	public void ItemClick()
	{
		YMDebug.Log(YMLogType.YMLT_LOG, "YMUIBagItemIDObject ItemClick");
		if(null != _UIBagPopup)
		{
			_UIBagPopup.ItemClick(_UserItemInfo);
		}
	}
}
