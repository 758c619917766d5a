/*
 * Loads monster rows into a table keyed by monster ID, either from a binary file through the base
 * class or from an XML asset read tag by tag. It can also save the table back to binary. Saving
 * and loading both run through MonsterTableData.Serialize, so the order of its calls is the record
 * layout in both directions. SaveBinaryData passes the row count to PreSaveBinaryData, serializes
 * every row, and then lets PostSaveBinaryData write the file. LoadBinaryData reads back as many
 * records as PreLoadBinaryData reports.
 */
using System;
using System.Collections.Generic;
using Shared;

public class YMMonsterTable : YMTableData
{
	public class MonsterTableData : YMSerializable
	{
		public int MonsterID;
		public string Desc;
		public int TypeDescIndex;
		public string MonsterPrefab;
		public bool IsBoss;
		public int Strong;
		public int HP;
		public YMMonsterMoveType MonsterMoveType;
		public float Speed;
		public int MoveHeight;
		public float CapturedGoldCount;
		public int OutGoldCount;
		public YMEncryptVar<int> ReceiveItemID;
		public YMEncryptVar<int> RareReceiveItemID;
		public float ClickDefaultGold;
		public float ClickAddGold;
		public int UIMoveHeight;
		public float UIScale;
		public int UIOrder;
		public bool IsTutorial;
		public float HPBarOffsetY;
		public float HPBarScaleX;

		public MonsterTableData()
		{

		}

		/// <summary>
		/// This one method both writes and reads a record. LoadBinaryData calls it on a fresh
		/// object and then takes MonsterID from it. Inserting, removing or reordering a call
		/// therefore makes existing binary files load into the wrong fields.
		/// </summary>
		public override void Serialize(YMSerializableInfo SerializableInfo)
		{
			_SerializableInfo = SerializableInfo;
			Write(ref MonsterID);
			Write(ref Desc);
			Write(ref TypeDescIndex);
			Write(ref MonsterPrefab);

			Write(ref IsBoss);
			Write(ref Strong);
			Write(ref HP);
			WriteEnum<YMMonsterMoveType>(ref MonsterMoveType);
			Write(ref Speed);
			Write(ref MoveHeight);
			Write(ref CapturedGoldCount);
			Write(ref OutGoldCount);
			Write(ref ReceiveItemID);
			Write(ref RareReceiveItemID);
			Write(ref ClickDefaultGold);

			Write(ref ClickAddGold);
			Write(ref UIMoveHeight);
			Write(ref UIScale);
			Write(ref UIOrder);
			Write(ref IsTutorial);
			Write(ref HPBarOffsetY);
			Write(ref HPBarScaleX);
		}
	}

	/// <summary>
	/// Keyed by MonsterID. Both loaders use Add, so a second row with the same ID throws
	/// ArgumentException instead of replacing the first.
	/// </summary>
	public Dictionary<int, MonsterTableData> TableData = new Dictionary<int, MonsterTableData>();

	public YMMonsterTable()
	{
		_AssetName = "MonsterTable";
	}

	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		// The row count given here is what LoadBinaryData later gets back as FileInfos.ItemCount
		// to know how many records to read.
		if (PreSaveBinaryData(SerializableInfo, TableData.Count) == false)
		{
			return false;
		}

		foreach (KeyValuePair<int, MonsterTableData> info in TableData)
		{
			info.Value.Serialize(SerializableInfo);
		}

		if (PostSaveBinaryData(SerializableInfo, FilePath) == false)
		{
			return false;
		}

		SerializableInfo = null;
		return true;
	}

	public override bool LoadBinaryData()
	{
		// Clearing first means a load that fails below leaves the table empty rather than holding
		// the old rows.
		TableData.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfos = new YMFileInfos();
		if (PreLoadBinaryData(SerializableInfo, FileInfos) == false)
		{
			return false;
		}
		// The stream has no keys or end marker, so this loop depends on ItemCount matching the
		// number of records written.
		for (int n = 0; n < FileInfos.ItemCount; ++n)
		{
			MonsterTableData Data = new MonsterTableData();
			Data.Serialize(SerializableInfo);
			TableData.Add(Data.MonsterID, Data);
		}
		SerializableInfo = null;
		return true;
	}

	public override bool LoadXmlData()
	{
		TableData.Clear();
		string XmlText = LoadXml(_AssetName);
		if (string.IsNullOrEmpty(XmlText))
		{
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.LOG_ALL, "Table Load Error!! tables Asset: " + _AssetName);
			return false;
		}
		YMTinyXmlReader xReader = new YMTinyXmlReader(XmlText);
		while (xReader.Read())
		{
			// The row tag is matched case-sensitively, while the field tags inside are compared
			// ignoring case. So <monster> is skipped, but <hp> inside a row is accepted.
			if (xReader.tagName == "Monster" && xReader.isOpeningTag)
			{
				MonsterTableData Data = new MonsterTableData();
				// Reads child tags until Read("Monster") returns false. Closing tags fall into the
				// first branch, and unknown tags are ignored, leaving that field at its default.
				while (xReader.Read("Monster"))
				{
					if (xReader.isOpeningTag == false)
					{
						continue;
					}
					else if (string.Compare(xReader.tagName, "ID", true) == 0)
					{
						// A row with no ID tag keeps MonsterID at 0 and is stored under key 0.
						// Non-numeric text throws FormatException and aborts the load with the
						// table half filled.
						Data.MonsterID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "DESC", true) == 0)
					{
						Data.Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "TypeDescIndex", true) == 0)
					{
						Data.TypeDescIndex = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Prefab", true) == 0)
					{
						Data.MonsterPrefab = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "MoveType", true) == 0)
					{
						Data.MonsterMoveType = (YMMonsterMoveType)Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "IsBoss", true) == 0)
					{
						// Convert.ToBoolean accepts only "True" or "False" in any letter case, so
						// text such as "1" throws FormatException.
						Data.IsBoss = Convert.ToBoolean(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Strong", true) == 0)
					{
						Data.Strong = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "HP", true) == 0)
					{
						Data.HP = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Speed", true) == 0)
					{
						Data.Speed = (float)Convert.ToDouble(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "MoveHeight", true) == 0)
					{
						Data.MoveHeight = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "CapturedGoldCount", true) == 0)
					{
						Data.CapturedGoldCount = (float)Convert.ToDouble(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "OutGoldCount", true) == 0)
					{
						Data.OutGoldCount = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "ReceiveItemID", true) == 0)
					{
						// The int is assigned straight into YMEncryptVar<int> through an implicit
						// conversion; RareReceiveItemID below works the same way.
						Data.ReceiveItemID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "RareReceiveItemID", true) == 0)
					{
						Data.RareReceiveItemID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "ClickDefaultGold", true) == 0)
					{
						Data.ClickDefaultGold = (float)Convert.ToDouble(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "ClickAddGold", true) == 0)
					{
						Data.ClickAddGold = (float)Convert.ToDouble(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "UIMoveHeight", true) == 0)
					{
						Data.UIMoveHeight = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "UIScale", true) == 0)
					{
						Data.UIScale = (float)Convert.ToDouble(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "UIOrder", true) == 0)
					{
						Data.UIOrder = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "IsTutorial", true) == 0)
					{
						Data.IsTutorial = Convert.ToBoolean(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "HPBarOffsetY", true) == 0)
					{
						Data.HPBarOffsetY = (float)Convert.ToDouble(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "HPBarScaleX", true) == 0)
					{
						Data.HPBarScaleX = (float)Convert.ToDouble(xReader.content);
					}
				}
				// The row is added only after its element ends, so field tags may appear in any
				// order.
				TableData.Add(Data.MonsterID, Data);
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the row for MonsterID, or null when the ID is absent, so callers must check for
	/// null.
	/// </summary>
	public MonsterTableData GetCharacterTableData(int MonsterID)
	{
		if (TableData.ContainsKey(MonsterID))
		{
			return TableData[MonsterID];
		}
		return null;
	}
}
