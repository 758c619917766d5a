using System.Collections.Generic;
using Shared;
using YMPacket;

/// <summary>
/// Inputs and results of one stat calculation. The three equip lists run in step: index N of each
/// is the same equipped item. The Character* results are the character's own share (its item row,
/// its level row for CharacterExp and the selected achievement), the Item* results the share of
/// the equipped items. A value type: YMCharacterInfoObject keeps one as its last calculated set.
/// </summary>
public struct YMCalcStatInfo
{
    public int          CharacterItemID;
    public int          CharacterExp;
    public int          AchivementID;
    public List<int>    EquipItemIDs;
    public List<int>    EquipItemExps;
    public List<int>    EquipItemEnchants;

    public int          CharacterStrong;
    public int          CharacterO2;
    public int          CharacterDefense;
    public int          CharacterSpeed;
    public int          CharacterBoosterSpeed;

    public int          ItemStrong;
    public int          ItemO2;
    public int          ItemDefense;
    public int          ItemSpeed;
    public int          ItemBoosterSpeed;
}

/// <summary>
/// Sums the stats of a character and its equipment from the data tables.
/// </summary>
public static class YMCalcStat
{
    public static void CalcStat(ref YMCalcStatInfo Info)
    {
        Info.CharacterStrong = Info.CharacterO2 = Info.CharacterDefense = Info.CharacterSpeed = 0;
        Info.ItemStrong = Info.ItemO2 = Info.ItemDefense = Info.ItemSpeed = 0;

        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (ItemTable == null)
        {
            Info.CharacterBoosterSpeed = Info.ItemBoosterSpeed = 0;
            return;
        }

        #region Character
        YMItemTable.ItemTableData CharacterItemData;
        if (ItemTable.TableData.TryGetValue(Info.CharacterItemID, out CharacterItemData))
        {
            Info.CharacterStrong    += CharacterItemData.AddStr;
            Info.CharacterO2        += CharacterItemData.AddO2;
            Info.CharacterDefense   += CharacterItemData.AddDefense;
            Info.CharacterSpeed     += CharacterItemData.AddSpeed;
        }

        YMCharacterExpTable.CharacterExpTableData LevelData = GetCharacterLevelData(Info.CharacterExp);
        if (LevelData != null)
        {
            Info.CharacterStrong    += LevelData.AddStr;
            Info.CharacterO2        += LevelData.AddO2;
            Info.CharacterDefense   += LevelData.AddDefense;
            Info.CharacterSpeed     += LevelData.AddSpeed;
        }

        YMAchievementsTable AchievementsTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ACHIEVEMENTS) as YMAchievementsTable;
        YMAchievementsTable.YMAchievementTableData AchievementData;
        if (AchievementsTable != null && AchievementsTable.TableData.TryGetValue(Info.AchivementID, out AchievementData))
        {
            Info.CharacterStrong    += AchievementData.AddStr;
            Info.CharacterO2        += AchievementData.AddO2;
            Info.CharacterDefense   += AchievementData.AddDefense;
            Info.CharacterSpeed     += AchievementData.AddSpeed;
        }
        #endregion

        #region Items
        if (Info.EquipItemIDs != null)
        {
            for (int i = 0; i < Info.EquipItemIDs.Count; ++i)
            {
                YMItemTable.ItemTableData ItemData;
                if (ItemTable.TableData.TryGetValue(Info.EquipItemIDs[i], out ItemData) == false)
                {
                    continue;
                }

                int Exp = (Info.EquipItemExps != null && i < Info.EquipItemExps.Count) ? Info.EquipItemExps[i] : 0;
                int EnchantCount = (Info.EquipItemEnchants != null && i < Info.EquipItemEnchants.Count) ? Info.EquipItemEnchants[i] : 0;

                int AddStr, AddO2, AddDefense;
                GetItemStat(ItemData, Exp, EnchantCount, out AddStr, out AddO2, out AddDefense);

                Info.ItemStrong     += AddStr;
                Info.ItemO2         += AddO2;
                Info.ItemDefense    += AddDefense;
                Info.ItemSpeed      += ItemData.AddSpeed;
            }
        }
        #endregion

        // The one speed stat raises both the move and the booster speed (YMLocalPlayerObject adds
        // it to both caps), so the booster values are the speed values.
        Info.CharacterBoosterSpeed  = Info.CharacterSpeed;
        Info.ItemBoosterSpeed       = Info.ItemSpeed;
    }

    /// <summary>
    /// The level row for a character exp; past the last threshold the last (max level) row, below
    /// the first none.
    /// </summary>
    static YMCharacterExpTable.CharacterExpTableData GetCharacterLevelData(int Exp)
    {
        YMCharacterExpTable CharacterExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
        if (CharacterExpTable == null || CharacterExpTable.TableData.Count <= 0 || Exp < CharacterExpTable.TableData[0].Exp)
        {
            return null;
        }

        YMCharacterExpTable.CharacterExpTableData LevelData = CharacterExpTable.GetExpTableDataExp(Exp);
        if (LevelData == null)
        {
            LevelData = CharacterExpTable.TableData[CharacterExpTable.TableData.Count - 1];
        }

        return LevelData;
    }

    /// <summary>
    /// One item's stats by the item card's rule: the row's base values, then for the item's level
    /// (from its exp) a bonus to the stat that matches its equip type only — a weapon gains 3% of
    /// its base strength per level above 1 (at least 1 from level 10), O2 and defense items their
    /// level row's value — and then the enchant percentage of that grade and count on that stat.
    /// </summary>
    static void GetItemStat(YMItemTable.ItemTableData ItemData, int Exp, int EnchantCount, out int AddStr, out int AddO2, out int AddDefense)
    {
        AddStr      = ItemData.AddStr;
        AddO2       = ItemData.AddO2;
        AddDefense  = ItemData.AddDefense;

        YMItemExpTable ItemExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
        YMItemExpGradeInfo GradeInfo;
        if (ItemExpTable == null || ItemExpTable.TableData.TryGetValue(ItemData.Grade, out GradeInfo) == false
            || GradeInfo.TableData.Count <= 0 || Exp < GradeInfo.TableData[0].Exp)
        {
            return;
        }

        YMItemExpTable.ItemExpTableData ExpTableData = ItemExpTable.GetExpTableDataExp(ItemData.Grade, Exp);
        if (ExpTableData == null)
        {
            return;
        }

        if (ItemData.EquipType == YMEquipType.YMUET_WEAPON)
        {
            int AbilityValue = (int)(ItemData.AddStr * ((ExpTableData.Level - 1) * 0.03f));
            if (ExpTableData.Level >= 10 && AbilityValue <= 0)
            {
                AbilityValue = 1;
            }
            AddStr += AbilityValue;
        }
        else if (ItemData.EquipType == YMEquipType.YMUET_O2)
        {
            AddO2 += ExpTableData.AddO2;
        }
        else if (ItemData.EquipType == YMEquipType.YMUET_DEFENSE)
        {
            AddDefense += ExpTableData.AddDefense;
        }

        if (EnchantCount <= 0)
        {
            return;
        }

        YMEnchantGradeTable EnchantGradeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ENCHANT_GRADE) as YMEnchantGradeTable;
        YMEnchantGradeTable.EnchantGradeTableData EnchantData = (EnchantGradeTable != null) ? EnchantGradeTable.GetEnchantData(ItemData.Grade, EnchantCount) : null;
        if (EnchantData == null)
        {
            return;
        }

        if (ItemData.EquipType == YMEquipType.YMUET_WEAPON)
        {
            AddStr += (int)(AddStr * EnchantData.AddStr * 0.01d);
        }
        else if (ItemData.EquipType == YMEquipType.YMUET_O2)
        {
            AddO2 += (int)(AddO2 * EnchantData.AddO2 * 0.01d);
        }
        else if (ItemData.EquipType == YMEquipType.YMUET_DEFENSE)
        {
            AddDefense += (int)(AddDefense * EnchantData.AddDefense * 0.01d);
        }
    }
}
