/*
 * Checks the map file format and its loaders at three levels, plus how the manager of managers
 * drives its managers. The first two tests build files byte by byte in memory with the save
 * classes. They then read them with YMSaveDefaultMap.LoadTiles or YMSaveManager.LoadMapData, which
 * refuse any file whose real length differs from the total size in its header. The round-trip test
 * runs inside a GameSession and goes through YMMapManager.LoadMap, saving a changed town and
 * loading it back. Every file these tests write is deleted in a finally block, so a failing assert
 * leaves nothing on disk.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using YMSave;

/// <summary>
/// Maps: the default map format, the saved map file, YMMapManager.LoadMap over both, and the
/// manager of managers driving the managers' hooks.
/// </summary>
public class MapTests
{
    /// <summary>
    /// Map index handed to SetLoadMap and GetSaveFilePath in the round-trip test.
    /// </summary>
    private const int TownMapIndex = 100;

    /// <summary>
    /// Starts the main object as YMTestManager does (its Awake creates and initializes every
    /// manager).
    /// </summary>
    private static void BootMainObject()
    {
        // Runs before the component is added, so the new object's Awake runs in a freshly reset
        // engine loop.
        EngineLoop.Reset();
        new GameObject("MainObject").AddComponent<YMManagerOfManager>();
    }

    [Fact]
    public void DefaultMapLoadsFromItsStream()
    {
        MemoryStream MapStream = new MemoryStream();
        BinaryWriter Writer = new BinaryWriter(MapStream);

        YMSaveHader SaveHader = new YMSaveHader();
        // The header is written first with a placeholder size. SaveTotalFileSize patches it once
        // every section is in the stream.
        SaveHader.Save(Writer);

        YMSaveMapInfo MapInfo = new YMSaveMapInfo();
        // Start (1, 2) and end (2, 1) differ in both axes, so a swapped X and Y would fail the
        // checks further down.
        MapInfo.PlayerStartPos = new YMPoint(1, 2);
        MapInfo.PlayerEndPos = new YMPoint(2, 1);
        MapInfo.Save(Writer);

        // 3 x 2: a BG tile, a BG tile with an item tile, an empty cell, then three BG tiles.
        YMSaveMapData MapData = new YMSaveMapData();
        MapData.MapWidth = 3;
        MapData.MapHeight = 2;
        MapData.TileInfos = new YMSaveMapData.CellInfo[6];
        // Cells run row by row, three to a row. The 0 at index 2 is the empty cell, which loads as
        // a null TileInfos entry.
        byte[] BGTileIDs = { 1, 2, 0, 3, 4, 5 };
        for (int i = 0; i < BGTileIDs.Length; ++i)
        {
            MapData.TileInfos[i].BGTileID = BGTileIDs[i];
        }
        // Only cell 1 gets an item tile, so cell 0 must load with ItemTileID 0.
        MapData.TileInfos[1].ItemTileID = 7;
        MapData.Save(Writer);

        YMSaveSpwnObjectInfo Spawns = new YMSaveSpwnObjectInfo();
        Spawns.SpawnObjectInfos.Add(new YMObjectSpawnInfo { Type = (byte)Shared.YMObjectSpawnType.MONSTER, PosX = 2, PosY = 1, Value = 14 });
        Spawns.Save(Writer);

        // The map object section has the spawn records' layout under its own type.
        long MapObjectStart = MapStream.Position;
        YMSaveSpwnObjectInfo MapObjects = new YMSaveSpwnObjectInfo();
        MapObjects.SpawnObjectInfos.Add(new YMObjectSpawnInfo { Type = (byte)YMSaveDefaultMap.YMMapObjectType.BG_OBJECT, PosX = 1, PosY = 0, Value = 20 });
        MapObjects.SpawnObjectInfos.Add(new YMObjectSpawnInfo { Type = (byte)YMSaveDefaultMap.YMMapObjectType.GAME_ENTITY, Value = (int)YMGameEntityType.CAVE });
        MapObjects.Save(Writer);
        MapStream.Position = MapObjectStart;
        Writer.Write((int)YMSaveType.YMST_MAP_OBJECT);
        MapStream.Position = MapStream.Length;

        // The total is the full stream length at this point, header included.
        SaveHader.SaveTotalFileSize(Writer, (int)MapStream.Length);
        // LoadTiles reads from the current position, so the stream is rewound to the header.
        MapStream.Position = 0;

        YMMapData Loaded = new YMMapData();
        Assert.True(YMSaveDefaultMap.LoadTiles(MapStream, Loaded));

        Assert.Equal(3, Loaded.Width);
        Assert.Equal(2, Loaded.Height);
        Assert.Null(Loaded.TileInfos[2]);
        for (int i = 0; i < BGTileIDs.Length; ++i)
        {
            // Index 2 held 0 and loaded as null, so it has no BGTileID to compare.
            if (BGTileIDs[i] > 0)
            {
                Assert.Equal(BGTileIDs[i], Loaded.TileInfos[i].BGTileID);
            }
        }
        Assert.Equal(7, Loaded.TileInfos[1].ItemTileID);
        Assert.Equal(0, Loaded.TileInfos[0].ItemTileID);

        Assert.Equal(1, Loaded.StartPosX);
        Assert.Equal(2, Loaded.StartPosY);
        Assert.Equal(2, Loaded.EndPosX);
        Assert.Equal(1, Loaded.EndPosY);

        YMObjectSpawnInfo Spawn = Assert.Single(Loaded.SpawnObjectInfos);
        Assert.Equal(2, Spawn.PosX);
        Assert.Equal(1, Spawn.PosY);
        Assert.Equal(14, Spawn.Value);

        Assert.Equal(2, Loaded.MapObjectInfos.Count);
        Assert.Equal(20, Loaded.MapObjectInfos[0].Value);
        Assert.Equal((byte)YMSaveDefaultMap.YMMapObjectType.GAME_ENTITY, Loaded.MapObjectInfos[1].Type);

        // Without its last byte the stream no longer matches the size in its header.
        MemoryStream ShortStream = new MemoryStream(MapStream.ToArray(), 0, (int)MapStream.Length - 1);
        Assert.False(YMSaveDefaultMap.LoadTiles(ShortStream, new YMMapData()));
    }

    [Fact]
    public void SaveFileWithWrongSizeIsRefused()
    {
        // A save manager made on its own, without a session; Initialize must succeed before
        // LoadMapData is used.
        YMSaveManager SaveManager = ScriptableObject.CreateInstance<YMSaveManager>();
        Assert.True(SaveManager.Initialize());

        MemoryStream FileStream = new MemoryStream();
        BinaryWriter Writer = new BinaryWriter(FileStream);
        YMSaveHader SaveHader = new YMSaveHader();
        SaveHader.Save(Writer);
        // A file that is only a header, with a matching size, still loads as an empty map.
        SaveHader.SaveTotalFileSize(Writer, (int)FileStream.Length);
        byte[] FileBytes = FileStream.ToArray();

        string FilePath = Path.Combine(Path.GetTempPath(), "ym-map-" + Guid.NewGuid().ToString("N"));
        try
        {
            File.WriteAllBytes(FilePath, FileBytes);
            Assert.True(SaveManager.LoadMapData(FilePath, new YMMapData()));

            // One byte more than the header says.
            byte[] LongerBytes = new byte[FileBytes.Length + 1];
            FileBytes.CopyTo(LongerBytes, 0);
            File.WriteAllBytes(FilePath, LongerBytes);
            Assert.False(SaveManager.LoadMapData(FilePath, new YMMapData()));
        }
        finally
        {
            File.Delete(FilePath);
        }
    }

    [Fact]
    public void SavedMapLoadsBackWithTheSameTilesAndSpawns()
    {
        using GameSession Session = new GameSession();
        Session.StartInTown();

        YMMapManager MapManager = YMMapManager.GetInstance();
        string SaveFilePath = YMSaveManager.GetInstance().GetSaveFilePath(YMUserDataManager.GetInstance().USN, TownMapIndex);
        // Removes any earlier save, so the first LoadMap builds the town from its default map.
        File.Delete(SaveFilePath);

        try
        {
            MapManager.SetLoadMap(TownMapIndex);
            Assert.True(MapManager.LoadMap());

            // Dig the first tile and add a monster, so the saved map differs from the default.
            YMTile[] Tiles = MapManager.LoadedMap.MapTiles;
            // The first non-null tile is set to null, which is how a dug cell looks in MapTiles.
            int DugIndex = Array.FindIndex(Tiles, Tile => Tile != null);
            Assert.True(DugIndex >= 0);
            Tiles[DugIndex] = null;
            YMSpawnManager.GetInstance().AddSpawnInfo(new YMObjectSpawnInfo { Type = (byte)Shared.YMObjectSpawnType.MONSTER, PosX = 3, PosY = 5, Value = 1 });

            // Empty cells are recorded as -1 so they cannot be confused with a real tile ID.
            int[] BGTileIDs = Array.ConvertAll(Tiles, Tile => Tile == null ? -1 : Tile.BGTileData.TileID);
            int[] ItemTileIDs = Array.ConvertAll(Tiles, Tile => Tile == null || Tile.ItemTileData == null ? 0 : Tile.ItemTileData.TileID);
            List<YMSpawnInfo> Spawns = new List<YMSpawnInfo>(YMSpawnManager.GetInstance().GetAllSpawnList());
            YMPoint StartPosition = MapManager.GetStartPosition();

            // Saves the changed map, then loads it again from that file. The loaded map must match
            // the values captured just above.
            Assert.True(YMSaveManager.GetInstance().SaveMapData(SaveFilePath));
            Assert.True(MapManager.LoadMap());

            Tiles = MapManager.LoadedMap.MapTiles;
            Assert.Equal(BGTileIDs, Array.ConvertAll(Tiles, Tile => Tile == null ? -1 : Tile.BGTileData.TileID));
            Assert.Equal(ItemTileIDs, Array.ConvertAll(Tiles, Tile => Tile == null || Tile.ItemTileData == null ? 0 : Tile.ItemTileData.TileID));
            Assert.True(StartPosition == MapManager.GetStartPosition());

            List<YMObjectSpawnInfo> Loaded = MapManager.LoadedMap.SpawnObjectInfos;
            // Spawns are compared by index, so the saved order must match GetAllSpawnList's order.
            Assert.Equal(Spawns.Count, Loaded.Count);
            for (int i = 0; i < Spawns.Count; ++i)
            {
                Assert.Equal(Spawns[i].SpawnInfo.Type, Loaded[i].Type);
                Assert.Equal(Spawns[i].SpawnInfo.PosX, Loaded[i].PosX);
                Assert.Equal(Spawns[i].SpawnInfo.PosY, Loaded[i].PosY);
                Assert.Equal(Spawns[i].SpawnInfo.Value, Loaded[i].Value);
            }
        }
        finally
        {
            File.Delete(SaveFilePath);
        }
    }

    [Fact]
    public void ManagerOfManagerTicksTheManagersThatAskForIt()
    {
        BootMainObject();

        // YMSceneManager asks for ticks; its Initialize only queued the login scene, which is
        // entered by its first Tick.
        Assert.Equal(Shared.YMScenes.YMS_NONE, YMSceneManager.GetInstance().GetCurrentSceneID());

        // One frame of 0.05 seconds ticks YMSceneManager and enters the queued login scene.
        // DeltaTime must equal that frame's delta.
        EngineLoop.RunFrame(0.05f);

        Assert.Equal(Shared.YMScenes.YMS_LOGIN, YMSceneManager.GetInstance().GetCurrentSceneID());
        Assert.Equal(0.05f, YMManagerOfManager.DeltaTime);
    }
}
