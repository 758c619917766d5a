/*
 * Keeps purchase-change rows keyed by ItemID, loaded from the ChangeBuyItemTable XML asset or from
 * a binary file and saved back to binary. XML parsing turns each ChangeBuyItemTable element into a
 * ChangeBuyItemTableData by matching child tag names. The binary paths read and write every field
 * through the row's Serialize. Both loaders clear TableData first, so a failed load leaves it
 * empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMDebugDLL;

public class YMChangeBuyItemTable : YMTableData
{

    /// <summary>
    /// 테이블 데이터
    /// </summary>
    public Dictionary<Int32, ChangeBuyItemTableData> TableData = new Dictionary<Int32, ChangeBuyItemTableData >();

	public YMChangeBuyItemTable()
	{
		// This name feeds LoadXml and the error log in LoadXmlData.
		this._AssetName = "ChangeBuyItemTable";
	}

    public override bool SaveBinaryData(string FilePath)
    {

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        if (!PreSaveBinaryData(SerializableInfo, TableData.Count))
            return false;

        // One Serialize call per entry keeps the number of records written equal to the count just
        // given to PreSaveBinaryData.
        foreach (KeyValuePair<Int32, ChangeBuyItemTableData> Pair in TableData)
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
            ChangeBuyItemTableData TableData = new ChangeBuyItemTableData();
            TableData.Serialize(SerializableInfo);

            // Each ItemID may appear only once, because Dictionary.Add throws on a repeat and
            // leaves the table partly filled.
            this.TableData.Add(TableData.ItemID, TableData);
        }

        SerializableInfo = null;

        return true;
    }

    public override bool LoadXmlData()
	{
        TableData.Clear();
	
		String Text = LoadXml( this._AssetName );
		if(String.IsNullOrEmpty(Text))
		{
			YMDebug.Log( YMLogType.GameError, "Table Load Error!! tables Asset: " + this._AssetName );
			return false;
		}

		YMTinyXmlReader Xml = new YMTinyXmlReader(Text);
		while(Xml.Read())
		{
            // The record element has the same name as the asset, ChangeBuyItemTable. The outer
            // loop matches it with exact case before the inner reader walks its children.
            if (Xml.tagName == "ChangeBuyItemTable" && Xml.isOpeningTag)
			{
                ChangeBuyItemTableData TableData = new ChangeBuyItemTableData();

                while (Xml.Read("ChangeBuyItemTable"))
				{
					if(Xml.isOpeningTag)
					{
						// Tag names are matched ignoring case, unmatched tags are skipped, and
						// fields with no tag stay 0 or false. IsEvent goes through
						// Convert.ToBoolean, which accepts only True or False in any letter case,
						// so a value such as 1 throws FormatException.
						if(String.Compare(Xml.tagName, "ItemID", true) == 0)
							TableData.ItemID = Convert.ToInt32(Xml.content);									
						else if(String.Compare(Xml.tagName, "ChangeType", true) == 0)
							TableData.ChangeType = Convert.ToInt32(Xml.content);									
						else if(String.Compare(Xml.tagName, "ChangeValue", true) == 0)
							TableData.ChangeValue = Convert.ToInt32(Xml.content);									
						else if(String.Compare(Xml.tagName, "Param0", true) == 0)
							TableData.Param0 = Convert.ToInt32(Xml.content);									
						else if(String.Compare(Xml.tagName, "OriginalValue", true) == 0)
							TableData.OriginalValue = Convert.ToInt32(Xml.content);									
						else if(String.Compare(Xml.tagName, "BonusValue", true) == 0)
							TableData.BonusValue = Convert.ToInt32(Xml.content);									
						else if(String.Compare(Xml.tagName, "EventBonusValue", true) == 0)
							TableData.EventBonusValue = Convert.ToInt32(Xml.content);									
						else if(String.Compare(Xml.tagName, "IsEvent", true) == 0)
							TableData.IsEvent = Convert.ToBoolean(Xml.content);									
						else if(String.Compare(Xml.tagName, "EventSalePersnet", true) == 0)
							TableData.EventSalePersnet = Convert.ToInt32(Xml.content);									
					}
				}

                this.TableData.Add(TableData.ItemID, TableData);
			}
		}
	
		return true;
    }

    // ------------------------------------------------
    // 테이블 구조체 정의
    // ------------------------------------------------
    public class ChangeBuyItemTableData : YMSerializable
    {
        public Int32 ItemID;
        public Int32 ChangeType;
        public Int32 ChangeValue;
        public Int32 Param0;
        public Int32 OriginalValue;
        public Int32 BonusValue;
        public Int32 EventBonusValue;
        public Boolean IsEvent;
        public Int32 EventSalePersnet;

        public ChangeBuyItemTableData()
        {
        }

        /// <summary>
        /// Load runs this same method, so these nine Write calls define the record layout. IsEvent
        /// sits between Int32 fields, so moving it shifts every later field in existing files.
        /// </summary>
        public override void Serialize(YMSerializableInfo SerializableInfo)
        {
            _SerializableInfo = SerializableInfo;

            Write(ref ItemID);
            Write(ref ChangeType);
            Write(ref ChangeValue);
            Write(ref Param0);
            Write(ref OriginalValue);
            Write(ref BonusValue);
            Write(ref EventBonusValue);
            Write(ref IsEvent);
            Write(ref EventSalePersnet);
        }

    }
	
}
