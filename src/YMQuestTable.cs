/*
 * Loads quest rows into a table keyed by quest ID, from a binary file through the base class or
 * from an XML asset, and saves them back to binary. Both binary directions run through
 * YMQuestTableData.Serialize, whose call order fixes the record layout. After either loader has
 * filled the whole table, it calls YMQuestManager.GetInstance().SettingQuest(), but only while the
 * Unity application is playing. Outside play mode the table is filled without that call.
 */
using System;
using System.Collections.Generic;
using Shared;
using YMPacket;

public class YMQuestTable : YMTableData
{
	/// <summary>
	/// The five ValueN/ValueNDesc pairs are serialized interleaved, each number directly followed
	/// by its text.
	/// </summary>
	public class YMQuestTableData : YMSerializable
	{
		public int QuestID;
		public string Desc;
		public int LocalizationTableID;
		public bool IsActive;
		public YMQuestType QuestType;
		public int Order, LevelLimit;
		public YMQuestKind QuestKind;
		public int QuestLinkID;
		public int Value0;
		public string Value0Desc;
		public int Value1;
		public string Value1Desc;
		public int Value2;
		public string Value2Desc;
		public int Value3;
		public string Value3Desc;
		public int Value4;
		public string Value4Desc;
		public int RewardID;
		public int AchievementID;
		public int QuestLevel;

		public YMQuestTableData()
		{

		}

		/// <summary>
		/// Used for both writing and reading a record. Changing the order of these calls makes
		/// existing binary quest files load into the wrong fields.
		/// </summary>
		public override void Serialize(YMSerializableInfo SerializableInfo)
		{
			_SerializableInfo = SerializableInfo;
			Write(ref QuestID);
			Write(ref Desc);
			Write(ref LocalizationTableID);
			Write(ref IsActive);
			WriteEnum<YMQuestType>(ref QuestType);
			Write(ref Order);
			Write(ref LevelLimit);
			WriteEnum<YMQuestKind>(ref QuestKind);
			Write(ref QuestLinkID);
			Write(ref Value0);
			Write(ref Value0Desc);
			Write(ref Value1);
			Write(ref Value1Desc);
			Write(ref Value2);
			Write(ref Value2Desc);
			Write(ref Value3);
			Write(ref Value3Desc);
			Write(ref Value4);
			Write(ref Value4Desc);
			Write(ref RewardID);
			Write(ref AchievementID);
			Write(ref QuestLevel);
		}
	}

	/// <summary>
	/// Keyed by QuestID. Adding a duplicate ID throws ArgumentException.
	/// </summary>
	public Dictionary<int, YMQuestTableData> TableData = new Dictionary<int, YMQuestTableData>();

	public YMQuestTable()
	{
		_AssetName = "QuestTable";
	}

	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		if (PreSaveBinaryData(SerializableInfo, TableData.Count) == false)
		{
			return false;
		}

		foreach (KeyValuePair<int, YMQuestTableData> info in TableData)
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
		TableData.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfos = new YMFileInfos();
		// On failure this returns before SettingQuest is reached, leaving the table empty and the
		// manager not called.
		if (PreLoadBinaryData(SerializableInfo, FileInfos) == false)
		{
			return false;
		}
		for (int n = 0; n < FileInfos.ItemCount; ++n)
		{
			YMQuestTableData Data = new YMQuestTableData();
			Data.Serialize(SerializableInfo);
			TableData.Add(Data.QuestID, Data);
		}
		SerializableInfo = null;

		// Runs only after all ItemCount records are in TableData, so the manager sees the complete
		// table.
		if(UnityEngine.Application.isPlaying == true)
		{
			YMQuestManager.GetInstance().SettingQuest();
		}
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
			// Only an exact, case-sensitive <Quest> opening tag starts a row; the field tags
			// inside are matched ignoring case.
			if (xReader.tagName == "Quest" && xReader.isOpeningTag)
			{
				YMQuestTableData Data = new YMQuestTableData();
				// Collects child tags until Read("Quest") returns false. A field with no tag keeps
				// its default, so a missing QuestID files the row under key 0.
				while (xReader.Read("Quest"))
				{
					if (xReader.isOpeningTag == false)
					{
						continue;
					}
					else if (string.Compare(xReader.tagName, "QuestID", true) == 0)
					{
						Data.QuestID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "DESC", true) == 0)
					{
						Data.Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "LocalizationTableID", true) == 0)
					{
						Data.LocalizationTableID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "IsActive", true) == 0)
					{
						Data.IsActive = Convert.ToBoolean(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "QuestType", true) == 0)
					{
						// Stored as the enum's integer value. A number with no matching member is
						// still cast without error.
						Data.QuestType = (YMQuestType)Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Order", true) == 0)
					{
						Data.Order = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "LevelLimit", true) == 0)
					{
						Data.LevelLimit = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "QuestKind", true) == 0)
					{
						Data.QuestKind = (YMQuestKind)Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "QuestLinkID", true) == 0)
					{
						Data.QuestLinkID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Value0", true) == 0)
					{
						Data.Value0 = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Value0Desc", true) == 0)
					{
						Data.Value0Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "Value1", true) == 0)
					{
						Data.Value1 = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Value1Desc", true) == 0)
					{
						Data.Value1Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "Value2", true) == 0)
					{
						Data.Value2 = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Value2Desc", true) == 0)
					{
						Data.Value2Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "Value3", true) == 0)
					{
						Data.Value3 = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Value3Desc", true) == 0)
					{
						Data.Value3Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "Value4", true) == 0)
					{
						Data.Value4 = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Value4Desc", true) == 0)
					{
						Data.Value4Desc = xReader.content;
					}
					else if (string.Compare(xReader.tagName, "RewardID", true) == 0)
					{
						Data.RewardID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "AchievementID", true) == 0)
					{
						Data.AchievementID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Level", true) == 0)
					{
						Data.QuestLevel = Convert.ToInt32(xReader.content);
					}
				}
				TableData.Add(Data.QuestID, Data);
			}
		}
		// Reached only when parsing has finished. An empty asset, or an exception from a Convert
		// call, ends the method before the manager is called.
		if(UnityEngine.Application.isPlaying == true)
		{
			YMQuestManager.GetInstance().SettingQuest();
		}
		return true;
	}
}
