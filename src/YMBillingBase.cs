using UnityEngine;

/// <summary>
/// 결제 처리 기본 클래스
/// </summary>
public abstract class YMBillingBase : MonoBehaviour
{
	/// <summary>
	/// 구매 실패 시 호출 되는 Delegate
	/// </summary>
	/// <param name="ItemID">아이템 ID</param>
	public delegate void YMBuyFailedDelegate(int ItemID);

	public abstract bool Initialize();

	/// <summary>
	/// Asks the server for a payload; the purchase then continues through BuyItem.
	/// </summary>
	public abstract void DeveloperPayloadReq(int ItemID);

	public abstract void BuyItem(int ItemID, string DeveloperPayload, YMBuyFailedDelegate BuyFailedDelegate);
}
