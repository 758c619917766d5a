/*
 * Holds per-effect stat bonuses keyed by effect ID, filled either from a binary file or from the
 * ItemEffectTable XML asset, and turns one entry into display text. Each ItemEffectTableData row
 * goes through the same Serialize method whether it is being saved or loaded, so the order of its
 * Write calls is the binary layout. SaveBinaryData hands the row count to PreSaveBinaryData,
 * serializes every row and finishes with PostSaveBinaryData. LoadBinaryData reads that count back
 * as ItemCount and deserializes exactly that many rows into TableData. GetEffectItemDesc reads one
 * row's bonuses and builds its string with the help of GetValueString.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class YMItemEffectTable : YMTableData
{

	/// <summary>
	/// One effect row. Each Add field is a bonus, and GetEffectItemDesc shows only the bonuses
	/// above zero.
	/// </summary>
	public class ItemEffectTableData : YMSerializable
	{
		/// <summary>
		/// The key used in TableData. An XML entry without an ItemEffectID tag keeps the default 0.
		/// </summary>
		public Int32 ItemEffectID;
        public string Desc;
        public Int32 AddStr;
        public Int32 AddSpeed;
        public Int32 AddDefense;
        public Int32 AddO2;
        public Int32 AddWeight;
        public Int32 AddLuck;
        public Int32 AddYellow;
        public Int32 AddGreen;
        public Int32 AddRed;
        public Int32 AddBlue;

        public ItemEffectTableData()
		{
		}

		/// <summary>
		/// The same call serves save and load. LoadBinaryData calls it on a fresh row and then
		/// reads ItemEffectID, so Write fills the fields when loading. Adding, removing or
		/// reordering Write calls changes the binary layout, and files written with the old order
		/// then load into the wrong fields.
		/// </summary>
		public override void Serialize( YMSerializableInfo SerializableInfo )
		{
			// Write works through the stored info, so it must be set before the first Write call.
			_SerializableInfo = SerializableInfo;

			Write( ref ItemEffectID );
			Write( ref Desc );
			Write( ref AddStr );
			Write( ref AddSpeed );
			Write( ref AddDefense );
			Write( ref AddO2 );
			Write( ref AddWeight );
            Write(ref AddLuck);
            Write(ref AddYellow);
            Write(ref AddGreen);
            Write(ref AddRed);
            Write(ref AddBlue);
        }
	}

    /// <summary>
    /// Keyed by ItemEffectID. Both loaders clear it first, and Dictionary.Add throws on a repeated
    /// key, so IDs must be unique in the source data.
    /// </summary>
    public Dictionary<int, ItemEffectTableData> TableData = new Dictionary<int, ItemEffectTableData>();

    public YMItemEffectTable()
	{
		// The asset name that LoadXmlData passes to LoadXml.
		_AssetName = "ItemEffectTable";
	}

	/// <summary>
	/// Returns false if either the pre or the post step fails. On success the file holds one record
	/// per dictionary entry, in dictionary enumeration order.
	/// </summary>
	public override bool SaveBinaryData( string FilePath )
	{
        YMSerializableInfo dataInfo = new YMSerializableInfo();

		// This count comes back as ItemCount in LoadBinaryData, so it must equal the number of
		// Serialize calls that follow.
		if( PreSaveBinaryData( dataInfo, TableData.Count ) == false )
			return false;

		foreach ( var data in TableData )
            data.Value.Serialize(dataInfo);

		if( PostSaveBinaryData( dataInfo, FilePath ) == false )
			return false;
		
		dataInfo = null;

		return true;	}

	public override bool LoadBinaryData()
	{
        // Clearing happens first, so a failed load leaves the table empty rather than holding old
        // rows.
        TableData.Clear();

		YMSerializableInfo dataInfo  = new YMSerializableInfo();
		YMFileInfos        filedInfo = new YMFileInfos();

		if( PreLoadBinaryData( dataInfo, filedInfo ) == false )
			return false;

		// Reads exactly the stored number of rows. Each Serialize call consumes one row's fields
		// in the order Serialize lists them.
		for ( int i = 0 ; i < filedInfo.ItemCount ; ++i )
		{
            ItemEffectTableData data = new ItemEffectTableData();
			data.Serialize( dataInfo );

			TableData.Add( data.ItemEffectID, data );
		}

		dataInfo = null;

		return true;	}

	/// <summary>
	/// Each ItemEffect element becomes one row. Its child tags fill the fields, unknown child tags
	/// are ignored, and missing ones leave 0 or null.
	/// </summary>
	public override bool LoadXmlData()
	{
        TableData.Clear();

		string strText = LoadXml( _AssetName );

		// An empty or missing asset is logged and reported as a failure, and the table has already
		// been cleared.
		if ( string.IsNullOrEmpty(strText) == true )
		{
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.ERROR, "Table Load Error!! tables Asset: " + _AssetName );
			return false;
		}

		YMTinyXmlReader xml = new YMTinyXmlReader( strText );
		while(xml.Read())
		{
            // The outer element name is compared case-sensitively, unlike the child tags below.
            if (xml.tagName == "ItemEffect" && xml.isOpeningTag == true)
			{
                ItemEffectTableData data = new ItemEffectTableData();

                // Loops over the tags read inside this ItemEffect element. Only opening tags carry
                // field values.
                while (xml.Read("ItemEffect"))
				{					
					if(xml.isOpeningTag == true)
					{
                        // Tag names match case-insensitively.
                        if (String.Compare(xml.tagName, "ItemEffectID", true) == 0)
                        {
                            // Convert.ToInt32 returns 0 for null content but throws
                            // FormatException for non-numeric text, which stops the whole load.
                            data.ItemEffectID = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "DESC", true) == 0)
                        {
                            data.Desc = xml.content;
                        }
                        else if (String.Compare(xml.tagName, "AddStr", true) == 0)
                        {
                            data.AddStr = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddSpeed", true) == 0)
                        {
                            data.AddSpeed = Convert.ToInt32(xml.content);
						}
                        else if (String.Compare(xml.tagName, "AddDefense", true) == 0)
                        {
                            data.AddDefense = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddO2", true) == 0)
                        {
                            data.AddO2 = Convert.ToInt32(xml.content);
						}
                        else if (String.Compare(xml.tagName, "AddWeight", true) == 0)
                        {
                            data.AddWeight = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddLuck", true) == 0)
                        {
                            data.AddLuck = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddYellow", true) == 0)
                        {
                            data.AddYellow = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddGreen", true) == 0)
                        {
                            data.AddGreen = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddRed", true) == 0)
                        {
                            data.AddRed = Convert.ToInt32(xml.content);
                        }
                        else if (String.Compare(xml.tagName, "AddBlue", true) == 0)
                        {
                            data.AddBlue = Convert.ToInt32(xml.content);
                        }
                    }
                }

                // The row is added only after all its tags are read, so the ID is known by this
                // point. A repeated ID throws here.
                TableData.Add( data.ItemEffectID, data );
			}
		}
		return true;
	}

    /// <summary>
    /// For each bonus above zero, appends a description text, a label text and then the value from
    /// GetValueString. The order is fixed: Str, Speed, Defense, O2, Weight, Luck, Yellow, Green,
    /// Red, Blue. Zero or negative bonuses add nothing, so a row with no positive bonus gives an
    /// empty string. Example: AddStr 5 with all else 0 gives the texts for ids 1030 and 1000, then
    /// " 5", then the text for id 1060.
    /// </summary>
    public string GetEffectItemDesc(ItemEffectTableData EffectTableData)
    {
        StringBuilder strBuilder = new StringBuilder();

        if (EffectTableData.AddStr > 0)
        {
            // Each text is fetched from YMDataManager by numeric id, together with a default
            // string and the current language.
            strBuilder.Append(YMDataManager.GetInstance().GetString(1030, "보유 시 캐릭터의 굴착력를 증가 시킵니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1000, "굴착력", YMLanguageType.Language));
            // The start and end values are the same, so GetValueString always takes its
            // single-value branch here.
            strBuilder.Append(GetValueString(EffectTableData.AddStr, EffectTableData.AddStr));
        }
        if (EffectTableData.AddSpeed > 0)
        {
            strBuilder.Append(YMDataManager.GetInstance().GetString(1031, "보유 시 캐릭터의 이동 속도를 증가 시킵니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1001, "이동력", YMLanguageType.Language));
            strBuilder.Append(GetValueString(EffectTableData.AddSpeed, EffectTableData.AddSpeed));
        }
        if (EffectTableData.AddDefense > 0)
        {
            strBuilder.Append(YMDataManager.GetInstance().GetString(1032, "보유 시 캐릭터의 산소보호량을 증가 시킵니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1002, "산소보호", YMLanguageType.Language));
            strBuilder.Append(GetValueString(EffectTableData.AddDefense, EffectTableData.AddDefense));
        }
        if (EffectTableData.AddO2 > 0)
        {
            strBuilder.Append(YMDataManager.GetInstance().GetString(1033, "보유 시 캐릭터의 산소량을 증가 시킵니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1003, "산    소", YMLanguageType.Language));
            strBuilder.Append(GetValueString(EffectTableData.AddO2, EffectTableData.AddO2));
        }
        if (EffectTableData.AddWeight > 0)
        {
            strBuilder.Append(YMDataManager.GetInstance().GetString(1034, "보유 시 캐릭터를 더 빨리 떨어지게 합니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1004, "무    게", YMLanguageType.Language));
            strBuilder.Append(GetValueString(EffectTableData.AddWeight, EffectTableData.AddWeight));
        }
        if (EffectTableData.AddLuck > 0)
        {
            strBuilder.Append(YMDataManager.GetInstance().GetString(1035, "보유 시 광물 획득 확률을 증가 시킵니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1011, "행운력", YMLanguageType.Language));
            strBuilder.Append(GetValueString(EffectTableData.AddLuck, EffectTableData.AddLuck));
        }
        if (EffectTableData.AddYellow > 0)
        {
            strBuilder.Append(YMDataManager.GetInstance().GetString(1036, "보유 시 노란타일 점수 증가 시킵니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1061, "노란 타일 점수", YMLanguageType.Language));
            strBuilder.Append(GetValueString(EffectTableData.AddYellow, EffectTableData.AddYellow));
        }
        if (EffectTableData.AddGreen > 0)
        {
            strBuilder.Append(YMDataManager.GetInstance().GetString(1037, "보유 시 녹색타일 점수 증가 시킵니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1062, "녹색 타일 점수", YMLanguageType.Language));
            strBuilder.Append(GetValueString(EffectTableData.AddGreen, EffectTableData.AddGreen));
        }
        if (EffectTableData.AddRed > 0)
        {
            strBuilder.Append(YMDataManager.GetInstance().GetString(1038, "보유 시 빨간타일 점수 증가 시킵니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1063, "빨간 타일 점수", YMLanguageType.Language));
            strBuilder.Append(GetValueString(EffectTableData.AddRed, EffectTableData.AddRed));
        }
        if (EffectTableData.AddBlue > 0)
        {
            strBuilder.Append(YMDataManager.GetInstance().GetString(1039, "보유 시 파란타일 점수 증가 시킵니다.\n", YMLanguageType.Language));
            strBuilder.Append(YMDataManager.GetInstance().GetString(1064, "파란 타일 점수", YMLanguageType.Language));
            strBuilder.Append(GetValueString(EffectTableData.AddBlue, EffectTableData.AddBlue));
        }

        return strBuilder.ToString();
    }
    /// <summary>
    /// Builds a leading space, then either the value or a "start ~ end" range, then the text for id
    /// 1060. Example: (3, 3) gives " 3" followed by that text, and (3, 7) gives " 3 ~ 7" followed
    /// by that text.
    /// </summary>
    string GetValueString(int StartValue, int EndValue)
	{
		StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(" ");
		if(StartValue == EndValue)
		{
			strBuilder.Append(StartValue);
        }
        else
        {
			strBuilder.Append(StartValue);
			strBuilder.Append(" ~ ");
			strBuilder.Append(EndValue);
		}

        strBuilder.Append(YMDataManager.GetInstance().GetString(1060, "증가", YMLanguageType.Language));

		return strBuilder.ToString();
	}
}
