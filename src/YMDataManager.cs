/*
 * Owns the game data tables in one array indexed by the Shared.YMDataTable enum, and turns numeric
 * IDs into localized text. Initialize must run first: it builds the table objects and caches a
 * typed reference to the localization table. LoadData then fills each table from XML or binary
 * data and may set the room manager's next map from the saved last-played map. GetString and the
 * name helpers read the localization table by ID and pick the column for the current language from
 * the setting manager.
 */
using UnityEngine;
using Shared;
using YMDebugDLL;

public class YMDataManager : YMManager
{
    /// <summary>
    /// Indexed by casting a YMDataTable value to int; Initialize assigns 29 slots and the rest stay
    /// null.
    /// </summary>
    YMTableData[] _DataTables = new YMTableData[31];
    YMLocalizationTable _LocalizationTable = null;

    /// <summary>
    /// The name lookups add these bases to the raw ID, so each kind of name lives in its own ID
    /// range.
    /// </summary>
    int _StartMonsterLocalizationIndex = 100000;
    int _StartMapLocalizationIndex = 200000;
    int _StartItemLocalizationIndex = 300000;

    static YMDataManager instance = null;

    /// <summary>
    /// When true, GetString returns the ID itself instead of any table text.
    /// </summary>
    bool IsMessageIndex = false;

    public YMDataManager()
    {
        instance = this;
    }

    /// <summary>
    /// This overload leaves instance untouched, so building one does not change what GetInstance
    /// returns, and it allocates tables only if Initialize is called.
    /// </summary>
    public YMDataManager(bool Export)
    {

    }

    public static YMDataManager GetInstance()
    {
        if (instance == null)
            Debug.LogError("New YMDataManager()");

        return instance;
    }

    public override bool Initialize()
    {
        _DataTables[(int)Shared.YMDataTable.YMDT_MAP] = new YMMapTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_BG_TILE] = new YMTileBGTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_ITEM_TILE] = new YMTileItemTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_TILE_DEPTH] = new YMTileDepthTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_ITEM] = new YMItemTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_EXP] = new YMExpTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_CHARACTER_EXP] = new YMCharacterExpTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_EFFECT] = new YMEffectTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_CHARACTER] = new YMCharacterTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_MONSTER] = new YMMonsterTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_TILEDATA] = new YMTileDataTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_BACKGROUND] = new YMBackgroundTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_ENCHANT] = new YMEnchantTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_CHANGE_ITEM] = new YMChangeBuyItemTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_ITEM_EFFECT] = new YMItemEffectTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_LOCALIZATION] = new YMLocalizationTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_GACHA] = new YMGachaTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_QUEST] = new YMQuestTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_REWARD] = new YMRewardTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_COMPOSE] = new YMComposeTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_ITEM_EXP] = new YMItemExpTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_BG_OBJECT] = new YMBGObjectTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_RECHARGE_ITEM] = new YMRechargeItemTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_ACHIEVEMENTS] = new YMAchievementsTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_RANDOM_BOX] = new YMRandomBoxTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_WORD_FILTERING] = new YMWordFilteringTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_RANK_REWARD] = new YMRankRewardTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_ITEM_INFO] = new YMItemInfoTable();
        _DataTables[(int)Shared.YMDataTable.YMDT_ENCHANT_GRADE] = new YMEnchantGradeTable();

        // Initialize must run before any GetString call, since GetString reads this field without
        // a null check.
        _LocalizationTable = _DataTables[(int)Shared.YMDataTable.YMDT_LOCALIZATION] as YMLocalizationTable;

        return true;
    }

    public override void Terminate()
    {
    }

    public void LoadData()
    {
        for (int i = 0; i < _DataTables.Length; i++)
        {
            if (_DataTables[i] != null)
            {
                // One flag picks the source for all tables: XML when set, binary otherwise.
                if (SolveTecBundleManager.LoadXmlInEditor)
                {
                    // A failed table is logged as critical and the loop moves on, so the other
                    // tables still load.
                    if (_DataTables[i].LoadXmlData() == false)
                        YMDebug.Log(YMDebugDLL.YMLogType.YMLT_CRITICAL, "Data Load Failed");
                }
                else
                {
                    if (_DataTables[i].LoadBinaryData() == false)
                        YMDebug.Log(YMDebugDLL.YMLogType.YMLT_CRITICAL, "Data Load Failed Table Name: " + _DataTables[i].ToString());
                }
            }
        }

        // A missing key yields -1, and only positive IDs are tried.
        int LastMapID = PlayerPrefs.GetInt(SettingNames.LastPlayMapIndex, -1);
        if (LastMapID > 0)
        {
            var MapData = GetData(Shared.YMDataTable.YMDT_MAP) as YMMapTable;
            if (MapData != null)
            {
                if (MapData.TableData.ContainsKey(LastMapID))
                {
                    // The saved map is reused only if the map table has it and it is a normal
                    // usable map: not a boss, not a tutorial, not infinity type, and UseMap set;
                    // otherwise NextMapIndex keeps its current value.
                    if (MapData.TableData[LastMapID].IsBoss == false && MapData.TableData[LastMapID].IsTutorial == false && MapData.TableData[LastMapID].MapType != Shared.YMMapType.YMMT_INFINITY && MapData.TableData[LastMapID].UseMap)
                        YMRoomManager.GetInstance().NextMapIndex = LastMapID;
                }
            }
        }

        YMDebug.Log(YMDebugDLL.YMLogType.YMLT_RELEASELOG, "NextMapIndex: " + YMRoomManager.GetInstance().NextMapIndex);
    }

    /// <summary>
    /// Returns null for enum values whose slot Initialize left empty; a value of 31 or more throws
    /// IndexOutOfRangeException.
    /// </summary>
    public YMTableData GetData(Shared.YMDataTable TableID)
    {
        return _DataTables[(int)TableID];
    }

    public string GetString(int ID, string DESC, YMLanguageType StringType = YMLanguageType.Language)
    {
        if (IsMessageIndex)
        {
            return "Message ID: " + ID.ToString();
        }

        // An unknown ID yields placeholder text, e.g. ID 42 with DESC "MapID" gives "NONE: 42
        // DESC: MapID".
        if (_LocalizationTable.TableData.ContainsKey(ID) == false)
        {
            return "NONE: " + ID.ToString() + " DESC: " + DESC;
        }

        if (YMSettingManager.GetInstance().GetLanguage() == YMLanguage.YML_KOREAN)
        {
            // Each language holds an array indexed by StringType, so one ID can carry several text
            // variants per language.
            return _LocalizationTable.TableData[ID].Korea[(int)StringType];
        }
        else if (YMSettingManager.GetInstance().GetLanguage() == YMLanguage.YML_ENGLISH)
        {
            return _LocalizationTable.TableData[ID].English[(int)StringType];
        }
        else if (YMSettingManager.GetInstance().GetLanguage() == YMLanguage.YML_CHINESE)
        {
            return _LocalizationTable.TableData[ID].Chinese[(int)StringType];
        }
        else if (YMSettingManager.GetInstance().GetLanguage() == YMLanguage.YML_JAPANESE)
        {
            return _LocalizationTable.TableData[ID].Japanese[(int)StringType];
        }

        // Any language other than these four falls back to the ID as plain text.
        return string.Format("{0}", ID);
    }

    public string GetMonsterName(int MonsterID)
    {
        // Monster 7 maps to localization ID 100007.
        int ID = _StartMonsterLocalizationIndex + MonsterID;

        // Uses the default StringType, unlike the map and item helpers.
        return GetString(ID, "MonsterID");
    }

    public string GetMapName(int MapID, YMLanguageType StringType)
    {
        int ID = _StartMapLocalizationIndex + MapID;

        return GetString(ID, "MapID", StringType);
    }

    public string GetItemName(int ItemID, YMLanguageType StringType)
    {
        int ID = _StartItemLocalizationIndex + ItemID;

        return GetString(ID, "ItemID", StringType);
    }

    /// <summary>
    /// Hands out the live array, not a copy, so assigning into it replaces tables for every caller.
    /// </summary>
    public YMTableData[] GetTableData()
    {
        return _DataTables;
    }
}
