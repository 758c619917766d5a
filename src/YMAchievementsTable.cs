/*
 * Keeps achievement rows in a dictionary keyed by AchievementID; each row holds a description, a
 * color, a localization ID and seven stat bonuses. Rows come either from the XML asset named in
 * the constructor or from a binary file, and can be saved back to binary. Save and binary load
 * both pass one shared serializable-info object through each row's Serialize, with the base
 * class's Pre and Post steps around the row loop. Both loaders clear the dictionary first, so a
 * reload replaces the old rows instead of merging with them.
 */
using UnityEngine;
using System.Collections.Generic;
using YMDebugDLL;

public class YMAchievementsTable : YMTableData
{
    /// <summary>
    /// One achievement row; the same Serialize method is called when saving and when loading binary
    /// data.
    /// </summary>
    public class YMAchievementTableData : YMSerializable
    {
        //--------------------------------
        // Table Item
        public int AchievementID;
        public string Desc;
        public string Color;
        public int LocalizationTableID;
        
        public int AddStr;
        public int AddSpeed;
        public int AddDefense;
        public int AddO2;
        public int AddWeight;
        public int AddLuck;
        public int AddDex;
        
        //--------------------------------
        public override void Serialize(YMSerializableInfo SerializableInfo)
        {
            // The info object is stored before the Write calls so that each of them works against
            // it.
            _SerializableInfo = SerializableInfo;

            // This field order is the binary layout, so a save and a later load only agree while
            // the order stays the same; a new field has to be added here as well as to the XML
            // loader.
            Write(ref AchievementID);
            Write(ref Desc);
            Write(ref Color);
            Write(ref LocalizationTableID);
            Write(ref AddStr);
            Write(ref AddSpeed);
            Write(ref AddDefense);
            Write(ref AddO2);
            Write(ref AddWeight);
            Write(ref AddLuck);
            Write(ref AddDex);
        }
    };

    //-----------------------------------------
    // Tables
    public Dictionary<int, YMAchievementTableData> TableData = new Dictionary<int, YMAchievementTableData>();

    //-----------------------------------------
    public YMAchievementsTable()
    {
        // LoadXmlData passes this name to LoadXml and puts it in the error log.
        _AssetName = "AchievementsTable";
    }

    //-----------------------------------------
    //-----------------------------------------
    public override bool SaveBinaryData(string FilePath)
    {
        YMSerializableInfo SerializableInfo = new YMSerializableInfo();
        // The row count goes to the base class before any row is written, and the binary loader
        // later reads exactly FileInfos.ItemCount rows.
        if (PreSaveBinaryData(SerializableInfo, TableData.Count) == false)
            return false;

        // Rows are written in dictionary enumeration order, and the keys are not stored on their
        // own: each row carries its AchievementID.
        foreach (KeyValuePair<int, YMAchievementTableData> Iter in TableData)
        {
            Iter.Value.Serialize(SerializableInfo);
        }

        if (PostSaveBinaryData(SerializableInfo, FilePath) == false)
            return false;

        SerializableInfo = null;
        return true;
    }

    //-----------------------------------------
    public override bool LoadBinaryData()
    {
        TableData.Clear();

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();
        YMFileInfos FileInfos = new YMFileInfos();

        if (PreLoadBinaryData(SerializableInfo, FileInfos) == false)
              return false;

        // Each pass reads one row through the same field order that Serialize used for saving.
        for (int i = 0; i < FileInfos.ItemCount; ++i)
        {
            YMAchievementTableData SubData = new YMAchievementTableData();
            SubData.Serialize(SerializableInfo);

            // Dictionary.Add throws if two rows share an AchievementID.
            TableData.Add(SubData.AchievementID, SubData);
        }
        SerializableInfo = null;
       
        return true;
    }

    //-----------------------------------------
    public override bool LoadXmlData()
    {
        TableData.Clear();

        string Xml = LoadXml(_AssetName);
        // A null or empty asset makes the load fail with false and leaves the table empty.
        if (string.IsNullOrEmpty(Xml))
        {
            YMDebug.Log(YMLogType.DebugLogError, "Table Load Error!! tables Asset: " + _AssetName);
            return false;
        }

        YMTinyXmlReader XmlReader = new YMTinyXmlReader(Xml);
        while (XmlReader.Read())
        {
            // Each opening Achi tag starts a new row; any other top-level tag is skipped.
            if (XmlReader.tagName == "Achi" && XmlReader.isOpeningTag)
            {
                YMAchievementTableData SubData = new YMAchievementTableData();

                // The inner loop walks the child tags of the current Achi element.
                while (XmlReader.Read("Achi"))
                {
                    if (XmlReader.isOpeningTag)
                    {
                        // Tag names are compared case-insensitively, so "achievementid" matches
                        // too; unknown tags are ignored, and missing ones leave the field at 0 or
                        // null.
                        if (string.Compare(XmlReader.tagName, "AchievementID", true) == 0)
                        {
                            // Convert.ToInt32 throws FormatException on non-numeric content, and
                            // that aborts the whole load.
                            SubData.AchievementID = System.Convert.ToInt32(XmlReader.content);
                        }
                        else if (string.Compare(XmlReader.tagName, "Desc", true) == 0)
                        {
                            SubData.Desc = XmlReader.content;
                        }
                        else if (string.Compare(XmlReader.tagName, "Color", true) == 0)
                        {
                            SubData.Color = XmlReader.content;
                        }
                        else if (string.Compare(XmlReader.tagName, "LocalizationTableID", true) == 0)
                        {
                            SubData.LocalizationTableID = System.Convert.ToInt32(XmlReader.content);
                        }
                        else if (string.Compare(XmlReader.tagName, "AddStr", true) == 0)
                        {
                            SubData.AddStr = System.Convert.ToInt32(XmlReader.content);
                        }
                        else if (string.Compare(XmlReader.tagName, "AddSpeed", true) == 0)
                        {
                            SubData.AddSpeed = System.Convert.ToInt32(XmlReader.content);
                        }
                        else if (string.Compare(XmlReader.tagName, "AddDefense", true) == 0)
                        {
                            SubData.AddDefense = System.Convert.ToInt32(XmlReader.content);
                        }
                        else if (string.Compare(XmlReader.tagName, "AddO2", true) == 0)
                        {
                            SubData.AddO2 = System.Convert.ToInt32(XmlReader.content);
                        }
                        else if (string.Compare(XmlReader.tagName, "AddWeight", true) == 0)
                        {
                            SubData.AddWeight = System.Convert.ToInt32(XmlReader.content);
                        }
                        else if (string.Compare(XmlReader.tagName, "AddLuck", true) == 0)
                        {
                            SubData.AddLuck = System.Convert.ToInt32(XmlReader.content);
                        }
                        else if (string.Compare(XmlReader.tagName, "AddDex", true) == 0)
                        {
                            SubData.AddDex = System.Convert.ToInt32(XmlReader.content);
                        }
                    }
                }

                // A row with no AchievementID tag is keyed 0, and a duplicate ID makes Add throw.
                TableData.Add(SubData.AchievementID, SubData);
            }
        }
        
        return true;
    }
}
