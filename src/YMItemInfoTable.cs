/*
 * Holds, per item ID, a description and a list of places where the item can be obtained, loaded
 * from a binary file or from the ItemInfoTable XML asset, and formats that list as text. Each row
 * and its drop entries go through Serialize methods shared by save and load, so their field order
 * is the binary layout. The XML loader builds drop entries from numbered tag slots. GetItemInfo
 * then renders a header line plus one GetDropString line per entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class YMItemInfoTable : YMTableData
{
    /// <summary>
    /// One source of an item. Param is an item ID for RandomBox and BossBox, while Map uses Desc
    /// instead.
    /// </summary>
    public class ItemDropInfo
    {
        public YMItemInfoDropType DropType;
        public int Param;
        public string Desc;

        public ItemDropInfo()
        {

        }

        /// <summary>
        /// Called with the owning serializer. This field order is part of the binary layout.
        /// </summary>
        public void Serialize(YMSerializable Serializable)
        {
            Serializable.WriteEnum(ref DropType);
            Serializable.Write(ref Param);
            Serializable.Write(ref Desc);
        }
    }
    public class ItemInfoTableData : YMSerializable
    {
        public Int32 ItemID;
        public string Desc;
        public List<ItemDropInfo> DropInfos = new List<ItemDropInfo>();

        public ItemInfoTableData()
        {
        }

        public override void Serialize(YMSerializableInfo SerializableInfo)
        {
            _SerializableInfo = SerializableInfo;

            Write(ref ItemID);
            Write(ref Desc);
            Write(ref DropInfos);
        }
    }

    /// <summary>
    /// Keyed by ItemID. A repeated ID throws in the Add call of either loader.
    /// </summary>
    public Dictionary<Int32, ItemInfoTableData> TableData = new Dictionary<Int32, ItemInfoTableData>();

    public YMItemInfoTable()
    {
        _AssetName = "ItemInfoTable";
    }

    public override bool SaveBinaryData(string FilePath)
    {
        YMSerializableInfo dataInfo = new YMSerializableInfo();

        if (PreSaveBinaryData(dataInfo, TableData.Count) == false)
            return false;

        foreach (var data in TableData)
            data.Value.Serialize(dataInfo);

        if (PostSaveBinaryData(dataInfo, FilePath) == false)
            return false;

        dataInfo = null;

        return true;
    }

    public override bool LoadBinaryData()
    {
        TableData.Clear();

        YMSerializableInfo dataInfo = new YMSerializableInfo();
        YMFileInfos fileInfo = new YMFileInfos();

        if (PreLoadBinaryData(dataInfo, fileInfo) == false)
            return false;

        for (int i = 0; i < fileInfo.ItemCount; ++i)
        {
            ItemInfoTableData data = new ItemInfoTableData();
            data.Serialize(dataInfo);

            TableData.Add(data.ItemID, data);
        }

        dataInfo = null;

        return true;
    }

    public override bool LoadXmlData()
    {
        TableData.Clear();

        string strText = LoadXml(_AssetName);

        if (string.IsNullOrEmpty(strText) == true)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Table Load Error!! tables Asset: " + _AssetName);
            return false;
        }

        YMTinyXmlReader xml = new YMTinyXmlReader(strText);
        while (xml.Read())
        {
            if (xml.tagName == "ItemInfo" && xml.isOpeningTag == true)
            {
                ItemInfoTableData data = new ItemInfoTableData();

                while (xml.Read("ItemInfo"))
                {
                    if (xml.isOpeningTag == true)
                    {
                        if (String.Compare(xml.tagName, "ItemID", true) == 0)
                        {
                            data.ItemID = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "Desc", true) == 0)
                        {
                            data.Desc = xml.content;
                        }
                        else
                        {
                            // The DropType, Param and DropDesc tags are matched by trying each
                            // slot number from 0 to 5. Slots numbered 6 or higher are ignored.
                            for(int i = 0;i < 6; ++i)
                            {
                                if (String.Compare(xml.tagName, "DropType" + i, true) == 0)
                                {
                                    int dropType = Convert.ToInt32(xml.content);
                                    // A DropType of 0 adds no entry.
                                    if(dropType == 0)
                                    {
                                        break;
                                    }
                                    ItemDropInfo info = new ItemDropInfo();
                                    info.DropType = (YMItemInfoDropType)dropType;
                                    data.DropInfos.Add(info);
                                    
                                    break;
                                }
                                else if (String.Compare(xml.tagName, "Param" + i, true) == 0)
                                {
                                    // Params and descriptions are placed by list position, not by
                                    // slot number, and only once that entry exists. Example:
                                    // DropType0 = 0 and DropType1 = 2 put slot 1's type at index
                                    // 0. Param1 then sees a Count of 1, which is not above 1, so
                                    // it is dropped. A Param read before its DropType is dropped
                                    // as well.
                                    if (data.DropInfos.Count > i)
                                        data.DropInfos[i].Param = Convert.ToInt32(xml.content);
                                    break;
                                }
                                else if (String.Compare(xml.tagName, "DropDesc" + i, true) == 0)
                                {
                                    if (data.DropInfos.Count > i)
                                        data.DropInfos[i].Desc = xml.content;
                                    break;
                                }
                            }
                        }
                    }
                }

                TableData.Add(data.ItemID, data);
            }
        }
        return true;
    }

    /// <summary>
    /// True only when ItemID has a row.
    /// </summary>
    public bool IsItemInfo(int ItemID)
    {
        if(TableData.ContainsKey(ItemID) == false)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Returns an empty string for an unknown ID. Otherwise it gives a header formatted from text
    /// id 3450 with the item name, then a newline and one GetDropString line per drop entry.
    /// </summary>
    public string GetItemInfo(int ItemID)
    {
        if (TableData.ContainsKey(ItemID) == false)
        {
            return string.Empty;
        }

        StringBuilder strBuilder = new StringBuilder();

        strBuilder.Append(string.Format(YMDataManager.GetInstance().GetString(3450, "획득 위치 정보({0})", YMLanguageType.Language), YMDataManager.GetInstance().GetItemName(ItemID, YMLanguageType.Language)));

        for (int i = 0; i < TableData[ItemID].DropInfos.Count; ++i)
        {
            strBuilder.Append("\n");
            strBuilder.Append(GetDropString(TableData[ItemID].DropInfos[i]));
            
        }

        return strBuilder.ToString();
    }

    /// <summary>
    /// Every line starts with "- ". Drop types other than the three handled below produce only that
    /// prefix.
    /// </summary>
    string GetDropString(ItemDropInfo DropInfo)
    {
        StringBuilder info = new StringBuilder();

        info.Append("- ");

        if (DropInfo.DropType == YMItemInfoDropType.RandomBox)
        {
            info.Append(YMDataManager.GetInstance().GetItemName(DropInfo.Param, YMLanguageType.Language));
        }
        else if (DropInfo.DropType == YMItemInfoDropType.Map)
        {
            info.Append(string.Format(YMDataManager.GetInstance().GetString(3451, "맵 {0}", YMLanguageType.Language), DropInfo.Desc));
        }
        else if (DropInfo.DropType == YMItemInfoDropType.BossBox)
        {
            // The item name is placed between the bracketed tags appended before and after it.
            info.Append("[0DFF72]");
            info.Append(YMDataManager.GetInstance().GetItemName(DropInfo.Param, YMLanguageType.Language));
            info.Append("[-]");
        }

        return info.ToString();
    }
}
