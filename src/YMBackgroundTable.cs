/*
 * Holds background rows keyed by BGID, with the asset name chosen by the caller instead of fixed
 * in the constructor. The parameterless LoadBinaryData and LoadXmlData overrides do nothing and
 * return true. The overloads taking an asset name do the work: one parses BG elements from XML,
 * the other reads binary records through each row's Serialize. SaveBinaryData writes every row
 * through that same Serialize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMDebugDLL;

public class YMBackgroundTable : YMTableData
{
	public Dictionary<int, BackgroundTableData>	TableData = new Dictionary<int, BackgroundTableData>();
	
	public YMBackgroundTable()
	{
	}


    public override bool SaveBinaryData(string FilePath)
    {

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        if (!PreSaveBinaryData(SerializableInfo, TableData.Count))
            return false;

        foreach (KeyValuePair<int, BackgroundTableData> Pair in TableData)
            Pair.Value.Serialize(SerializableInfo);

        if (!PostSaveBinaryData(SerializableInfo, FilePath))
            return false;

        SerializableInfo = null;

        return true;
    }

	/// <summary>
	/// This overload does not touch TableData or read any data, so callers must use the overload
	/// with an asset name to fill the table.
	/// </summary>
	public override bool LoadBinaryData()
	{
        return true;
	}

    public override bool LoadBinaryData(string InAssetName)
    {
        TableData.Clear();

        // The name is stored before PreLoadBinaryData runs, because that call is given no name
        // argument of its own.
        _AssetName = InAssetName;

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        YMFileInfos FileInfos = new YMFileInfos();

        if (!PreLoadBinaryData(SerializableInfo, FileInfos))
            return false;

        for (int i = 0; i < FileInfos.ItemCount; i++)
        {
            BackgroundTableData TableData = new BackgroundTableData();
            TableData.Serialize(SerializableInfo);

            // Adding a second record with the same BGID throws ArgumentException.
            this.TableData.Add(TableData.BGID, TableData);
        }

        SerializableInfo = null;
    
        return true;
    }

    public override bool LoadXmlData()
	{
        return true;
    }

    /// <summary>
    /// Unlike the binary overload, this one does not store AssetName in _AssetName.
    /// </summary>
    public override bool LoadXmlData(string AssetName)
    {
        TableData.Clear();

        String Text = LoadXml(AssetName);
        if (String.IsNullOrEmpty(Text))
        {
            YMDebug.Log(YMLogType.GameError, "Table Load Error!! tables Asset: " + AssetName);
            return false;
        }

        YMTinyXmlReader Xml = new YMTinyXmlReader(Text);
        while (Xml.Read())
        {
            if (Xml.tagName == "BG" && Xml.isOpeningTag)
            {
                BackgroundTableData TableData = new BackgroundTableData();
                while (Xml.Read("BG"))
                {
                    if (Xml.isOpeningTag)
                    {
                        // Depth and BGIndex are parsed as integers. A non-numeric value makes
                        // Convert.ToInt32 throw FormatException, which leaves TableData partly
                        // filled. Fields with no matching tag keep 0 or null.
                        if (String.Compare(Xml.tagName, "BGIndex", true) == 0)
                            TableData.BGID = Convert.ToInt32(Xml.content);
                        else if (String.Compare(Xml.tagName, "DESC", true) == 0)
                            TableData.Desc = Xml.content;
                        else if (String.Compare(Xml.tagName, "BGPrefab", true) == 0)
                            TableData.BGPrefab = Xml.content;
                        else if (String.Compare(Xml.tagName, "Depth", true) == 0)
                            TableData.Depth = Convert.ToInt32(Xml.content);
                    }
                }
                this.TableData.Add(TableData.BGID, TableData);
            }
        }
        return true;
    }

    public class BackgroundTableData : YMSerializable
    {
        public int BGID;
        public string Desc;
        public string BGPrefab;
        public int Depth;

        public BackgroundTableData()
        {

        }

        /// <summary>
        /// The field order here is the binary record layout for both save and load, so Depth must
        /// stay last unless existing files are regenerated.
        /// </summary>
        public override void Serialize(YMSerializableInfo SerializableInfo)
        {
            _SerializableInfo = SerializableInfo;

            Write(ref BGID);
            Write(ref Desc);
            Write(ref BGPrefab);
            Write(ref Depth);

        }
	}
}
