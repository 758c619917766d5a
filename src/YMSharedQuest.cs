/*
 * Builds display strings for quests, rewards and item types by reading the quest, item, character
 * and reward tables and localized strings through the data manager. GetQuestMessage adds an
 * optional level tag, then, per quest type, appends the localized text and either a progress pair
 * or a single target. The progress pair is the user value from the quest manager over a target
 * from the table. Each method returns the literal "None" when the input matches no case;
 * GetRewardMessage also does so when a lookup misses. Progress reads 0 unless the quest manager
 * holds received state for the quest.
 */
using UnityEngine;
using System.Text;
using YMPacket;
using Shared;

public class YMSharedQuest
{
	/// <summary>
	/// Which of Value0, Value1 or Value2 holds the target differs per quest type, so each case
	/// reads its own field, and each case returns directly.
	/// </summary>
	public static string GetQuestMessage(YMQuestTable.YMQuestTableData QuestTableData)
	{
		StringBuilder NewMessage = new StringBuilder();
		// Stays 0 when the user has no stored state for the quest, so progress then shows as 0
		// over the target.
		int UserValue = 0;
		
		// Example: QuestLevel 3 gives the prefix "[Lv. 3] "; a level of 0 or less gives no prefix.
		if(QuestTableData.QuestLevel > 0)
		{
			NewMessage.Append ("[Lv. ");
			NewMessage.Append (QuestTableData.QuestLevel);
			NewMessage.Append ("] ");
		}
		
		switch(QuestTableData.QuestType)
		{
		case YMQuestType.YMQT_USE_ITEM_COUNT:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}

			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			
			// When Value0 is 0 and Value1 is an item table key, that item's name is appended in
			// brackets after the text. The target is Value2, and both numbers print without
			// grouping.
			if(QuestTableData.Value0 == 0)
			{
				YMItemTable Table = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
				if(Table.TableData.ContainsKey(QuestTableData.Value1))
				{
					NewMessage.Append(" [");
					NewMessage.Append(Table.TableData[QuestTableData.Value1].Name);
					NewMessage.Append("]");
				}
			}
			
			NewMessage.Append(" (");
			NewMessage.Append(UserValue);
			NewMessage.Append(" / ");
			NewMessage.Append(QuestTableData.Value2);
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
		// The target is Value2. "#,##0" adds group separators, so 12345 prints as 12,345 under a
		// culture that uses commas.
		case YMQuestType.YMQT_GET_ITEM_COUNT:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}
			
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (");
			NewMessage.Append(UserValue.ToString("#,##0"));
			NewMessage.Append(" / ");
			NewMessage.Append(QuestTableData.Value2.ToString("#,##0"));
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
		// Kill-monster progress uses Value1 as its target.
		case YMQuestType.YMQT_KILL_MONSTER_COUNT:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}
			
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (");
			NewMessage.Append(UserValue.ToString("#,##0"));
			NewMessage.Append(" / ");
			NewMessage.Append(QuestTableData.Value1.ToString("#,##0"));
			NewMessage.Append(")");
			return NewMessage.ToString();	
		}

		// Shows only the target distance from Value1 with an m suffix and no user progress, for
		// example " (1,500m)" for 1500.
		case YMQuestType.YMQT_MAP_GOAL:
		{
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (");
			NewMessage.Append(QuestTableData.Value1.ToString("#,##0"));
			NewMessage.Append("m)");
			return NewMessage.ToString();
		}
		// Tile-break progress uses Value1 as its target.
		case YMQuestType.YMQT_TILE_BREAK_COUNT:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}
			
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (");
			NewMessage.Append(UserValue.ToString("#,##0"));
			NewMessage.Append(" / ");
			NewMessage.Append(QuestTableData.Value1.ToString("#,##0"));
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
		
		// Enchant progress uses Value0 as its target.
		case YMQuestType.YMQT_ENCHANT_COUNT:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}
			
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (");
			NewMessage.Append(UserValue.ToString("#,##0"));
			NewMessage.Append(" / ");
			NewMessage.Append(QuestTableData.Value0.ToString("#,##0"));
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
		
		// Buy-item progress uses Value2 as its target.
		case YMQuestType.YMQT_BUY_ITEM_COUNT:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}
			
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (");
			NewMessage.Append(UserValue.ToString("#,##0"));
			NewMessage.Append(" / ");
			NewMessage.Append(QuestTableData.Value2.ToString("#,##0"));
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
			
		// The bracketed character description comes before the localized text, unlike the use-item
		// case where the name follows it. Only the required level from Value1 is shown, as "
		// (Lv.N)".
		case YMQuestType.YMQT_CHARACTER_LEVEL:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}
			
			if(QuestTableData.Value0 != 0)
			{
				YMCharacterTable Table = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER) as YMCharacterTable;
				if(Table.TableData.ContainsKey(QuestTableData.Value0))
				{
					NewMessage.Append(" [");
					NewMessage.Append(Table.TableData[QuestTableData.Value0].Desc);
					NewMessage.Append("]");
				}
			}
			
			
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (Lv.");
			NewMessage.Append(QuestTableData.Value1);
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
		// Only the required level from Value0 is shown, with no user progress.
		case YMQuestType.YMQT_USER_LEVEL:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}

			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (Lv.");
			NewMessage.Append(QuestTableData.Value0);
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
		
		// Compose progress uses Value0 as its target.
		case YMQuestType.YMQT_COMPOSE_COUNT:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}
			
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (");
			NewMessage.Append(UserValue.ToString("#,##0"));
			NewMessage.Append(" / ");
			NewMessage.Append(QuestTableData.Value0.ToString("#,##0"));
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
			
		case YMQuestType.YMQT_BUFF_COUNT:
		{
			YMPacketUserQuestReceivedInfo Value =  YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}
			
			// A Value0 of 1, 2 or 3 picks a localized buff name by a fixed string ID. Any other
			// nonzero value prints None inside the brackets, and 0 omits the tag. The target is
			// Value1, and numbers print without grouping.
			if(QuestTableData.Value0 != 0)
			{
				NewMessage.Append(" [");
				if(QuestTableData.Value0 == 1)
				{
					NewMessage.Append(YMDataManager.GetInstance().GetString(1655, "굴착력", YMLanguageType.Language));
				}
				else if(QuestTableData.Value0 == 2)
				{
					NewMessage.Append(YMDataManager.GetInstance().GetString(1656, "산소", YMLanguageType.Language));
				}
				else if(QuestTableData.Value0 == 3)
				{
					NewMessage.Append(YMDataManager.GetInstance().GetString(1657, "이동력", YMLanguageType.Language));
				}
				else
				{
					NewMessage.Append("None");
				}
				NewMessage.Append("]");
			}
			
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (");
			NewMessage.Append(UserValue);
			NewMessage.Append(" / ");
			NewMessage.Append(QuestTableData.Value1);
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
			
		// The user count prints without grouping, while the target from Value1 is grouped.
		case YMQuestType.YMQT_KILL_BOSS_COUNT:
		{
			YMPacketUserQuestReceivedInfo Value = YMQuestManager.GetInstance().GetUserQuestInfo(QuestTableData.QuestID);
			if(Value != null)
			{
				UserValue = Value.value0;
			}
			
			string LocalizationString = YMDataManager.GetInstance().GetString(QuestTableData.LocalizationTableID, "Quest Message", YMLanguageType.Language);
			NewMessage.Append(LocalizationString);
			NewMessage.Append(" (");
			NewMessage.Append(UserValue);
			NewMessage.Append(" / ");
			NewMessage.Append(QuestTableData.Value1.ToString("#,##0"));
			NewMessage.Append(")");
			return NewMessage.ToString();
		}
		}
		// Reached by any quest type that has no case above.
		return "None";
	}
	
	/// <summary>
	/// Returns "None" for a RewardID of 0 or less, for a reward absent from the reward table, or
	/// for a reward item absent from the item table. Otherwise it gives the item name and count,
	/// and adds an experience part only when UserExp is positive. Example: count 1500 and UserExp
	/// 200 give "&lt;item&gt; (1,500) , &lt;exp label&gt; (200)".
	/// </summary>
	public static string GetRewardMessage(YMQuestTable.YMQuestTableData QuestTableData)
	{
		if(QuestTableData.RewardID <= 0)
		{
			return "None";
		}

		YMRewardTable Table = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_REWARD) as YMRewardTable;
		if(Table.TableData.ContainsKey(QuestTableData.RewardID) == false)
		{
			return "None";
		}
		
		YMRewardTable.YMRewardTableData RewardTableData = Table.TableData[QuestTableData.RewardID];
		
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		
		if(ItemTable.TableData.ContainsKey(RewardTableData.ItemID) == false)
		{
			return "None";
		}
		
		StringBuilder NewMessage = new StringBuilder();
		NewMessage.Append(YMDataManager.GetInstance().GetItemName(RewardTableData.ItemID, YMLanguageType.Language));
		NewMessage.Append(" (");
		NewMessage.Append(RewardTableData.ItemCount.ToString("#,##0"));
		NewMessage.Append(")");
		if(RewardTableData.UserExp > 0)
		{
			NewMessage.Append(" , ");
			NewMessage.Append(YMDataManager.GetInstance().GetString(4009, "경험치", YMLanguageType.Language));
			NewMessage.Append(" (");
			NewMessage.Append(RewardTableData.UserExp.ToString("#,##0"));
			NewMessage.Append(")");
		}
		return NewMessage.ToString();
	}

	/// <summary>
	/// Maps each handled item type to a localized label by passing a fixed string ID and a default
	/// text to the data manager; any other type gives "None".
	/// </summary>
	public static string GetItemTypeString(YMItemType ItemType)
	{
		switch(ItemType)
		{
		case YMItemType.YMIT_RESOURCES_PIECE:
			return YMDataManager.GetInstance().GetString(4211, "자원", YMLanguageType.Language);
		case YMItemType.YMIT_CHARACTER_PIECE:
			return YMDataManager.GetInstance().GetString(4201, "캐릭터 조각", YMLanguageType.Language);
		case YMItemType.YMIT_MINERAL:
			return YMDataManager.GetInstance().GetString(4202, "광물", YMLanguageType.Language);
		case YMItemType.YMIT_CHARACTER:
			return YMDataManager.GetInstance().GetString(4203, "캐릭터", YMLanguageType.Language);
		case YMItemType.YMIT_USE_ITEM:
			return YMDataManager.GetInstance().GetString(4204, "사용 아이템", YMLanguageType.Language);
		case YMItemType.YMIT_MATERIAL_ITEM:
			return YMDataManager.GetInstance().GetString(4205, "재료 아이템", YMLanguageType.Language);
		case YMItemType.YMIT_EXCAVATOR_ITEM:
			return YMDataManager.GetInstance().GetString(4206, "굴착기", YMLanguageType.Language);
		case YMItemType.YMIT_REPAIR_ITEM:
			return YMDataManager.GetInstance().GetString(4207, "수리 아이템", YMLanguageType.Language);
		case YMItemType.YMIT_RANDOM_BOX:
			return YMDataManager.GetInstance().GetString(4208, "랜덤 박스", YMLanguageType.Language);
		case YMItemType.YMIT_MONEY:
			return YMDataManager.GetInstance().GetString(4209, "코인", YMLanguageType.Language);
		case YMItemType.YMIT_CASH:
			return YMDataManager.GetInstance().GetString(4210, "캐시", YMLanguageType.Language);
		case YMItemType.YMIT_MINERAL_PIECE:
			return YMDataManager.GetInstance().GetString(4200, "광물 조각", YMLanguageType.Language);
		}
		return "None";
	}
}
