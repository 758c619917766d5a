/*
 * Loads tile-data rows (an ID, a description, a prefab name and a create size) keyed by DataID,
 * for a table whose asset name the caller supplies. LoadXmlData(string) reads
 * <dataPath>/XmlTables/MapDataTable/<name>.xml and parses TileData elements.
 * LoadBinaryData(string) records the name and reads the binary asset, and SaveBinaryData writes
 * the dictionary after the base header. The parameterless overrides return true without reading
 * anything.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class YMTileDataTable : YMTableData {
    public Dictionary<int, TileDataTableData>           TableData           = new Dictionary<int, TileDataTableData>();

    /// <summary>
    /// No asset name is set here. _AssetName stays null until one of the loaders that takes a name
    /// sets it, and PostSaveBinaryData's warnings include that value.
    /// </summary>
    public YMTileDataTable() {
    }

    public override bool SaveBinaryData(string FilePath) {
        YMSerializableInfo      TempSerializableInfo        =  new YMSerializableInfo();

        if(PreSaveBinaryData(TempSerializableInfo, (int)TableData.Count) == false) {
            return false;
        }

        foreach(KeyValuePair<int, TileDataTableData> KeyValue in TableData) {
            KeyValue.Value.Serialize(TempSerializableInfo);
        }

        if(PostSaveBinaryData(TempSerializableInfo, FilePath) == false) {
            return false;
        }

        TempSerializableInfo        = null;

        return true;
    }

    public override bool LoadBinaryData() {

        return true;
    }

    public override bool LoadBinaryData(string InAssetName) {
        TableData.Clear();
        
        // The name is stored before PreLoadBinaryData runs, because that method looks the asset up
        // by _AssetName.
        this._AssetName         = InAssetName;

        YMSerializableInfo      TempSerializableInfo        =  new YMSerializableInfo();

        YMFileInfos             TempFileInfos               = new YMFileInfos();

        if(PreLoadBinaryData(TempSerializableInfo, TempFileInfos) == false) {
            return false;
        }

        for(int Index = 0; Index < TempFileInfos.ItemCount; Index ++) {
            TileDataTableData       NewData         = new TileDataTableData();

            NewData.Serialize(TempSerializableInfo);

            // Keyed by DataID; a repeated DataID throws ArgumentException from Dictionary.Add.
            TableData.Add(NewData.DataID, NewData);
        }

        TempSerializableInfo        = null;

        return true;
    }

    public override bool LoadXmlData() {
        return true;
    }
    public override bool LoadXmlData(string AssetName) {
        TableData.Clear();

        StringBuilder        TempBuilder         = new StringBuilder();
        TempBuilder.Append(Application.dataPath);
        TempBuilder.Append("/XmlTables/MapDataTable/");
        TempBuilder.Append(AssetName);
        TempBuilder.Append(".xml");

        // A missing file throws from File.ReadAllText. Only an empty file reaches the check below,
        // which returns false with TableData cleared and _AssetName unchanged.
        string      TempXmlText     = File.ReadAllText(TempBuilder.ToString());

        if (String.IsNullOrEmpty(TempXmlText) == true) {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.TABLE, "Table Load Error!! tables Asset: " + AssetName);
            return false;
        }

        // The name is recorded only after the text has been read, so a failed read keeps the
        // previous name.
        this._AssetName     = AssetName;

        YMTinyXmlReader             TempXmlReader       = new YMTinyXmlReader(TempXmlText);

        while (TempXmlReader.Read()) {
            if (TempXmlReader.tagName != "TileData") {
                continue;
            }

            if (TempXmlReader.isOpeningTag == false) {
                continue;
            }

            TileDataTableData       TempTileData            = new TileDataTableData();

            // Child tags are matched ignoring case. Unknown tags are skipped, and absent ones
            // leave fields at 0 or null.
            while(TempXmlReader.Read("TileData")) {
                if(TempXmlReader.isOpeningTag == false) {
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "DataID", true) == 0) {
                    TempTileData.DataID             = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "DESC", true) == 0) {
                    TempTileData.Desc               = TempXmlReader.content;
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "TilePrefab", true) == 0) {
                    TempTileData.TilePrefab               = TempXmlReader.content;
                    continue;
                }

                if(String.Compare(TempXmlReader.tagName, "CreateSize", true) == 0) {
                    // Convert.ToInt32 throws FormatException on non-numeric content.
                    TempTileData.CreateSize               = Convert.ToInt32(TempXmlReader.content);
                    continue;
                }
            }

            TableData.Add(TempTileData.DataID, TempTileData);
        }

        return true;
    }

    public class TileDataTableData : YMSerializable {
        public int              DataID;
        public string           Desc;
        public string           TilePrefab;
        public int              CreateSize;

        public TileDataTableData() {
        }

        /// <summary>
        /// The Write order DataID, Desc, TilePrefab, CreateSize is the binary layout for both
        /// saving and loading.
        /// </summary>
        public override void Serialize(YMSerializableInfo SerializableInfo) {
            this._SerializableInfo          = SerializableInfo;

            Write(ref this.DataID);
            Write(ref this.Desc);
            Write(ref this.TilePrefab);
            Write(ref this.CreateSize);
        }
    }
}
