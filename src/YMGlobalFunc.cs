using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Shared;
using YMPacket;

/// <summary>
/// Helpers shared by the whole game. Mostly static; the few that need a device (documents path,
/// store and community pages) go through GetInstance().
/// </summary>
public class YMGlobalFunc
{
    static YMGlobalFunc _Instance = null;

    // Screen size seen by the last UpdateResolution; 0 after ResetResolution.
    static int _ScreenWidth = 0;
    static int _ScreenHeight = 0;

    static readonly string[] _KoreanDayNames = { "일요일", "월요일", "화요일", "수요일", "목요일", "금요일", "토요일" };

    public static YMGlobalFunc GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new YMGlobalFunc();
        }
        return _Instance;
    }

    #region Device
    /// <summary>
    /// Full path of a file in the app's own writable folder.
    /// </summary>
    public string PathForDocumentsFile(string FileName)
    {
        return Path.Combine(Application.persistentDataPath, FileName);
    }

    /// <summary>
    /// Opens this app's page in the store (a newer version is installed from there).
    /// </summary>
    public void OpenMarket()
    {
        Application.OpenURL("market://details?id=" + GetPackageName());
    }

    /// <summary>
    /// The code names no community address of its own, so this opens the app's public store page.
    /// </summary>
    public void OpenCommunity()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + GetPackageName());
    }

    string GetPackageName()
    {
        AndroidJavaClass PlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject CurrentActivity = PlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        if (CurrentActivity == null)
        {
            return string.Empty;
        }
        return CurrentActivity.Call<string>("getPackageName");
    }

    /// <summary>
    /// Asset bundles are built per platform and kept in a folder of that name on the patch server.
    /// </summary>
    public static string GetPlatformFolderName()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "iOS";
        }
        return "Android";
    }

    /// <summary>
    /// Forgets the screen size, so the next UpdateResolution takes the current one.
    /// </summary>
    public static void ResetResolution()
    {
        _ScreenWidth = 0;
        _ScreenHeight = 0;
    }

    /// <summary>
    /// Takes the screen size when it changed since the last call.
    /// </summary>
    public static void UpdateResolution()
    {
        if (_ScreenWidth == Screen.width && _ScreenHeight == Screen.height)
        {
            return;
        }
        _ScreenWidth = Screen.width;
        _ScreenHeight = Screen.height;
    }
    #endregion

    #region Map position
    /// <summary>
    /// World position of a map cell: where its tile sprite is placed and where a character
    /// standing in it is (on the tile below, whose sprite y + 80 is this y). A cell is
    /// TILE_SIZE_WIDTH by TILE_SIZE_HEIGHT (80) units; columns run to +x and rows downwards, to
    /// -y, from TILE_START_POS_Y (800): cell (x, y) is at (80x, 800 - 80(y + 1)), as the game
    /// scene's tile labels place it, so row 9, the surface, is at y 0.
    /// </summary>
    public static Vector3 YMConvertYMPointToVector3(YMPoint Point, float PosZ = 0f)
    {
        return new Vector3(Point.x * YMShardGameDefine.TILE_SIZE_WIDTH,
                           YMShardGameDefine.TILE_START_POS_Y - (Point.y + 1) * YMShardGameDefine.TILE_SIZE_HEIGHT,
                           PosZ);
    }

    /// <summary>
    /// The cell a world position lies in, the inverse of YMConvertYMPointToVector3: a cell spans
    /// 40 units either side of its x (left edge included) and the 80 units from its y up (its y
    /// included), so a character's feet, and its left (x - 40) and right (x + 39) edges, fall in
    /// its own cell.
    /// </summary>
    public static YMPoint YMConvertYMVector3ToPoint(Vector3 Pos)
    {
        float Row = (YMShardGameDefine.TILE_START_POS_Y - YMShardGameDefine.TILE_SIZE_HEIGHT - Pos.y) / YMShardGameDefine.TILE_SIZE_HEIGHT;
        return new YMPoint((int)Mathf.Floor(Pos.x / YMShardGameDefine.TILE_SIZE_WIDTH + 0.5f), (int)Mathf.Ceil(Row));
    }
    #endregion

    #region Time
    /// <summary>
    /// Server times travel as Unix time in seconds (UTC); the result is in this device's local
    /// time.
    /// </summary>
    public static DateTime YMInt64ToDateTime(long Time)
    {
        return DateTimeOffset.FromUnixTimeSeconds(Time).LocalDateTime;
    }

    /// <summary>
    /// For a period item RechargeStartTime holds the end of its period in server time; true once
    /// that time has passed on the device clock.
    /// </summary>
    public static bool IsProidTimeEnd(YMBagItemObject BagItemObject)
    {
        DateTime EndTime = YMInt64ToDateTime(BagItemObject.RechargeStartTime);
        EndTime += YMUserDataManager.GetInstance().GetServerOffectTime();
        return EndTime <= DateTime.Now;
    }

    public static string GetDayOfWeekString(DayOfWeek Day)
    {
        if (YMSettingManager.GetInstance().GetLanguage() == YMLanguage.YML_KOREAN)
        {
            return _KoreanDayNames[(int)Day];
        }
        return Day.ToString();
    }
    #endregion

    #region Items
    /// <summary>
    /// The user equip slot an item of this equip type goes to: weapon, O2 and defense in slots 0 to
    /// 2, bomb, dynamite and O2 use items in slots 3 to 5. Any other type has no slot
    /// (YMUET_ITEM_MAX).
    /// </summary>
    public static YMUserEquipType GetEquipTypeToUserEquipType(YMEquipType EquipType)
    {
        switch (EquipType)
        {
            case YMEquipType.YMUET_WEAPON:              return YMUserEquipType.YMUET_ITEM0;
            case YMEquipType.YMUET_O2:                  return YMUserEquipType.YMUET_ITEM1;
            case YMEquipType.YMUET_DEFENSE:             return YMUserEquipType.YMUET_ITEM2;
            case YMEquipType.YMUET_USE_ITEM_BOMB:       return YMUserEquipType.YMUET_ITEM3;
            case YMEquipType.YMUET_USE_ITEM_DYNAMITE:   return YMUserEquipType.YMUET_ITEM4;
            case YMEquipType.YMUET_USE_ITEM_O2:         return YMUserEquipType.YMUET_ITEM5;
        }
        return YMUserEquipType.YMUET_ITEM_MAX;
    }

    /// <summary>
    /// The equip type of a user equip slot, the inverse of GetEquipTypeToUserEquipType.
    /// </summary>
    public static YMEquipType GetUserEquipTypeToEquipType(YMUserEquipType UserEquipType)
    {
        switch (UserEquipType)
        {
            case YMUserEquipType.YMUET_ITEM0:   return YMEquipType.YMUET_WEAPON;
            case YMUserEquipType.YMUET_ITEM1:   return YMEquipType.YMUET_O2;
            case YMUserEquipType.YMUET_ITEM2:   return YMEquipType.YMUET_DEFENSE;
            case YMUserEquipType.YMUET_ITEM3:   return YMEquipType.YMUET_USE_ITEM_BOMB;
            case YMUserEquipType.YMUET_ITEM4:   return YMEquipType.YMUET_USE_ITEM_DYNAMITE;
            case YMUserEquipType.YMUET_ITEM5:   return YMEquipType.YMUET_USE_ITEM_O2;
        }
        return YMEquipType.YMUET_EQUIP_NONE;
    }

    /// <summary>
    /// The item actually on sale for ItemID: while the user has bought an item up to its buy
    /// count limit in the current period, its BuyLimitNextID is offered instead.
    /// </summary>
    public static int GetBuyItemID(YMItemTable ItemTable, int ItemID)
    {
        Dictionary<int, YMPacketUserBuyLimitInfo> BuyLimitInfos = YMUserDataManager.GetInstance().UserBuyLimitInofos;
        int BuyItemID = ItemID;
        // At most one step per row, so a chain that loops back cannot hang.
        for (int Step = 0; Step < ItemTable.TableData.Count; ++Step)
        {
            YMItemTable.ItemTableData ItemData;
            if (ItemTable.TableData.TryGetValue(BuyItemID, out ItemData) == false
                || ItemData.BuyCountLimit <= 0 || ItemData.BuyLimitNextID <= 0)
            {
                break;
            }

            YMPacketUserBuyLimitInfo BuyLimitInfo;
            if (BuyLimitInfos.TryGetValue(BuyItemID, out BuyLimitInfo) == false || BuyLimitInfo == null)
            {
                break;
            }

            DateTime DeleteDate = YMInt64ToDateTime(BuyLimitInfo.m_DeleteDate) + YMUserDataManager.GetInstance().GetServerOffectTime();
            if (DeleteDate <= DateTime.Now || BuyLimitInfo.m_BuyItemCount < ItemData.BuyCountLimit)
            {
                break;
            }

            BuyItemID = ItemData.BuyLimitNextID;
        }
        return BuyItemID;
    }

    /// <summary>
    /// True when the user can pay for the item (its store buy type and value); otherwise shows
    /// the not-enough-money message and returns false.
    /// </summary>
    public static bool CheckMoney(int BuyItemID)
    {
        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        YMItemTable.ItemTableData ItemData;
        if (ItemTable == null || ItemTable.TableData.TryGetValue(BuyItemID, out ItemData) == false)
        {
            return false;
        }

        if (YMUserDataManager.GetInstance().CheckMoney((YMStoreBuyType)ItemData.StoreBuyType, ItemData.StoreBuyValue) == false)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The ore the player carries, one entry per item: the ore mined in this map and not saved
    /// yet, plus with IsIncludeBag the ore already in the bag. Entries with no count are left out.
    /// </summary>
    public static void GetItemList(ref List<YMUIMineralCountInfo> ItemList, bool IsIncludeBag)
    {
        Dictionary<int, YMUIMineralCountInfo> Counts = new Dictionary<int, YMUIMineralCountInfo>();

        if (IsIncludeBag)
        {
            foreach (KeyValuePair<long, YMBagItemObject> Pair in YMBagManager.GetInstance().GetBagItems())
            {
                AddMineralCount(Counts, Pair.Value);
            }
        }

        foreach (KeyValuePair<int, YMBagItemObject> Pair in YMSaveItemManager.GetInstance().GetNewMineras())
        {
            AddMineralCount(Counts, Pair.Value);
        }

        foreach (YMUIMineralCountInfo CountInfo in Counts.Values)
        {
            if (CountInfo.ItemCount > 0)
            {
                ItemList.Add(CountInfo);
            }
        }
    }

    static void AddMineralCount(Dictionary<int, YMUIMineralCountInfo> Counts, YMBagItemObject BagItemObject)
    {
        if (BagItemObject.ItemTableData == null || BagItemObject.ItemTableData.IsMineral == false)
        {
            return;
        }

        YMUIMineralCountInfo CountInfo;
        if (Counts.TryGetValue(BagItemObject.ItemID, out CountInfo) == false)
        {
            CountInfo = new YMUIMineralCountInfo();
            CountInfo.ItemID = BagItemObject.ItemID;
            CountInfo.ItemTableData = BagItemObject.ItemTableData;
            Counts.Add(BagItemObject.ItemID, CountInfo);
        }
        CountInfo.ItemCount += BagItemObject.ItemCount;
    }

    /// <summary>
    /// Name of a mineral type: the name of the ore item of that type.
    /// </summary>
    public static string GetMineralTypeString(YMMineralType MineralType)
    {
        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (ItemTable != null)
        {
            foreach (KeyValuePair<int, YMItemTable.ItemTableData> Pair in ItemTable.TableData)
            {
                if (Pair.Value.IsMineral && Pair.Value.MineralType == MineralType)
                {
                    return YMDataManager.GetInstance().GetItemName(Pair.Key, YMLanguageType.Language);
                }
            }
        }
        return MineralType.ToString();
    }

    /// <summary>
    /// After a cash purchase: waits DelayTime seconds, adds the bought cash to the user's cash and
    /// shows the reward message. Runs as a coroutine on YMManagerOfManager.
    /// </summary>
    public static IEnumerator RewardCash(int Cash, float DelayTime)
    {
        yield return new WaitForSeconds(DelayTime);

        YMUserDataManager.GetInstance().UserInfo.Cash += Cash;

        List<int> RewardCashs = new List<int>();
        RewardCashs.Add(Cash);
        yield return YMManagerOfManager.GetInstance().StartCoroutine(YMAdBase.RewardPopup(RewardCashs));
    }

    /// <summary>
    /// PlayerPrefs key that marks the boss of a map as beaten by this user (rare maps apart).
    /// </summary>
    public static string ClearBossString(long USN, int MapID, bool IsRare)
    {
        return "ClearBoss_" + USN + "_" + MapID + (IsRare ? "_Rare" : "");
    }
    #endregion

    #region Version
    /// <summary>
    /// Splits "major.minor.resource"; a part that is missing or not a number leaves its value.
    /// </summary>
    public static void GetVersion(string Version, ref int MajorVersion, ref int MinorVersion, ref int ResourceVersion)
    {
        if (string.IsNullOrEmpty(Version))
        {
            return;
        }

        string[] Parts = Version.Split('.');
        int Value;
        if (Parts.Length > 0 && int.TryParse(Parts[0], out Value)) MajorVersion = Value;
        if (Parts.Length > 1 && int.TryParse(Parts[1], out Value)) MinorVersion = Value;
        if (Parts.Length > 2 && int.TryParse(Parts[2], out Value)) ResourceVersion = Value;
    }
    #endregion

    #region Colour / layer / particle
    /// <summary>
    /// "RRGGBB", the colour as an NGUI text colour tag takes it ("[" + hex + "]").
    /// </summary>
    public static string ColorToHex(Color32 Value)
    {
        return Value.r.ToString("X2") + Value.g.ToString("X2") + Value.b.ToString("X2");
    }

    public static string ColorToHex(Color Value)
    {
        return ColorToHex(new Color32(ToByte(Value.r), ToByte(Value.g), ToByte(Value.b), ToByte(Value.a)));
    }

    static byte ToByte(float Value)
    {
        return (byte)Math.Round(Math.Min(Math.Max(Value, 0f), 1f) * 255f);
    }

    /// <summary>
    /// The colour packed as 0xRRGGBBAA (how a chat colour travels).
    /// </summary>
    public static uint ColorToUInt(Color32 Value)
    {
        return ((uint)Value.r << 24) | ((uint)Value.g << 16) | ((uint)Value.b << 8) | Value.a;
    }

    public static Color32 UIntToColor(uint Value)
    {
        return new Color32((byte)(Value >> 24), (byte)(Value >> 16), (byte)(Value >> 8), (byte)Value);
    }

    /// <summary>
    /// Puts the object and its active children on a layer.
    /// </summary>
    public static void SetLayerRecursively(GameObject Object, int Layer)
    {
        if (Object == null)
        {
            return;
        }

        foreach (Transform Child in Object.GetComponentsInChildren<Transform>())
        {
            Child.gameObject.layer = Layer;
        }
    }

    /// <summary>
    /// Scales a particle effect (its children follow their parent's scale).
    /// </summary>
    public static void SetParticleScale(ParticleSystem Particle, float Scale)
    {
        if (Particle == null)
        {
            return;
        }

        Particle.transform.localScale = new Vector3(Scale, Scale, Scale);
    }
    #endregion
}
