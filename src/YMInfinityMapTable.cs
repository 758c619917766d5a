/*
 * Describes infinity-mode map sets. Each row has an index, a level ratio, a list of candidate unit
 * maps with a percent and a random index range, a list of background tile replacements, and a
 * break tile ID. The two small helper classes hold no serializer state; they write their fields
 * through a YMSerializable passed to them. Rows are kept in a list in load order and come from the
 * "InfinityMapTable" XML asset or from a binary file, which SaveBinaryData writes back. The XML
 * uses fixed numbered tags, so it fills at most two unit maps and one tile replacement per row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using YMGlobal;
using Shared;
using YMDebugDLL;
using YMPacket;

public class YMInfinityMapTable:YMTableData
{
	/// <summary>
	/// Unlike the row classes, this has no serializer of its own and writes through the
	/// YMSerializable it is given.
	/// </summary>
	public class YMUnitMapInfo
	{
		public int Percent;
		public string MapName;
		public int RandomStartIndex;
		public int RandomEndIndex;
		
		public void Serialize(YMSerializable Serializable)   
		{ 
			Serializable.Write(ref Percent);
			Serializable.Write(ref MapName);
			Serializable.Write(ref RandomStartIndex);
			Serializable.Write(ref RandomEndIndex);
		}
	}
	
	public class YMChangeBGTileInfo
	{
		public int ChangeBGTileID;
		public int ChangedBGTileID;

		public void Serialize(YMSerializable Serializable)   
		{ 
			Serializable.Write(ref ChangeBGTileID);
			Serializable.Write(ref ChangedBGTileID);
		}
	}

	/// <summary>
	/// Both lists are created with the row, so LoadXmlData can add entries to them directly.
	/// </summary>
	public class YMInfinityMapData:YMSerializable{
		public int Index;
		public float LevelRatio;
		public List<YMUnitMapInfo> UnitMapInfos = new List<YMUnitMapInfo>();
		public List<YMChangeBGTileInfo> ChangeBGTiles = new List<YMChangeBGTileInfo>();
		public int BreakBGTileID;
		public override void Serialize(YMSerializableInfo SerializableInfo = null)   
		{ 
			_SerializableInfo = SerializableInfo;
			Write(ref Index);
			Write(ref LevelRatio);
			Write(ref UnitMapInfos);
			Write(ref ChangeBGTiles);
			Write(ref BreakBGTileID);
		}
	}

	/// <summary>
	/// An ordered list with no key, so Index values are not checked for duplicates.
	/// </summary>
	public List<YMInfinityMapData> TableData = new List<YMInfinityMapData>();
	public YMInfinityMapTable()
	{
		_AssetName = "InfinityMapTable";
	}
	
	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo tSerializableInfo = new YMSerializableInfo();
		if(PreSaveBinaryData(tSerializableInfo, TableData.Count) == false)
		{
			return false;
		}
		
		foreach(YMInfinityMapData data in TableData)
		{
			data.Serialize(tSerializableInfo);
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
			YMInfinityMapData inst = new YMInfinityMapData();
			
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
			if (   xml.tagName == "Infinity"
			    && xml.isOpeningTag == true )
			{
				YMInfinityMapData inst = new YMInfinityMapData();
				// Slot 0 is created first so the tags ending in 0 can write to UnitMapInfos[0]
				// without a check. Every XML row therefore has at least one unit map, even if none
				// of those tags appear.
				inst.UnitMapInfos.Add(new YMUnitMapInfo());
				
				while (xml.Read("Infinity"))
				{
					if (xml.isOpeningTag)
					{
						if (string.Compare(xml.tagName, "Index", true) == 0)
							inst.Index = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "LevelRatio", true) == 0)
							inst.LevelRatio = (float)System.Convert.ToDouble(xml.content);
						else if (string.Compare(xml.tagName, "Percent0", true) == 0)
							inst.UnitMapInfos[0].Percent = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "MapName0", true) == 0)
							inst.UnitMapInfos[0].MapName = xml.content;
						else if (string.Compare(xml.tagName, "RandomStartIndex0", true) == 0)
							inst.UnitMapInfos[0].RandomStartIndex = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "RandomEndIndex0", true) == 0)
							inst.UnitMapInfos[0].RandomEndIndex = System.Convert.ToInt32(xml.content);
						else if (string.Compare(xml.tagName, "Percent1", true) == 0)
						{
							// Slot 1 is added on the first tag ending in 1, in whatever order
							// those tags arrive. Count is at least 1 here, so one Add makes it
							// exactly 2. A row with Percent0, MapName0 and Percent1 ends with two
							// unit maps, and a row with only tags ending in 0 keeps one.
							if(inst.UnitMapInfos.Count < 2) inst.UnitMapInfos.Add(new YMUnitMapInfo());
							inst.UnitMapInfos[1].Percent = System.Convert.ToInt32(xml.content);
						}
						else if (string.Compare(xml.tagName, "MapName1", true) == 0)
						{
							if(inst.UnitMapInfos.Count < 2) inst.UnitMapInfos.Add(new YMUnitMapInfo());
							inst.UnitMapInfos[1].MapName = xml.content;
						}
						else if (string.Compare(xml.tagName, "RandomStartIndex1", true) == 0)
						{
							if(inst.UnitMapInfos.Count < 2) inst.UnitMapInfos.Add(new YMUnitMapInfo());
							inst.UnitMapInfos[1].RandomStartIndex = System.Convert.ToInt32(xml.content);
						}
						else if (string.Compare(xml.tagName, "RandomEndIndex1", true) == 0)
						{
							if(inst.UnitMapInfos.Count < 2) inst.UnitMapInfos.Add(new YMUnitMapInfo());
							inst.UnitMapInfos[1].RandomEndIndex = System.Convert.ToInt32(xml.content);
						}
						else if (string.Compare(xml.tagName, "ChangeBGTileID0", true) == 0)
						{
							// The tile replacement list stays empty unless ChangeBGTileID0 or
							// ChangedBGTileID0 appears. Whichever comes first creates the single
							// entry, and the other fills in its second field.
							if(inst.ChangeBGTiles.Count < 1) inst.ChangeBGTiles.Add(new YMChangeBGTileInfo());
							inst.ChangeBGTiles[0].ChangeBGTileID = System.Convert.ToInt32(xml.content);
						}
						else if (string.Compare(xml.tagName, "ChangedBGTileID0", true) == 0)
						{
							if(inst.ChangeBGTiles.Count < 1) inst.ChangeBGTiles.Add(new YMChangeBGTileInfo());
							inst.ChangeBGTiles[0].ChangedBGTileID = System.Convert.ToInt32(xml.content);
						}
						else if (string.Compare(xml.tagName, "BreakBGTileID", true) == 0)
							inst.BreakBGTileID = System.Convert.ToInt32(xml.content);
					}
				}	

				TableData.Add(inst);
			}
		}
		
		return true;
	}
}
