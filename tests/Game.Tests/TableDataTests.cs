using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Shared;

/// <summary>
/// The data files: every table YMDataManager registers loads from Assets/XmlTables, is written by
/// its SaveBinaryData (the export the patch server makes the tables bundle with) and reads back to
/// the same rows; GetString gives the login screen its text.
/// </summary>
public class TableDataTests
{
    private const int TownMapIndex = 100;

    /// <summary>
    /// The game's managers as the main object makes them (the data manager registers the tables),
    /// with a fresh persistent folder. The tables read Application.dataPath/XmlTables: the Assets
    /// folder beside Game.sln (ViewFile.FindAssets walks up from the test binary to it).
    /// </summary>
    private static YMDataManager BootManagers()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("ymgame-tables").FullName;
        new GameObject("MainObject").AddComponent<YMManagerOfManager>();

        Assert.Equal(Path.GetFullPath(ViewFile.FindAssets()), Path.GetFullPath(Application.dataPath));
        return YMDataManager.GetInstance();
    }

    /// <summary>
    /// What LoadBinaryData does with the asset's bytes once PreLoadBinaryData has them: the file
    /// header, then one record Serialize per row; every byte must be used.
    /// </summary>
    private static List<YMSerializable> ReadRecords(byte[] Data, Type RecordType, YMTableData.YMFileInfos Header)
    {
        YMSerializableInfo Info = new YMSerializableInfo();
        Info.m_Data = Data;
        Info.m_WriteCount = 0;
        Info.m_IsWrite = false;
        Header.Serialize(Info);

        List<YMSerializable> Records = new List<YMSerializable>();
        for (int i = 0; i < Header.ItemCount; ++i)
        {
            YMSerializable Record = (YMSerializable)Activator.CreateInstance(RecordType);
            Record.Serialize(Info);
            Records.Add(Record);
        }

        Assert.Equal(Data.Length, Info.m_WriteCount);
        return Records;
    }

    private static byte[] WriteRecords(List<YMSerializable> Records, YMTableData.YMFileInfos Header, int Size)
    {
        YMSerializableInfo Info = new YMSerializableInfo();
        Info.m_Data = new byte[Size];
        Info.m_WriteCount = 0;
        Info.m_IsWrite = true;
        Header.Serialize(Info);
        foreach (YMSerializable Record in Records)
        {
            Record.Serialize(Info);
        }

        Assert.Equal(Size, Info.m_WriteCount);
        return Info.m_Data;
    }

    [Fact]
    public void EveryTableLoadsFromItsXmlAndReadsBackFromItsBinaryFile()
    {
        YMDataManager DataManager = BootManagers();
        string Folder = Directory.CreateTempSubdirectory("ymgame-tables-bytes").FullName;
        int TableCount = 0;

        foreach (YMTableData Table in DataManager.GetTableData())
        {
            if (Table == null)
            {
                continue;
            }

            string AssetName = Table.GetAssetName();
            if (Table is YMTileDataTable)
            {
                // Named by the map row and read from XmlTables/MapDataTable; the map table is the
                // first slot, so it is loaded by now.
                YMMapTable MapTable = DataManager.GetData(YMDataTable.YMDT_MAP) as YMMapTable;
                AssetName = MapTable.TableData[TownMapIndex].TileDataTable;
                Assert.True(Table.LoadXmlData(AssetName), AssetName);
            }
            else if (AssetName == null)
            {
                // YMBackgroundTable: no asset name of its own, and nothing loads it by name.
                continue;
            }
            else
            {
                Assert.True(Table.LoadXmlData(), AssetName);
            }

            ICollection Rows = (ICollection)Table.GetType().GetField("TableData").GetValue(Table);
            Type[] RowTypes = Table.GetType().GetField("TableData").FieldType.GetGenericArguments();

            string FilePath = Path.Combine(Folder, AssetName + ".bytes");
            Assert.True(Table.SaveBinaryData(FilePath), AssetName);
            byte[] Data = File.ReadAllBytes(FilePath);

            YMTableData.YMFileInfos Header = new YMTableData.YMFileInfos();
            List<YMSerializable> Records = ReadRecords(Data, RowTypes[RowTypes.Length - 1], Header);

            Assert.Equal(YMTableData.SAVE_BINARY_VERSION, Header.Version);
            Assert.Equal(Rows.Count, Records.Count);
            Assert.Equal(Data, WriteRecords(Records, Header, Data.Length));
            ++TableCount;
        }

        // Every registered table but the background table.
        Assert.Equal(28, TableCount);
    }

    [Fact]
    public void GetStringGivesTheLoginScreenItsText()
    {
        YMDataManager DataManager = BootManagers();
        Assert.True(DataManager.GetData(YMDataTable.YMDT_LOCALIZATION).LoadXmlData());

        Assert.Equal("시 작", DataManager.GetString(542, "START", YMLanguageType.Language));
        Assert.Equal("시작 버튼을 누르세요.", DataManager.GetString(550, "PRESS START", YMLanguageType.Language));
        Assert.Equal("Town", DataManager.GetMapName(TownMapIndex, YMLanguageType.Language));
    }
}
