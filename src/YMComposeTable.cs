/*
 * Holds compose recipes keyed by ComposeID, each with up to six required item IDs and counts
 * stored in fixed arrays. LoadXmlData maps Compose elements onto YMComposeTableData, reading the
 * numbered NeedItemIDn and NeedItemCountn tags into array slot n. LoadBinaryData and
 * SaveBinaryData move the same rows through each row's Serialize. Both loaders clear TableData
 * first, so a failed load leaves it empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMDebugDLL;

public class YMComposeTable : YMTableData
{
    /// <summary>
    /// 테이블 데이터 
    /// </summary>
    public Dictionary<int, YMComposeTableData> TableData = new Dictionary<int, YMComposeTableData>();

    public YMComposeTable()
    {
        // LoadXmlData uses this name both to fetch the XML and in its error log.
        _AssetName = "ComposeTable";
    }

    public override bool SaveBinaryData(string FilePath)
    {

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        if (!PreSaveBinaryData(SerializableInfo, TableData.Count))
            return false;

        // Each entry writes one record, matching the count just passed to PreSaveBinaryData.
        foreach (KeyValuePair<int, YMComposeTableData> Pair in TableData)
            Pair.Value.Serialize(SerializableInfo);

        if (!PostSaveBinaryData(SerializableInfo, FilePath))
            return false;

        SerializableInfo = null;

        return true;
    }

    public override bool LoadBinaryData()
    {
        TableData.Clear();

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        YMFileInfos FileInfos = new YMFileInfos();

        if (!PreLoadBinaryData(SerializableInfo, FileInfos))
            return false;

        for (int i = 0; i < FileInfos.ItemCount; i++)
        {
            YMComposeTableData Data = new YMComposeTableData();
            Data.Serialize(SerializableInfo);

            // ComposeID must be unique across records, because Dictionary.Add throws on a repeat.
            TableData.Add(Data.ComposeID, Data);
        }

        SerializableInfo = null;

        return true;
    }

    public override bool LoadXmlData()
    {
        TableData.Clear();

        String Text = LoadXml(_AssetName);
        if (String.IsNullOrEmpty(Text))
        {
            YMDebug.Log(YMLogType.GameError, "Table Load Error!! tables Asset: " + _AssetName);
            return false;
        }

        YMTinyXmlReader Xml = new YMTinyXmlReader(Text);
        while (Xml.Read())
        {
            // Only the exact-case Compose opening tag starts a recipe. The child tags below are
            // compared ignoring case.
            if (Xml.tagName == "Compose" && Xml.isOpeningTag)
            {
                YMComposeTableData Data = new YMComposeTableData();
                while (Xml.Read("Compose"))
                {
                    if (Xml.isOpeningTag)
                    {
                        // Enum fields are parsed as Int32 and truncated to byte before the enum
                        // cast. In the default unchecked context, 300 becomes 44, and nothing
                        // checks for a defined member. Only slots 0 to 5 are named, so XML never
                        // indexes past the arrays, and slots with no tags stay 0 in both arrays.
                        if (String.Compare(Xml.tagName, "ID", true) == 0)
                            Data.ComposeID = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "DESC", true) == 0)
                            Data.Desc = Xml.content;
                        else if (String.Compare(Xml.tagName, "Type", true) == 0)
                            Data.ComposeType = (YMPacket.YMComposeType)(byte)Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "MineralType", true) == 0)
                            Data.MineralType = (YMPacket.YMMineralType)(byte)Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "ItemID", true) == 0)
                            Data.ItemID = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "BuyType", true) == 0)
                            Data.BuyType = (YMPacket.YMStoreBuyType)(byte)Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "BuyValue", true) == 0)
                            Data.BuyValue = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemID0", true) == 0)
                            Data.NeedItemID[0] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemCount0", true) == 0)
                            Data.NeedItemCount[0] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemID1", true) == 0)
                            Data.NeedItemID[1] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemCount1", true) == 0)
                            Data.NeedItemCount[1] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemID2", true) == 0)
                            Data.NeedItemID[2] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemCount2", true) == 0)
                            Data.NeedItemCount[2] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemID3", true) == 0)
                            Data.NeedItemID[3] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemCount3", true) == 0)
                            Data.NeedItemCount[3] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemID4", true) == 0)
                            Data.NeedItemID[4] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemCount4", true) == 0)
                            Data.NeedItemCount[4] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemID5", true) == 0)
                            Data.NeedItemID[5] = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "NeedItemCount5", true) == 0)
                            Data.NeedItemCount[5] = Convert.ToInt32(Xml.content);
                    }
                }

                // The recipe is added once the inner read loop returns, so all slot pairs and the
                // other fields are set. A recipe with no ID tag is keyed 0.
                TableData.Add(Data.ComposeID, Data);
            }
        }

        return true;
    }

    // ------------------------------------------------
    // 테이블 구조체 정의
    // ------------------------------------------------
    public class YMComposeTableData : YMSerializable
    {
        public Int32 ComposeID;  ///<합체 ID
        public String Desc;  ///<설명
        public YMPacket.YMComposeType ComposeType;  ///<합체 타입 (광물,광물/스탯)
        public YMPacket.YMMineralType MineralType;  ///<광물 종류 하나당 일정한 인벤슬롯 사용 YMItemInventoryPos
        public Int32 ItemID;  ///<합체 아이템의 ID
        public YMPacket.YMStoreBuyType BuyType;  ///<구입  ex) 캐시로 구입, 랜덤지급 등등
        public Int32 BuyValue;  ///<합체할 결과 광물이나 스탯   캐시구입이면 가격
        /// <summary>
        /// Each instance allocates six slots at construction. The XML tags NeedItemID0 to
        /// NeedItemID5 index the array directly, and the binary layout writes all six slots however
        /// many are used.
        /// </summary>
        public Int32[] NeedItemID = new Int32[6];  ///<광물합체 필요 아이템 ID (npc 가격,광물)
        public Int32[] NeedItemCount = new Int32[6];  ///<합체 필요한 아이템 개수

        public YMComposeTableData()
        {
        }

        /// <summary>
        /// Load runs this on a fresh object whose arrays already hold six slots, and WriteArray is
        /// given their Length. Changing the array size therefore changes the record layout, and
        /// files written with the old size no longer line up.
        /// </summary>
        public override void Serialize(YMSerializableInfo SerializableInfo)
        {
            _SerializableInfo = SerializableInfo;

            Write(ref ComposeID);
            Write(ref Desc);
            WriteEnum<YMPacket.YMComposeType>(ref ComposeType);
            WriteEnum<YMPacket.YMMineralType>(ref MineralType);
            Write(ref ItemID);
            WriteEnum<YMPacket.YMStoreBuyType>(ref BuyType);
            Write(ref BuyValue);
            // The whole NeedItemID array is written before NeedItemCount, not interleaved slot by
            // slot as in the XML.
            WriteArray(ref NeedItemID, NeedItemID.Length);
            WriteArray(ref NeedItemCount, NeedItemCount.Length);
        }

    }

}
