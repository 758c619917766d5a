/*
 * Holds reward rows keyed by reward ID, each naming an item, an item count, a user experience
 * amount and a localization table ID. Rows come from a binary file through the base class or from
 * an XML asset, and SaveBinaryData writes them back to binary. YMRewardTableData.Serialize handles
 * both binary directions, so its call order is the record layout.
 */
using System;
using System.Collections.Generic;
using YMPacket;

public class YMRewardTable : YMTableData
{
	public class YMRewardTableData : YMSerializable
	{
		public int RewardID;
		public string Desc;
		public int LocalizationTableID;
		public int ItemID;
		public int ItemCount;
		public int UserExp;

		public YMRewardTableData()
		{

		}

		/// <summary>
		/// Used for both writing and reading. Changing the order of these calls makes existing
		/// binary files load into the wrong fields.
		/// </summary>
		public override void Serialize(YMSerializableInfo SerializableInfo)
		{
			_SerializableInfo = SerializableInfo;
			Write(ref RewardID);
			Write(ref Desc);
			Write(ref LocalizationTableID);
			Write(ref ItemID);
			Write(ref ItemCount);
			Write(ref UserExp);
		}
	}

	/// <summary>
	/// Keyed by RewardID. Both loaders use Add, so a duplicate ID throws ArgumentException.
	/// </summary>
	public Dictionary<int, YMRewardTableData> TableData = new Dictionary<int, YMRewardTableData>();

	public YMRewardTable()
	{
		_AssetName = "RewardTable";
	}

	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		if (PreSaveBinaryData(SerializableInfo, TableData.Count) == false)
		{
			return false;
		}

		foreach (KeyValuePair<int, YMRewardTableData> info in TableData)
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
		// Cleared first, so a failed load leaves the table empty rather than keeping old rows.
		TableData.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfos = new YMFileInfos();
		if (PreLoadBinaryData(SerializableInfo, FileInfos) == false)
		{
			return false;
		}
		for (int n = 0; n < FileInfos.ItemCount; ++n)
		{
			YMRewardTableData Data = new YMRewardTableData();
			Data.Serialize(SerializableInfo);
			TableData.Add(Data.RewardID, Data);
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
			// Only an exact, case-sensitive <Reward> opening tag starts a row; the field tags
			// inside are compared ignoring case.
			if (xReader.tagName == "Reward" && xReader.isOpeningTag)
			{
				YMRewardTableData Data = new YMRewardTableData();
				// Reads child tags until Read("Reward") returns false. Closing tags and unknown
				// tags are skipped.
				while (xReader.Read("Reward"))
				{
					if (xReader.isOpeningTag == false)
					{
						continue;
					}
					else if (string.Compare(xReader.tagName, "RewardID", true) == 0)
					{
						Data.RewardID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "DESC", true) == 0)
					{
						Data.Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "LocalizationTableID", true) == 0)
					{
						Data.LocalizationTableID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "ItemID", true) == 0)
					{
						Data.ItemID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "ItemCount", true) == 0)
					{
						Data.ItemCount = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "UserExp", true) == 0)
					{
						Data.UserExp = Convert.ToInt32(xReader.content);
					}
				}
				// A row with no RewardID tag is stored under key 0, so a second such row throws on
				// Add.
				TableData.Add(Data.RewardID, Data);
			}
		}
		return true;
	}
}
