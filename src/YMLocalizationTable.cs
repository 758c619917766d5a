/*
 * Keeps localized text keyed by ID. Each entry carries one string array per language, with one
 * slot for each YMNGUILabelType value below YMMenu_Max. LoadXmlData builds entries from Language
 * elements, and LoadBinaryData rebuilds them through LocalizationTableData.Serialize.
 * SaveBinaryData writes the count and then each entry with that same method, so its call order is
 * the binary layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class YMLocalizationTable : YMTableData
{
	/// <summary>
	/// Keyed by ID. A repeated ID makes Dictionary.Add throw, and an entry with no ID tag is stored
	/// under key 0.
	/// </summary>
	public Dictionary<int , LocalizationTableData> TableData = new Dictionary<int, LocalizationTableData>();	
	public YMLocalizationTable() {
		_AssetName = "LocalizationTable";
	}
	/// <summary>
	/// Save the table as binary format
	/// </summary>
	/// <param name="FilePath">File path.</param>
	public override bool SaveBinaryData(string FilePath)
	{
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		if(PreSaveBinaryData(SerializableInfo,TableData.Count) == false) {
			return false;
		}
		foreach(KeyValuePair<int , LocalizationTableData> instance in TableData) {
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
		// Cleared before the header is read, so a failed load leaves the table empty instead of at
		// its old contents.
		TableData.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfo = new YMFileInfos();
		
		if(PreLoadBinaryData(SerializableInfo , FileInfo) == false) {
			return false;
		}
		for(int i = 0 ; i < FileInfo.ItemCount ; i++) {
			LocalizationTableData Instance = new LocalizationTableData();
			Instance.Serialize(SerializableInfo);
			TableData.Add(Instance.ID , Instance);
		}
		
		SerializableInfo = null;		
		return true;
	}
	/// <summary>
	/// Load the table from xml format file
	/// </summary>	
	public override bool LoadXmlData()
	{
		TableData.Clear();
		string XmlData = LoadXml(_AssetName);
		if(string.IsNullOrEmpty(XmlData) == true) {
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMFatal , "Table Load Error!! tables Asset: " + _AssetName);
			return false;
		}
		YMTinyXmlReader xmlreader = new YMTinyXmlReader(XmlData);									
		while (xmlreader.Read()) {
			if (xmlreader.tagName == "Language" && xmlreader.isOpeningTag) {
				LocalizationTableData Data = new LocalizationTableData();	
				// Every slot starts as an empty string, so a language or text kind that is missing
				// from the XML reads as "" rather than null.
				for(int i = 0 ; i < (int)Shared.YMNGUILabelType.YMMenu_Max ; i++) {
					Data.Korea[i] = string.Empty;
					Data.English[i] = string.Empty;
					Data.Chinese[i] = string.Empty;
					Data.Japanese[i] = string.Empty;
				}
				while (xmlreader.Read("Language")) {
					if (xmlreader.isOpeningTag) {
						if (string.Compare(xmlreader.tagName , "ID" , true) == 0) {
							Data.ID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "Korean" , true) == 0) {
							// Replace turns the two characters backslash and n, as typed in the
							// XML text, into a real newline, so the text Line1\nLine2 shows on two
							// lines. Every text tag below does the same.
							Data.Korea[(int)Shared.YMNGUILabelType.YMMenu_Name] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "KoreanDesc" , true) == 0) {
							Data.Korea[(int)Shared.YMNGUILabelType.YMMenu_Desc] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "KoreanDescEx" , true) == 0) {
							Data.Korea[(int)Shared.YMNGUILabelType.YMMenu_ExDesc] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "English" , true) == 0) {
							Data.English[(int)Shared.YMNGUILabelType.YMMenu_Name] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "EnglishDesc" , true) == 0) {
							Data.English[(int)Shared.YMNGUILabelType.YMMenu_Desc] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "EnglishDescEx" , true) == 0) {
							Data.English[(int)Shared.YMNGUILabelType.YMMenu_ExDesc] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "Chinese" , true) == 0) {
							Data.Chinese[(int)Shared.YMNGUILabelType.YMMenu_Name] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "ChineseDesc" , true) == 0) {
							Data.Chinese[(int)Shared.YMNGUILabelType.YMMenu_Desc] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "ChineseDescEx" , true) == 0) {
							Data.Chinese[(int)Shared.YMNGUILabelType.YMMenu_ExDesc] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "Japanese" , true) == 0) {
							Data.Japanese[(int)Shared.YMNGUILabelType.YMMenu_Name] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "JapaneseDesc" , true) == 0) {
							Data.Japanese[(int)Shared.YMNGUILabelType.YMMenu_Desc] = xmlreader.content.Replace ("\\n","\n");
						} else if (string.Compare(xmlreader.tagName , "JapaneseDescEx" , true) == 0) {
							Data.Japanese[(int)Shared.YMNGUILabelType.YMMenu_ExDesc] = xmlreader.content.Replace ("\\n","\n");
						}
					}
				}
				TableData.Add(Data.ID , Data);
			}
		}
		return true;
	}

	
	
	/// <summary>
	/// One localized entry. Each array gets its YMMenu_Max length from its field initializer, and
	/// LoadXmlData depends on that when it writes into the slots by index.
	/// </summary>
	public class LocalizationTableData : YMSerializable
	{
		public int					ID;
		public string[]				Korea = new string[(int)Shared.YMNGUILabelType.YMMenu_Max];
		public string[]				English = new string[(int)Shared.YMNGUILabelType.YMMenu_Max];
		public string[]				Chinese = new string[(int)Shared.YMNGUILabelType.YMMenu_Max];
		public string[]				Japanese = new string[(int)Shared.YMNGUILabelType.YMMenu_Max];

		public LocalizationTableData() {
		}
		public override void Serialize(YMSerializableInfo SerializableInfo) {
			_SerializableInfo = SerializableInfo;
			Write(ref ID);
			// WriteArray is given the same YMMenu_Max length for every language, so changing the
			// size of the enum changes the record size, and records saved before the change no
			// longer line up.
			WriteArray(ref Korea , (int)Shared.YMNGUILabelType.YMMenu_Max);
			WriteArray(ref English , (int)Shared.YMNGUILabelType.YMMenu_Max);
			WriteArray(ref Chinese , (int)Shared.YMNGUILabelType.YMMenu_Max);
			WriteArray(ref Japanese , (int)Shared.YMNGUILabelType.YMMenu_Max);

		}	
	}
}
