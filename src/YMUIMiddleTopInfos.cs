/*
 * Each frame, passes the user's cash and money to two number animations. Those return early when
 * the target has not changed. Each plus button opens the cash shop popup on the coin tab or the
 * cash tab.
 */
using UnityEngine;

public class YMUIMiddleTopInfos : MonoBehaviour 
{
	public YMUINumberAnimation MoneyAniLabel;
	public YMUINumberAnimation CashAniLabel;

	void Start () 
	{
	}
	
	void Update () 
	{
		// Either label may be left unassigned in the scene; each one is skipped when missing.
		if (CashAniLabel != null)
		{
			CashAniLabel.SetNumber( (int)YMUserDataManager.GetInstance().UserInfo.Cash );
		}

		if (MoneyAniLabel != null)
		{
			MoneyAniLabel.SetNumber( (int)YMUserDataManager.GetInstance().UserInfo.Money );
		}
	}

	public void MoneyPlusClick()
	{
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_USER1, "MoneyPlusClick" );

		YMUICashShopPopupInfo popupInfo = new YMUICashShopPopupInfo();
		popupInfo.SelectTab = YMCashShopTab.COIN;
		YMUIPopupManager.GetInstance().Popup(popupInfo);
	}

	public void CashPlusClick()
	{
		YMUICashShopPopupInfo popupInfo = new YMUICashShopPopupInfo();
		popupInfo.SelectTab = YMCashShopTab.CASH;
		YMUIPopupManager.GetInstance().Popup(popupInfo);
	}
}
