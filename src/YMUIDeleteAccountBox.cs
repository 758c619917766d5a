/*
 * Confirms account withdrawal in two steps. Initialize shows the confirm buttons. OK swaps them
 * for a cancel button and arms a countdown. Update sends the delete request once the countdown
 * reaches zero. _SendDelectAccount lets the request go out at most once per component instance.
 */
using UnityEngine;
using Shared;

public class YMUIDeleteAccountBoxInfo : YMUIPopupInfo
{
	public YMUIDeleteAccountBoxInfo() : base (YMPopupType.YMPT_DELETE_ACCOUNT, YMUIPopupLayer.MESSAGE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupDeleteAccountBoxPrefab;
	}
}

public class YMUIDeleteAccountBox : YMUIPopup
{
	public UILabel					MessageLabel;
	public GameObject				CheckButtons;
	public GameObject				CancelButton;
	
	private YMUIDeleteAccountBoxInfo	_UIMessageBoxInfo;
	private bool					_IsDeleteClick = false;
	float	_DelayTime = 30.0f;
	bool	_SendDelectAccount = false;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		MessageLabel.text = YMDataManager.GetInstance().GetString(62, "게임을 탈퇴 하시겠습니까?\n\n계정은 탈퇴일로 부터 7일 후 삭제 됩니다. \n삭제 후 복구 할 수 없습니다.", YMLanguageType.Language);

		CheckButtons.gameObject.SetActive(true);
		CancelButton.gameObject.SetActive(false);

		// Setting the delay to zero replaces the 30-second field default, so the request is sent
		// on the first Update after OK is clicked.
		_DelayTime = 0;
		_IsDeleteClick = false;

	}

	public void OkButtonClick()
	{
		CheckButtons.gameObject.SetActive(false);
		CancelButton.gameObject.SetActive(true);

		_IsDeleteClick = true;
	}
	
	public void CancelButtonClick()
	{
		_IsDeleteClick = false;
		
		ClosePopup();
	}

	void Update()
	{
		if (_IsDeleteClick == false)
			return;

		if (_SendDelectAccount == true)
			return;

		_DelayTime -= Time.deltaTime;

		if (_DelayTime <= 0)
		{
			// Set before sending, so later frames return early while the popup closes.
			_SendDelectAccount = true;
			SendDeleteAccount();
		}
	}

	private void SendDeleteAccount()
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1);
		YMPacket.YMMMPacketDeleteAccountReq Packet = new YMPacket.YMMMPacketDeleteAccountReq();
		MonoSingleton<YMMMServer>.Instance.Send(Packet);

		ClosePopup();
	}
}
