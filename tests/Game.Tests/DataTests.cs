/*
 * Feeds the game's tables XML from strings, then checks the word filter, the stat sum and
 * YMGlobalFunc's conversions against values worked out by hand. The stat test makes a fresh
 * YMDataManager and places the string-fed tables in its table array, each at its YMDataTable
 * index. It then calls YMCalcStat.CalcStat and reads the sums from the YMCalcStatInfo it passed.
 * The conversion tests need no tables and check each mapping both ways.
 */
using System;
using UnityEngine;
using Xunit;
using Shared;

/// <summary>
/// The game's data helpers: the word filter built by the filtering table, the stat sum of a
/// character and its equipment, and the YMGlobalFunc conversions the jobs rest on.
/// </summary>
public class DataTests
{
    #region Tables reading their XML from a string instead of Assets/XmlTables
    /// <summary>
    /// Each subclass ignores the asset name and returns its Xml field, so LoadXmlData parses only
    /// the string the test sets.
    /// </summary>
    private class XmlWordFilteringTable : YMWordFilteringTable
    {
        public string Xml;
        public override string LoadXml(string InAssetName) { return Xml; }
    }

    private class XmlItemTable : YMItemTable
    {
        public string Xml;
        public override string LoadXml(string InAssetName) { return Xml; }
    }

    private class XmlCharacterExpTable : YMCharacterExpTable
    {
        public string Xml;
        public override string LoadXml(string InAssetName) { return Xml; }
    }

    private class XmlItemExpTable : YMItemExpTable
    {
        public string Xml;
        public override string LoadXml(string InAssetName) { return Xml; }
    }

    private class XmlEnchantGradeTable : YMEnchantGradeTable
    {
        public string Xml;
        public override string LoadXml(string InAssetName) { return Xml; }
    }

    private class XmlAchievementsTable : YMAchievementsTable
    {
        public string Xml;
        public override string LoadXml(string InAssetName) { return Xml; }
    }
    #endregion

    [Fact]
    public void FilteringTableCensorsEachBannedWord()
    {
        XmlWordFilteringTable Table = new XmlWordFilteringTable();
        Table.Xml = "<WordFilterings>"
                  + "<WordFiltering><Index>1</Index><Korean>바보</Korean></WordFiltering>"
                  + "<WordFiltering><Index>2</Index><Korean>bad.word</Korean></WordFiltering>"
                  + "</WordFilterings>";
        Assert.True(Table.LoadXmlData());

        // Each match becomes one '*' per character: 바보 has two characters, so each of its two
        // occurrences turns into two stars.
        Assert.Equal("너는 **야, 또 **", Table.GetFilteringWorld("너는 바보야, 또 바보"));
        // Matching ignores case: BAD.WORD is caught by the entry bad.word and becomes eight stars,
        // one for each character including the dot.
        Assert.Equal("a ******** b", Table.GetFilteringWorld("a BAD.WORD b"));
        Assert.True(Table.IsFilteringWorld("바보"));
        // The word is matched as written: '.' is no wildcard.
        Assert.False(Table.IsFilteringWorld("badxword"));
        Assert.False(Table.IsFilteringWorld("hello"));
    }

    [Fact]
    public void CalcStatSumsCharacterAndTwoEquippedItems()
    {
        // The test relies on GetTableData returning the manager's own array, so writing a slot
        // below replaces the table Initialize put there.
        YMDataManager DataManager = ScriptableObject.CreateInstance<YMDataManager>();
        DataManager.Initialize();
        YMTableData[] Tables = DataManager.GetTableData();

        // Character item 500; weapon 1000 and armour 2000, both grade C (1).
        XmlItemTable ItemTable = new XmlItemTable();
        ItemTable.Xml = "<Items>"
            + "<Item><ItemID>500</ItemID><ItemType>4</ItemType><AddStr>10</AddStr><AddO2>100</AddO2><AddSpeed>5</AddSpeed></Item>"
            + "<Item><ItemID>1000</ItemID><Grade>1</Grade><EquipType>1</EquipType><AddStr>110</AddStr><AddSpeed>2</AddSpeed></Item>"
            + "<Item><ItemID>2000</ItemID><Grade>1</Grade><EquipType>3</EquipType><AddDefense>40</AddDefense></Item>"
            + "</Items>";
        Assert.True(ItemTable.LoadXmlData());
        Tables[(int)YMDataTable.YMDT_ITEM] = ItemTable;

        XmlCharacterExpTable CharacterExpTable = new XmlCharacterExpTable();
        // Levels follow total exp: 150 is at least level 2's 100 and below level 3's 300, so level
        // 2's row is the one added.
        CharacterExpTable.Xml = "<Exps>"
            + "<Exp><Level>1</Level><ExpValue>0</ExpValue></Exp>"
            + "<Exp><Level>2</Level><ExpValue>100</ExpValue><AddStr>4</AddStr><AddO2>20</AddO2><AddDefense>2</AddDefense><AddSpeed>1</AddSpeed></Exp>"
            + "<Exp><Level>3</Level><ExpValue>300</ExpValue><AddStr>8</AddStr><AddO2>40</AddO2><AddDefense>4</AddDefense><AddSpeed>2</AddSpeed></Exp>"
            + "</Exps>";
        Assert.True(CharacterExpTable.LoadXmlData());
        Tables[(int)YMDataTable.YMDT_CHARACTER_EXP] = CharacterExpTable;

        XmlItemExpTable ItemExpTable = new XmlItemExpTable();
        // Item rows are per grade. For grade 1, exp 250 lies between 200 and 400, giving level 4.
        // Exp 0 gives level 1 with its AddDefense 5.
        ItemExpTable.Xml = "<Exps>"
            + "<Exp><Level>1</Level><Grade>1</Grade><ExpValue>0</ExpValue><AddDefense>5</AddDefense></Exp>"
            + "<Exp><Level>4</Level><Grade>1</Grade><ExpValue>200</ExpValue><AddDefense>20</AddDefense></Exp>"
            + "<Exp><Level>5</Level><Grade>1</Grade><ExpValue>400</ExpValue><AddDefense>30</AddDefense></Exp>"
            + "</Exps>";
        Assert.True(ItemExpTable.LoadXmlData());
        Tables[(int)YMDataTable.YMDT_ITEM_EXP] = ItemExpTable;

        XmlEnchantGradeTable EnchantGradeTable = new XmlEnchantGradeTable();
        // Grade 1 and EnchantCount 2 match the weapon's grade and enchant count below. The
        // expected sums treat these values as percentages of the weapon's own stats, so AddDefense
        // 10 adds nothing to a weapon without defence.
        EnchantGradeTable.Xml = "<Enchants><Enchant><Index>1002</Index><Grade>1</Grade><EnchantCount>2</EnchantCount><AddStr>10</AddStr><AddDefense>10</AddDefense></Enchant></Enchants>";
        Assert.True(EnchantGradeTable.LoadXmlData());
        Tables[(int)YMDataTable.YMDT_ENCHANT_GRADE] = EnchantGradeTable;

        XmlAchievementsTable AchievementsTable = new XmlAchievementsTable();
        AchievementsTable.Xml = "<Achis><Achi><AchievementID>7</AchievementID><AddStr>1</AddStr><AddDefense>3</AddDefense></Achi></Achis>";
        Assert.True(AchievementsTable.LoadXmlData());
        Tables[(int)YMDataTable.YMDT_ACHIEVEMENTS] = AchievementsTable;

        YMCalcStatInfo Info = new YMCalcStatInfo();
        Info.CharacterItemID = 500;
        Info.CharacterExp = 150;                                    // level 2
        Info.AchivementID = 7;
        Info.EquipItemIDs = new System.Collections.Generic.List<int> { 1000, 2000 };
        Info.EquipItemExps = new System.Collections.Generic.List<int> { 250, 0 };      // levels 4 and 1
        // These lists line up with EquipItemIDs by position: weapon first, armour second.
        Info.EquipItemEnchants = new System.Collections.Generic.List<int> { 2, 0 };

        YMCalcStat.CalcStat(ref Info);

        // Character: item row + level 2 row + achievement.
        Assert.Equal(10 + 4 + 1, Info.CharacterStrong);
        // 100 comes from item 500 and 20 from level 2; the achievement row has no AddO2.
        Assert.Equal(100 + 20, Info.CharacterO2);
        // Item 500 has no AddDefense, so defence is level 2's 2 plus the achievement's 3.
        Assert.Equal(2 + 3, Info.CharacterDefense);
        Assert.Equal(5 + 1, Info.CharacterSpeed);
        Assert.Equal(Info.CharacterSpeed, Info.CharacterBoosterSpeed);

        // Weapon: 110, +3% per level above 1 at level 4 (+9) = 119, enchant 2 of grade C +10%
        // (+11) = 130. Armour: 40 + its level 1 row's 5, not enchanted.
        Assert.Equal(130, Info.ItemStrong);
        Assert.Equal(45, Info.ItemDefense);
        // Neither equipped item row has AddO2, so the item sum is 0.
        Assert.Equal(0, Info.ItemO2);
        Assert.Equal(2, Info.ItemSpeed);
    }

    [Fact]
    public void MapCellsAndWorldPositionsConvertBothWays()
    {
        // 80-unit cells, rows downwards from y 800: cell (3, 12) is at (240, 800 - 13 * 80).
        YMPoint Cell = new YMPoint(3, 12);
        Vector3 Pos = YMGlobalFunc.YMConvertYMPointToVector3(Cell, 20f);
        Assert.Equal(240f, Pos.x);
        Assert.Equal(-240f, Pos.y);
        Assert.Equal(20f, Pos.z);
        Assert.Equal(0f, YMGlobalFunc.YMConvertYMPointToVector3(Cell).z);
        // Converting back yields the original cell, so the two functions invert each other on cell
        // positions.
        Assert.True(Cell == YMGlobalFunc.YMConvertYMVector3ToPoint(Pos));
        // Row 9 is the surface, at y 0 (depth counts the rows below it).
        Assert.Equal(0f, YMGlobalFunc.YMConvertYMPointToVector3(new YMPoint(0, 9)).y);

        // A character standing in a cell is 80 above the tile sprite below it, as the gravity
        // code lands it.
        Vector3 Below = YMGlobalFunc.YMConvertYMPointToVector3(new YMPoint(3, 13), 20f);
        Assert.Equal(Pos.y, Below.y + 80f);

        // A position belongs to the cell spanning 40 either side of its x and 80 up from its y.
        Assert.True(new YMPoint(3, 12) == YMGlobalFunc.YMConvertYMVector3ToPoint(new Vector3(270f, -210f, 0f)));
        Assert.True(new YMPoint(3, 12) == YMGlobalFunc.YMConvertYMVector3ToPoint(new Vector3(240f, -190f, 0f)));
        // At the edges, x 200 is 240 - 40 and still column 3. But y -160 is 80 above row 12's -240
        // and already row 11, so a row covers y from its own value up to, but not including, 80
        // above.
        Assert.True(new YMPoint(3, 11) == YMGlobalFunc.YMConvertYMVector3ToPoint(new Vector3(200f, -160f, 0f)));
        // x 290 is past 280, column 3's right edge, so it falls in column 4; y -240 is row 12's
        // own value and stays in it.
        Assert.True(new YMPoint(4, 12) == YMGlobalFunc.YMConvertYMVector3ToPoint(new Vector3(290f, -240f, 0f)));
    }

    [Fact]
    public void VersionStringSplitsIntoItsThreeNumbers()
    {
        int Major = 0, Minor = 0, Resource = 0;
        YMGlobalFunc.GetVersion("1.12.305", ref Major, ref Minor, ref Resource);
        Assert.Equal(1, Major);
        Assert.Equal(12, Minor);
        Assert.Equal(305, Resource);

        // With only two parts, the third reference keeps 305 from the previous call instead of
        // being reset.
        YMGlobalFunc.GetVersion("2.3", ref Major, ref Minor, ref Resource);
        Assert.Equal(2, Major);
        Assert.Equal(3, Minor);
        Assert.Equal(305, Resource);
    }

    [Fact]
    public void ServerTimeIsUnixSecondsAndEquipSlotsMapBothWays()
    {
        // The result goes through ToUniversalTime before it is compared with a UTC value, so the
        // check does not depend on the machine's time zone while the returned Kind is Local or
        // Utc.
        Assert.Equal(new DateTime(2016, 12, 18, 12, 0, 0, DateTimeKind.Utc), YMGlobalFunc.YMInt64ToDateTime(1482062400).ToUniversalTime());

        Assert.Equal(YMPacket.YMUserEquipType.YMUET_ITEM0, YMGlobalFunc.GetEquipTypeToUserEquipType(YMPacket.YMEquipType.YMUET_WEAPON));
        Assert.Equal(YMPacket.YMUserEquipType.YMUET_ITEM2, YMGlobalFunc.GetEquipTypeToUserEquipType(YMPacket.YMEquipType.YMUET_DEFENSE));
        // An equip type without a user slot maps to YMUET_ITEM_MAX, the bound the loop below stops
        // at.
        Assert.Equal(YMPacket.YMUserEquipType.YMUET_ITEM_MAX, YMGlobalFunc.GetEquipTypeToUserEquipType(YMPacket.YMEquipType.YMUET_EFFECT_ITEM1));
        // Each slot from ITEM0 up to, but not including, ITEM_MAX must come back unchanged after
        // going to its equip type and back.
        for (YMPacket.YMUserEquipType Slot = YMPacket.YMUserEquipType.YMUET_ITEM0; Slot < YMPacket.YMUserEquipType.YMUET_ITEM_MAX; ++Slot)
        {
            Assert.Equal(Slot, YMGlobalFunc.GetEquipTypeToUserEquipType(YMGlobalFunc.GetUserEquipTypeToEquipType(Slot)));
        }
    }
}
