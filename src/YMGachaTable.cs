/*
 * Holds gacha entries: an ID, a description text, a type, an item ID and an item effect start and
 * end value. TableData is keyed by GachaID and cleared before each load. It is filled from the
 * "GachasTable" XML asset or from a binary file, and SaveBinaryData writes it back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using YMGlobal;
using Shared;
using YMDebugDLL;
using YMPacket;

public class YMGachaTable:YMTableData
{
	/// <summary>
	/// Desc is written between int fields, so the record layout mixes a string in among the ints;
	/// save and load rely on this same order.
	/// </summary>
	public class GachaTableData:YMSerializable{
		public int GachaID;
		public string Desc;
		public int GachaType;
		public int ItemID;
		public int ItemEffectStart;
		public int ItemEffectEnd;
		public override void Serialize(YMSerializableInfo SerializableInfo = null)   
		{ 
			_SerializableInfo = SerializableInfo;
			Write(ref GachaID);
			Write(ref Desc);
			Write(ref GachaType);
			Write(ref ItemID);
			Write(ref ItemEffectStart);
			Write(ref ItemEffectEnd);
		}
	}

	/// <summary>
	/// A duplicate GachaID makes Dictionary.Add throw partway through a load, and the rows added
	/// before it stay in the table.
	/// </summary>
	public Dictionary<int, GachaTableData> TableData = new Dictionary<int, GachaTableData>();
	
	public YMGachaTable()
	{
		_AssetName = "GachasTable";
	}
	
	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo tSerializableInfo = new YMSerializableInfo();
		if(PreSaveBinaryData(tSerializableInfo, TableData.Count) == false)
		{
			return false;
		}
		
		foreach(KeyValuePair<int, GachaTableData> de in TableData)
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
			GachaTableData inst = new GachaTableData();
			
			inst.Serialize(tSerializableInfo);
			
			TableData.Add(inst.GachaID, inst);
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
			if (   xml.tagName == "Gacha"
			    && xml.isOpeningTag == true )
			{
				GachaTableData inst = new GachaTableData();
				
				while (xml.Read("Gacha"))
				{
					if (xml.isOpeningTag)
					{
						if (string.Compare(xml.tagName, "GachaID", true) == 0)
							inst.GachaID = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "Desc", true) == 0)
							inst.Desc = xml.content;
						else if (string.Compare(xml.tagName, "GachaType", true) == 0)
							inst.GachaType = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "ItemID", true) == 0)
							inst.ItemID = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "ItemEffectStart", true) == 0)
							inst.ItemEffectStart = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "ItemEffectEnd", true) == 0)
							inst.ItemEffectEnd = System.Convert.ToInt32(xml.content);
					}
				}	
				
				TableData.Add(inst.GachaID, inst);
			}
		}
		
		return true;
	}
}
