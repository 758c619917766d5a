/*
 * Maps experience totals to levels, with per-level stat bonuses stored as shorts. TableData is a
 * list kept in load order. It is filled from the "ExpTable" XML asset or from a binary file and
 * written back by SaveBinaryData. Both lookups scan the list from the start. GetExpTableDataExp
 * depends on rows being in ascending Exp order, and only the source data order provides that.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using YMGlobal;
using Shared;
using YMDebugDLL;
using YMPacket;

public class YMExpTable:YMTableData
{
	public class ExpTableData:YMSerializable{
		public int Level;
		public int Exp;
		public short AddStr;
		public short AddSpeed;
		public short AddDefense;
		public short AddO2;
		public short AddWeight;
		public override void Serialize(YMSerializableInfo SerializableInfo = null)   
		{ 
			_SerializableInfo = SerializableInfo;
			Write(ref Level);
			Write(ref Exp);
			Write(ref AddStr);
			Write(ref AddSpeed);
			Write(ref AddDefense);
			Write(ref AddO2);
			Write(ref AddWeight);
		}
	}

	/// <summary>
	/// A list rather than a dictionary, because GetExpTableDataExp depends on row position; nothing
	/// in this class sorts it.
	/// </summary>
	public List<ExpTableData> TableData = new List<ExpTableData>();
	
	public YMExpTable()
	{
		_AssetName = "ExpTable";
	}
	
	/// <summary>
	/// Returns the row just before the first row whose Exp is greater than the given value, which
	/// is the highest level reached. With rows at Exp 0, 100 and 250, Exp 150 stops at i = 2 and
	/// returns the 100 row. Exp 300 finds no larger row and returns the last row, and an empty
	/// table returns null. The given Exp must be at least the first row's Exp, since a stop at i =
	/// 0 would read index -1.
	/// </summary>
	public ExpTableData GetExpTableDataExp(int Exp)
	{
		for(int i=0; i<TableData.Count; i++)
		{
			if(Exp < TableData[i].Exp)
			{
				return TableData[i-1];
			}
		}
		
		if(TableData.Count > 0)
			return TableData[TableData.Count - 1];
		
		return null;
	}
	
	/// <summary>
	/// Returns the first row with that Level, or null if there is none.
	/// </summary>
	public ExpTableData GetExpTableDataLevel(int Level)
	{
		for(int i=0; i<TableData.Count; i++)
		{
			if(TableData[i].Level == Level)
			{
				return TableData[i];
			}
		}
		
		return null;
	}
	
	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo tSerializableInfo = new YMSerializableInfo();
		if(PreSaveBinaryData(tSerializableInfo, TableData.Count) == false)
		{
			return false;
		}
		
		foreach(ExpTableData inst in TableData)
		{
			inst.Serialize(tSerializableInfo);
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
			ExpTableData inst = new ExpTableData();
			
			inst.Serialize(tSerializableInfo);
			
			TableData.Add(inst);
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
			if (   xml.tagName == "Exp"
			    && xml.isOpeningTag == true )
			{
				ExpTableData inst = new ExpTableData();
				
				while (xml.Read("Exp"))
				{
					if (xml.isOpeningTag)
					{
						if (string.Compare(xml.tagName, "Level", true) == 0)
							inst.Level = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "ExpValue", true) == 0)
							inst.Exp = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "AddStr", true) == 0)
							inst.AddStr = System.Convert.ToInt16(xml.content);
						else if (string.Compare(xml.tagName, "AddSpeed", true) == 0)
							inst.AddSpeed = System.Convert.ToInt16(xml.content);
						else if (string.Compare(xml.tagName, "AddDefense", true) == 0)
							inst.AddDefense = System.Convert.ToInt16(xml.content);
						else if (string.Compare(xml.tagName, "AddO2", true) == 0)
							inst.AddO2 = System.Convert.ToInt16(xml.content);
						else if (string.Compare(xml.tagName, "AddWeight", true) == 0)
							inst.AddWeight = System.Convert.ToInt16(xml.content);
					}
				}	
				
				TableData.Add(inst);
			}
		}
		
		return true;
	}
}
