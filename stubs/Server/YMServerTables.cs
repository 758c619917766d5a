// Stand-in for the game's servers: their copy of the data tables. The tables are read from
// Assets/XmlTables by the game's own table classes (the YMDataManager(bool Export) instance and each
// table's LoadXmlData), and written by each table's SaveBinaryData into the files of the "tables"
// bundle the patch server hands out: <AssetName>.bytes for every registered table, plus the tile
// data table each map names (MapTable.TileDataTable, read from XmlTables/MapDataTable/).
using System;
using System.Collections.Generic;
using System.IO;
using Shared;

namespace YMStandIn
{
    public class YMServerTables
    {
        private YMDataManager _DataManager = new YMDataManager(true);

        /// <summary>
        /// File name (AssetName.bytes) to contents, for the tables bundle.
        /// </summary>
        public Dictionary<string, byte[]> BinaryFiles = new Dictionary<string, byte[]>();

        public YMItemTable Items { get { return Get<YMItemTable>(YMDataTable.YMDT_ITEM); } }
        public YMMapTable Maps { get { return Get<YMMapTable>(YMDataTable.YMDT_MAP); } }
        public YMCharacterTable Characters { get { return Get<YMCharacterTable>(YMDataTable.YMDT_CHARACTER); } }
        public YMExpTable Exp { get { return Get<YMExpTable>(YMDataTable.YMDT_EXP); } }
        public YMCharacterExpTable CharacterExp { get { return Get<YMCharacterExpTable>(YMDataTable.YMDT_CHARACTER_EXP); } }
        public YMRechargeItemTable RechargeItems { get { return Get<YMRechargeItemTable>(YMDataTable.YMDT_RECHARGE_ITEM); } }
        public YMChangeBuyItemTable ChangeBuyItems { get { return Get<YMChangeBuyItemTable>(YMDataTable.YMDT_CHANGE_ITEM); } }
        public YMWordFilteringTable WordFiltering { get { return Get<YMWordFilteringTable>(YMDataTable.YMDT_WORD_FILTERING); } }
        public YMComposeTable Compose { get { return Get<YMComposeTable>(YMDataTable.YMDT_COMPOSE); } }
        public YMItemExpTable ItemExp { get { return Get<YMItemExpTable>(YMDataTable.YMDT_ITEM_EXP); } }
        public YMEnchantTable Enchant { get { return Get<YMEnchantTable>(YMDataTable.YMDT_ENCHANT); } }
        public YMEnchantGradeTable EnchantGrade { get { return Get<YMEnchantGradeTable>(YMDataTable.YMDT_ENCHANT_GRADE); } }
        public YMQuestTable Quests { get { return Get<YMQuestTable>(YMDataTable.YMDT_QUEST); } }
        public YMRewardTable Rewards { get { return Get<YMRewardTable>(YMDataTable.YMDT_REWARD); } }
        public YMRandomBoxTable RandomBoxes { get { return Get<YMRandomBoxTable>(YMDataTable.YMDT_RANDOM_BOX); } }
        public YMAchievementsTable Achievements { get { return Get<YMAchievementsTable>(YMDataTable.YMDT_ACHIEVEMENTS); } }
        public YMMonsterTable Monsters { get { return Get<YMMonsterTable>(YMDataTable.YMDT_MONSTER); } }

        private T Get<T>(YMDataTable Table) where T : YMTableData
        {
            return _DataManager.GetData(Table) as T;
        }

        public void Load()
        {
            _DataManager.Initialize();

            string Folder = Directory.CreateTempSubdirectory("ymserver-tables").FullName;
            try
            {
                foreach (YMTableData Table in _DataManager.GetTableData())
                {
                    // The tile data and background tables have no fixed asset name; the tile data
                    // tables are exported per map below.
                    if (Table == null || Table.GetAssetName() == null)
                    {
                        continue;
                    }
                    if (LoadXml(Table.GetAssetName(), () => Table.LoadXmlData()))
                    {
                        Export(Table, Table.GetAssetName(), Folder);
                    }
                }

                YMMapTable MapTable = Maps;
                foreach (YMMapTable.MapTableData Map in MapTable.TableData.Values)
                {
                    string Name = Map.TileDataTable;
                    if (string.IsNullOrEmpty(Name) || BinaryFiles.ContainsKey(Name + ".bytes"))
                    {
                        continue;
                    }
                    YMTileDataTable TileDataTable = new YMTileDataTable();
                    if (LoadXml("MapDataTable/" + Name, () => TileDataTable.LoadXmlData(Name)))
                    {
                        Export(TileDataTable, Name, Folder);
                    }
                }
            }
            finally
            {
                Directory.Delete(Folder, true);
            }
        }

        private static bool LoadXml(string Name, Func<bool> Load)
        {
            try
            {
                if (Load())
                {
                    return true;
                }
                Console.Error.WriteLine("[Server] XmlTables/" + Name + ".xml did not load");
            }
            catch (FileNotFoundException)
            {
                Console.Error.WriteLine("[Server] XmlTables/" + Name + ".xml is missing");
            }
            catch (Exception e)
            {
                // YMQuestTable.LoadXmlData ends by calling YMQuestManager.SettingQuest, which needs
                // the game's running managers; its rows are read by then.
                if (Name != "QuestTable")
                {
                    Console.Error.WriteLine("[Server] XmlTables/" + Name + ".xml: " + e.Message);
                    return false;
                }
                return true;
            }
            return false;
        }

        private void Export(YMTableData Table, string Name, string Folder)
        {
            string FilePath = Path.Combine(Folder, Name + ".bytes");
            if (Table.SaveBinaryData(FilePath) == false)
            {
                Console.Error.WriteLine("[Server] " + Name + " was not exported");
                return;
            }
            BinaryFiles[Name + ".bytes"] = File.ReadAllBytes(FilePath);
        }
    }
}
