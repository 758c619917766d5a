/*
 * Holds level progression rows as a list kept in load order and answers two lookups over it. Rows
 * come from Exp elements in the CharacterExpTable XML asset or from a binary file. SaveBinaryData
 * writes them back in list order, so the order GetExpTableDataExp sees survives a save and reload.
 * Nothing sorts the list, and the experience lookup relies on rows arriving in ascending Exp
 * order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMDebugDLL;

public class YMCharacterExpTable : YMTableData
{
	/// <summary>
	/// 테이블 데이터
	/// </summary>
	public List<CharacterExpTableData> TableData = new List<CharacterExpTableData>();
	
	public YMCharacterExpTable()
	{
		_AssetName = "CharacterExpTable";
	}
	
	#region 테이블 정보값을 읽는 함수들
	/// <summary>
	/// 특정 경험치에 해당하는 테이블을 읽어온다.
	/// </summary>
	/// <param name="Exp">경험치</param>
	/// <returns>만약 시리얼 번호가 리스트에 없거나 Null이면 Null값을 반환한다.</returns>
	public CharacterExpTableData GetExpTableDataExp(int Exp)
	{
		// The loop finds the first row whose threshold exceeds Exp and returns the row just before
		// it. For thresholds 0, 100 and 250 with Exp 120, the match is at index 2, so index 1 (Exp
		// 100) is returned.
		for(int i = 0; i < TableData.Count; i++)
		{
			if(Exp < TableData[i].Exp)
			{
				return TableData[i - 1];
			}
		}

		// When no row exceeds Exp, the value is at or past the last threshold. For Exp 300 the 250
		// row is returned, and an empty list gives null.
		if(TableData.Count > 0)
			return TableData[TableData.Count - 1];

		return null;
	}

	/// <summary>
	/// 특정 Level에 해당하는 테이블을 읽어온다.
	/// </summary>
	/// <param name="Level">레벨</param>
	/// <returns>만약 시리얼 번호가 리스트에 없거나 Null이면 Null값을 반환한다.</returns>
	public CharacterExpTableData GetExpTableDataLevel(int Level)
	{
		// A linear search returns the first row with an equal Level, or null when none matches.
		// Duplicate levels are not rejected, so a later duplicate is never returned.
		for(int i = 0; i < TableData.Count; i++)
		{
			if(TableData[i].Level == Level)
			{
				return TableData[i];
			}
		}

		return null;
	}
	#endregion

    public override bool SaveBinaryData(string FilePath)
    {

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        if (!PreSaveBinaryData(SerializableInfo, TableData.Count))
            return false;

        // The list is written in order, unlike the dictionary-backed tables, which keeps the
        // ascending layout the experience lookup needs.
        foreach (CharacterExpTableData Data in TableData)
            Data.Serialize(SerializableInfo);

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
            CharacterExpTableData CharacterExpTableData = new CharacterExpTableData();
            CharacterExpTableData.Serialize(SerializableInfo);
            // Rows are appended without a key, so duplicate levels load without error.
            TableData.Add(CharacterExpTableData);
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
		while(Xml.Read())
		{
			if(Xml.tagName == "Exp" && Xml.isOpeningTag)
			{
				CharacterExpTableData Data = new CharacterExpTableData();		
				while(Xml.Read("Exp"))
				{
					if(Xml.isOpeningTag)
					{
						// The stat bonuses go through Convert.ToInt16, so a value outside -32768
						// to 32767 throws OverflowException. The ExpValue tag fills the Exp field.
						if(String.Compare(Xml.tagName, "Level", true) == 0)
							Data.Level = Convert.ToInt32(Xml.content);									
						else if(String.Compare(Xml.tagName, "ExpValue", true) == 0)
							Data.Exp = Convert.ToInt32(Xml.content);									
						else if(String.Compare(Xml.tagName, "AddStr", true) == 0)
							Data.AddStr = Convert.ToInt16(Xml.content);									
						else if(String.Compare(Xml.tagName, "AddSpeed", true) == 0)
							Data.AddSpeed = Convert.ToInt16(Xml.content);									
						else if(String.Compare(Xml.tagName, "AddDefense", true) == 0)
							Data.AddDefense = Convert.ToInt16(Xml.content);									
						else if(String.Compare(Xml.tagName, "AddO2", true) == 0)
							Data.AddO2 = Convert.ToInt16(Xml.content);									
						else if(String.Compare(Xml.tagName, "AddWeight", true) == 0)
							Data.AddWeight = Convert.ToInt16(Xml.content);									
						else if(String.Compare(Xml.tagName, "AddDex", true) == 0)
							Data.AddDex = Convert.ToInt16(Xml.content);		
					}
				}

				TableData.Add(Data);
			}
		}
	
		return true;
    }

    // ------------------------------------------------
    // 테이블 구조체 정의
    // ------------------------------------------------
    /// <summary>
    /// 캐릭터경험치 테이블
    /// </summary>
    public class CharacterExpTableData : YMSerializable
    {
        public Int32 Level;        /// 캐릭터 레벨
        public Int32 Exp;            /// 캐릭터 경험치
        public Int16 AddStr;       /// 근력 증가 값
        public Int16 AddSpeed;     /// 이동속도 증가 값
        public Int16 AddDefense;   /// 방어력 증가 값
        public Int16 AddO2;        /// 잠수시간 증가 값
        public Int16 AddWeight;    /// 운반량 증가 값
        public Int16 AddDex;       /// 채집실력 증가 값
        
        public CharacterExpTableData()
        {
        }

        /// <summary>
        /// Save and load share this method, so the Level and Exp writes followed by six Int16
        /// writes set the record layout. Changing any field's type changes the byte layout as well.
        /// </summary>
        public override void Serialize(YMSerializableInfo SerializableInfo)
        {
            _SerializableInfo = SerializableInfo;

            Write(ref Level);
            Write(ref Exp);
            Write(ref AddStr);
            Write(ref AddSpeed);
            Write(ref AddDefense);
            Write(ref AddO2);
            Write(ref AddWeight);
            Write(ref AddDex);
        }
    }
}
