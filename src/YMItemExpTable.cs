/*
 * Holds item level rows grouped by item grade, loads them from a binary file or from the
 * ItemExpTable XML asset, and answers level and experience lookups. YMItemExpGradeInfo carries one
 * grade's rows in the order they were read. The experience lookups scan that list front to back
 * and treat it as ascending by Exp, so the loader's row order decides whether their results are
 * correct. The XML loader also derives each row's ExpPrice from the row after it and flags each
 * grade's last row as IsMaxLevel. The binary path instead reads both values back through the same
 * Serialize methods that wrote them.
 */
using System;
using System.Collections.Generic;
using YMItemGrade = Shared.YMItemGrade;
using YMStoreBuyType = YMPacket.YMStoreBuyType;

/// <summary>
/// One grade's rows. This is the unit SaveBinaryData writes and LoadBinaryData reads, one per
/// grade.
/// </summary>
public class YMItemExpGradeInfo : YMSerializable
{
    public YMItemGrade Grade;
    public List<YMItemExpTable.ItemExpTableData> TableData = new List<YMItemExpTable.ItemExpTableData>();

    public YMItemExpGradeInfo()
    {
    }

    /// <summary>
    /// Grade is written before the row list and becomes the dictionary key after loading, so these
    /// two Write calls must stay in this order.
    /// </summary>
    public override void Serialize(YMSerializableInfo SerializableInfo)
    {
        _SerializableInfo = SerializableInfo;

        WriteEnum(ref Grade);
        Write(ref TableData);
    }
}

public class YMItemExpTable : YMTableData
{
    /// <summary>
    /// One level of one grade. The lookups treat Exp as the experience at which this level is
    /// reached.
    /// </summary>
    public class ItemExpTableData
    {
        public int Level;
        public YMItemGrade Grade;
        public int Exp;
        public YMStoreBuyType BuyType;
        public int BuyValue;
        public short AddStr;
        public short AddSpeed;
        public short AddDefense;
        public short AddO2;
        public short AddWeight;
        public short AddDex;
        /// <summary>
        /// Set only by the XML loader: the row's BuyValue divided by the Exp gap to the next row.
        /// It stays 0 for a grade's last row and for rows whose BuyValue is not positive.
        /// </summary>
        public int ExpPrice;
        /// <summary>
        /// Set by the XML loader on each grade's last row, and read back from the file on a binary
        /// load.
        /// </summary>
        public bool IsMaxLevel;

        public ItemExpTableData()
        {
        }

        /// <summary>
        /// Takes the owning serializer and calls its Write methods directly, since this class does
        /// not derive from YMSerializable. The field order here is part of the binary layout.
        /// </summary>
        public void Serialize(YMSerializable Serializable)
        {
            Serializable.Write(ref Level);
            Serializable.WriteEnum(ref Grade);
            Serializable.Write(ref Exp);
            Serializable.WriteEnum(ref BuyType);
            Serializable.Write(ref BuyValue);
            Serializable.Write(ref AddStr);
            Serializable.Write(ref AddSpeed);
            Serializable.Write(ref AddDefense);
            Serializable.Write(ref AddO2);
            Serializable.Write(ref AddWeight);
            Serializable.Write(ref AddDex);
            Serializable.Write(ref ExpPrice);
            Serializable.Write(ref IsMaxLevel);
        }
    }

    /// <summary>
    /// One entry per grade. Rows within a grade stay in the order they were added.
    /// </summary>
    public Dictionary<YMItemGrade, YMItemExpGradeInfo> TableData = new Dictionary<YMItemGrade, YMItemExpGradeInfo>();

    public YMItemExpTable()
    {
        _AssetName = "ItemExpTable";
    }

    /// <summary>
    /// Returns the highest row whose Exp does not exceed the given Exp, scanning upward until a row
    /// needs more. Example with row Exps 0, 100, 250: Exp 120 stops at index 2 and returns index 1,
    /// and Exp 300 finds no larger row and returns the last one. An unknown grade, a negative Exp
    /// or an empty list gives null.
    /// </summary>
    public ItemExpTableData GetExpTableDataExp(YMItemGrade Grade, int Exp)
    {
        if (false == TableData.ContainsKey(Grade))
            return null;

        if (Exp < 0)
            return null;

        YMItemExpGradeInfo info = TableData[Grade];

        int count = info.TableData.Count;

        for (int i = 0; i < count; i++)
        {
            if (Exp < info.TableData[i].Exp)
                return info.TableData[i - 1];
        }

        if (count > 0)
            return info.TableData[count - 1];

        return null;
    }

    /// <summary>
    /// A linear search for an exact Level match. A Level of zero or below, an unknown grade, or no
    /// match gives null.
    /// </summary>
    public ItemExpTableData GetExpTableDataLevel(YMItemGrade Grade, int Level)
    {
        if (false == TableData.ContainsKey(Grade))
            return null;

        if (Level <= 0)
            return null;

        YMItemExpGradeInfo info = TableData[Grade];

        for (int i = 0; i < info.TableData.Count; i++)
        {
            if (info.TableData[i].Level == Level)
                return info.TableData[i];
        }

        return null;
    }

    /// <summary>
    /// Returns the last row in list order, which is the row the XML loader marks as IsMaxLevel.
    /// </summary>
    public ItemExpTableData GetMaxLevel(YMItemGrade Grade)
    {
        if (false == TableData.ContainsKey(Grade))
            return null;

        YMItemExpGradeInfo info = TableData[Grade];

        if (info.TableData.Count <= 0)
            return null;

        return info.TableData[info.TableData.Count - 1];
    }

    /// <summary>
    /// The same scan as GetExpTableDataExp, but it returns the Level number, and 1 for an empty
    /// list. Grade must be present, because the dictionary indexer throws KeyNotFoundException
    /// otherwise.
    /// </summary>
    public int GetLevel(YMItemGrade Grade, int Exp)
    {
        YMItemExpGradeInfo info = TableData[Grade];

        int count = info.TableData.Count;

        for (int i = 0; i < count; i++)
        {
            if (Exp < info.TableData[i].Exp)
                return info.TableData[i - 1].Level;
        }

        if (count > 0)
            return info.TableData[count - 1].Level;

        return 1;
    }

    public override bool SaveBinaryData(string FilePath)
    {
        YMSerializableInfo dataInfo = new YMSerializableInfo();

        // The count is the number of grades, not rows, since each grade record carries its own row
        // list.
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

        // Reads one YMItemExpGradeInfo per stored grade. A grade that repeats in the file throws
        // in Add.
        for (int i = 0; i < fileInfo.ItemCount; ++i)
        {
            YMItemExpGradeInfo data = new YMItemExpGradeInfo();
            data.Serialize(dataInfo);

            TableData.Add(data.Grade, data);
        }

        dataInfo = null;

        return true;
    }

    /// <summary>
    /// Each Exp element is one level row, appended to its grade's list in document order. The XML
    /// must therefore list each grade's rows by rising ExpValue for the lookups to work.
    /// </summary>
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
            // The outer tag is matched case-sensitively, while the child tags below are not.
            if (xml.tagName == "Exp" && xml.isOpeningTag == true)
            {
                ItemExpTableData data = new ItemExpTableData();
                while (xml.Read("Exp"))
                {
                    if (xml.isOpeningTag == true)
                    {
                        if (String.Compare(xml.tagName, "Level", true) == 0)
                        {
                            data.Level = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "Grade", true) == 0)
                        {
                            data.Grade = (YMItemGrade)Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "ExpValue", true) == 0)
                        {
                            // The ExpValue tag fills Exp. ExpPrice and IsMaxLevel have no tags and
                            // are derived below.
                            data.Exp = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "BuyType", true) == 0)
                        {
                            data.BuyType = (YMStoreBuyType)Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "BuyValue", true) == 0)
                        {
                            data.BuyValue = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddStr", true) == 0)
                        {
                            // Convert.ToInt16 throws OverflowException for values outside -32768
                            // to 32767.
                            data.AddStr = Convert.ToInt16(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddSpeed", true) == 0)
                        {
                            data.AddSpeed = Convert.ToInt16(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddDefense", true) == 0)
                        {
                            data.AddDefense = Convert.ToInt16(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddO2", true) == 0)
                        {
                            data.AddO2 = Convert.ToInt16(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddWeight", true) == 0)
                        {
                            data.AddWeight = Convert.ToInt16(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddDex", true) == 0)
                        {
                            data.AddDex = Convert.ToInt16(xml.content);
                        }
                    }
                }

                // Only a grade that already has rows can give its previous row a price. A grade's
                // first row takes the else branch.
                if(TableData.ContainsKey(data.Grade) == true)
                {
                    int count = TableData[data.Grade].TableData.Count;
                    if (count > 0)
                    {
                        ItemExpTableData preData = TableData[data.Grade].TableData[count - 1];
                        if (preData.BuyValue > 0)
                        {
                            // Integer division. Example: previous Exp 100, BuyValue 500 and new
                            // Exp 350 give 500 / 250 = 2. The new row's Exp must differ from the
                            // previous row's Exp, or this divides by zero.
                            preData.ExpPrice = preData.BuyValue / (data.Exp - preData.Exp);

                            //이전 아이템 데이타의 비용에 대한 요구 경험치 까지의 금액을 계산한다.
                        }
                    }

                    TableData[data.Grade].TableData.Add(data);
                }
                else
                {
                    YMItemExpGradeInfo info = new YMItemExpGradeInfo();
                    info.Grade = data.Grade;
                    info.TableData.Add(data);
                    TableData.Add(data.Grade, info);
                }
            }
        }

        //마지막 레벨 정보 표시 변경
        foreach (var data in TableData)
        {
            YMItemExpGradeInfo info = data.Value;
            // This runs after every row is in place, so the flag lands on the same row that
            // GetMaxLevel returns.
            if (info.TableData.Count > 0)
                info.TableData[info.TableData.Count - 1].IsMaxLevel = true;
        }

        return true;
    }
}
