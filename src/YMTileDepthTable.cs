/*
 * Maps a depth value to the depth band it falls in, using rows read from the TileDepth XML or from
 * the binary asset TileDepth. After either loader fills TableData in file order, it expands the
 * rows into TableDataDepth, with one entry for each depth from 0 up to the last row's Depth, so
 * GetTileDepth finds a band by direct index. The expansion is correct only when the rows are in
 * ascending Depth order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class YMTileDepthTable : YMTableData {
    public List<YMTileDepthTableData>                TableData                 = new List<YMTileDepthTableData>();

    /// <summary>
    /// Indexed by depth: entry d is the first row whose Depth is greater than d.
    /// </summary>
    public List<YMTileDepthTableData>                TableDataDepth            = new List<YMTileDepthTableData>();

    public YMTileDepthTable() {
        this._AssetName                     = "TileDepth";
    }

    public override bool SaveBinaryData(string FilePath) {
        YMSerializableInfo          TempSerializableInfo        = new YMSerializableInfo();

        if(PreSaveBinaryData(TempSerializableInfo, (int)TableData.Count) == false) {
            return false;
        }

        foreach(YMTileDepthTableData OneTableData in TableData) {
            OneTableData.Serialize(TempSerializableInfo);
        }


        if(PostSaveBinaryData(TempSerializableInfo, FilePath) == false) {
            return false;
        }

        TempSerializableInfo        = null;

        return true;
    }

    public override bool LoadBinaryData() {
        // Both lists are cleared so a reload rebuilds the depth index from scratch.
        TableData.Clear();
        TableDataDepth.Clear();

        YMSerializableInfo          TempSerializableInfo        = new YMSerializableInfo();

        YMFileInfos                 TempFileInfos               = new YMFileInfos();

        if(PreLoadBinaryData(TempSerializableInfo, TempFileInfos) == false) {
            return false;
        }

        for(int Index = 0; Index < TempFileInfos.ItemCount; Index ++) {
            YMTileDepthTableData         NewTestData         = new YMTileDepthTableData();
            NewTestData.Serialize(TempSerializableInfo);

            TableData.Add(NewTestData);
        }

        // The last row's Depth is taken as the largest, which holds only when rows are sorted by
        // Depth. For rows with Depth 10, 25 and 40, depths 0 to 9 map to the first row, 10 to 24
        // to the second and 25 to 39 to the third, giving 40 entries.
        if(TableData.Count > 0) {
            int         MaxDepth        = TableData[TableData.Count - 1].Depth;

            // Each entry costs a linear scan in GetTableData, so building takes about MaxDepth ×
            // row count comparisons, while later lookups are direct.
            for(int Index = 0; Index < MaxDepth; Index ++) {
                YMTileDepthTableData        DepthData       = GetTableData(Index);

                TableDataDepth.Add(DepthData);
            }
        }

        TempSerializableInfo        = null;

        return true;
    }


    public override bool LoadXmlData() {
        TableData.Clear();
        TableDataDepth.Clear();

        string      TempXmlText     = LoadXml(this._AssetName);

        if(String.IsNullOrEmpty(TempXmlText) == true) {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.TABLE, "Table Load Error!! tables Asset: " + this._AssetName);
            return false;
        }

        YMTinyXmlReader             TempXmlReader       = new YMTinyXmlReader(TempXmlText);

        while(TempXmlReader.Read()) {
            if(TempXmlReader.tagName != "TileDepth") {
                continue;
            }

            if(TempXmlReader.isOpeningTag == false) {
                continue;
            }

            YMTileDepthTableData           TileDepthTableData       = new YMTileDepthTableData();
            
            // Child tags are matched ignoring case; a row without a Depth tag keeps Depth 0.
            while(TempXmlReader.Read("TileDepth")) {
                if(TempXmlReader.isOpeningTag == false) {
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "Index", true) == 0) {
                    TileDepthTableData.Index                = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "DESC", true) == 0) {
                    TileDepthTableData.Desc                 = TempXmlReader.content;
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "DepthLevel", true) == 0) {
                    TileDepthTableData.DepthLevel           = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "Depth", true) == 0) {
                    TileDepthTableData.Depth                 = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "DecrementO2", true) == 0) {
                    TileDepthTableData.DecrementO2                 = (float)Convert.ToDouble(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "BGTileID", true) == 0) {
                    TileDepthTableData.BGTileID                 = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }
            }

            TableData.Add(TileDepthTableData);
        }

        // Same expansion as in LoadBinaryData; a last-row Depth of 0 or less leaves TableDataDepth
        // empty.
        if(TableData.Count > 0) {
            int         MaxDepth        = TableData[TableData.Count - 1].Depth;

            for(int Index = 0; Index < MaxDepth; Index ++) {
                YMTileDepthTableData        DepthData       = GetTableData(Index);

                TableDataDepth.Add(DepthData);
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the first row whose Depth is strictly greater than the given depth, so a row's Depth
    /// is an exclusive upper bound: with rows at 10 and 25, depth 10 returns the 25 row. Returns
    /// null when no row is deeper.
    /// </summary>
    private YMTileDepthTableData GetTableData(int Depth) {
        int         Count       = TableData.Count;

        for(int i = 0; i < Count; i ++) {
            if(Depth < TableData[i].Depth) {
                return TableData[i];
            }
        }

        return null;
    }

    public YMTileDepthTableData GetTileDepth(int Depth) {
        // Negative depths and depths at or past the last row's Depth return null, as does every
        // depth when nothing was loaded.
        if(Depth < 0 || Depth >= TableDataDepth.Count) {
            return null;
        }

        return (YMTileDepthTableData)TableDataDepth[Depth];
    }

    public class YMTileDepthTableData : YMSerializable {
        public int          Index;
        public string       Desc;
        public int          DepthLevel;
        public int          Depth;
        public float        DecrementO2;
        public int          BGTileID;

        public YMTileDepthTableData() {
        }
        
        /// <summary>
        /// The Write order below is the binary layout that LoadBinaryData reads back.
        /// </summary>
        public override void Serialize(YMSerializableInfo SerializableInfo) {
            this._SerializableInfo          = SerializableInfo;

            Write(ref this.Index);
            Write(ref this.Desc);
            Write(ref this.DepthLevel);
            Write(ref this.Depth);
            Write(ref this.DecrementO2);
            Write(ref this.BGTileID);
        }
    }
}
