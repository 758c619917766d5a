/*
 * Holds map definitions keyed by MapID and records the map flagged as the tutorial in
 * TutorialMapIndex. LoadXmlData parses Map elements. LoadBinaryData reads a count and then calls
 * MapTableData.Serialize once per record, and SaveBinaryData writes the count and each record with
 * that same Serialize, whose field order is the file layout. Neither load resets TutorialMapIndex,
 * so a reload that finds no tutorial map keeps the earlier value; it is -1 only until a tutorial
 * map has been seen.
 */
using System.Collections.Generic;
using UnityEngine;

public class YMMapTable : YMTableData
{
	/// <summary>
	/// Keyed by MapID. Dictionary.Add throws on a repeated MapID, which leaves the earlier records
	/// in place and TutorialMapIndex possibly already set by the record that failed.
	/// </summary>
	public Dictionary<int , MapTableData> TableData = new Dictionary<int, MapTableData>();
	/// <summary>
	/// Both loads set this from IsTutorial; it is not saved in the binary file as its own value,
	/// and the binary load never resets it.
	/// </summary>
	public int TutorialMapIndex = -1;
	public YMMapTable() {
		_AssetName = "MapTable";
	}
	/// <summary>
	/// Save the table as binary format
	/// </summary>
	/// <param name="FilePath">File path.</param>
	public override bool SaveBinaryData(string FilePath)
	{
		// The count passed here has to equal the number of Serialize calls below, because the load
		// reads exactly that many records back.
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		if(PreSaveBinaryData(SerializableInfo,TableData.Count) == false) {
			return false;
		}
		foreach(KeyValuePair<int , MapTableData> instance in TableData) {
			instance.Value.Serialize(SerializableInfo);
		}
		if(PostSaveBinaryData(SerializableInfo,FilePath) == false) {
			return false;
		}
		SerializableInfo = null;
		return true;
	}
	/// <summary>
	/// Load the table from binary format file
	/// </summary>
	public override bool LoadBinaryData()
	{
		// Clearing happens before the header check, so a failed load leaves the table empty, while
		// TutorialMapIndex keeps whatever it held before.
		TableData.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfo = new YMFileInfos();

		if(PreLoadBinaryData(SerializableInfo , FileInfo) == false) {
			return false;
		}
		for(int i = 0 ; i < FileInfo.ItemCount ; i++) {
			MapTableData Instance = new MapTableData();
			Instance.Serialize(SerializableInfo);
			// IsTutorial is read from the record here; when several maps are marked as tutorial,
			// the last one read wins.
			if(Instance.IsTutorial == true) {
				TutorialMapIndex = Instance.MapID;
			}
			TableData.Add(Instance.MapID , Instance);
		}

		SerializableInfo = null;		
		return true;
	}
	/// <summary>
	/// Load the table from xml format file
	/// </summary>	
	public override bool LoadXmlData()
	{
		// LoadXmlData does not reset TutorialMapIndex either; only an IsTutorial tag set to true
		// changes it.
		TableData.Clear();
		string XmlData = LoadXml(_AssetName);
		if(string.IsNullOrEmpty(XmlData) == true) {
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMFatal , "Table Load Error!! tables Asset: " + _AssetName);
			return false;
		}
		YMTinyXmlReader xmlreader = new YMTinyXmlReader(XmlData);									
		while (xmlreader.Read()) {
			// Only an opening tag spelled exactly Map starts a record. Child tag names are
			// compared ignoring case, so MapDESC below fills MapDesc whatever its capitalization.
			if (xmlreader.tagName == "Map" && xmlreader.isOpeningTag) {
				MapTableData Data = new MapTableData();	
				while (xmlreader.Read("Map")) {
					if (xmlreader.isOpeningTag) {
						if (string.Compare(xmlreader.tagName , "MapID" , true) == 0) {
							Data.MapID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "MapName" , true) == 0) {
							Data.MapName = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "MapDESC" , true) == 0) {
							Data.MapDesc = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "MapType" , true) == 0) {
							Data.MapType = (Shared.YMMapType)System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "LevelMinLimit" , true) == 0) {
							Data.LevelMinLimit = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "NeedItemID" , true) == 0) {
							Data.NeedItemID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "MapOrder" , true) == 0) {
							Data.MapOrder = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "SceneName" , true) == 0) {
							Data.SceneName = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "MapTileData" , true) == 0) {
							Data.MapTileData = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "LoadAsset" , true) == 0) {
							Data.LoadAsset = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "BGPrefab" , true) == 0) {
							Data.BGPrefab = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "TileDataTable" , true) == 0) {
							Data.TileDataTable = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "IsTutorial" , true) == 0) {
							// TutorialMapIndex takes Data.MapID as it stands when this tag is
							// read, so the record's MapID tag must come before IsTutorial. If
							// IsTutorial comes first, the index is set to 0, the default MapID.
							Data.IsTutorial = System.Convert.ToBoolean(xmlreader.content);
							if(Data.IsTutorial == true) {
								TutorialMapIndex = Data.MapID;
							}
						} else if (string.Compare(xmlreader.tagName , "StartDepth" , true) == 0) {
							Data.StartDepth = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "UseMap" , true) == 0) {
							Data.UseMap = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "Visible" , true) == 0) {
							Data.Visible = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "NextMapID" , true) == 0) {
							Data.NextMapID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "BeforeMapID" , true) == 0) {
							Data.BeforeMapID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsBoss" , true) == 0) {
							Data.IsBoss = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "GameType" , true) == 0) {
							Data.GameType = (YMPacket.YMGameType)System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "KillMonsterID" , true) == 0) {
							Data.KillMonsterID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "WarningUserLevel" , true) == 0) {
							Data.WarningUserLevel = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "BossMonsterIndex" , true) == 0) {
							Data.BossMonsterIndex = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "UseFreeBossBoxParam" , true) == 0) {
							Data.UseFreeBossBoxParam = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "BuyBossBoxItemID" , true) == 0) {
							Data.BuyBossBoxItemID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "MapLevelRatio" , true) == 0) {
							Data.MapLevelRatio = (float)System.Convert.ToDouble(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsCreateStartPortal" , true) == 0) {
							Data.IsCreateStartPortal = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsCreateEndPortal" , true) == 0) {
							Data.IsCreateEndPortal = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsRechargeO2" , true) == 0) {
							Data.IsRechargeO2 = System.Convert.ToBoolean(xmlreader.content);
						}
					}
				}
				// Unknown child tags are skipped and missing ones keep their C# defaults, so a map
				// with no MapID tag is stored under key 0.
				TableData.Add(Data.MapID , Data);
			}
		}
		return true;
	}

	/// <summary>
	/// One map row. Every field here is both set by LoadXmlData and written by Serialize.
	/// </summary>
	public class MapTableData : YMSerializable
	{
		public int					MapID;
		public string				MapName;
		public string				MapDesc;
		public Shared.YMMapType		MapType;
		public int					LevelMinLimit;
		public int					MapOrder;
		public int					NeedItemID;
		public string				SceneName;
		public string				MapTileData;
		public int					LoadAsset;
		public string				BGPrefab;
		public string				TileDataTable;
		public bool					IsTutorial;
		public int					StartDepth;
		public bool					UseMap;
		public bool					Visible;
		public int					NextMapID;
		public int					BeforeMapID;
		public bool					IsBoss;
		public YMPacket.YMGameType	GameType;
		public int					KillMonsterID;
		public int					WarningUserLevel;
		public int					BossMonsterIndex;
		public int					UseFreeBossBoxParam;
		public int					BuyBossBoxItemID;
		public float				MapLevelRatio;
		public bool					IsCreateStartPortal;
		public bool					IsCreateEndPortal;
		public bool					IsRechargeO2;

		public MapTableData() {
		}
		/// <summary>
		/// Called for both saving and loading, so this call order alone decides the record layout.
		/// It stores MapOrder before NeedItemID, unlike the XML parse order, and that difference
		/// has no effect on the file.
		/// </summary>
		public override void Serialize(YMSerializableInfo SerializableInfo) {
			_SerializableInfo = SerializableInfo;
			Write(ref MapID);
			Write(ref MapName);
			Write(ref MapDesc);
			WriteEnum<Shared.YMMapType>(ref MapType);
			Write(ref LevelMinLimit);
			Write(ref MapOrder);
			Write(ref NeedItemID);
			Write(ref SceneName);
			Write(ref MapTileData);
			Write(ref LoadAsset);
			Write(ref BGPrefab);
			Write(ref TileDataTable);
			// Only the flag is stored. TutorialMapIndex itself is not written; LoadBinaryData
			// rebuilds it from this field.
			Write(ref IsTutorial);
			Write(ref StartDepth);
			Write(ref UseMap);
			Write(ref Visible);
			Write(ref NextMapID);
			Write(ref BeforeMapID);
			Write(ref IsBoss);
			WriteEnum<YMPacket.YMGameType>(ref GameType);
			Write(ref KillMonsterID);
			Write(ref WarningUserLevel);
			Write(ref BossMonsterIndex);
			Write(ref UseFreeBossBoxParam);
			Write(ref BuyBossBoxItemID);
			Write(ref MapLevelRatio);
			Write(ref IsCreateStartPortal);
			Write(ref IsCreateEndPortal);
			Write(ref IsRechargeO2);
		}	
	}
}
