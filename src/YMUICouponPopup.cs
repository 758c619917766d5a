/*
 * Lets the player enter a coupon code, formats it while typing, and sends it to the coupon plugin
 * with the dashes removed. Initialize hooks the plugin's success and failure callbacks. Either
 * callback marks the answer as received and hides the waiting indicator; success also closes the
 * popup. A coroutine hides the indicator after seven seconds if no answer has come.
 */
using IgaworksUnityAOS;
using System.Collections;
using System.Text;
using UnityEngine;
using YMDebugDLL;

public class YMUICouponPopup : YMUIPopup
{
	private YMUICouponPopupInfo _UIPopupInfo;

	public UIInput Input;

	/// <summary>
	/// Set by the result callbacks and read by the seven-second check.
	/// </summary>
	private bool _IsReceived;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		_UIPopupInfo = (UIPopupInfo as YMUICouponPopupInfo);
		IgaworksUnityPluginAOS.OnSendCouponSucceed = OnSendCouponSucceed;
		IgaworksUnityPluginAOS.OnSendCouponFailed = OnSendCouponFailed;
	}

	protected override void DestoryPopup()
	{
		base.DestoryPopup();
	}

	public void OKButtonClick()
	{
		_IsReceived = false;
		string value = Input.value;
		value = value.Replace("-", string.Empty);
		IgaworksUnityPluginAOS.Coupon.checkCoupon(value);
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);
		StartCoroutine(ChekcReceive());
	}

	private IEnumerator ChekcReceive()
	{
		// After seven seconds, the indicator is hidden only if no result callback has run since
		// the last press.
		yield return new WaitForSeconds(7f);
		if (!_IsReceived)
		{
			YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		}
	}

	/// <summary>
	/// Rebuilds the text from scratch each time. Letters are upper-cased, digits are kept and
	/// everything else is dropped, with a dash before every fifth kept character, e.g. "ab12cd3"
	/// becomes "AB12-CD3".
	/// </summary>
	public void OnChange()
	{
		string value = Input.value;
		StringBuilder stringBuilder = new StringBuilder();
		int num = 0;
		string text = value;
		foreach (char c in text)
		{
			if (num == 4)
			{
				stringBuilder.Append("-");
				num = 0;
			}
			if (c >= 'a' && c <= 'z')
			{
				stringBuilder.Append(char.ToUpper(c));
				num++;
			}
			else if (c >= 'A' && c <= 'Z')
			{
				stringBuilder.Append(c);
				num++;
			}
			else if (c >= '0' && c <= '9')
			{
				stringBuilder.Append(c);
				num++;
			}
		}
		Input.value = stringBuilder.ToString();
	}

	private void OnSendCouponSucceed(string msg, int itemKey, string itemName, long quantity)
	{
		_IsReceived = true;
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("쿠폰사용 성공: ");
		stringBuilder.Append("Msg: ");
		stringBuilder.Append(msg);
		stringBuilder.Append(" ItemKey: ");
		stringBuilder.Append(itemKey);
		stringBuilder.Append(" ItemName: ");
		stringBuilder.Append(itemName);
		stringBuilder.Append(" Quantity: ");
		stringBuilder.Append(quantity);
		YMDebug.Log(YMLogType.YMDLT_LOG, stringBuilder.ToString());
		ClosePopup();
	}

	private void OnSendCouponFailed(string msg)
	{
		_IsReceived = true;
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		YMUIPopupManager.GetInstance().MiniMessageBox(msg);
	}

	/// <summary>
	/// Reads a comma-separated result: a first field of "1" closes the popup; any other value shows
	/// the second field as a message.
	/// </summary>
	private void HandleIgaworksCouponValidationDidComplete(string result)
	{
		_IsReceived = true;
		string[] array = result.Split(',');
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		if (array[0] != "1")
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(array[1]);
		}
		else
		{
			ClosePopup();
		}
	}
}
