/*
 * Base for game tables that are parsed from XML files under Application.dataPath and stored as a
 * binary TextAsset. A subclass save calls PreSaveBinaryData to allocate a buffer and write a
 * Version and ItemCount header, serializes each record into the same YMSerializableInfo, then
 * calls PostSaveBinaryData to check the size and write the file. Loading mirrors this:
 * PreLoadBinaryData fetches the asset named by _AssetName, switches the info to read mode and
 * reads the header, and then the subclass reads ItemCount records in the order they were saved.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;

public class YMTableData {
	public const int				SAVE_BINARY_VERSION = 1;

    /// <summary>
    /// Name used by PreLoadBinaryData to find the asset and shown in save warnings; it must be set
    /// before a binary load.
    /// </summary>
    protected string                _AssetName;
    
    public YMTableData() {
    }

    public virtual bool LoadXmlData() {
        return false;
    }

    public virtual bool LoadXmlData(string FilePath) {
        return false;
    }

    public virtual bool LoadBinaryData() {
        return false;
    }

    public virtual bool LoadBinaryData(string InAssetName) {
        return false;
    }

    public virtual bool SaveBinaryData(string FilePath) {
        return false;
    }

    /// <summary>
    /// Header at the start of every binary table; Serialize writes or reads Version then ItemCount,
    /// depending on the mode of the info it is given.
    /// </summary>
    public class YMFileInfos : YMSerializable {
        public int                  Version = 0;              // 파일 버젼

        public int                  ItemCount;                

        public YMFileInfos() {
        }

        public override void Serialize(YMSerializableInfo SerializableInfo) {
            this._SerializableInfo = SerializableInfo;

            Write(ref this.Version);
            Write(ref this.ItemCount);
        }
    }

    public string GetAssetName() {
        return this._AssetName;
    }

    /// <summary>
    /// In the editor the asset comes from SolveTecBundleManager's editor path. In play mode it comes
    /// from the loaded bundle. Returns null, after logging, when the asset is missing or is not a
    /// TextAsset.
    /// </summary>
    public virtual TextAsset GetAsset(string InAssetName) {
        UnityEngine.Object Asset = null;
        if(Application.isPlaying == false) {
            Asset = SolveTecBundleManager.GetEditorAsset(AssetBundleNames.Tables, InAssetName);
        }
        else {
            Asset = YMResourceManager.GetInstance().GetAsset(AssetBundleNames.Tables, InAssetName);
        }

        TextAsset TempTextAsset = null;
        TempTextAsset = Asset as TextAsset;
        if (TempTextAsset == null) {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.TABLE, "Table Load Error!! AssetBundle : tables Asset: " + InAssetName);
            return null;
        }

        return TempTextAsset;
    }

    /// <summary>
    /// For the name TileBGTable this reads &lt;dataPath&gt;/XmlTables/TileBGTable.xml.
    /// File.ReadAllText throws when the file is missing, so a caller's empty-text check only
    /// catches an empty file.
    /// </summary>
    public virtual string LoadXml(string InAssetName) {
        StringBuilder TempBuilder = new StringBuilder();
        TempBuilder.Append(Application.dataPath);
        TempBuilder.Append("/XmlTables/");
        TempBuilder.Append(InAssetName);
        TempBuilder.Append(".xml");

        string TempXmlText = File.ReadAllText(TempBuilder.ToString());

        return TempXmlText;
    }

    // Binary Data
	protected bool PreSaveBinaryData(YMSerializableInfo SerializableInfo, int DataCount) {
        // 데이터는 최대 10MB로 잡음.
        SerializableInfo.m_Data            = new byte[1024 * 1024 * 10];
        // Setting m_IsWrite and starting the count at 0 puts the header in the first bytes of the
        // 10,485,760-byte buffer, and every later Serialize on this info writes after it.
        SerializableInfo.m_WriteCount      = 0;
        SerializableInfo.m_IsWrite         = true;

		YMFileInfos       TempFileInfos     = new YMFileInfos();

		TempFileInfos.Version				= SAVE_BINARY_VERSION;
		TempFileInfos.ItemCount				= DataCount;

		TempFileInfos.Serialize(SerializableInfo);

		TempFileInfos						= null;

		return true;
	}


	/// <summary>
	/// A write count that reaches the buffer size (1024 × 1024 × 10) fails before any file is
	/// touched; otherwise only the first m_WriteCount bytes are written, so the file is exactly
	/// that long.
	/// </summary>
	protected bool PostSaveBinaryData(YMSerializableInfo SerializableInfo, string FilePath) {
		if(SerializableInfo.m_WriteCount >= (1024 * 1024 * 10)) {
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.WARNING, "Size Error!! Table: " + this._AssetName);
			return false;
		}

		if(WriteFile(FilePath, SerializableInfo) == false) {
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.WARNING, "WriteFile Error!! Table: " + this._AssetName);
			return false;
		}

		return true;
	}


	protected bool WriteFile(string FilePath, YMSerializableInfo SerializableInfo) {
		// FileMode.Create replaces any existing file at FilePath.
		FileStream		TempFileStream	= new FileStream(FilePath, FileMode.Create, FileAccess.Write);
		if(TempFileStream == null) {
			// 파일 Open 실패.
			return false;
		}


		BinaryWriter	TempBinaryWriter	= new BinaryWriter(TempFileStream);
		TempBinaryWriter.Write(SerializableInfo.m_Data, 0, SerializableInfo.m_WriteCount);

		TempBinaryWriter.Close();
		TempFileStream.Close();

		return true;
	}


	/// <summary>
	/// Returns false after logging when the asset is missing or is not a TextAsset, and FileInfos
	/// is left unread.
	/// </summary>
	protected bool PreLoadBinaryData(YMSerializableInfo SerializableInfo, YMFileInfos FileInfos) {
        UnityEngine.Object      Asset       = null;
        if(Application.isPlaying == false) {
            Asset               = SolveTecBundleManager.GetEditorAsset(AssetBundleNames.Tables, this._AssetName);
        }
        else {
            Asset               = YMResourceManager.GetInstance().GetAsset(AssetBundleNames.Tables, this._AssetName);
        }

        TextAsset   TempTextAsset   = null;
        TempTextAsset       = Asset as TextAsset;

        if (TempTextAsset == null) {            
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.TABLE, "Table Load Error!! AssetBundle : tables Asset: " + this._AssetName);
            return false;
        }

        // The asset's bytes become the read buffer; with m_IsWrite false and the count back at 0,
        // the header is read from the start, and the caller keeps using this same info for its
        // records.
        SerializableInfo.m_Data          = TempTextAsset.bytes;
        SerializableInfo.m_WriteCount    = 0;
        SerializableInfo.m_IsWrite       = false;

        FileInfos.Serialize(SerializableInfo);

		return true;
	}
}
