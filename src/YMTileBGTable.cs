/*
 * Holds per-tile background stats keyed by TileID, built from BGTile elements in XML or loaded
 * from the binary asset TileBGTable. LoadXmlData walks each opening BGTile element, matches its
 * child tags by name ignoring case onto a new YMTileBGTableData, and adds the result to the
 * dictionary. SaveBinaryData writes the dictionary's values after the base header, and
 * LoadBinaryData reads ItemCount records back and keys each one by the TileID it carries. Drop
 * chances given as percentages in XML are scaled to fractions on parse, and reward fields are held
 * in YMEncryptVar wrappers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Shared;


public class YMTileBGTable : YMTableData {
    /// <summary>
    /// Keyed by TileID. Dictionary.Add throws ArgumentException when two rows share a TileID, in
    /// both the XML and the binary loader.
    /// </summary>
    public Dictionary<int, YMTileBGTableData>                TableData                 = new Dictionary<int, YMTileBGTableData>();

    public YMTileBGTable() {
        this._AssetName                     = "TileBGTable";
    }

    public override bool SaveBinaryData(string FilePath) {
        YMSerializableInfo          TempSerializableInfo        = new YMSerializableInfo();

        // ItemCount in the header is the dictionary's size, which matches the number of values the
        // loop below writes.
        if(PreSaveBinaryData(TempSerializableInfo, (int)TableData.Count) == false) {
            return false;
        }

        // Records are written in dictionary enumeration order. Keys are not written separately,
        // since each record's own TileID restores its key on load.
        foreach(KeyValuePair<int, YMTileBGTableData> KeyValue in TableData) {
            KeyValue.Value.Serialize(TempSerializableInfo);
        }

        if(PostSaveBinaryData(TempSerializableInfo, FilePath) == false) {
            return false;
        }

        TempSerializableInfo        = null;

        return true;
    }

    public override bool LoadBinaryData() {
        TableData.Clear();

        YMSerializableInfo          TempSerializableInfo        = new YMSerializableInfo();

        YMFileInfos                 TempFileInfos               = new YMFileInfos();

        if(PreLoadBinaryData(TempSerializableInfo, TempFileInfos) == false) {
            return false;
        }
        
        // Records are read back to back, ItemCount of them, and each is keyed by the TileID it has
        // just read.
        for(int Index = 0; Index < TempFileInfos.ItemCount; Index ++) {
            YMTileBGTableData         NewTestData         = new YMTileBGTableData();
            NewTestData.Serialize(TempSerializableInfo);

            TableData.Add(NewTestData.TileID, NewTestData);
        }

        TempSerializableInfo        = null;

        return true;
    }

    public override bool LoadXmlData() {
        TableData.Clear();
        
        // Reads <dataPath>/XmlTables/TileBGTable.xml. When the text is empty the method returns
        // false with TableData already cleared.
        string      TempXmlText     = LoadXml(this._AssetName);

        if(String.IsNullOrEmpty(TempXmlText) == true) {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.TABLE, "Table Load Error!! tables Asset: " + this._AssetName);
            return false;
        }

        // A file with no BGTile elements yields an empty table, and the method still returns true.
        YMTinyXmlReader             TempXmlReader   = new YMTinyXmlReader(TempXmlText);

        
        // The outer loop skips everything up to an opening BGTile tag. This tag check is
        // case-sensitive, unlike the child tag checks below.
        while(TempXmlReader.Read()) {
            if(TempXmlReader.tagName != "BGTile") {
                continue;
            }

            if(TempXmlReader.isOpeningTag == false) {
                continue;
            }

            YMTileBGTableData           TempTileBGTableData           = new YMTileBGTableData();

            // Three ReceiveItem slots are created up front because the tags ReceiveItemID0 through
            // ReceiveItemPercent2 assign by index 0 to 2; without them the list indexer would
            // throw ArgumentOutOfRangeException. A slot whose tags are absent stays in the list
            // with its fields unset.
            for(int Index = 0; Index < 3; Index ++) {
                TempTileBGTableData.ReveiveItems.Add(new ReceiveItem());
            }

            // The inner loop runs while Read("BGTile") returns true and handles one opening child
            // tag per pass. Closing tags are skipped, and a tag that matches none of the names
            // below is ignored, which leaves that field at its default.
            while(TempXmlReader.Read("BGTile")) {
                if(TempXmlReader.isOpeningTag == false) {
                    continue;
                }

                // Each child tag is compared with ignoreCase true, so TILEID and TileID both
                // match. The first match sets one field and moves on to the next tag.
                if(String.Compare(TempXmlReader.tagName, "TileID", true) == 0) {
                    // Convert.ToInt32 throws FormatException on non-numeric content. A tile with
                    // no TileID tag keeps 0, and 0 is then used as its key.
                    TempTileBGTableData.TileID              = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "DESC", true) == 0) {
                    TempTileBGTableData.Desc                = TempXmlReader.content;
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "TileLevel", true) == 0) {
                    TempTileBGTableData.TileLevel           = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "Exp", true) == 0) {
                    TempTileBGTableData.Exp                 = (float)Convert.ToDouble(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "Score", true) == 0) {
                    TempTileBGTableData.Score                 = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }
                
                // Percent fields are stored as fractions: content 25 becomes 25 × 0.01 = 0.25.
                if(String.Compare(TempXmlReader.tagName, "ReceiveItemTotalPercent", true) == 0) {
                    float       TempValue                   = (float)Convert.ToDouble(TempXmlReader.content);

                    TempTileBGTableData.ReceiveItemTotalPercent             = (YMEncryptVar<float>)(TempValue * 0.01f);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "ReceiveItemID0", true) == 0) {
                    // The slot index comes from the tag's last digit, so ReceiveItemID1 fills
                    // ReveiveItems[1].
                    TempTileBGTableData.ReveiveItems[0].ReceiveItemID       = (YMEncryptVar<int>)Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "ReceiveItemCount0", true) == 0) {
                    TempTileBGTableData.ReveiveItems[0].ReceiveItemCount    = (YMEncryptVar<int>)Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                // Same scaling as the total percent: 12.5 in the XML is stored as 0.125.
                if(String.Compare(TempXmlReader.tagName, "ReceiveItemPercent0", true) == 0) {
                    float       TempValue                   = (float)Convert.ToDouble(TempXmlReader.content);

                    TempTileBGTableData.ReveiveItems[0].ReceiveItemPercent = (YMEncryptVar<float>)(TempValue * 0.01f);
                    continue;
                }

                if (String.Compare(TempXmlReader.tagName, "ReceiveItemID1", true) == 0) {
                    TempTileBGTableData.ReveiveItems[1].ReceiveItemID = (YMEncryptVar<int>)Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if (String.Compare(TempXmlReader.tagName, "ReceiveItemCount1", true) == 0) {
                    TempTileBGTableData.ReveiveItems[1].ReceiveItemCount = (YMEncryptVar<int>)Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if (String.Compare(TempXmlReader.tagName, "ReceiveItemPercent1", true) == 0) {
                    float       TempValue = (float)Convert.ToDouble(TempXmlReader.content);

                    TempTileBGTableData.ReveiveItems[1].ReceiveItemPercent = (YMEncryptVar<float>)(TempValue * 0.01f);
                    continue;
                }

                if (String.Compare(TempXmlReader.tagName, "ReceiveItemID2", true) == 0) {
                    TempTileBGTableData.ReveiveItems[2].ReceiveItemID = (YMEncryptVar<int>)Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if (String.Compare(TempXmlReader.tagName, "ReceiveItemCount2", true) == 0) {
                    TempTileBGTableData.ReveiveItems[2].ReceiveItemCount = (YMEncryptVar<int>)Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if (String.Compare(TempXmlReader.tagName, "ReceiveItemPercent2", true) == 0) {
                    float       TempValue = (float)Convert.ToDouble(TempXmlReader.content);

                    TempTileBGTableData.ReveiveItems[2].ReceiveItemPercent = (YMEncryptVar<float>)(TempValue * 0.01f);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "ReceiveMoney", true) == 0) {
                    TempTileBGTableData.ReceiveMoney        = (YMEncryptVar<int>)Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                // Unlike the item percents, ReceiveMoneyPercent is stored without the 0.01
                // scaling, so 25 stays 25.
                if(String.Compare(TempXmlReader.tagName, "ReceiveMoneyPercent", true) == 0) {
                    TempTileBGTableData.ReceiveMoneyPercent = (YMEncryptVar<float>)(float)Convert.ToDouble(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "EffectID", true) == 0) {
                    TempTileBGTableData.EffectID            = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "BombBreak", true) == 0) {
                    // Convert.ToBoolean accepts True or False in any letter case and throws
                    // FormatException on other text, such as 1.
                    TempTileBGTableData.BombBreak           = Convert.ToBoolean(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "DrillBreak", true) == 0) {
                    TempTileBGTableData.DrillBreak          = Convert.ToBoolean(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "MaxHP", true) == 0) {
                    TempTileBGTableData.MaxHP               = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                // Tag names are compared whole, so MaxHP never matches this HP branch.
                if(String.Compare(TempXmlReader.tagName, "HP", true) == 0) {
                    TempTileBGTableData.HP                  = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "DecrementHP", true) == 0) {
                    TempTileBGTableData.DecrementHP         = (float)Convert.ToDouble(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "Defense", true) == 0) {
                    TempTileBGTableData.Defense             = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "Collision", true) == 0) {
                    TempTileBGTableData.Collision           = Convert.ToBoolean(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "TileDataID", true) == 0) {
                    TempTileBGTableData.TileDataID          = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "TileDataParam", true) == 0) {
                    TempTileBGTableData.TileDataParam     = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "MinimapColorR", true) == 0) {
                    // Convert.ToByte throws OverflowException above 255, so each minimap channel
                    // has to be 0 to 255.
                    TempTileBGTableData.MinimapColorR     = Convert.ToByte(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "MinimapColorG", true) == 0) {
                    TempTileBGTableData.MinimapColorG     = Convert.ToByte(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "MinimapColorB", true) == 0) {
                    TempTileBGTableData.MinimapColorB     = Convert.ToByte(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "DrillTileEffect", true) == 0) {
                    // C# allows any integer in an enum cast, so a number with no matching
                    // YMTileEffect member is kept as that raw value.
                    TempTileBGTableData.DrillTileEffect     = (YMTileEffect)Convert.ToInt32(TempXmlReader.content);
                    continue;
                }
                
                if(String.Compare(TempXmlReader.tagName, "TopTileDataID", true) == 0) {
                    TempTileBGTableData.TopTileDataID     = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "IsObstacle", true) == 0) {
                    TempTileBGTableData.IsObstacle     = Convert.ToBoolean(TempXmlReader.content);
                    continue;
                }
            }

            // The record is added after the inner loop ends; a repeated TileID throws here.
            TableData.Add(TempTileBGTableData.TileID, TempTileBGTableData);
        }
        
        return true;
    }

    /// <summary>
    /// Not a YMSerializable. Its Serialize writes ID, count and percent through the owning
    /// YMTileBGTableData, so the three values sit inside that record's data.
    /// </summary>
    public class ReceiveItem {
        public YMEncryptVar<int>                ReceiveItemID;
        public YMEncryptVar<int>                ReceiveItemCount;
        public YMEncryptVar<float>              ReceiveItemPercent;

        public ReceiveItem() {
        }

        public void Serialize(YMSerializable Serializable) {
            Serializable.Write(ref ReceiveItemID);
            Serializable.Write(ref ReceiveItemCount);
            Serializable.Write(ref ReceiveItemPercent);

        }
    }

    /// <summary>
    /// Serialize is the binary layout for both save and load, so the Write order below has to match
    /// any existing binary asset. A new field only reads correctly after the table is saved again.
    /// </summary>
    public class YMTileBGTableData : YMSerializable {
        public int                      TileID;
        public string                   Desc;
        public int                      TileLevel;

        public float                    Exp;
        public int                      Score;

        public YMEncryptVar<float>      ReceiveItemTotalPercent;
        public List<ReceiveItem>        ReveiveItems                = new List<ReceiveItem>();
        public YMEncryptVar<int>        ReceiveMoney;
        public YMEncryptVar<float>      ReceiveMoneyPercent;

        public int                      EffectID;
        public bool                     BombBreak;
        public bool                     DrillBreak;

        public int                      MaxHP;
        public int                      HP;
        public int                      Defense;
        public float                    DecrementHP;
        public bool                     Collision;

        public int                      TileDataID;
        public int                      TileDataParam;

        public byte                     MinimapColorR;
        public byte                     MinimapColorG;
        public byte                     MinimapColorB;

        public YMTileEffect             DrillTileEffect;
        public int                      TopTileDataID;
        public bool                     IsObstacle;

        public YMTileBGTableData() {
        }
        
        public override void Serialize(YMSerializableInfo SerializableInfo) {
            this._SerializableInfo          = SerializableInfo;

            Write(ref this.TileID);
            Write(ref this.Desc);
            Write(ref this.TileLevel);
            Write(ref this.Exp);
            Write(ref this.Score);
            Write(ref this.ReceiveItemTotalPercent);
            // When saving, ReveiveItems holds the three slots created in LoadXmlData; a record
            // built for loading starts with an empty list.
            Write(ref this.ReveiveItems);
            Write(ref this.ReceiveMoney);
            Write(ref this.ReceiveMoneyPercent);
            Write(ref this.EffectID);
            Write(ref this.BombBreak);
            Write(ref this.DrillBreak);
            Write(ref MaxHP);
            Write(ref this.HP);
            Write(ref this.Defense);
            Write(ref this.DecrementHP);
            Write(ref this.Collision);
            Write(ref this.TileDataID);
            Write(ref this.TileDataParam);
            Write(ref this.MinimapColorR);
            Write(ref this.MinimapColorG);
            Write(ref this.MinimapColorB);
            WriteEnum<YMTileEffect>(ref DrillTileEffect);
            Write(ref this.TopTileDataID);
            Write(ref IsObstacle);
        }
    }
}
