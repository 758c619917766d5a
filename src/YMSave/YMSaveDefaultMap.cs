using System.IO;

namespace YMSave
{
    /// <summary>
    /// Reads a map as it ships in the maps bundle, before any play has changed it. The file is a
    /// run of sections in the layout of a saved map (YMSaveFileBase), so a file written by
    /// YMSaveManager.SaveMapData is also a default map:
    ///   YMST_MAP_DATA     the tiles (required),
    ///   YMST_MAP_INFO     the player's start and end points,
    ///   YMST_SPAWN_OBJECT the monsters,
    ///   YMST_HADER        when present, its size is checked against the stream,
    ///   YMST_MAP_COUNTER  read and ignored,
    ///   YMST_MAP_OBJECT   only in default maps: the map's fixed objects, in the record layout of
    ///                     YMST_SPAWN_OBJECT, with a YMMapObjectType as Type.
    /// </summary>
    public class YMSaveDefaultMap
    {
        public enum YMMapObjectType : byte
        {
            BG_OBJECT = 0,      // Value: BGObjectTable ID, placed at PosX, PosY
            GAME_ENTITY,        // Value: YMGameEntityType the map has
        }

        /// <summary>
        /// Fills Width, Height and TileInfos (null for an empty cell), the start and end points,
        /// SpawnObjectInfos and MapObjectInfos of MapData. False for a missing stream, an unknown
        /// section, a wrong size or no tiles.
        /// </summary>
        public static bool LoadTiles(Stream MapStream, YMMapData MapData)
        {
            if (MapStream == null)
            {
                return false;
            }

            BinaryReader MapReader = new BinaryReader(MapStream);
            bool IsLoadTiles = false;

            while (MapStream.Position < MapStream.Length)
            {
                YMSaveType Type = YMSaveFileBase.ReadType(MapReader);
                switch (Type)
                {
                    case YMSaveType.YMST_HADER:
                        YMSaveHader SaveHader = new YMSaveHader();
                        SaveHader.Load(MapReader);
                        if (!SaveHader.CheckFileSize(MapStream.Length))
                        {
                            return false;
                        }
                        break;

                    case YMSaveType.YMST_MAP_INFO:
                        YMSaveMapInfo SaveMapInfo = new YMSaveMapInfo();
                        SaveMapInfo.Load(MapReader);
                        SaveMapInfo.LoadSetting(MapData);
                        break;

                    case YMSaveType.YMST_MAP_DATA:
                        YMSaveMapData SaveMapData = new YMSaveMapData();
                        SaveMapData.Load(MapReader);

                        MapData.Width = SaveMapData.MapWidth;
                        MapData.Height = SaveMapData.MapHeight;
                        MapData.TileInfos = new YMTileInfo[SaveMapData.MapWidth * SaveMapData.MapHeight];
                        for (int Index = 0; Index < MapData.TileInfos.Length; ++Index)
                        {
                            YMSaveMapData.CellInfo Cell = SaveMapData.TileInfos[Index];
                            if (Cell.BGTileID <= 0 && Cell.ItemTileID <= 0)
                            {
                                continue;
                            }

                            YMTileInfo TileInfo = new YMTileInfo();
                            TileInfo.BGTileID = Cell.BGTileID;
                            TileInfo.ItemTileID = Cell.ItemTileID;
                            MapData.TileInfos[Index] = TileInfo;
                        }
                        IsLoadTiles = true;
                        break;

                    case YMSaveType.YMST_MAP_COUNTER:
                        new YMSaveMapCounter().Load(MapReader);
                        break;

                    case YMSaveType.YMST_SPAWN_OBJECT:
                        YMSaveSpwnObjectInfo SpawnObjectInfo = new YMSaveSpwnObjectInfo();
                        SpawnObjectInfo.Load(MapReader);
                        MapData.SpawnObjectInfos.AddRange(SpawnObjectInfo.SpawnObjectInfos);
                        break;

                    case YMSaveType.YMST_MAP_OBJECT:
                        // Same records as the spawn section, so the spawn section reads them.
                        YMSaveSpwnObjectInfo MapObjectInfo = new YMSaveSpwnObjectInfo();
                        MapObjectInfo.Load(MapReader);
                        MapData.MapObjectInfos.AddRange(MapObjectInfo.SpawnObjectInfos);
                        break;

                    default:
                        return false;
                }
            }

            return IsLoadTiles;
        }
    }
}
