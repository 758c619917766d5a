/*
 * Holds rank reward rows, each tying a rank range and a range type to a reward ID. The rows are
 * loaded from binary or XML and saved back to binary through YMRankRewardTableData.Serialize. Rows
 * sit in a List in file order rather than being keyed by ID. As a result, duplicate RankRewardID
 * values are kept, not rejected, and callers find a row by scanning TableData.
 */
using System;
using System.Collections.Generic;
using YMPacket;

public class YMRankRewardTable : YMTableData
{
	public class YMRankRewardTableData : YMSerializable
	{
		public int RankRewardID;
		public string Desc;
		public YMRewardRankType RankRewardType;
		public int RankStart, RankEnd;
		public int RewardID;

		public YMRankRewardTableData()
		{

		}

		/// <summary>
		/// Serves both saving and loading, so the order of these calls is the record layout.
		/// RankStart is always read before RankEnd.
		/// </summary>
		public override void Serialize(YMSerializableInfo SerializableInfo)
		{
			_SerializableInfo = SerializableInfo;
			Write(ref RankRewardID);
			Write(ref Desc);
			WriteEnum<YMRewardRankType>(ref RankRewardType);
			Write(ref RankStart);
			Write(ref RankEnd);
			Write(ref RewardID);
		}
	}

	/// <summary>
	/// Order survives a save and reload: SaveBinaryData walks the list front to back, and
	/// LoadBinaryData appends in read order.
	/// </summary>
	public List<YMRankRewardTableData> TableData = new List<YMRankRewardTableData>();

	public YMRankRewardTable()
	{
		_AssetName = "RankRewardTable";
	}

	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		if (PreSaveBinaryData(SerializableInfo, TableData.Count) == false)
		{
			return false;
		}

		foreach (YMRankRewardTableData info in TableData)
		{
			info.Serialize(SerializableInfo);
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
		TableData.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfos = new YMFileInfos();
		if (PreLoadBinaryData(SerializableInfo, FileInfos) == false)
		{
			return false;
		}
		for (int n = 0; n < FileInfos.ItemCount; ++n)
		{
			YMRankRewardTableData Data = new YMRankRewardTableData();
			Data.Serialize(SerializableInfo);
			TableData.Add(Data);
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
			// Each exact, case-sensitive <Rank> opening tag starts one row; the field tags inside
			// are matched ignoring case.
			if (xReader.tagName == "Rank" && xReader.isOpeningTag)
			{
				YMRankRewardTableData Data = new YMRankRewardTableData();
				// Reads child tags until Read("Rank") returns false. Unknown tags are ignored.
				while (xReader.Read("Rank"))
				{
					if (xReader.isOpeningTag == false)
					{
						continue;
					}
					else if (string.Compare(xReader.tagName, "RankRewardID", true) == 0)
					{
						Data.RankRewardID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "DESC", true) == 0)
					{
						Data.Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "RankRewardType", true) == 0)
					{
						Data.RankRewardType = (YMRewardRankType)Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "RankStart", true) == 0)
					{
						Data.RankStart = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "RankEnd", true) == 0)
					{
						Data.RankEnd = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "RewardID", true) == 0)
					{
						Data.RewardID = Convert.ToInt32(xReader.content);
					}
				}
				// Every Rank element adds a row, even one missing fields; for example, a missing
				// RewardID stays 0.
				TableData.Add(Data);
			}
		}
		return true;
	}
}
