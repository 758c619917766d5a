/*
 * Loads a list of banned-word patterns and wraps them in a YMCensor that tests or masks text. XML
 * loading takes the Korean entry of each WordFiltering element, converts it with
 * YMCensor.ToRegexPattern, and gathers every pattern into a single row. Binary save and load
 * round-trip rows as string lists. The censor is built from the first row's words, so
 * IsFilteringWorld and GetFilteringWorld rely on a load having run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class YMWordFilteringTable : YMTableData {
	private YMCensor _Censor = null;
	public List<YMWordFilteringTableData>	TableData = new List<YMWordFilteringTableData>();
	
	public YMWordFilteringTable() {
		_AssetName = "WordFiltering";
	}
	
	public override bool SaveBinaryData(string FilePath) {
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		if (!PreSaveBinaryData(SerializableInfo, TableData.Count)) {
			return false;
		}
		foreach(YMWordFilteringTableData data in TableData) {
			data.Serialize(SerializableInfo);
		}
		
		if (!PostSaveBinaryData(SerializableInfo, FilePath)) {
			return false;
		}
		SerializableInfo = null;
		return true;
	}
	
	public override bool LoadBinaryData() {
		TableData.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfos = new YMFileInfos();
		if (!PreLoadBinaryData(SerializableInfo, FileInfos)) {
			return false;
		}
		for(int i=0; i < FileInfos.ItemCount; i++) {
			YMWordFilteringTableData data = new YMWordFilteringTableData();
			data.Serialize(SerializableInfo);
			TableData.Add(data);
		}
		// Only the first row's Word list feeds the censor. With zero rows, _Censor keeps whatever
		// value it had before.
		if (TableData.Count > 0) {
			_Censor = new YMCensor(TableData[0].Word);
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
		
		string RegexWrd = string.Empty;
		// One data object collects every pattern, so after an XML load the table holds exactly one
		// row, even when no patterns were found.
		YMWordFilteringTableData Data = new YMWordFilteringTableData();
		YMTinyXmlReader XmlReader = new YMTinyXmlReader(Contents);
		while(XmlReader.Read()) {
			if (XmlReader.tagName == "WordFiltering" && XmlReader.isOpeningTag) {
				// Reset for each element, so an element without a Korean child does not reuse the
				// previous element's word.
				RegexWrd = string.Empty;
				while(XmlReader .Read("WordFiltering")) {
					if (XmlReader.isOpeningTag && string.Compare(XmlReader.tagName, "Korean", true) == 0) {
						RegexWrd = XmlReader.content;
					}
				}
				if (!string.IsNullOrEmpty(RegexWrd)) {
					// Patterns are converted here, so the binary file stores converted patterns
					// and binary loading passes them straight to YMCensor.
					RegexWrd = YMCensor.ToRegexPattern(RegexWrd);
					Data.Word.Add(RegexWrd);
				}
			}
		}
		TableData.Add(Data);
		_Censor = new YMCensor(Data.Word);
		return true;
	}
	
	public bool IsFilteringWorld(string Message) {
		string FilteringMsg = _Censor.CensorText(Message);
		// Compares strings by value, so any replacement made by CensorText makes them differ and
		// returns true.
		if (FilteringMsg != Message) {
			return true;
		}
		return false;
	}
	
	public string GetFilteringWorld(string Message) {
		string FilteringMsg = _Censor.CensorText(Message);
		return FilteringMsg;
	}
	
	public class YMWordFilteringTableData : YMSerializable {
		public List<string> Word = new List<string>();
		
		public YMWordFilteringTableData() {
		}
		
		public override void Serialize(YMSerializableInfo SerializableInfo) {
			_SerializableInfo = SerializableInfo;
			WriteStringList(ref Word);
		}
	}
}
