/*
 * Handles the server's replies to equip, unequip and achievement-title change requests. Each
 * handler first checks the result code; on failure it shows an error popup with a localized reason
 * from a matching helper and changes nothing. On success it updates the shared user info (equip
 * slot or selected achievement), copies Strong, O2 and Defense from the packet's stat block, and
 * refreshes the local player's stats if a player object exists. Only the equip and unequip
 * handlers then run the EquipChange delegates.
 */
using UnityEngine;

public class YMNetworkUserInfo
{
	/// <summary>
	/// 유저 아이템 기능 처리(요청의 응답)	
	/// </summary>
	/// <param name="MMPacketUserEquipItemAck"></param>
	
	public static void UserEquipItemAck(YMPacket.YMMMPacketUserEquipItemAck MMPacketUserEquipItemAck)
	{
		// Any result other than SUCCESS ends the handler after the popup, so the slot and stats
		// keep their old values.
		if(MMPacketUserEquipItemAck.m_Result != YMPacket.YMMMPacketUserEquipItemAck.YMMMPacketResultType.SUCCESS)	// 장착 실패
		{
			// 에러 메시지 처리~
            YMUIPopupManager.GetInstance().MessageBox(   YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                         GetErrorMessage(MMPacketUserEquipItemAck.m_Result), 
                                                         null, 
                                                         false);
			
			return;
		}
		
		// 아이템 장착
		YMBagItemObject Item = YMBagManager.GetInstance().GetBagItem(MMPacketUserEquipItemAck.m_EquipItemUniqueID);
		
		// Returning here also skips the stat update, so the stats sent in this packet are dropped
		// when the item is not found in the bag.
		if(Item == null)	// 가방에 해당 아이템이 없다~ Ack 이전에 먼저 체크했어야 했다...
		{
			return;
		}
		
		// The bag item's table equip type picks the slot index in EquipItem.
		YMPacket.YMUserEquipType EquipType = YMGlobalFunc.GetEquipTypeToUserEquipType(Item.ItemTableData.EquipType);
		
		// YMUET_ITEM_MAX is never used as a slot index; it ends the handler the same way a missing
		// item does.
		if(EquipType == YMPacket.YMUserEquipType.YMUET_ITEM_MAX)
		{
			return;
		}
		
		Shared.YMUserInfo UserInfo = YMUserDataManager.GetInstance().UserInfo;

		// The slot stores the item's unique ID, not its table ID, matching how the bag is looked
		// up.
		UserInfo.EquipItem[(int)EquipType] = Item.ItemUniqueID;

		// 스텟 업데이트~
		YMPacket.YMPacketUserStat PacketUserStat = MMPacketUserEquipItemAck.m_UserStat;
		
		// Only these three stats are copied from the packet; other fields of the user info are
		// left as they were.
		UserInfo.Strong = PacketUserStat.Strong;
		UserInfo.O2 = PacketUserStat.O2;
		UserInfo.Defense = PacketUserStat.Defense;
		
		// The local player can be absent, for example outside a game scene, so the stat refresh is
		// optional while the user info above is always updated.
		YMLocalPlayerObject MyPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
		
		if(MyPlayer != null)
		{
			MyPlayer.UpdateStat();
		}
		
        // Listeners on EquipChange run last, after both the slot and the stats hold their new
        // values.
        if (EventDelegate.IsValid(YMUserDataManager.GetInstance().EquipChange) == true)
        {
            EventDelegate.Execute(YMUserDataManager.GetInstance().EquipChange);
        }
	}
	
	/// <summary>
	/// 장비 장착 실패 이유
	/// </summary>
	/// <param name="ResultType"></param>
	/// <returns></returns>
	static string GetErrorMessage(YMPacket.YMMMPacketUserEquipItemAck.YMMMPacketResultType ResultType)
    {
		// Each failure code maps to a localized string; the numeric first argument is the string
		// key passed to the data manager.
		switch(ResultType)
		{
			case YMPacket.YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_LEVEL_LIMIT:    // 레벨 제한
                return YMDataManager.GetInstance().GetString(21, "사용가능한 레벨이 아닙니다.", YMLanguageType.Language);

			case YMPacket.YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_NOT_IN_THE_ROOM:// 로비에서만 장착 가능
                return YMDataManager.GetInstance().GetString(20, "유효한 장소가 아닙니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_USING_ITEM:     // 이미 사용중인 아이템
                return YMDataManager.GetInstance().GetString(22, "사용할 수 있는 아이템이 아닙니다.", YMLanguageType.Language);

			case YMPacket.YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM:	// 아이템을 소유하지 않음
                return YMDataManager.GetInstance().GetString(18, "보유한 아이템이 없습니다.", YMLanguageType.Language);

			case YMPacket.YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID://잘못된 아이템 ID
                return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language);

			case YMPacket.YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_INVALED_ITEM:	// 장비 유효성 판단 실패 or 다른 장비를 착용하려 함 or 같은 자리에 이미 장착 상태
                return YMDataManager.GetInstance().GetString(19, "장착된 아이템이 없습니다.", YMLanguageType.Language);

			case YMPacket.YMMMPacketUserEquipItemAck.YMMMPacketResultType.ERROR_DB:	// DB 에러
                return YMDataManager.GetInstance().GetString(1360, "아이템 착용 DB 에러", YMLanguageType.Language);
		}
		
		// Result codes not listed above, including SUCCESS, produce the literal text "None".
		return "None";
	}
	
	/// <summary>
	/// 착용 장비 해제 이벤트 핸들러
	/// </summary>
	/// <param name="MMPacketUserUnEquipItemAck"></param>
	public static void UserUnEquipItemAck(YMPacket.YMMMPacketUserUnEquipItemAck MMPacketUserUnEquipItemAck)
	{
		// Unequip failures all show one fixed message rather than a per-code reason.
		if(MMPacketUserUnEquipItemAck.m_Result != YMPacket.YMMMPacketUserUnEquipItemAck.YMMMPacketResultType.SUCCESS)	// 해제 실패
		{
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                      YMDataManager.GetInstance().GetString(1361, "장비를 해제할 수 없습니다.",YMLanguageType.Language),
                                                      null, 
                                                      false);
			
			return;
		}
		
		// 장착 해제
		YMBagItemObject Item = YMBagManager.GetInstance().GetBagItem(MMPacketUserUnEquipItemAck.m_UnEquipItemUniqueID);
		
		// The unequip packet carries the item's unique ID, so the same bag lookup and slot mapping
		// as equip decide which slot to clear.
		if(Item == null)	// 가방에 해당 아이템이 없다~ Ack 이전에 먼저 체크했어야 했다...
		{
			return;
		}
		
		YMPacket.YMUserEquipType EquipType = YMGlobalFunc.GetEquipTypeToUserEquipType(Item.ItemTableData.EquipType);
		
		if(EquipType == YMPacket.YMUserEquipType.YMUET_ITEM_MAX)
		{
			return;
		}
		
		Shared.YMUserInfo UserInfo = YMUserDataManager.GetInstance().UserInfo;

		// Writing 0 clears the slot; equip writes the item's unique ID here.
		UserInfo.EquipItem[(int)EquipType] = 0;

		// 스텟 업데이트~
		YMPacket.YMPacketUserStat PacketUserStat = MMPacketUserUnEquipItemAck.m_UserStat;
		
		UserInfo.Strong = PacketUserStat.Strong;
		UserInfo.O2 = PacketUserStat.O2;
		UserInfo.Defense = PacketUserStat.Defense;
		
		YMLocalPlayerObject MyPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
		
		if(MyPlayer != null)
		{
			MyPlayer.UpdateStat();
		}
		
        // Listeners see the cleared slot and the new stats.
        if (EventDelegate.IsValid(YMUserDataManager.GetInstance().EquipChange) == true)
        {
            EventDelegate.Execute(YMUserDataManager.GetInstance().EquipChange);
        }
	}

    /// <summary>
    /// 업적 별칭 변경 Ack
    /// </summary>
    /// <param name="MMChangeAppellationAck"></param>
    public static void ChangeAppellationAck(YMPacket.YMMMChangeAppellationAck MMChangeAppellationAck)
    {
        // The title change uses its own result enum, so its reason comes from
        // GetAppellationErrorMessage.
        if (MMChangeAppellationAck.m_Result != YMPacket.YMMMChangeAppellationAck.YMMMPacketResultType.SUCCESS)	// 업적 별칭 변경 실패
        {
            // 에러 메시지 처리~
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                          GetAppellationErrorMessage(MMChangeAppellationAck.m_Result),
                                                          null,
                                                          false);

            return;
        }


        //업적 별칭 갱신
        Shared.YMUserInfo UserInfo = YMUserDataManager.GetInstance().UserInfo;
        // The achievement ID is stored as sent by the server, with no check against local data.
        UserInfo.SelectAchivementID = MMChangeAppellationAck.m_SelectAchivementID;

        // 스텟 업데이트~
        YMPacket.YMPacketUserStat PacketUserStat = MMChangeAppellationAck.m_UserStat;

        UserInfo.Strong = PacketUserStat.Strong;
        UserInfo.O2 = PacketUserStat.O2;
        UserInfo.Defense = PacketUserStat.Defense;

        // Unlike equip and unequip, this handler does not run the EquipChange delegates.
        YMLocalPlayerObject MyPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        
        if (MyPlayer != null)
        {
            MyPlayer.UpdateStat();
        }
    }

    /// <summary>
    /// 업적 별칭 변경 실패 이유
    /// </summary>
    /// <param name="ResultType"></param>
    /// <returns></returns>
    static string GetAppellationErrorMessage(YMPacket.YMMMChangeAppellationAck.YMMMPacketResultType ResultType)
    {

        // Only ERROR_QUEST has a specific message.
        switch (ResultType)
        {
            case YMPacket.YMMMChangeAppellationAck.YMMMPacketResultType.ERROR_QUEST:
                return YMDataManager.GetInstance().GetString(540, "해당 업적을 선택할 수 없습니다.", YMLanguageType.Language);
        }

        // Every other code, including SUCCESS, yields "None".
        return "None";
    }
}
