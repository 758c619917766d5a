/*
 * Holds the item definitions keyed by ItemID, plus a second list that holds the same record
 * objects whose ItemType is YMIT_CHARACTER, and fills both from either an XML asset or a binary
 * file. The XML path reads each Item element field by field. The binary path gets a record count
 * through PreLoadBinaryData and then calls ItemTableData.Serialize once per record. Saving runs
 * the other way: PreSaveBinaryData with the record count, Serialize for each dictionary value,
 * then PostSaveBinaryData with the path. Because one Serialize method serves both directions, its
 * field order is the file layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class YMItemTable : YMTableData
{
	/// <summary>
	/// Keyed by ItemID. Dictionary.Add throws ArgumentException on a repeated ID, so either load
	/// stops at the first duplicate and leaves the records read before it in place.
	/// </summary>
	public Dictionary<int , ItemTableData> TableData = new Dictionary<int, ItemTableData>();
	/// <summary>
	/// Holds the same instances that are stored in TableData, not copies, so an edit made through
	/// either one is seen by both. It is filled only by the two loads and keeps the order records
	/// were read in, not key order.
	/// </summary>
	public List<ItemTableData> Characters = new List<ItemTableData>();
	public YMItemTable() {
		// LoadXmlData passes this name to LoadXml and also puts it in its fatal log message.
		_AssetName = "ItemTable";
	}
	/// <summary>
	/// Save the table as binary format
	/// </summary>
	/// <param name="FilePath">File path.</param>
	public override bool SaveBinaryData(string FilePath)
	{
		// The count given to PreSaveBinaryData has to equal the number of Serialize calls that
		// follow, because LoadBinaryData reads back exactly FileInfo.ItemCount records; the loop
		// below serializes every dictionary value, so the two agree.
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		if(PreSaveBinaryData(SerializableInfo,TableData.Count) == false) {
			return false;
		}
		// Records are written in the dictionary's enumeration order, which need not be ID order.
		// Loading does not depend on that order, because each record carries its own ItemID.
		foreach(KeyValuePair<int , ItemTableData> instance in TableData) {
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
		// Both collections are cleared before the header is checked, so a reload replaces the
		// contents rather than merging into them. If PreLoadBinaryData then fails, the table is
		// left empty, not at its old contents.
		TableData.Clear();
		Characters.Clear();
		YMSerializableInfo SerializableInfo = new YMSerializableInfo();
		YMFileInfos FileInfo = new YMFileInfos();

		if(PreLoadBinaryData(SerializableInfo , FileInfo) == false) {
			return false;
		}
		// Each pass reads one record in the field order Serialize uses. A record is added to
		// Characters only after TableData.Add succeeds, so a duplicate ID throws before the list
		// is touched.
		for(int i = 0 ; i < FileInfo.ItemCount ; i++) {
			ItemTableData Instance = new ItemTableData();
			Instance.Serialize(SerializableInfo);
			TableData.Add(Instance.ItemID , Instance);
			if(Instance.ItemType == YMPacket.YMItemType.YMIT_CHARACTER)
			{
				Characters.Add(Instance);
			}
		}

		SerializableInfo = null;		
		return true;
	}
	/// <summary>
	/// Load the table from xml format file
	/// </summary>	
	public override bool LoadXmlData()
	{
		// Clears the same way as the binary load, so a missing or empty asset returns false with
		// both collections empty.
		TableData.Clear();
		Characters.Clear();
		string XmlData = LoadXml(_AssetName);
		if(string.IsNullOrEmpty(XmlData) == true) {
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMFatal , "Table Load Error!! tables Asset: " + _AssetName);
			return false;
		}
		// The outer loop scans the whole document. Only an opening tag spelled exactly Item starts
		// a record, while the child tag names below are compared ignoring case, so itemid and
		// ItemID fill the same field.
		YMTinyXmlReader xmlreader = new YMTinyXmlReader(XmlData);									
		while (xmlreader.Read()) {
			if (xmlreader.tagName == "Item" && xmlreader.isOpeningTag) {
				ItemTableData Data = new ItemTableData();	
				// The inner loop reads tags until Read("Item") returns false. Each opening tag
				// whose name matches one below sets one field, and unmatched tags are ignored. A
				// field whose tag is absent keeps its C# default: 0, false, null, or the enum
				// member with value 0.
				while (xmlreader.Read("Item")) {
					if (xmlreader.isOpeningTag) {
						if (string.Compare(xmlreader.tagName , "ItemID" , true) == 0) {
							// Convert.ToInt32 throws FormatException on text that is not an
							// integer, such as "12a". That exception leaves the method with the
							// records read so far already in TableData, and the same holds for
							// every numeric field below.
							Data.ItemID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "Name" , true) == 0) {
							Data.Name = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "Desc" , true) == 0) {
							Data.Desc = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "CardDesc" , true) == 0) {
							Data.CardDesc = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "ItemPrefab" , true) == 0) {
							Data.ItemPrefab = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "ItemType" , true) == 0) {
							// The XML holds the enum's integer value, and the cast does no range
							// check, so 7 becomes (YMItemType)7 whether or not a member has that
							// value.
							Data.ItemType = (YMPacket.YMItemType)System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "SubItemType" , true) == 0) {
							Data.SubItemType = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "Grade" , true) == 0) {
							Data.Grade = (Shared.YMItemGrade)System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "ItemIcon" , true) == 0) {
							Data.ItemIcon = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "StoreBuyType" , true) == 0) {
							Data.StoreBuyType = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "StoreBuyValue" , true) == 0) {
							Data.StoreBuyValue = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsChangeBuyItem" , true) == 0) {
							// Convert.ToBoolean accepts only "True" or "False", in any letter case
							// and with surrounding spaces allowed. Text such as "1" or "yes"
							// throws FormatException.
							Data.IsChangeBuyItem = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "PresentPoint" , true) == 0) {
							Data.PresentPoint = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "StoreType" , true) == 0) {
							Data.StoreType = (Shared.YMStoreType)System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsStoreOpen" , true) == 0) {
							Data.IsStoreOpen = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "StoreOrder" , true) == 0) {
							Data.StoreOrder = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "StoreOpenType" , true) == 0) {
							Data.StoreOpenType = (Shared.YMStoreOpenType)System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsMineral" , true) == 0) {
							Data.IsMineral = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsStoreSell" , true) == 0) {
							Data.IsStoreSell = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "StoreSellPrice" , true) == 0) {
							Data.StoreSellPrice = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "UseLeveLimit" , true) == 0) {
							// UseLeveLimit is a short, so Convert.ToInt16 throws OverflowException
							// for values outside -32768..32767, for example 40000.
							Data.UseLeveLimit = System.Convert.ToInt16(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsUse" , true) == 0) {
							Data.IsUse = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsImmUse" , true) == 0) {
							Data.IsImmUse = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsInvenItem" , true) == 0) {
							Data.IsInvenItem = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "InvenOrder" , true) == 0) {
							Data.InvenOrder = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsItemOverlap" , true) == 0) {
							Data.IsItemOverlap = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "MaxItemOverlap" , true) == 0) {
							Data.MaxItemOverlap = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "EffectID" , true) == 0) {
							Data.EffectID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "EquipType" , true) == 0) {
							Data.EquipType = (YMPacket.YMEquipType)System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "CharacterID" , true) == 0) {
							Data.CharacterID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "ItemLevel" , true) == 0) {
							Data.ItemLevel = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "AddStr" , true) == 0) {
							Data.AddStr = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "AddSpeed" , true) == 0) {
							Data.AddSpeed = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "AddDefense" , true) == 0) {
							Data.AddDefense = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "AddO2" , true) == 0) {
							Data.AddO2 = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "AddWeight" , true) == 0) {
							Data.AddWeight = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "AddLuck" , true) == 0) {
							Data.AddLuck = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "StrRate" , true) == 0) {
							Data.StrRate = (float)System.Convert.ToDouble(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "Exp" , true) == 0) {
							Data.Exp = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "BuyMinLevelLimit" , true) == 0) {
							Data.BuyMinLevelLimit = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "BuyLevelLimit" , true) == 0) {
							Data.BuyLevelLimit = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "BuyLevelLimitItemID" , true) == 0) {
							Data.BuyLevelLimitItemID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "IsNoDelete" , true) == 0) {
							Data.IsNoDelete = System.Convert.ToBoolean(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "MineralType" , true) == 0) {
							Data.MineralType = (YMPacket.YMMineralType)System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "RandomTableIndex" , true) == 0) {
							Data.RandomTableIndex = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "AbilityIconType" , true) == 0) {
							Data.AbilityIconType = (Shared.YMAbilityIconType)System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "ItemParticle" , true) == 0) {
							Data.ItemParticle = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "ItemIconParticle" , true) == 0) {
							Data.ItemIconParticle = xmlreader.content;
						} else if (string.Compare(xmlreader.tagName , "BuyCountLimit" , true) == 0) {
							Data.BuyCountLimit = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "BuyCountLimitResetType" , true) == 0) {
							Data.BuyCountLimitResetType = System.Convert.ToInt32(xmlreader.content);
                        } else if (string.Compare(xmlreader.tagName, "BuyLimitNextID", true) == 0) {
                            Data.BuyLimitNextID = System.Convert.ToInt32(xmlreader.content);
						} else if (string.Compare(xmlreader.tagName , "BuyMonsterLimit" , true) == 0) {
							Data.BuyMonsterLimit = System.Convert.ToInt32(xmlreader.content);
						}
					}
				}
				// The record is added only after its inner loop ends, so ItemID is known whatever
				// order the child tags came in. A record with no ItemID tag is stored under key 0.
				TableData.Add(Data.ItemID , Data);
				if(Data.ItemType == YMPacket.YMItemType.YMIT_CHARACTER)
				{
					Characters.Add(Data);
				}
			}
		}
		return true;
	}

	/// <summary>
	/// One row of the item table. UIBuyPrice is serialized, but LoadXmlData has no tag for it, so
	/// after an XML load it holds 0 and is saved as 0.
	/// </summary>
	public class ItemTableData : YMSerializable
	{
		public int							ItemID;
		public string						Name;
		public string						Desc;
		public string						CardDesc;
		public string						ItemPrefab;
		public YMPacket.YMItemType			ItemType;
		public int							SubItemType;
		public Shared.YMItemGrade			Grade;
		public int							ItemIcon;
		public int							StoreBuyType;
		public int							StoreBuyValue;
		public bool							IsChangeBuyItem;
		public int							UIBuyPrice;
		public int							PresentPoint;
		public Shared.YMStoreType			StoreType;
		public bool							IsStoreOpen;
		public int							StoreOrder;
		public Shared.YMStoreOpenType		StoreOpenType;
		public bool							IsMineral;
		public bool							IsStoreSell;
		public int							StoreSellPrice;
		public short						UseLeveLimit;
		public bool							IsUse;
		public bool							IsImmUse;
		public bool							IsInvenItem;
		public int							InvenOrder;
		public bool							IsItemOverlap;
		public int							MaxItemOverlap;
		public int							EffectID;
		public YMPacket.YMEquipType			EquipType;
		public int							CharacterID;
		public int							ItemLevel;
		public int							AddStr;
		public int							AddSpeed;
		public int							AddDefense;
		public int							AddO2;
		public int							AddWeight;
		public int							AddLuck;
		public float						StrRate;
		public int							Exp;
		public int							BuyMinLevelLimit;
		public int							BuyLevelLimit;
		public int							BuyLevelLimitItemID;
		public bool							IsNoDelete;
		public YMPacket.YMMineralType		MineralType;
		public int							RandomTableIndex;
		public Shared.YMAbilityIconType		AbilityIconType;
		public string						ItemParticle;
		public string						ItemIconParticle;
		public int							BuyCountLimit;
		public int							BuyCountLimitResetType;
		public int							BuyLimitNextID;
		public int							BuyMonsterLimit;

		public ItemTableData() {
		}
		/// <summary>
		/// SaveBinaryData and LoadBinaryData both call this method, so this sequence of calls is
		/// the binary record layout. Adding, removing or reordering a line shifts every later
		/// field, and files saved earlier no longer line up field by field. Enums go through
		/// WriteEnum, while other fields use the Write overload chosen by their C# type, so
		/// changing a field's type changes the overload used for it.
		/// </summary>
		public override void Serialize(YMSerializableInfo SerializableInfo) {
			_SerializableInfo = SerializableInfo;
			Write(ref ItemID);
			Write(ref Name);
			Write(ref Desc);
			Write(ref CardDesc);
			Write(ref ItemPrefab);
			WriteEnum<YMPacket.YMItemType>(ref ItemType);
			Write(ref SubItemType);
			WriteEnum<Shared.YMItemGrade>(ref Grade);
			Write(ref ItemIcon);
			Write(ref StoreBuyType);
			Write(ref StoreBuyValue);
			Write(ref IsChangeBuyItem);
			Write(ref UIBuyPrice);
			Write(ref PresentPoint);
			WriteEnum<Shared.YMStoreType>(ref StoreType);
			Write(ref IsStoreOpen);
			Write(ref StoreOrder);
			WriteEnum<Shared.YMStoreOpenType>(ref StoreOpenType);
			Write(ref IsMineral);
			Write(ref IsStoreSell);
			Write(ref StoreSellPrice);
			Write(ref UseLeveLimit);
			Write(ref IsUse);
			Write(ref IsImmUse);
			Write(ref IsInvenItem);
			Write(ref InvenOrder);
			Write(ref IsItemOverlap);
			Write(ref MaxItemOverlap);
			Write(ref EffectID);
			WriteEnum<YMPacket.YMEquipType>(ref EquipType);
			Write(ref CharacterID);
			Write(ref ItemLevel);
			Write(ref AddStr);
			Write(ref AddSpeed);
			Write(ref AddDefense);
			Write(ref AddO2);
			Write(ref AddWeight);
			Write(ref AddLuck);
			Write(ref StrRate);
			Write(ref Exp);
			Write(ref BuyMinLevelLimit);
			Write(ref BuyLevelLimit);
			Write(ref BuyLevelLimitItemID);
			Write(ref IsNoDelete);
			WriteEnum<YMPacket.YMMineralType>(ref MineralType);
			Write(ref RandomTableIndex);
			WriteEnum<Shared.YMAbilityIconType>(ref AbilityIconType);
			Write(ref ItemParticle);
			Write(ref ItemIconParticle);
			Write(ref BuyCountLimit);
			Write(ref BuyCountLimitResetType);
			// Fields appended after this point leave the positions of all earlier fields
			// unchanged, but files saved before the change have no bytes for the new fields.
			Write(ref BuyLimitNextID);
			Write(ref BuyMonsterLimit);
		}	
	}
}
