/*
 * Shows another player's character details from the rank-detail packet in the popup info: a title
 * with the nickname, cash and money, a character card whose level comes from the experience table,
 * one icon per equipment slot, an experience gauge, and total and weekly rank. Initialize fills
 * every widget once. It hides the popup manager's MiddleTopInfos bar, and DestoryPopup shows that
 * bar again. The equipped items are also copied into CharacterInfoObject's three parallel lists.
 * The click handlers open a card info popup, using either the values stored on the pressed icon or
 * the character ID and the level cached during Initialize.
 */
using UnityEngine;
using YMCommonDLL;
using System.Collections.Generic;

public class YMUIRankDetailPopup : YMUIPopup
{
	private YMUIRankDetailPopupInfo _UIPopupInfo;
	public UILabel TitleLabel;

	public YMUINumberAnimation MoneyAniLabel;
	public YMUINumberAnimation CashAniLabel;
	
	public GameObject CardParentObject;
	public List<GameObject> ItemObjects;

	public YMCharacterInfoObject CharacterInfoObject;
	public YMCharacterExpGaugeObject CharacterExpGaugeObject;

	public UISprite BGWeaponSprite;
	public UISprite BGO2Sprite;
	public UISprite BGDefenseSprite;

	// 더미
	public GameObject O2ItemObject;
	public GameObject BombItemObject;
	public GameObject DynamiteItemObject;

	// Character Rank
	public GameObject TotalRankImageObjects;
	public UISprite TotalRankImageSprite;
	public UILabel TotalRankImageLabel;
	public UILabel TotalRankLabel;

	public GameObject WeekRankImageObjects;
	public UISprite WeekRankImageSprite;
	public UILabel WeekRankImageLabel;
	public UILabel WeekRankLabel;

	private YMUICharacterCardObject _CharacterCardObject;
	private int _CharacterLevel;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);

		// Expects a YMUIRankDetailPopupInfo; every later step reads PacketRankDetail through this
		// field.
		_UIPopupInfo = UIPopupInfo as YMUIRankDetailPopupInfo;

		// With no detail packet the popup keeps its prefab defaults and the top info bar is not
		// hidden, although DestoryPopup still re-enables it.
		if(_UIPopupInfo.PacketRankDetail == null)
		{
			return;
		}

        TitleLabel.text = string.Format(YMDataManager.GetInstance().GetString(4400, "{0:s} 님의 캐릭터 정보", YMLanguageType.Language), _UIPopupInfo.PacketRankDetail.NickName);

		if(CashAniLabel != null)
		{
			// 캐시
			CashAniLabel.SetNumber(_UIPopupInfo.PacketRankDetail.Cash);
		}
			
		if(MoneyAniLabel != null)
		{
			// 머니
			MoneyAniLabel.SetNumber(_UIPopupInfo.PacketRankDetail.Money);
		}

		// 캐릭터
		GameObject characterCardObject = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CharacterCardObjectPrefab);
		_CharacterCardObject = characterCardObject.GetComponent<YMUICharacterCardObject>();
		_CharacterCardObject.SetCardItem(_UIPopupInfo.PacketRankDetail.CharacterItemID);
	
		YMCharacterExpTable CharacterExpTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
		// The stored experience total is turned into a level by the experience table, so the
		// packet carries experience rather than level.
		YMCharacterExpTable.CharacterExpTableData CharacterExpTableData = CharacterExpTable.GetExpTableDataExp(_UIPopupInfo.PacketRankDetail.CharacterExp);

		_CharacterCardObject.SetCardLevel(CharacterExpTableData.Level);
		// Cached so that CharacterIconClick can pass the same level without looking it up in the
		// table again.
		_CharacterLevel = CharacterExpTableData.Level;

		int BoosterSpeedValue = 0;
		int CharacterSpeedValue = 0;
		YMLocalPlayerObject ownPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
		if(ownPlayer != null)
		{
			BoosterSpeedValue = (int)ownPlayer.MaxBoosterSpeedEx;
			CharacterSpeedValue = (int)ownPlayer.MaxCharacterSpeed;
		}

		// 캐릭터 정보
		CharacterInfoObject.CharacterItemID = _UIPopupInfo.PacketRankDetail.CharacterItemID;
		CharacterInfoObject.CharacterExp = _UIPopupInfo.PacketRankDetail.CharacterExp;

		// The three lists are cleared together and filled together below, so entry n of each list
		// describes the same item.
		CharacterInfoObject.EquipItems.Clear();
		CharacterInfoObject.EquipItemExps.Clear();
		CharacterInfoObject.EquipItemEnchants.Clear();

		// 장착 장비
		for(int i = 0; i < ItemObjects.Count; i++)
		{
            // Slot i's unique ID is resolved against the packet's own item list; an ID of zero or
            // less, or one not in the list, yields null.
            YMPacket.YMPacketUserItemInfo UserItemInfo = GetUserItemInfo(_UIPopupInfo.PacketRankDetail.EquipItems[i]);

			GameObject iconObject = NGUITools.AddChild(ItemObjects[i], YMGlobalUI.GetInstance().IconObjectPrefab);
			YMUIIconObject ItemIconObject = iconObject.GetComponent<YMUIIconObject>();
			
			// Only found items go into CharacterInfoObject, so list positions do not match slot
			// positions: with slots 0 and 2 filled and slot 1 empty, the lists hold two entries.
			if(UserItemInfo != null)	
			{
				InitializeItemIcon(ItemIconObject, UserItemInfo.ItemID, UserItemInfo.ItemCount, UserItemInfo.Exp, UserItemInfo.EnchantCount);
				
				CharacterInfoObject.EquipItems.Add(UserItemInfo.ItemID);
				CharacterInfoObject.EquipItemExps.Add(UserItemInfo.Exp);
				CharacterInfoObject.EquipItemEnchants.Add((int)UserItemInfo.EnchantCount);
			}
			else
			{ 
				// Empty slots 3, 4 and 5 still get an icon, built from a fixed item ID with zero
				// count, experience and enchant; any other empty slot is cleared through item ID
				// 0.
				if(i == 3)
				{
					// 폭탄
					InitializeItemIcon(ItemIconObject, 3000, 0, 0, 0);
				}
				else if(i == 4)
				{
					// 다이나마이트
					InitializeItemIcon(ItemIconObject, 3500, 0, 0, 0);
				}
				else if(i == 5)
				{
					// 드릴
					InitializeItemIcon(ItemIconObject, 4000, 0, 0, 0);
				}
				else
				{
					// None
					InitializeItemIcon(ItemIconObject, 0, 0, 0, 0);
				}
			}
		}

		// 경험치 게이지
		CharacterExpGaugeObject.CharacterExp = _UIPopupInfo.PacketRankDetail.CharacterExp;

		// 랭킹
		UpdateRank();

		// Hidden for as long as this popup is open; DestoryPopup restores it before the base
		// teardown.
		YMUIPopupManager.GetInstance().MiddleTopInfos.gameObject.SetActive(false);
	}

	protected override void DestoryPopup()
	{
		YMUIPopupManager.GetInstance().MiddleTopInfos.gameObject.SetActive(true);

		base.DestoryPopup();
	}

	/// <summary>
	/// A rank of zero or less means the player is not ranked: the label gets the fixed not-ranked
	/// string and the rank image group is hidden. A positive rank formats the number into the label
	/// and picks a sprite.
	/// </summary>
	void UpdateRank()
	{
		// 전체 랭킹
		if(_UIPopupInfo.PacketRankDetail.TotalRank > 0)
		{
			TotalRankLabel.text = string.Format(YMDataManager.GetInstance().GetString(4401, "전체 랭크 {0}위", YMLanguageType.Language), _UIPopupInfo.PacketRankDetail.TotalRank); 
			TotalRankImageObjects.SetActive(true);

			SetRankImageSprite(_UIPopupInfo.PacketRankDetail.TotalRank, TotalRankImageSprite, TotalRankImageLabel);
		}
		else
		{
			TotalRankLabel.text = YMDataManager.GetInstance().GetString(4402, "전체 랭크: 순위권 밖", YMLanguageType.Language); 
			TotalRankImageObjects.SetActive(false);
		}

		// 주간 랭킹
		if(_UIPopupInfo.PacketRankDetail.WeekRank > 0)
		{
			WeekRankLabel.text = string.Format(YMDataManager.GetInstance().GetString(4403, "주간 랭크 {0}위", YMLanguageType.Language), _UIPopupInfo.PacketRankDetail.WeekRank); 
			WeekRankImageObjects.SetActive(true);

			SetRankImageSprite(_UIPopupInfo.PacketRankDetail.WeekRank, WeekRankImageSprite, WeekRankImageLabel);
		}
		else
		{
			WeekRankLabel.text = YMDataManager.GetInstance().GetString(4404, "주간 랭크: 순위권 밖", YMLanguageType.Language); 
			WeekRankImageObjects.SetActive(false);
		}
	}

	void SetRankImageSprite(short Rank, UISprite ImageSprite, UILabel RankImageLabel)
	{
		// The number is always written, so the image label shows the exact rank even when the
		// sprite is the generic one.
		RankImageLabel.text = Rank.ToString();

		// Only ranks 1 to 3 get their own sprites; rank 7, for example, gets "RankingNone" with
		// the label "7".
		if(Rank == 1)
		{
			ImageSprite.spriteName = "Ranking1";
		}
		else if(Rank == 2)
		{
			ImageSprite.spriteName = "Ranking2";
		}
		else if(Rank == 3)
		{
			ImageSprite.spriteName = "Ranking3";
		}
		else
		{
			ImageSprite.spriteName = "RankingNone";
		}
	}

	/// <summary>
	/// Builds one slot icon from the item table. If the table is missing or the ID is unknown, the
	/// method returns and leaves the icon as created. IDs of zero or less clear the icon.
	/// </summary>
	void InitializeItemIcon(YMUIIconObject IconObject, int ItemID, int ItemCount, int Exp, int EnchantCount)
	{
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
		if(ItemTable == null)
		{
			return;
		}

		if(ItemID <= 0)
		{
			IconObject.SetItem((YMBagItemObject)null);
			return;
		}

		if(ItemTable.TableData.ContainsKey((int)ItemID) == false)
		{
			return;
		}
		
		YMItemTable.ItemTableData ItemTableData = ItemTable.TableData[(int)ItemID];
		// The weapon, O2 and defense branches differ only in which background sprite they hide.
		// Each of the three is a single field shared by all slots, so any item of that type hides
		// it.
		if(ItemTableData.EquipType == YMPacket.YMEquipType.YMUET_WEAPON)
		{
			// 무기
			BGWeaponSprite.gameObject.SetActive(false);

			IconObject.SetItem(ItemID, ItemCount, EnchantCount, false, false);
			IconObject.SetItemGrade(ItemTableData.Grade, true);
			IconObject.SetItemLevelExp(ItemTableData.Grade, Exp, true);
			IconObject.SetParticleScale(1.3f);
		}
		else if(ItemTableData.EquipType == YMPacket.YMEquipType.YMUET_O2)
		{
			// O2
			BGO2Sprite.gameObject.SetActive(false);

			IconObject.SetItem(ItemID, ItemCount, EnchantCount, false, false);
			IconObject.SetItemGrade(ItemTableData.Grade, true);
			IconObject.SetItemLevelExp(ItemTableData.Grade, Exp, true);
			IconObject.SetParticleScale(1.3f);
		}
		else if(ItemTableData.EquipType == YMPacket.YMEquipType.YMUET_DEFENSE)
		{
			// 방어구
			BGDefenseSprite.gameObject.SetActive(false);

			IconObject.SetItem(ItemID, ItemCount, EnchantCount, false, false);
			IconObject.SetItemGrade(ItemTableData.Grade, true);
			IconObject.SetItemLevelExp(ItemTableData.Grade, Exp, true);
			IconObject.SetParticleScale(1.3f);
		}
		else
		{
			// 아이템
			if(ItemCount > 0)
			{
				IconObject.SetItem(ItemID, ItemCount, EnchantCount, true, false);
				IconObject.SetItemGrade(ItemTableData.Grade, false);
				IconObject.SetItemLevel(ItemTableData.ItemLevel, true);
			}
			else
			{
				IconObject.SetItem(ItemID, 0, 0, false, true);
				IconObject.SetItemGrade(Shared.YMItemGrade.GRADE_NONE, false);
				IconObject.SetItemLevel(0, false);
			}
		}
	}

	/// <summary>
	/// Linear search of the packet's item list; the first entry with a matching unique ID wins.
	/// </summary>
	YMPacket.YMPacketUserItemInfo GetUserItemInfo(long ItemUniqueID)
	{
		if(ItemUniqueID <= 0) return null;

		for(int i = 0; i < _UIPopupInfo.PacketRankDetail.UserItemInfos.Count; i++)
		{
			if(_UIPopupInfo.PacketRankDetail.UserItemInfos[i].ItemUniqueID == ItemUniqueID)
			{
				return _UIPopupInfo.PacketRankDetail.UserItemInfos[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Finds the icon under the pressed widget. A stored _BeforeItemID of zero or less marks an
	/// empty slot, and no popup opens for it.
	/// </summary>
	public void ItemIconClick()
	{
		if(UICamera.currentTouch == null) return;
		if(UICamera.currentTouch.pressed == null) return;

		YMUIIconObject IconObject = UICamera.currentTouch.pressed.gameObject.GetComponentInChildren<YMUIIconObject>();

		if(IconObject != null)
		{
			if(IconObject._BeforeItemID <= 0) return;

			// Copies the values the icon recorded when its item was set, so the card popup matches
			// what the slot shows.
			YMUICardInfoPopupInfo UICardInfoPopupInfo = new YMUICardInfoPopupInfo();
			UICardInfoPopupInfo.ItemID = IconObject._BeforeItemID;
			UICardInfoPopupInfo.ItemCount = IconObject._BeforeItemCount;
			UICardInfoPopupInfo.ItemLevel = IconObject._BeforeLevel;
			UICardInfoPopupInfo.EnchantCount = IconObject._BeforeEnchantCount;

			YMUIPopupManager.GetInstance().Popup(UICardInfoPopupInfo);
		}
	}

	public void CharacterIconClick()
	{
		// The character card is always shown as a single unenchanted item at the level computed in
		// Initialize.
		YMUICardInfoPopupInfo UICardInfoPopupInfo = new YMUICardInfoPopupInfo();
		UICardInfoPopupInfo.ItemID = _UIPopupInfo.PacketRankDetail.CharacterItemID;
		UICardInfoPopupInfo.ItemCount = 1;

		UICardInfoPopupInfo.ItemLevel = _CharacterLevel;

		UICardInfoPopupInfo.EnchantCount = 0;

		YMUIPopupManager.GetInstance().Popup(UICardInfoPopupInfo);
	}
}
