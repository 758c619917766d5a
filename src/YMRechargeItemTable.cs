/*
 * Holds recharge item rows keyed by item ID, each with a recharge type and three integer settings
 * named Time, Count and Max. Rows come from a binary file through the base class or from an XML
 * asset, and SaveBinaryData writes them back to binary. Both binary directions run through
 * YMRechargeItemData.Serialize, so its call order fixes the record layout.
 */
using System;
using System.Collections.Generic;
using YMPacket;

public class YMRechargeItemTable : YMTableData
{
	public class YMRechargeItemData : YMSerializable
	{
		public int ItemID;
		public string Desc;
		public YMRechargeType RechargeType;
		public int Time;
		public int Count;
		public int Max;

		public YMRechargeItemData()
		{

		}

		/// <summary>
		/// Used for both writing and reading. Reordering these calls makes existing binary files
		/// load into the wrong fields.
		/// </summary>
		public override void Serialize(YMSerializableInfo SerializableInfo)
		{
			_SerializableInfo = SerializableInfo;
			Write(ref ItemID);
			Write(ref Desc);
			WriteEnum<YMRechargeType>(ref RechargeType);
			Write(ref Time);
			Write(ref Count);
			Write(ref Max);
		}
	}

	/// <summary>
	/// Keyed by ItemID. A duplicate ID in either source throws ArgumentException from Add.
	/// </summary>
	public Dictionary<int, YMRechargeItemData> TableData = new Dictionary<int, YMRechargeItemData>();

	public YMRechargeItemTable()
	{
		_AssetName = "RechargeItemTable";
	}

	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		if (PreSaveBinaryData(SerializableInfo, TableData.Count) == false)
		{
			return false;
		}

		foreach (KeyValuePair<int, YMRechargeItemData> info in TableData)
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
		// Cleared first, so a failed PreLoadBinaryData leaves the table empty.
		TableData.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfos = new YMFileInfos();
		if (PreLoadBinaryData(SerializableInfo, FileInfos) == false)
		{
			return false;
		}
		for (int n = 0; n < FileInfos.ItemCount; ++n)
		{
			YMRechargeItemData Data = new YMRechargeItemData();
			Data.Serialize(SerializableInfo);
			TableData.Add(Data.ItemID, Data);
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
			// The row element has the same name as the asset, RechargeItemTable, and each
			// exact-case opening tag of that name starts one row.
			if (xReader.tagName == "RechargeItemTable" && xReader.isOpeningTag)
			{
				YMRechargeItemData Data = new YMRechargeItemData();
				while (xReader.Read("RechargeItemTable"))
				{
					if (xReader.isOpeningTag == false)
					{
						continue;
					}
					else if (string.Compare(xReader.tagName, "ItemID", true) == 0)
					{
						Data.ItemID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "DESC", true) == 0)
					{
						Data.Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "RechargeType", true) == 0)
					{
						// Stored as the enum's integer value, and cast without checking for a
						// matching member.
						Data.RechargeType = (YMRechargeType)Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Time", true) == 0)
					{
						Data.Time = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Count", true) == 0)
					{
						Data.Count = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Max", true) == 0)
					{
						Data.Max = Convert.ToInt32(xReader.content);
					}
				}
				// A row with no ItemID tag is stored under key 0. Non-numeric text in any numeric
				// tag throws FormatException and stops the load partway.
				TableData.Add(Data.ItemID, Data);
			}
		}
		return true;
	}

	void SaveYmdFile()
	{
	}
}
