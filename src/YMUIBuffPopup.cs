/*
 * Grants rewarded-ad buffs. YMUIBuffCommon checks a use count against a limit of 25 and a
 * 90-second cooldown, picks an ad network, and after a finished ad asks the server for the buff.
 * It then applies the reply locally, either as a stamina count or as a character effect.
 * YMUINewBuffPopup wires its buttons to that class and polls every 0.3 s to refresh button states
 * and the remaining-uses label. The shared state is YMUserDataManager.ShowBuffTime, which is
 * written when a buff is granted and read by every cooldown check, together with the
 * purchase-limit entry for item 99. A grant always runs in the order UseBuff, then the ad
 * callback, then the server request, then BuffAck.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using YMDebugDLL;
using YMPacket;
using Shared;

//고속, 공방업, 산소
////////////////////////////////////////////////////////////////////
//YMUIBuffCommon
public class YMUIBuffCommon
{
	/// <summary>
	/// Buff type of the latest UseBuff call. It is read later by the ad callback to build the
	/// request, and by BuffAck on timeout, so a second call before the ad ends overwrites it.
	/// </summary>
	YMBuffType _TargetBuffType;

	/// <summary>
	/// Counts ads this instance started, and its remainder mod 3 picks the network order. Each
	/// popup creates its own instance, so the count starts at 0 for each popup.
	/// </summary>
	int _BuffIndex;

	/// <summary>
	/// Effect table indexes that BuffAck passes to ActiveEffect together with the matching effect
	/// type.
	/// </summary>
	int _StrongEffectTableID = 101;
	int _O2EffectTableID = 106;
	int _DefanceEffectTableID = 103;

	/// <summary>
	/// Returns the recorded count for the item only while its entry exists and has not expired, and
	/// 0 otherwise. The delete time is converted from the packet's 64-bit value and shifted by the
	/// server offset before it is compared with local now. For example, a delete time 10 s ahead
	/// returns m_BuyItemCount, and one 1 s behind returns 0. Callers pass item 99 and compare the
	/// result with 25.
	/// </summary>
	public int GetBuffCount(int BuffItemID)
	{
		//기간제 상품이 없으면 0	
		if(YMUserDataManager.GetInstance().UserBuyLimitInofos.Count <= 0)
			return 0;


		if(!YMUserDataManager.GetInstance().UserBuyLimitInofos.ContainsKey(BuffItemID))
			return 0;



		//기간제 상품이기 때문에 
		//기간이 끝난 상품은 정보를 삭제해야한다.
		YMPacketUserBuyLimitInfo Info = YMUserDataManager.GetInstance().UserBuyLimitInofos[BuffItemID];
		if(Info == null)
		{
			return 0;
		}



		DateTime DeleteDate = YMGlobalFunc.YMInt64ToDateTime(Info.m_DeleteDate);
		DeleteDate += YMUserDataManager.GetInstance().GetServerOffectTime();
	
		TimeSpan diffTime = DeleteDate - DateTime.Now;
					
		if(diffTime.TotalSeconds <= 0.0f)
		{
			return 0;
		}

		return Info.m_BuyItemCount;
	}
	
	public void UseStaminaBuff()
	{

		if(!CheckUseBuff())
			return;

		long Uniuqeid = YMBagManager.GetInstance().GetItemUniqueIDToItemType(YMPacket.YMItemType.YMIT_RECHARGE_ITEM, 1);

		YMBagItemObject Object = YMBagManager.GetInstance().GetBagItem(Uniuqeid);
		if(Object == null)
			return;

		// Stamina at 1000 or more blocks the ad before any network is asked.
		if(Object.ItemCount >= 1000)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9029, "행동력이 이미 최대치 입니다.", YMLanguageType.Language),false);
			return;
		}
		

		// UseBuff calls CheckUseBuff again and reads the same state, so it passes whenever the
		// first check did.
		UseBuff(YMPacket.YMBuffType.YMBT_STAMINA);
	}

	/// <summary>
	/// Gate shared by both entry points. It returns false with a message once 25 or more uses are
	/// recorded, and returns false silently within 90 s of ShowBuffTime. For example, a grant 60 s
	/// ago puts ShowTime 30 s ahead, so TotalSeconds is 30 and the call is refused.
	/// </summary>
	bool CheckUseBuff()
	{
		int BuffItemID = 99;
		int UseCount = GetBuffCount(BuffItemID);
		if(UseCount >= 25)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9030, "광고 보기 최대 횟수를 초과하였습니다.", YMLanguageType.Language),false);
			return false;
		}

		//90초 지났는지 체크
		DateTime ShowTime = YMUserDataManager.GetInstance().ShowBuffTime.AddSeconds(90);
					
		TimeSpan diffTime = ShowTime - DateTime.Now;
			
		if(diffTime.TotalSeconds > 0.0f)
		{
			return false;
		}

		return true;
	}

	public void UseBuff(YMPacket.YMBuffType BuffType)
	{

		if(!CheckUseBuff())
			return;


		//체크2내게 주인공 UID가 있는지 체크
		YMLocalPlayerObject LocalPlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();
		if(LocalPlayerObject == null)
			return;
	
		// Stored before the ad is shown because the grant request is only built later, in
		// AdCallbackhandler.
		_TargetBuffType = BuffType;



		List<YMADType> ADTypeList = new List<YMADType>();


		//3으로 나머지를 받는다
		int Remainder = _BuffIndex%3;
		switch(Remainder)
		{
		case 0:
			ADTypeList.Add(YMADType.UnityAD);
			ADTypeList.Add(YMADType.AdColony);
			ADTypeList.Add(YMADType.TapjoyAD);
			break;
		case 1:
			ADTypeList.Add(YMADType.UnityAD);
			ADTypeList.Add(YMADType.TapjoyAD);
			ADTypeList.Add(YMADType.AdColony);
			break;
		case 2:
			ADTypeList.Add(YMADType.UnityAD);
			ADTypeList.Add(YMADType.TapjoyAD);
			ADTypeList.Add(YMADType.AdColony);
		break;
		}

		bool IsADReturn = false;
			
		// Stops at the first network whose Show call was made, so later entries are not tried.
		for(int i=0; i<ADTypeList.Count; i++)
		{
			if(ADTypeList[i] == YMADType.UnityAD)
			{
				if(ShowUnityAD())
				{
					IsADReturn = true;
					break;
				}
			}
			else if(ADTypeList[i] == YMADType.TapjoyAD)
			{
				if(ShowTapjoyAD())
				{
					IsADReturn = true;
					break;
				}
			}
			
			else if(ADTypeList[i] == YMADType.AdColony)
			{
				if(ShowAdColonyAD())
				{
					IsADReturn = true;
					break;
				}
			}
		}
			
		if(!IsADReturn)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4760, "현재 볼 수 있는 광고가 없습니다.", YMLanguageType.Language),false);
			return ;
				
		}
		

		// Advanced only when a network accepted the show request, whatever the ad's outcome, so
		// the next call uses the next order.
		_BuffIndex++;

	
	}

	bool ShowUnityAD()
	{
		if(YMUnityAds.GetInstance().IsReady())
		{	
			YMUnityAds.GetInstance().Show(AdCallbackhandler);
			return true;
		}
	
		return false;
	}


	/// <summary>
	/// Returns false, so Tapjoy entries are passed over and the loop moves to the next network.
	/// </summary>
	bool ShowTapjoyAD()
	{
		return false;
	}

	bool ShowAdColonyAD()
	{
		if(YMAdColony.GetInstance().IsReady())
		{	
			YMAdColony.GetInstance().Show(AdCallbackhandler);
			return true;
		}

		return false;
	}


	/// <summary>
	/// Only a finished ad sends the grant request. A skipped or failed ad changes nothing, so
	/// ShowBuffTime is not updated and no cooldown starts.
	/// </summary>
	void AdCallbackhandler(YMADShowResult result)
	{

		switch (result) 
		{
		case YMADShowResult.Finished:
			YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);


			YMPacket.YMMMPacketGetBuffReq BuffReq = new YMMMPacketGetBuffReq();
			// The enum is sent as a byte, and BuffAck reads the type back from the reply.
			BuffReq.m_BuffType = (byte)_TargetBuffType;
			YMPacket.YMMMPacketGetBuffAck BuffAckPacket = new YMMMPacketGetBuffAck();
			MonoSingleton<YMMMServer>.Instance.Send(BuffReq, BuffAckPacket, BuffAck);

			break;
		case YMADShowResult.Skipped:
			break;
		case YMADShowResult.Failed:
			break;
		}
	}


	/// <summary>
	/// Handles the grant reply. On timeout it assumes the requested type: stamina stops there,
	/// while other types fall through, still record the show time and play the effect. On a reply,
	/// ERROR_BUFF_MAX_COUNT shows the limit message; any other result is logged by type.
	/// </summary>
	void BuffAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		YMBuffType BuffType = YMBuffType.YMBT_NONE;


		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);

		if(TimeOut)
		{
			BuffType = _TargetBuffType;

			if(BuffType == YMBuffType.YMBT_STAMINA)
				return;
		}
		else
		{
			YMMMPacketGetBuffAck Packet = PacketBase as YMMMPacketGetBuffAck;
			if(Packet.m_Result == YMMMPacketGetBuffAck.YMMMPacketResultType.ERROR_BUFF_MAX_COUNT)
			{
				YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9030, "광고 보기 최대 횟수를 초과하였습니다.", YMLanguageType.Language),false);
				return;
			}

			BuffType = (YMBuffType)Packet.m_BuffType;

			
			//IgaWriteLog
			WriteIGALog (BuffType);


			// For stamina, ShowBuffTime is set, which starts the 90-second cooldown, and the local
			// bag count is replaced with the server's value. Other types set the same time just
			// before the effect switch.
			if(BuffType == YMBuffType.YMBT_STAMINA)
			{
				//버프타입이 행동력일경우 체크한 시간 저장
				YMUserDataManager.GetInstance().ShowBuffTime = DateTime.Now;

				//행동력의 로컬 데이터 변경
				YMBagItemObject Item = YMBagManager.GetInstance().GetBagItem(Packet.m_ItemUniqueID);
				if(Item != null)
				{
					Item.ItemCount = (int)Packet.m_ItemCount;
				}
			

				return;
			}
		}

		//이펙트 출력
		YMUserDataManager.GetInstance().ShowBuffTime = DateTime.Now;


		YMEffectType EffectType = YMEffectType.YMET_NONE;
		int EffectTableIndex = 0;
	
		
		switch(BuffType)
		{
		case YMBuffType.YMBT_STRONG:		///<파워업 버프
			EffectType = YMEffectType.YMET_POWERUP;
			EffectTableIndex = _StrongEffectTableID;
			break;		
		case YMBuffType.YMBT_O2:			///<에어업 버프
			EffectType = YMEffectType.YMET_O2_UP;
			EffectTableIndex = _O2EffectTableID;
			break;		
		case YMBuffType.YMBT_SPEED:		///<디펜스 버프
			EffectType = YMEffectType.YMET_DEFENCE_UP;	
			EffectTableIndex = _DefanceEffectTableID;
			break;		

		}



		// Types without a case in the switch leave the effect unset and stop here.
		if(EffectType == YMEffectType.YMET_NONE)
			return;



		//체크2내게 주인공 UID가 있는지 체크
		YMLocalPlayerObject LocalPlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();
		if(LocalPlayerObject == null)
			return;
		
		LocalPlayerObject.GetCharacterEffectManager().ActiveEffect(EffectType, EffectTableIndex, 0);
	}


	/// <summary>
	/// Maps each of the four buff types to its retention event; any other type logs nothing.
	/// </summary>
	void WriteIGALog(YMPacket.YMBuffType ActiveButtType)
	{
		switch(ActiveButtType)
		{
		case YMPacket.YMBuffType.YMBT_STRONG:
			YMIgawManager.Retention(YMIGADefine.BuffStrong);
			break;
			
		case YMPacket.YMBuffType.YMBT_O2:
			YMIgawManager.Retention(YMIGADefine.BuffO2);
			break;

		case YMPacket.YMBuffType.YMBT_SPEED:
			YMIgawManager.Retention(YMIGADefine.BuffDefence);
			break;

		case YMPacket.YMBuffType.YMBT_STAMINA:
			YMIgawManager.Retention(YMIGADefine.BuffStamina);
			break;
		}
	}
}


////////////////////////////////////////////////////////////////////
//YMUINewBuffPopupInfo
public class YMUINewBuffPopupInfo : YMUIPopupInfo
{
	public YMUINewBuffPopupInfo() : base( YMPopupType.YMPT_NEW_BUFF, YMUIPopupLayer.MIDDLE)
	{

		UIPoupPrefab = YMGlobalUI.GetInstance().PopupNewBuffPrefab;

	}
}
////////////////////////////////////////////////////////////////////
//YMUINewBuffPopup
public class YMUINewBuffPopup : YMUIPopup
{
	YMUINewBuffPopupInfo _UIPopupInfo;

	public GameObject TestAdObjects;

	public UILabel TitleLabel;
	public UILabel BufferLimitLabel;

	public int StrongEffectTableID;
	public int O2EffectTableID;
	public int DefanceEffectTableID;

	public List<UIButton> BuffButtons;
	public List<UILabel> BuffButtonLabels;


	public GameObject StaminaBuffObjects;
	
	YMUIBuffCommon _UIBuffCommon = new YMUIBuffCommon();

	/// <summary>
	/// A single WaitForSeconds is reused by every pass of the loop instead of allocating a new one
	/// each 0.3 s.
	/// </summary>
	WaitForSeconds BuffLimitCountDelay = new WaitForSeconds(0.3f);

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);


		
		_UIPopupInfo = UIPopupInfo as YMUINewBuffPopupInfo;		

		TitleLabel.text = YMDataManager.GetInstance().GetString(4750, "버프", YMLanguageType.Language);

		TestAdObjects.gameObject.SetActive(false);

		// ShowBuffStamina decides whether the stamina ad section is visible.
		if(YMUserDataManager.GetInstance().ShowBuffStamina)
		{
			StaminaBuffObjects.SetActive(true);
		}
		else
		{
			StaminaBuffObjects.SetActive(false);
		}

		// The loop has no exit, so it runs until Unity stops the coroutine with this object.
		StartCoroutine(UpdateBuffLimitCount());		
		

	}	

	/// <summary>
	/// Every 0.3 s it refreshes the buttons and writes 25 minus the used count, floored at 0. For
	/// example, 7 uses shows the localized prefix, a space and 18.
	/// </summary>
	IEnumerator UpdateBuffLimitCount()
	{
		while(true)
		{		

			UpdateButtons();

			int UseBuffCount = _UIBuffCommon.GetBuffCount(99);
			int Count = 25 - UseBuffCount;
			if(Count < 0)
				Count = 0;
		
		
			StringBuilder sb = new StringBuilder();
			sb.Append (YMDataManager.GetInstance().GetString(4756, "사용 가능 버프 횟수:", YMLanguageType.Language));
			sb.Append(" ");
			sb.Append(Count);


			BufferLimitLabel.text = sb.ToString();
			
			yield return BuffLimitCountDelay;
		}
	}


	/// <summary>
	/// Sets one of three states. With no uses left, all buttons are disabled with the plain label.
	/// If ShowBuffTime still equals DateTime.MinValue, no grant has happened and the buttons are
	/// enabled. Otherwise the buttons stay disabled with a countdown until 90 s after the last
	/// grant.
	/// </summary>
	void UpdateButtons()
	{		

		int UseBuffCount = _UIBuffCommon.GetBuffCount(99);
		int Count = 25 - UseBuffCount;

		if(Count <= 0)
		{
			BuffButtonEnable(false, TimeSpan.MinValue);
			Count = 0;
		}
		else
		{
			if(YMUserDataManager.GetInstance().ShowBuffTime == DateTime.MinValue)
			{
				BuffButtonEnable(true, TimeSpan.MinValue);
			}
			else
			{	
				DateTime ShowTime = YMUserDataManager.GetInstance().ShowBuffTime.AddSeconds(90);
					
				TimeSpan diffTime = ShowTime - DateTime.Now;
			
				if(diffTime.TotalSeconds > 0.0f)
				{
					BuffButtonEnable(false, diffTime);
				}
				else
				{
					BuffButtonEnable(true , TimeSpan.MinValue);
				}
			}
		}	

		
	}

	/// <summary>
	/// TimeSpan.MinValue means no countdown. Any other value shows minutes and seconds without
	/// padding, so 65 s remaining shows as 1:5.
	/// </summary>
	void BuffButtonEnable(bool Enable, TimeSpan DiffTime)
	{
		if(Enable)
		{
			for(int i=0; i<BuffButtons.Count; i++)
			{
				BuffButtons[i].isEnabled = true;
			}			

			for(int i=0; i<BuffButtonLabels.Count; i++)
			{
				BuffButtonLabels[i].text = YMDataManager.GetInstance().GetString(4758, "받 기", YMLanguageType.Language);
			}
			
		}
		else
		{
			for(int i=0; i<BuffButtons.Count; i++)
			{
				BuffButtons[i].isEnabled = false;
			}		
			
			string ButtonText = YMDataManager.GetInstance().GetString(4758, "받 기", YMLanguageType.Language);
			if(DiffTime != TimeSpan.MinValue)
			{
				ButtonText = string.Format(YMDataManager.GetInstance().GetString(4759, "받 기\n({0}:{1} 남음)", YMLanguageType.Language), DiffTime.Minutes, DiffTime.Seconds);
			}


			for(int i=0; i<BuffButtonLabels.Count; i++)
			{
				BuffButtonLabels[i].text = ButtonText;
			}

		
		}




	}

	public void StrongBuffClick()
	{
		_UIBuffCommon.UseBuff(YMPacket.YMBuffType.YMBT_STRONG);
	}

	public void O2BuffClick()
	{
		_UIBuffCommon.UseBuff(YMPacket.YMBuffType.YMBT_O2);
	}

	/// <summary>
	/// The defence button requests YMBT_SPEED, which BuffAck pairs with the defence effect.
	/// </summary>
	public void DefanceBuffClick()
	{
		_UIBuffCommon.UseBuff(YMPacket.YMBuffType.YMBT_SPEED);
	}

	public void StaminaBuffClick()
	{
		_UIBuffCommon.UseStaminaBuff();
	}

	/// <summary>
	/// The test handlers pass a null callback, so a test ad sends no grant request and changes no
	/// counters.
	/// </summary>
	public void TestUnityADClick()
	{
		YMDebug.Log(YMLogType.YMLOGTYPE_DEBUG,"Test UnityAD Click");	

		if(YMUnityAds.GetInstance().IsReady())
		{		
					
			YMUnityAds.GetInstance().Show(null);
		}
		else
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4760, "현재 볼 수 있는 광고가 없습니다.", YMLanguageType.Language),false);
		}

	}

	public void TestTapjoyADClick()
	{
		YMDebug.Log(YMLogType.YMLOGTYPE_DEBUG,"Test TapjoyAD Click");	
	}

	public void TestAdColonyClick()
	{
		YMDebug.Log(YMLogType.YMLOGTYPE_DEBUG,"Test AdColony Click");	
		if(YMAdColony.GetInstance().IsReady())
		{		
						
			YMAdColony.GetInstance().Show(null);
		}
		else
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4760, "현재 볼 수 있는 광고가 없습니다.", YMLanguageType.Language),false);
		}
	}

	public void TestAdmobDAClick()
	{
		YMDebug.Log(YMLogType.YMLOGTYPE_DEBUG,"Test AdmobDA Click");	
		// Shows the current interstitial and then loads the next one.
		YMGoogleAds.GetInstance().ShowInterstitialAd();
		YMGoogleAds.GetInstance().LoadInterstitialAd();
	}

	public void TestIgawDAClick()
	{
		YMDebug.Log(YMLogType.YMLOGTYPE_DEBUG,"Test IgawDA Click");	
		YMAdPopcon.GetInstance().ShowInterstitialAd();
	}

}
