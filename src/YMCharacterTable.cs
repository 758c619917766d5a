/*
 * Keeps playable character rows keyed by CharacterID and offers a lookup by that ID. LoadXmlData
 * fills rows from Character elements of the CharacterTable asset, and LoadBinaryData reads them
 * from a binary file. SaveBinaryData writes them back. Both binary paths go through each row's
 * Serialize. The loaders clear TableData first, so a reload replaces the contents instead of
 * merging.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMDebugDLL;

public class YMCharacterTable : YMTableData
{
	/// <summary>
	/// 테이블 데이터
	/// </summary>
	public Dictionary<Int32, CharacterTableData> TableData = new Dictionary<Int32, CharacterTableData>();
	
	public YMCharacterTable()
	{
		_AssetName = "CharacterTable";
	}

    public override bool SaveBinaryData(string FilePath)
    {

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        if (!PreSaveBinaryData(SerializableInfo, TableData.Count))
            return false;

        // Records are written in dictionary enumeration order. Reload keys them again by
        // CharacterID, so that order has no effect on lookups.
        foreach (KeyValuePair<Int32, CharacterTableData> Pair in TableData)
            Pair.Value.Serialize(SerializableInfo);

        if (!PostSaveBinaryData(SerializableInfo, FilePath))
            return false;

        SerializableInfo = null;

        return true;
    }

    public override bool LoadBinaryData()
    {
        TableData.Clear();

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        YMFileInfos FileInfos = new YMFileInfos();

        if (!PreLoadBinaryData(SerializableInfo, FileInfos))
            return false;

        for (int i = 0; i < FileInfos.ItemCount; i++)
        {
            CharacterTableData TableData = new CharacterTableData();
            TableData.Serialize(SerializableInfo);

            // A repeated CharacterID makes Dictionary.Add throw, which leaves the table partly
            // filled.
            this.TableData.Add(TableData.CharacterID, TableData);
        }

        SerializableInfo = null;

        return true;
    }

    public override bool LoadXmlData()
	{
        TableData.Clear();
	
		String Text = LoadXml( _AssetName );
		if(String.IsNullOrEmpty(Text))
		{
			YMDebug.Log( YMLogType.GameError, "Table Load Error!! tables Asset: " + _AssetName );
			return false;
		}

		YMTinyXmlReader Xml = new YMTinyXmlReader(Text);
        while (Xml.Read())
		{
            // Only an opening Character tag in this exact case starts a row. The inner read then
            // sets one field for each recognised child tag.
            if (Xml.tagName == "Character" && Xml.isOpeningTag)
			{
                CharacterTableData TableData = new CharacterTableData();
                while (Xml.Read("Character"))
				{
					if(Xml.isOpeningTag)
					{
						if(String.Compare(Xml.tagName, "ID", true) == 0)
							TableData.CharacterID = Convert.ToInt32(Xml.content);
						else if(String.Compare(Xml.tagName, "DESC", true) == 0)
							TableData.Desc = Xml.content;
						else if(String.Compare(Xml.tagName, "CharacterType", true) == 0)
                            TableData.CharacterType = (YMPacket.YMCharacterType)Convert.ToInt32(Xml.content);		
						else if(String.Compare(Xml.tagName, "EffectType", true) == 0)
                            TableData.EffectType = (YMPacket.YMCharacterEffectType)Convert.ToInt32(Xml.content);		
						else if(String.Compare(Xml.tagName, "EffectTypeVaule", true) == 0)
							TableData.EffectTypeVaule = (float)Convert.ToDouble(Xml.content);		
						else if(String.Compare(Xml.tagName, "EffectTypeVaule1", true) == 0)
							TableData.EffectTypeVaule1 = (float)Convert.ToDouble(Xml.content);		
						else if(String.Compare(Xml.tagName, "TypeDescIndex", true) == 0)
							TableData.TypeDescIndex = Convert.ToInt32(Xml.content);		
						else if(String.Compare(Xml.tagName, "StoreOrder", true) == 0)
							TableData.StoreOrder = Convert.ToInt32(Xml.content);		
						else if(String.Compare(Xml.tagName, "Prefab", true) == 0)
							TableData.CharacterPrefab = Xml.content;		
						else if(String.Compare(Xml.tagName, "EffectPrefab", true) == 0)
							TableData.CharacterEffectPrefab = Xml.content;		
					}
				}

                // The row is added after the inner loop, so every child tag has been applied. A
                // row with no ID tag is stored under key 0.
                this.TableData.Add(TableData.CharacterID, TableData);
			}
		}
	
		return true;
    }

    /// <summary>
    /// The ID is looked up twice, with ContainsKey and then the indexer. An unknown ID returns null
    /// instead of throwing.
    /// </summary>
    public CharacterTableData GetCharacterTableData(int CharacterSN)
    {        
        if (this.TableData.ContainsKey(CharacterSN))
            return this.TableData[CharacterSN];

        return null;
    }

    // ------------------------------------------------
    // 테이블 구조체 정의
    // ------------------------------------------------
    /// <summary>
    /// 캐릭터 테이블
    /// </summary>
    public class CharacterTableData : YMSerializable
    {
        /// <summary>
        /// This field is the key of the TableData dictionary and is filled from the ID tag in XML.
        /// </summary>
        public Int32 CharacterID;			/// 캐릭터 ID
        public String Desc;					/// 테이블 설명
        public YMPacket.YMCharacterType CharacterType;		/// 캐릭터 타입
        public YMPacket.YMCharacterEffectType EffectType;		/// 특수기 타입
        public float EffectTypeVaule;		/// 특수기 타입 아이템 포인트
        public float EffectTypeVaule1;		/// 특수기 타입1 아이템 포인트
        public Int32 TypeDescIndex;			/// 캐릭터 카드 문구 인덱스
        public Int32 StoreOrder;			/// Store 화면에서 출력 순서
        public String CharacterPrefab;		/// 프리팹 이름
        public String CharacterEffectPrefab;	/// 프리팹 이펙트 이름

        public CharacterTableData()
        {
        }
        
        /// <summary>
        /// Both binary paths use this method, so these ten writes, including two enums and two
        /// floats, form the record layout in exactly this order.
        /// </summary>
        public override void Serialize(YMSerializableInfo SerializableInfo)
        {
            _SerializableInfo = SerializableInfo;

            Write(ref CharacterID);
            Write(ref Desc);
            WriteEnum<YMPacket.YMCharacterType>(ref CharacterType);
            WriteEnum<YMPacket.YMCharacterEffectType>(ref EffectType);
            Write(ref EffectTypeVaule);
            Write(ref EffectTypeVaule1);
            Write(ref TypeDescIndex);
            Write(ref StoreOrder);
            Write(ref CharacterPrefab);
            Write(ref CharacterEffectPrefab);
        }

    }
}
