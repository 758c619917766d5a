/*
 * Holds effect rows keyed by EffectID, each with a target, an effect type and five value slots
 * paired with description strings. LoadXmlData builds rows from Effect elements of the EffectTable
 * asset, and LoadBinaryData rebuilds them from a binary file. SaveBinaryData writes them back.
 * Both binary paths rely on each row's Serialize. TableData is cleared at the start of each load,
 * so a failed load leaves it empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMDebugDLL;

public class YMEffectTable : YMTableData
{
	/// <summary>
	/// 테이블 데이터
	/// </summary>
	public Dictionary<Int32, YMEffectTableData>	TableData = new Dictionary<Int32, YMEffectTableData>();

    public YMEffectTable()
    {
        // LoadXmlData passes this name to LoadXml and includes it in the error log.
        _AssetName = "EffectTable";
    }


    public override bool SaveBinaryData(string FilePath)
    {

        YMSerializableInfo SerializableInfo = new YMSerializableInfo();

        if (!PreSaveBinaryData(SerializableInfo, TableData.Count))
            return false;

        // Records follow dictionary enumeration order. Reload keys them again by EffectID, so the
        // order does not affect lookups.
        foreach (KeyValuePair<int, YMEffectTableData> Pair in TableData)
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
            YMEffectTableData TableData = new YMEffectTableData();
            TableData.Serialize(SerializableInfo);

            // Two records sharing an EffectID make Dictionary.Add throw ArgumentException.
            this.TableData.Add(TableData.EffectID, TableData);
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
			// The Effect tag must match exactly. The inner loop then reads the record's children
			// until Read returns false.
			if(Xml.tagName == "Effect" && Xml.isOpeningTag)
			{
				YMEffectTableData TableData = new YMEffectTableData();		
				while(Xml.Read("Effect"))
				{
					if(Xml.isOpeningTag)
					{
						// The tag names here use underscores, such as Effect_ID and Value0_Desc,
						// while the fields drop them. Target and EffectType are narrowed to byte
						// before the enum cast, so an integer above 255 wraps in the default
						// unchecked context. Missing value tags leave 0, and missing descriptions
						// leave null.
						if(String.Compare(Xml.tagName, "Effect_ID", true) == 0)
							TableData.EffectID = Convert.ToInt32(Xml.content);				
						else if(String.Compare(Xml.tagName, "DESC", true) == 0)
							TableData.Desc = Xml.content;			
						else if(String.Compare(Xml.tagName, "Effect_Target", true) == 0)
                            TableData.Target = (YMPacket.YMItemTarget)(byte)Convert.ToInt32(Xml.content);		
						else if(String.Compare(Xml.tagName, "Effect_Type", true) == 0)
                            TableData.EffectType = (YMPacket.YMEffectType)(byte)Convert.ToInt32(Xml.content);		
						else if(String.Compare(Xml.tagName, "Value0", true) == 0)
							TableData.Value0 = Convert.ToInt32(Xml.content);			
						else if(String.Compare(Xml.tagName, "Value0_Desc", true) == 0)
							TableData.Value0Desc = Xml.content;			
						else if(String.Compare(Xml.tagName, "Value1", true) == 0)
							TableData.Value1 = Convert.ToInt32(Xml.content);			
						else if(String.Compare(Xml.tagName, "Value1_Desc", true) == 0)
							TableData.Value1Desc = Xml.content;			
						else if(String.Compare(Xml.tagName, "Value2", true) == 0)
							TableData.Value2 = Convert.ToInt32(Xml.content);			
						else if(String.Compare(Xml.tagName, "Value2_Desc", true) == 0)
							TableData.Value2Desc = Xml.content;			
						else if(String.Compare(Xml.tagName, "Value3", true) == 0)
							TableData.Value3 = Convert.ToInt32(Xml.content);			
						else if(String.Compare(Xml.tagName, "Value3_Desc", true) == 0)
							TableData.Value3Desc = Xml.content;			
						else if(String.Compare(Xml.tagName, "Value4", true) == 0)
							TableData.Value4 = Convert.ToInt32(Xml.content);			
						else if(String.Compare(Xml.tagName, "Value4_Desc", true) == 0)
							TableData.Value4Desc = Xml.content;			
					}
				}

                // The record is stored only after all its children are read. A record lacking
                // Effect_ID is keyed 0.
                this.TableData.Add(TableData.EffectID, TableData);
			}
		}
	
		return true;
    }

	// ------------------------------------------------
	// 테이블 구조체 정의
	// ------------------------------------------------
	/// <summary>
	/// 효과 테이블
	/// </summary>
public class YMEffectTableData : YMSerializable
{
    /// <summary>
    /// This field is the key of TableData and is read from the Effect_ID tag.
    /// </summary>
    public Int32 EffectID;              /// 효과 ID
    public String Desc;                 /// 테이블 설명
    public YMPacket.YMItemTarget Target;				/// 사용 대상
    public YMPacket.YMEffectType EffectType;			/// 아이템 효과 종류
    public Int32 Value0;                /// 값0
    public String Value0Desc;           /// 값0 설명
    public Int32 Value1;                /// 값1
    public String Value1Desc;           /// 값1 설명
    public Int32 Value2;                /// 값2
    public String Value2Desc;           /// 값2 설명
    public Int32 Value3;                /// 값3
    public String Value3Desc;           /// 값3 설명
    public Int32 Value4;                /// 값4
    public String Value4Desc;           /// 값4 설명
    

    public YMEffectTableData()
    {
    }

    /// <summary>
    /// Save and load share this method, so the writes must keep this order: ID, description, the
    /// two enums, then each value followed by its description string.
    /// </summary>
    public override void Serialize(YMSerializableInfo SerializableInfo)
    {
        _SerializableInfo = SerializableInfo;

        Write(ref EffectID);
        Write(ref Desc);
        this.WriteEnum<YMPacket.YMItemTarget>(ref Target);
        this.WriteEnum<YMPacket.YMEffectType>(ref EffectType);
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
    }
}

}
