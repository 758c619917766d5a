/*
 * Holds enchant rules per item grade and enchant level: each row has a purchase cost, a success
 * percent, a failure add-on percent and float stat bonuses. Rows come from the "EnchantGradeTable"
 * XML asset through LoadXmlData or from a binary file through LoadBinaryData, and both loaders
 * clear TableData first. SaveBinaryData writes the rows back in the same record format. Rows are
 * keyed by Index, and GetEnchantData rebuilds that key from a grade and an enchant count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using YMGlobal;
using Shared;
using YMDebugDLL;
using YMPacket;

public class YMEnchantGradeTable:YMTableData
{
	/// <summary>
	/// SaveBinaryData and LoadBinaryData both use this Serialize, so the order of its Write calls
	/// is the record layout; moving or inserting a field shifts every later field on both paths.
	/// </summary>
	public class EnchantGradeTableData:YMSerializable{
		public int Index;
		public YMItemGrade Grade;
		public byte EnchantCount;
		public YMStoreBuyType BuyType;
		public int BuyValue;
		public int EnchantPercent;
		public int FailedAddPercent;
		public float AddStr;
		public float AddSpeed;
		public float AddDefense;
		public float AddO2;
		public float AddWeight;
		public float AddLuck;
		public float AddCritical;
		public override void Serialize(YMSerializableInfo SerializableInfo = null)   
		{ 
			_SerializableInfo = SerializableInfo;
			Write(ref Index);
			WriteEnum(ref Grade);
			Write(ref EnchantCount);
			WriteEnum(ref BuyType);
			Write(ref BuyValue);
			Write(ref EnchantPercent);
			Write(ref FailedAddPercent);
			Write(ref AddStr);
			Write(ref AddSpeed);
			Write(ref AddDefense);
			Write(ref AddO2);
			Write(ref AddWeight);
			Write(ref AddLuck);
			Write(ref AddCritical);
		}
	}

	/// <summary>
	/// Keyed by each row's Index, so a second row with the same Index makes Dictionary.Add throw in
	/// either loader.
	/// </summary>
	public Dictionary<int, EnchantGradeTableData> TableData = new Dictionary<int, EnchantGradeTableData>();
	
	public YMEnchantGradeTable()
	{
		_AssetName = "EnchantGradeTable";
	}
	
	/// <summary>
	/// Returns null when no row has the composed key. EnchantCount is a byte (0 to 255), so the
	/// factor 1000 keeps grades apart: a grade with enum value 3 and count 5 gives key 3005. A
	/// lookup succeeds only if the row's Index was set with this same Grade*1000+EnchantCount
	/// formula.
	/// </summary>
	public EnchantGradeTableData GetEnchantData(YMItemGrade Grade, int EnchantCount)
	{
		int tKey = (int)Grade*1000 + EnchantCount;
		if(TableData.ContainsKey(tKey)==false)
		{
			return null;
		}
		
		return TableData[tKey];
	}
	
	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo tSerializableInfo = new YMSerializableInfo();
		// The row count is passed before any record is written, so the loop below must serialize
		// exactly that many rows.
		if(PreSaveBinaryData(tSerializableInfo, TableData.Count) == false)
		{
			return false;
		}
		
		// Dictionary enumeration order is not defined, but order does not matter here because
		// loading keys each row by its Index again.
		foreach(KeyValuePair<int, EnchantGradeTableData> de in TableData)
		{
			de.Value.Serialize(tSerializableInfo);
		}
		
		if(PostSaveBinaryData(tSerializableInfo, FilePath) == false)
		{
			return false;
		}
		
		tSerializableInfo = null;
		return true;
	}

	public override bool LoadBinaryData()
	{
		TableData.Clear();
		
		YMSerializableInfo tSerializableInfo = new YMSerializableInfo();
		YMFileInfos tFileInfos = new YMFileInfos();
		if(PreLoadBinaryData(tSerializableInfo, tFileInfos) == false)
		{
			return false;
		}
		
		for(int i=0; i<tFileInfos.ItemCount; i++)
		{
			EnchantGradeTableData inst = new EnchantGradeTableData();
			
			inst.Serialize(tSerializableInfo);
			
			TableData.Add(inst.Index, inst);
		}

		tSerializableInfo = null;
		
		return true;
	}

	public override bool LoadXmlData()
	{
		TableData.Clear();
		
		string tXmlData = LoadXml(_AssetName);
		
		if(string.IsNullOrEmpty(tXmlData) == true)
		{
			YMDebug.Log(YMLogType.ERROR, "Table Load Error!! tables Asset: " + _AssetName);
			
			return false;
		}
		
		YMTinyXmlReader xml = new YMTinyXmlReader(tXmlData);
		while (xml.Read())
		{
			// The outer tag is matched case-sensitively, but the child tags below use
			// case-insensitive compares. A child tag that is missing leaves its field at the
			// default of 0.
			if (   xml.tagName == "Enchant"
			    && xml.isOpeningTag == true )
			{
				EnchantGradeTableData inst = new EnchantGradeTableData();
				
				while (xml.Read("Enchant"))
				{
					if (xml.isOpeningTag)
					{
						if (string.Compare(xml.tagName, "Index", true) == 0)
							inst.Index = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "Grade", true) == 0)
							inst.Grade = (YMItemGrade)System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "EnchantCount", true) == 0)
							inst.EnchantCount = System.Convert.ToByte(xml.content);
						else if (string.Compare(xml.tagName, "BuyType", true) == 0)
							inst.BuyType = (YMStoreBuyType)System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "BuyValue", true) == 0)
							inst.BuyValue = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "EnchantPercent", true) == 0)
							inst.EnchantPercent = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "FailedAddPercent", true) == 0)
							inst.FailedAddPercent = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "AddStr", true) == 0)
							inst.AddStr = (float)System.Convert.ToDouble(xml.content);
						else if (string.Compare(xml.tagName, "AddSpeed", true) == 0)
							inst.AddSpeed = (float)System.Convert.ToDouble(xml.content);
						else if (string.Compare(xml.tagName, "AddDefense", true) == 0)
							inst.AddDefense = (float)System.Convert.ToDouble(xml.content);
						else if (string.Compare(xml.tagName, "AddO2", true) == 0)
							inst.AddO2 = (float)System.Convert.ToDouble(xml.content);
						else if (string.Compare(xml.tagName, "AddWeight", true) == 0)
							inst.AddWeight = (float)System.Convert.ToDouble(xml.content);
						else if (string.Compare(xml.tagName, "AddLuck", true) == 0)
							inst.AddLuck = (float)System.Convert.ToDouble(xml.content);
						else if (string.Compare(xml.tagName, "AddCritical", true) == 0)
							inst.AddCritical = (float)System.Convert.ToDouble(xml.content);
					}
				}	
				
				TableData.Add(inst.Index, inst);
			}
		}
		
		return true;
	}
}
