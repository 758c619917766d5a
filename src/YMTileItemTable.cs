/*
 * Loads and saves the item tile table, keyed by TileID. Data comes either from an XML asset or
 * from a binary file written by SaveBinaryData. A binary save writes a header through
 * PreSaveBinaryData and then each row via YMTileItemTableData.Serialize. LoadBinaryData reads
 * FileInfos.ItemCount rows back through that same Serialize method, so the field order there is
 * the file layout in both directions. XML loading builds one row from the child tags of each
 * ItemTile element.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;

public class YMTileItemTable : YMTableData {
	/// <summary>
	/// Both load paths insert with Dictionary.Add, so a duplicate TileID throws and ends the load.
	/// </summary>
	public Dictionary<int, YMTileItemTableData> TableData = new Dictionary<int, YMTileItemTableData>();

	public YMTileItemTable() {
		_AssetName = "TileItemTable";
	}

	public override bool SaveBinaryData(string FilePath) {
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		// Rows are written only after the header step succeeds; a failure there or in
		// PostSaveBinaryData returns false.
		if (!PreSaveBinaryData(SerializableInfo, TableData.Count)) {
			return false;
		}
		foreach(var data in TableData) {
			data.Value.Serialize(SerializableInfo);
		}
		
		if (!PostSaveBinaryData(SerializableInfo, FilePath)) {
			return false;
		}
		SerializableInfo = null;
		return true;
	}
	
	public override bool LoadBinaryData() {
		// Because the table is cleared first, a failed load leaves it empty rather than holding
		// older rows.
		TableData.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfos = new YMFileInfos();
		if (!PreLoadBinaryData(SerializableInfo, FileInfos)) {
			return false;
		}
		for(int i=0; i < FileInfos.ItemCount; i++) {
			YMTileItemTableData data = new YMTileItemTableData();
			// Serialize serves both saving and loading, so the prepared SerializableInfo decides
			// whether fields are read or written.
			data.Serialize(SerializableInfo);
			TableData.Add(data.TileID,  data);
		}
		SerializableInfo = null;
		return true;
	}

	
	public override bool LoadXmlData() {
		TableData.Clear();
		string Contents = LoadXml(_AssetName);
		if (string.IsNullOrEmpty(Contents)) {
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Error, "Table Load Error!! tables Asset: " + _AssetName);
			return false;
		}
		
		YMTinyXmlReader XmlReader = new YMTinyXmlReader(Contents);
		while(XmlReader.Read()) {
			// The ItemTile tag match is case-sensitive, while the child tags below are compared
			// ignoring case.
			if (XmlReader.tagName == "ItemTile" && XmlReader.isOpeningTag) {
				YMTileItemTableData ItemData = new YMTileItemTableData();
				// Child tags are scanned until Read("ItemTile") returns false. A field whose tag
				// never appears keeps its default (0, null or false).
				while(XmlReader .Read("ItemTile")) {
					if (XmlReader.isOpeningTag) {
						if (string.Compare(XmlReader.tagName, "TileID", true) == 0) {
							// Convert.ToInt32 throws FormatException on non-numeric text, which
							// ends the whole load.
							ItemData.TileID = Convert.ToInt32(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "DESC", true) == 0) {
							ItemData.Desc = XmlReader.content;
						}
						else if (string.Compare(XmlReader.tagName, "Type", true) == 0) {
							ItemData.ItemTileType = (YMItemTileType)Convert.ToInt32(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "CreateType", true) == 0) {
							ItemData.CreateType = (YMCreateItemTileType)Convert.ToInt32(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "Exp", true) == 0) {
							// Exp is parsed as a double and then narrowed to float.
							ItemData.Exp = (float)Convert.ToDouble(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "Score", true) == 0) {
							ItemData.Score = Convert.ToInt32(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "ReceiveItemID", true) == 0) {
							ItemData.ReceiveItemID = Convert.ToInt32(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "ReceiveItemPercent", true) == 0) {
							ItemData.ReceiveItemPercent = Convert.ToInt32(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "EffectID", true) == 0) {
							ItemData.EffectID = Convert.ToInt32(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "TileDataID", true) == 0) {
							ItemData.TileDataID = Convert.ToInt32(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "TileDataParam", true) == 0) {
							ItemData.TileDataParam = Convert.ToInt32(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "UseMinimapColor", true) == 0) {
							// Convert.ToBoolean accepts "True" or "False" in any case; text such
							// as "1" throws FormatException.
							ItemData.UseMinimapColor = Convert.ToBoolean(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "MinimapColorR", true) == 0) {
							// Convert.ToByte throws OverflowException for values outside 0 to 255.
							ItemData.MinimapColorR = Convert.ToByte(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "MinimapColorG", true) == 0) {
							ItemData.MinimapColorG = Convert.ToByte(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "MinimapColorB", true) == 0) {
							ItemData.MinimapColorB = Convert.ToByte(XmlReader.content);
						}
						else if (string.Compare(XmlReader.tagName, "RandomUniqueCount", true) == 0) {
							ItemData.RandomUniqueCount = Convert.ToInt32(XmlReader.content);
						}
					}
				}
				// The row is added after all its children are read; a row with no TileID tag is
				// keyed 0.
				TableData.Add(ItemData.TileID, ItemData);
			}
		}
		return true;
	}
	
	/// <summary>
	/// One table row. The Write order in Serialize is the binary layout, so reordering or inserting
	/// fields changes how existing files are read.
	/// </summary>
	public class YMTileItemTableData : YMSerializable {
		public int 				TileID;
		public string			Desc;
		public YMItemTileType 	ItemTileType;
		public YMCreateItemTileType	CreateType;
		public float			Exp;
		public int 				Score;
		public int				ReceiveItemID;
		public int				ReceiveItemPercent;
		public int				EffectID;
		public int				TileDataID;
		public int				TileDataParam;
		public bool				UseMinimapColor;
		public byte				MinimapColorR;
		public byte				MinimapColorG;
		public byte				MinimapColorB;
		public int				RandomUniqueCount;
		
		public YMTileItemTableData() {
		}
		
		public override void Serialize(YMSerializableInfo SerializableInfo) {
			// The info is stored first because the following Write calls read and write through
			// it.
			_SerializableInfo = SerializableInfo;
			Write(ref TileID);
			Write(ref Desc);
			WriteEnum<YMItemTileType>(ref ItemTileType);
			WriteEnum<YMCreateItemTileType>(ref CreateType);
			Write(ref Exp);
			Write(ref Score);
			Write(ref ReceiveItemID);
			Write(ref ReceiveItemPercent);
			Write(ref EffectID);
			Write(ref TileDataID);
			Write(ref TileDataParam);
			Write(ref UseMinimapColor);
			Write(ref MinimapColorR);
			Write(ref MinimapColorG);
			Write(ref MinimapColorB);
			Write(ref RandomUniqueCount);
		}
	}
}
