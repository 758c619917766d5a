/*
 * Maps box IDs to a description and a list of item slots. Each slot holds candidate item IDs, a
 * count and a percent. In XML a slot is spread over numbered tags such as ItemID3, ItemCount3 and
 * Percent3. LoadXmlData gathers these into MaxReceiveItem scratch slots and keeps only the slots
 * with a positive percent. The binary path runs through YMRandomBoxTableData.Serialize, whose call
 * order fixes the layout.
 */
using System;
using System.Collections.Generic;

public class YMRandomBoxTable : YMTableData
{
	public class YMRandomBoxInfo
	{
		public int ItemCount;
		public List<int> ItemIDs = new List<int>();
		public float ItemPercent;

		public YMRandomBoxInfo()
		{

		}

		/// <summary>
		/// Writes through the YMSerializable passed in rather than through its own info, in the
		/// order IDs, count, percent. Reading back depends on that same order.
		/// </summary>
		public void Serialize(YMSerializable Serializable)
		{
			Serializable.WriteIntList(ref ItemIDs);
			Serializable.Write(ref ItemCount);
			Serializable.Write(ref ItemPercent);
		}
	}

	public class YMRandomBoxTableData : YMSerializable
	{
		public int BoxID;
		public string Desc;
		public List<YMRandomBoxInfo> RandomBoxInfos = new List<YMRandomBoxInfo>();

		public YMRandomBoxTableData()
		{

		}

		public override void Serialize(YMSerializableInfo SerializableInfo)
		{
			_SerializableInfo = SerializableInfo;

			Write(ref BoxID);
			Write(ref Desc);
			Write(ref RandomBoxInfos);
		}
	}

	/// <summary>
	/// Number of numbered slots the XML loader recognizes, suffixes 0 through 14. A tag such as
	/// ItemID15 matches nothing and is ignored.
	/// </summary>
	public const int MaxReceiveItem = 15;
	public Dictionary<int, YMRandomBoxTableData> TableData = new Dictionary<int, YMRandomBoxTableData>();

	public YMRandomBoxTable()
	{
		_AssetName = "RandomBoxTable";
	}

	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		if (PreSaveBinaryData(SerializableInfo, TableData.Count) == false)
		{
			return false;
		}

		foreach (var info in TableData)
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
		if (PreLoadBinaryData(SerializableInfo, FileInfos) == false)
		{
			return false;
		}
		for (int n = 0; n < FileInfos.ItemCount; ++n)
		{
			YMRandomBoxTableData Data = new YMRandomBoxTableData();
			Data.Serialize(SerializableInfo);
			TableData.Add(Data.BoxID, Data);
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
			if (xReader.tagName == "RandomBox" && xReader.isOpeningTag)
			{
				YMRandomBoxTableData Data = new YMRandomBoxTableData();
				// Scratch slots indexed by tag suffix, so ItemID2, ItemCount2 and Percent2 fill
				// the same slot in any tag order.
				YMRandomBoxInfo[] RandomInfos = new YMRandomBoxInfo[MaxReceiveItem];
				for (int n = 0; n < MaxReceiveItem; ++n)
				{
					RandomInfos[n] = new YMRandomBoxInfo();
				}

				while (xReader.Read("RandomBox"))
				{
					if (xReader.isOpeningTag == false)
					{
						continue;
					}
					else if (string.Compare(xReader.tagName, "BoxID", true) == 0)
					{
						Data.BoxID = Convert.ToInt32(xReader.content);
					}
					else if (string.Compare(xReader.tagName, "Desc", true) == 0)
					{
						Data.Desc = xReader.content;
					}
					else
					{
						// Tries each suffix and stops at the first match. The whole tag name is
						// compared, so ItemID1 does not match ItemID10.
						for (int n = 0; n < MaxReceiveItem; ++n)
						{
							if (string.Compare(xReader.tagName, "ItemID" + n, true) == 0)
							{
								char[] delimiters = { ',', ' ' };
								// Commas and spaces both separate IDs, and empty pieces are
								// dropped. For example, "101, 102 103" yields 101, 102 and 103.
								string[] splitted = xReader.content.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
								for (int m = 0; m < splitted.Length; ++m)
								{
									RandomInfos[n].ItemIDs.Add(Convert.ToInt32(splitted[m]));
								}
								break;
							}
							else if (string.Compare(xReader.tagName, "ItemCount" + n, true) == 0)
							{
								RandomInfos[n].ItemCount = Convert.ToInt32(xReader.content);
								break;
							}
							else if (string.Compare(xReader.tagName, "Percent" + n, true) == 0)
							{
								// The value is read in thousandths, so "2500" becomes 2.5f.
								// Negative text makes ToUInt32 throw OverflowException.
								RandomInfos[n].ItemPercent = (float)(Convert.ToUInt32(xReader.content) / 1000.0);
								break;
							}
						}
					}
				}
				// Slots without a positive percent are dropped together with any IDs they held.
				// Kept slots are packed in suffix order, so slots 0 and 3 end up at positions 0
				// and 1.
				for(int n = 0; n < RandomInfos.Length; ++n)
				{
					if(RandomInfos[n].ItemPercent > 0.0f)
					{
						Data.RandomBoxInfos.Add(RandomInfos[n]);
					}
				}
				TableData.Add(Data.BoxID, Data);
				RandomInfos = null;
			}
		}
		return true;
	}
}
