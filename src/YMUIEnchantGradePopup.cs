using UnityEngine;
using Shared;
using YMPacket;

/// <summary>
/// The enchant grade popup of the town's Enchant building. It shows one equipped gear item (the
/// drill first) on a card, with the price and chance of its next enchant step from the enchant
/// grade table, and sends the enchant. Its enchant animation calls ShowResultEvent (through
/// YMUIEnchantAniEvent) when the result is to appear.
/// </summary>
public class YMUIEnchantGradePopup : YMUIPopup
{
	public GameObject CardParentObject;
	public YMUIBuyTypeObject UIBuyTypeObject;
	public UILabel PercentLabel;
	public UITweener EnchantAniTween;
	public GameObject ResultObject;
	public GameObject SucceedObject;
	public GameObject FailedObject;

	private YMUIItemCardObject _UIItemCardObject = null;
	private YMUserEquipType _SelectEquipType = YMUserEquipType.YMUET_ITEM0;
	private bool _SucceedEnchant = false;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);

		UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1352, "강화", YMLanguageType.Language));
		GameObject CardObject = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
		_UIItemCardObject = CardObject.GetComponent<YMUIItemCardObject>();

		UpdateSelectItem();
	}

	/// <summary>
	/// Picks the gear slot whose item is enchanted: 0 the drill, 1 the O2 tank, 2 the defence item.
	/// </summary>
	public void SelectEquipClick(int UserEquipType)
	{
		_SelectEquipType = (YMUserEquipType)UserEquipType;
		ResultObject.SetActive(false);
		UpdateSelectItem();
	}

	private YMBagItemObject GetSelectItemObject()
	{
		return YMBagManager.GetInstance().GetBagItem(YMUserDataManager.GetInstance().UserInfo.EquipItem[(byte)_SelectEquipType]);
	}

	/// <summary>
	/// The row of the item's next step (its grade, one more than its enchant count); null with no
	/// item or past the grade's last step.
	/// </summary>
	private YMEnchantGradeTable.EnchantGradeTableData GetNextEnchantData(YMBagItemObject BagItemObject)
	{
		if (BagItemObject == null)
		{
			return null;
		}

		YMEnchantGradeTable EnchantGradeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ENCHANT_GRADE) as YMEnchantGradeTable;
		return EnchantGradeTable.GetEnchantData(BagItemObject.ItemTableData.Grade, (byte)BagItemObject.EnchantCount + 1);
	}

	private void UpdateSelectItem()
	{
		YMBagItemObject BagItemObject = GetSelectItemObject();
		if (BagItemObject == null)
		{
			_UIItemCardObject.SetCardItem(0, 1);
			UIBuyTypeObject.gameObject.SetActive(false);
			PercentLabel.text = "-";
			return;
		}

		YMItemExpTable ItemExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		int Level = ItemExpTable.GetLevel(BagItemObject.ItemTableData.Grade, BagItemObject.Exp);
		_UIItemCardObject.SetCardItem(BagItemObject.ItemID, Level, (byte)BagItemObject.EnchantCount, true);
		_UIItemCardObject.SetCardLevel(Level, false);
		_UIItemCardObject.SetItemCount(0, false);

		YMEnchantGradeTable.EnchantGradeTableData EnchantData = GetNextEnchantData(BagItemObject);
		if (EnchantData == null)
		{
			UIBuyTypeObject.gameObject.SetActive(false);
			PercentLabel.text = "MAX";
			return;
		}

		UIBuyTypeObject.gameObject.SetActive(true);
		UIBuyTypeObject.SetBuyType(EnchantData.BuyType, EnchantData.BuyValue);
		// The chance grows by what the item's failed steps added.
		PercentLabel.text = (EnchantData.EnchantPercent + BagItemObject.AddEnchantPercent) + "%";
	}

	public void EnchantButtonClick()
	{
		YMBagItemObject BagItemObject = GetSelectItemObject();
		YMEnchantGradeTable.EnchantGradeTableData EnchantData = GetNextEnchantData(BagItemObject);
		if (EnchantData == null)
		{
			return;
		}

		if (YMUserDataManager.GetInstance().CheckMoney(EnchantData.BuyType, EnchantData.BuyValue) == false)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
			return;
		}

		ResultObject.SetActive(false);
		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
		YMMMPacketEnchantGradeReq EnchantGradeReq = new YMMMPacketEnchantGradeReq();
		EnchantGradeReq.m_ItemUniqueID = BagItemObject.ItemUniqueID;

		YMMMPacketEnchantGradeAck EnchantGradeAck = new YMMMPacketEnchantGradeAck();
		MonoSingleton<YMMMServer>.Instance.Send(EnchantGradeReq, EnchantGradeAck, EnchantGradeAckReceive);
	}

	private void EnchantGradeAckReceive(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
		if (TimeOut == true)
		{
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}

		YMMMPacketEnchantGradeAck EnchantGradeAck = PacketBase as YMMMPacketEnchantGradeAck;
		YMNetworkEnchant.EnchantGradeAck(EnchantGradeAck);
		if (EnchantGradeAck.m_Result == YMMMPacketEnchantGradeAck.YMMMPacketResultType.SUCCESS)
		{
			// The result appears when the enchant animation ends.
			_SucceedEnchant = EnchantGradeAck.m_SucceedEnchant;
			EnchantAniTween.ResetToBeginning();
			EnchantAniTween.PlayForward();
		}

		UpdateSelectItem();
	}

	public void ShowResultEvent()
	{
		if (ResultObject != null)
		{
			SucceedObject.SetActive(_SucceedEnchant);
			FailedObject.SetActive(_SucceedEnchant == false);
			ResultObject.SetActive(true);
		}
	}
}
