/*
 * Defines two save sections that turn map progress into a binary stream: a pair of counters and
 * the tile grid of the current map. Each Save calls base.Save, writes its own fields and ends with
 * SaveEnd. Each Load calls base.Load and reads the same fields in the same order, so the write and
 * read sequences must stay in step. For the grid, SaveSetting copies the loaded map into a flat
 * CellInfo array before Save. LoadSetting, run after Load, rebuilds YMTile objects into a
 * YMMapData by looking up the stored IDs in the tile tables.
 */
using UnityEngine;
using System;
using System.IO;

namespace YMSave
{
    /// <summary>
    /// Save section holding two 32-bit counters, written as two 4-byte ints after whatever
    /// base.Save writes.
    /// </summary>
    public class YMSaveMapCounter : YMSaveFileBase
    {
        public YMSaveMapCounter() : base(YMSaveType.YMST_MAP_COUNTER, 0)
        {
        }

        public int TileBreakCount;
        public int KillMonsterCount;

        public enum YMVersion
        {
            DEFAULT     
        }

        /// <summary>
        /// YMSaveManager calls Reset on every registered section before both saving and loading, so
        /// this is the state used when a file holds no counter section.
        /// </summary>
        public override void Reset()
        {
            TileBreakCount = 0;
            KillMonsterCount = 0;
        }

        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);

            bw.Write(TileBreakCount);
            bw.Write(KillMonsterCount);

            SaveEnd(bw);
        }

        /// <summary>
        /// Reads the two counters in the order Save wrote them, TileBreakCount first.
        /// </summary>
        public override void Load(BinaryReader br)
        {
            base.Load(br);

            TileBreakCount = br.ReadInt32();
            KillMonsterCount = br.ReadInt32();
        }
    }

    /// <summary>
    /// Save section for the tile grid: the dimensions as two Int16 values, then two bytes per cell.
    /// </summary>
    public class YMSaveMapData : YMSaveFileBase
    {
        public YMSaveMapData() : base(YMSaveType.YMST_MAP_DATA, 0)
        {
        }

        public short                MapWidth;
        public short                MapHeight;

        /// <summary>
        /// One grid cell. An ID of 0 in either byte means no tile of that kind: SaveSetting writes
        /// 0 for empty or removed cells, and LoadSetting skips cells where both bytes are 0.
        /// </summary>
        public struct CellInfo
        {
            public byte             BGTileID;
            public byte             ItemTileID;
        }

        /// <summary>
        /// Flat row-major grid, so cell (xx, yy) sits at yy * MapWidth + xx; in a 10-wide map, cell
        /// (3, 2) is index 23. Its length must be at least MapWidth * MapHeight before Save runs.
        /// </summary>
        public CellInfo[]           TileInfos;

        public enum YMVersion
        {
            DEFAULT
        }

        public override void Reset()
        {
            MapWidth = 0;
            MapHeight = 0;
            TileInfos = null;
        }

        /// <summary>
        /// Writes 4 bytes of dimensions, then the background and item byte of each cell row by row,
        /// giving 4 + 2 * width * height bytes for this part; a 10 by 8 map adds 164 bytes.
        /// </summary>
        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);

            bw.Write(MapWidth);
            bw.Write(MapHeight);

            int Index = 0;
            for (int yy = 0; yy < MapHeight; ++yy)
            {
                for (int xx = 0; xx < MapWidth; ++xx)
                {
                    Index = (yy * MapWidth) + xx;
                    bw.Write(TileInfos[Index].BGTileID);
                    bw.Write(TileInfos[Index].ItemTileID);
                }
            }

            SaveEnd(bw);
        }

        public override void Load(BinaryReader br)
        {
            base.Load(br);

            MapWidth = br.ReadInt16();
            MapHeight = br.ReadInt16();

            // The product of two shorts is computed as an int, so it cannot overflow. A width or
            // height of 0 gives an empty array and the loops read no cells.
            TileInfos = new CellInfo[MapWidth * MapHeight];

            int Index = 0;
            for (int yy = 0; yy < MapHeight; ++yy)
            {
                for (int xx = 0; xx < MapWidth; ++xx )
                {
                    Index = (yy * MapWidth) + xx;
                    TileInfos[Index].BGTileID   = br.ReadByte();
                    TileInfos[Index].ItemTileID = br.ReadByte(); 
                }
            } 
        }

        /// <summary>
        /// Snapshots the currently loaded map into the fields. When no map is loaded it returns
        /// false and leaves the fields as Reset set them.
        /// </summary>
        public override bool SaveSetting()
        {
            YMMapData CurrentMap     = YMMapManager.GetInstance().LoadedMap; 
            if (CurrentMap == null)
            {
                return false;
            }

            MapWidth = CurrentMap.Width;
            MapHeight = CurrentMap.Height;

            TileInfos = new CellInfo[MapWidth * MapHeight];
            int Index = 0;
            for (int yy = 0; yy < MapHeight; ++yy)
            {
                for (int xx = 0; xx < MapWidth; ++xx)
                {
                    Index = (yy * MapWidth) + xx;
                    TileInfos[Index] = new CellInfo();

                    // A missing tile, a tile with no background data, or a removed tile is stored
                    // as 0/0 even if it has item data, so it comes back empty on load.
                    if (CurrentMap.MapTiles[Index] == null 
                        || CurrentMap.MapTiles[Index].BGTileData == null
                        || CurrentMap.MapTiles[Index].GetIsRemove())
                    {
                        TileInfos[Index].BGTileID     = 0;
                        TileInfos[Index].ItemTileID   = 0;
                        continue;
                    }

                    // The cast keeps only the low 8 bits of the tile ID, so an ID of 300 would be
                    // stored as 44.
                    TileInfos[Index].BGTileID       = (byte)CurrentMap.MapTiles[Index].BGTileData.TileID;  
                    TileInfos[Index].ItemTileID     = 0;
                    if (CurrentMap.MapTiles[Index].ItemTileData != null)
                    {
                        TileInfos[Index].ItemTileID = (byte)CurrentMap.MapTiles[Index].ItemTileData.TileID;
                    } 
                }
            }
            
            return true;
        }

        /// <summary>
        /// Rebuilds MapData from the fields Load just read. It returns false before changing
        /// MapData if any of the three tables is missing or the map's index has no entry in the map
        /// table.
        /// </summary>
        public override bool LoadSetting(YMMapData MapData)
        {
            YMTileBGTable BGTileTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_BG_TILE) as YMTileBGTable;
            if (BGTileTable == null)
            {
                return false;
            }

            YMTileItemTable ItemTileTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM_TILE) as YMTileItemTable;
            if (ItemTileTable == null)
            {
                return false;
            }
             
            YMMapTable MapTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MAP) as YMMapTable;
            if (MapTable == null)
            {
                return false;
            }

            if (!MapTable.TableData.ContainsKey(MapData.MapIndex))
            {
                return false;
            }

            YMMapTable.MapTableData MapTableData = MapTable.TableData[MapData.MapIndex];

            int Index;
            byte BGTileID;
            byte ItemTileID;

            MapData.Width = MapWidth;
            MapData.Height = MapHeight;

            YMPoint MyPoint = new YMPoint();

            // The start position is grid point (1, 1) and the end is (Width - 2, Height - 2), one
            // cell in from each edge; a 20 by 30 map ends at (18, 28). Both use the same 20.0f
            // conversion as the tile sprites.
            MyPoint.x = 1;
            MyPoint.y = 1;
            MapData.MapStartPos = YMGlobalFunc.YMConvertYMPointToVector3(MyPoint, 20.0f);

            MyPoint.x = MapData.Width - 2;
            MyPoint.y = MapData.Height - 2;
            MapData.MapEndPos = YMGlobalFunc.YMConvertYMPointToVector3(MyPoint, 20.0f);
             
            // Cells whose IDs are both 0 stay null in MapTiles, which matches what SaveSetting
            // writes for missing or removed tiles.
            MapData.MapTiles = new YMTile[MapWidth * MapHeight];
            for (int yy = 0; yy < MapHeight; ++yy)
            {
                for (int xx = 0; xx < MapWidth; ++xx)
                {
                    Index           = (yy * MapWidth) + xx;
                    BGTileID        = TileInfos[Index].BGTileID;
                    ItemTileID      = TileInfos[Index].ItemTileID; 
                    if (BGTileID <= 0 && ItemTileID <= 0)
                    {
                        continue;
                    }

                    YMTile MapTile = new YMTile();
                    MapTile.TileIndex   = Index;
                    MyPoint.x           = xx;
                    MyPoint.y           = yy;
                    MapTile.Point       = MyPoint;
                    Vector3 SpritePos   = YMGlobalFunc.YMConvertYMPointToVector3(MyPoint, 20.0f);
                    MapTile.SetSpritePos(SpritePos);

                    if (BGTileID > 0)
                    {
                        if (BGTileTable.TableData.ContainsKey(BGTileID))
                        {
                            MapTile.CellMaxHP = BGTileTable.TableData[BGTileID].MaxHP;
                            MapTile.CellHP = BGTileTable.TableData[BGTileID].HP;

                            // When the map's level ratio is positive, both HP values are scaled by
                            // it and truncated, so a base HP of 15 with a ratio of 1.5 becomes 22.
                            // A ratio of 0 or less keeps the table values.
                            if (MapTableData.MapLevelRatio > 0.0f)
                            {
                                MapTile.CellMaxHP = (int)(MapTile.CellMaxHP * MapTableData.MapLevelRatio);
                                MapTile.CellHP = (int)(MapTile.CellHP * MapTableData.MapLevelRatio);
                            }

                            MapTile.BGTileData = BGTileTable.TableData[BGTileID];
                        }
                        else
                        {
                            // An unknown background ID still yields a tile, but this method sets
                            // neither its BGTileData nor its HP values.
                            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.NETWORK, "배경 타일을 찾을 수 없음. BGTileID: " + BGTileID);
                        }
                    }

                    if (ItemTileID > 0)
                    {
                        if (ItemTileTable.TableData.ContainsKey(ItemTileID))
                        {
                            MapTile.ItemTileData = ItemTileTable.TableData[ItemTileID];
                        }
                        else
                        {
                            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.NETWORK, "아이템 타일을 찾을 수 없음. ItemTileID: " + ItemTileID);
                        }
                    } 

                    // The tile is stored even when neither table lookup succeeded, as long as one
                    // of its IDs was nonzero.
                    MapData.MapTiles[Index] = MapTile;
                }
            }
            
            return true;
        }
    }
}
