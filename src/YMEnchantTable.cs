/*
 * Holds per-item enchant entries: cost type and value, success percent, the item ID the result
 * changes into, and a per-one price addition. Rows load from the "EnchantTable" XML asset or from
 * a binary file, and SaveBinaryData writes them back through the same Serialize layout. TableData
 * is cleared before each load. Rows are keyed by ItemID, not by Index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using YMGlobal;
using Shared;
using YMDebugDLL;
using YMPacket;

public class YMEnchantTable:YMTableData
{
	/// <summary>
	/// The Write order here is the binary layout that save and load share, so both directions
	/// change together if it changes.
	/// </summary>
	public class EnchantTableData:YMSerializable{
		public int Index;
		public int ItemID;
		public YMStoreBuyType BuyType;
		public int BuyValue;
		public int EnchantPercent;
		public int ChangeItemID;
		public int AddPricePerOne;
		public override void Serialize(YMSerializableInfo SerializableInfo = null)   
		{ 
			_SerializableInfo = SerializableInfo;
			Write(ref Index);
			Write(ref ItemID);
			WriteEnum(ref BuyType);
			Write(ref BuyValue);
			Write(ref EnchantPercent);
			Write(ref ChangeItemID);
			Write(ref AddPricePerOne);
		}
	}

	/// <summary>
	/// Keyed by ItemID in both loaders, so callers look rows up by item. Two rows with the same
	/// ItemID make Add throw, while Index values may repeat.
	/// </summary>
	public Dictionary<int, EnchantTableData> TableData = new Dictionary<int, EnchantTableData>();
	
	public YMEnchantTable()
	{
		_AssetName = "EnchantTable";
	}
	
	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo tSerializableInfo = new YMSerializableInfo();
		if(PreSaveBinaryData(tSerializableInfo, TableData.Count) == false)
		{
			return false;
		}
		
		foreach(KeyValuePair<int, EnchantTableData> de in TableData)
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
			EnchantTableData inst = new EnchantTableData();
			
			inst.Serialize(tSerializableInfo);
			
			// ItemID is the key here, as in LoadXmlData, so binary and XML sources build the same
			// dictionary.
			TableData.Add(inst.ItemID, inst);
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
			if (   xml.tagName == "Enchant"
			    && xml.isOpeningTag == true )
			{
				EnchantTableData inst = new EnchantTableData();
				
				while (xml.Read("Enchant"))
				{
					if (xml.isOpeningTag)
					{
						// Tags not listed here are skipped. A row with no ItemID tag gets key 0.
						if (string.Compare(xml.tagName, "Index", true) == 0)
							inst.Index = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "ItemID", true) == 0)
							inst.ItemID = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "BuyType", true) == 0)
							inst.BuyType = (YMStoreBuyType)System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "BuyValue", true) == 0)
							inst.BuyValue = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "EnchantPercent", true) == 0)
							inst.EnchantPercent = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "ChangeItemID", true) == 0)
							inst.ChangeItemID = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "AddPricePerOne", true) == 0)
							inst.AddPricePerOne = System.Convert.ToInt32(xml.content);
					}
				}	
				
				TableData.Add(inst.ItemID, inst);
			}
		}
		
		return true;
	}
}
