/*
 * Keeps background object rows keyed by ID and moves them between an XML asset, a binary file and
 * lookups. LoadXmlData parses each BGObject element into a YMBGObjectTableData, and LoadBinaryData
 * rebuilds rows from a binary stream by calling each row's Serialize. SaveBinaryData writes the
 * rows out through that same Serialize. Both load paths clear TableData first, so a reload
 * replaces the contents and a failed load leaves the table empty. GetBGObjectTableData serves
 * lookups from the shared dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMDebugDLL;

public class YMBGObjectTable : YMTableData
{
	/// <summary>
	/// 테이블 데이터
	/// </summary>
	public Dictionary<Int32, YMBGObjectTableData> TableData = new Dictionary<Int32, YMBGObjectTableData>();
	
	public YMBGObjectTable()
	{
		// LoadXmlData passes this name to LoadXml and also puts it in its error log.
		_AssetName = "BGObjectTable";
	}

    public override bool SaveBinaryData(string FilePath)
    {

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        if (!PreSaveBinaryData(SerializableInfo, TableData.Count))
            return false;

        // Records are written in dictionary enumeration order, which has no effect on reload
        // because rows are keyed again by BGObjectID.
        foreach (KeyValuePair<Int32, YMBGObjectTableData> Pair in TableData)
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
            // This local shadows the TableData field, which is why the add below goes through
            // this.
            YMBGObjectTableData TableData = new YMBGObjectTableData();
            TableData.Serialize(SerializableInfo);

            // Dictionary.Add throws ArgumentException if two records share a BGObjectID, so IDs in
            // the data must be unique.
            this.TableData.Add(TableData.BGObjectID, TableData);
        }
        
        SerializableInfo = null;

        return true;
    }

    public override bool LoadXmlData()
    {
        TableData.Clear();

        String Text = LoadXml(_AssetName);
	    if(String.IsNullOrEmpty(Text))
	    {
		    YMDebug.Log( YMLogType.GameError, "Table Load Error!! tables Asset: " + _AssetName );
		    return false;
	    }

        YMTinyXmlReader Xml = new YMTinyXmlReader(Text);
        while (Xml.Read())
	    {
		    // The record tag is matched case-sensitively, while the child tags below are compared
		    // ignoring case.
		    if(Xml.tagName == "BGObject" && Xml.isOpeningTag)
		    {
			    YMBGObjectTableData TableData = new YMBGObjectTableData();
			    while(Xml.Read("BGObject"))
			    {
				    if(Xml.isOpeningTag)
				    {
					    // Unknown child tags are skipped, and fields with no tag keep their
					    // defaults of 0 or null. A non-numeric ID or type makes Convert.ToInt32
					    // throw FormatException. The type integer is cast to the enum with no
					    // range check.
					    if(String.Compare(Xml.tagName, "ID", true) == 0)
						    TableData.BGObjectID = Convert.ToInt32(Xml.content);
					    else if(String.Compare(Xml.tagName, "DESC", true) == 0)
						    TableData.Desc = Xml.content;
					    else if(String.Compare(Xml.tagName, "BGObjectType", true) == 0)
						    TableData.ObjectType = (Shared.YMObjectType)Convert.ToInt32(Xml.content);		
					    else if(String.Compare(Xml.tagName, "Prefab", true) == 0)
						    TableData.ObjectPrefab = Xml.content;		
				    }
			    }

			    this.TableData.Add(TableData.BGObjectID, TableData);
		    }
	    }
	    
	    return true;
    }

    public YMBGObjectTableData GetBGObjectTableData(int BGObjectID)
    {        
        if (this.TableData.ContainsKey(BGObjectID))
            return this.TableData[BGObjectID];

        return null;
    }

    public class YMBGObjectTableData : YMSerializable
    {
        public Int32 BGObjectID;            /// 배경 물체 ID
        public String Desc;                 /// 테이블 설명
        public Shared.YMObjectType ObjectType;         /// 물체 종류
        public String ObjectPrefab;         /// 프리팹 이름
        
        public YMBGObjectTableData()
        {
        }

        /// <summary>
        /// Load also calls this on a fresh object, so the order of these Write calls is the record
        /// layout in both directions. Reordering or inserting fields makes files written with the
        /// old order read wrongly.
        /// </summary>
        public override void Serialize(YMSerializableInfo SerializableInfo)
        {
            _SerializableInfo = SerializableInfo;
            
            Write(ref BGObjectID);
            Write(ref Desc);
            WriteEnum<Shared.YMObjectType>(ref ObjectType);
            Write(ref ObjectPrefab);
            
        }

    }

}
