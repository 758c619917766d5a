using UnityEngine;
using System;

using Shared;
using YMPacket;

/// <summary>
/// The game-over popup: a resurrection with a penalty once the respawn time has come (the time
/// left is shown until then), or one paid for with the resurrection item at its store price.
/// </summary>
public class YMUIGameOverPopup : YMUIPopup
{
	public UILabel RespawnTimeLabel;
	public YMUIBuyTypeObject UIBuyTypeObject;

	int _BuyItemID;
	int _EffectID;
	bool _IsPenalty;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);

		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_EFFECT) as YMEffectTable;
		if (ItemTable == null || EffectTable == null)
			return;

		// The resurrection item: of the item type Resurrection, with an effect of the type Resurrection.
		foreach (YMItemTable.ItemTableData ItemTableData in ItemTable.TableData.Values)
		{
			if (ItemTableData.ItemType != YMItemType.YMIT_RESURRECTION)
				continue;
			if (EffectTable.TableData.ContainsKey(ItemTableData.EffectID) == false ||
				EffectTable.TableData[ItemTableData.EffectID].EffectType != YMEffectType.YMET_RESURRECTION)
				continue;

			_BuyItemID = ItemTableData.ItemID;
			_EffectID = ItemTableData.EffectID;
			UIBuyTypeObject.SetBuyType((YMStoreBuyType)ItemTableData.StoreBuyType, ItemTableData.StoreBuyValue);
			break;
		}
	}

	void Update()
	{
		TimeSpan diffTime = YMUserDataManager.GetInstance().PlayerRespawnTime - DateTime.Now;
		if (diffTime.TotalSeconds < 0)
			diffTime = TimeSpan.Zero;

		RespawnTimeLabel.text = string.Format("{0}:{1:00}", diffTime.Minutes, diffTime.Seconds);
	}

	// The penalty resurrection, once the respawn time has come.
	public void PenaltyResurrectionClick()
	{
		if (YMUserDataManager.GetInstance().PlayerRespawnTime > DateTime.Now)
			return;

		SendResurrection(true);
	}

	// The resurrection paid for with the resurrection item.
	public void BuyResurrectionClick()
	{
		if (_BuyItemID <= 0)
			return;

		if (YMUserDataManager.GetInstance().CheckMoney(UIBuyTypeObject.GetBuyType(), UIBuyTypeObject.GetBuyValue()) == false)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
			return;
		}

		SendResurrection(false);
	}

	void SendResurrection(bool IsPenalty)
	{
		_IsPenalty = IsPenalty;
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);

		YMMMResurrectionReq ResurrectionReq = new YMMMResurrectionReq();
		ResurrectionReq.m_IsPenalty = IsPenalty;
		ResurrectionReq.m_BuyItemID = _BuyItemID;

		YMMMResurrectionAck ResurrectionAck = new YMMMResurrectionAck();
		YMMMServer.Instance.Send(ResurrectionReq, ResurrectionAck, ResurrectionResult);
	}

	public void ResurrectionResult(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);

		if (TimeOut == true)
			return;

		YMMMResurrectionAck Ack = PacketBase as YMMMResurrectionAck;
		if (Ack.m_Result != YMMMResurrectionAck.YMMMPacketResultType.SUCCESS)
		{
			YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetErrorMessage(Ack.m_Result));
			return;
		}

		YMUserInfo UserInfo = YMUserDataManager.GetInstance().UserInfo;
		UserInfo.Score = Ack.m_Score;
		UserInfo.Cash = Ack.m_Cash;
		UserInfo.Money = Ack.m_Money;
		UserInfo.WeekScore = Ack.m_WeekScore;
		YMUserDataManager.GetInstance().IsResurrect = true;

		// The resurrection effect refills O2 and calls Resurrect(); the penalty one starts over at
		// the map's start position.
		YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
		if (LocalPlayer != null)
			LocalPlayer.GetCharacterEffectManager().ActiveEffect(YMEffectType.YMET_RESURRECTION, _EffectID, _IsPenalty ? 1 : 0);

		ClosePopup();
	}

	/// <summary>
	/// Any code not listed shows "None".
	/// </summary>
	static string GetErrorMessage(YMMMResurrectionAck.YMMMPacketResultType ResultType)
	{
		switch (ResultType)
		{
		case YMMMResurrectionAck.YMMMPacketResultType.ERROR_ITEM:
			return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language);
		case YMMMResurrectionAck.YMMMPacketResultType.ERROR_DB:
			return YMDataManager.GetInstance().GetString(32, "DB 오류", YMLanguageType.Language);
		}

		return "None";
	}
}
