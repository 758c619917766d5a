using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One map as loaded: the tile grid (row-major, index = y * Width + x), the player's start and end
/// points, the map's bounds and what is placed on it.
/// </summary>
public class YMMapData
{
    public int                      MapIndex;

    public short                    Width;
    public short                    Height;

    /// <summary>
    /// The built tiles; null for an empty or dug cell.
    /// </summary>
    public YMTile[]                 MapTiles;

    /// <summary>
    /// The tile IDs as read from a default map (YMSave.YMSaveDefaultMap); null for an empty cell.
    /// </summary>
    public YMTileInfo[]             TileInfos;

    // 플레이어 시작 / 도착 위치 (타일 좌표)
    public short                    StartPosX;
    public short                    StartPosY;
    public short                    EndPosX;
    public short                    EndPosY;

    // 맵 영역 (월드 좌표)
    public Vector3                  MapStartPos;
    public Vector3                  MapEndPos;

    public List<YMObjectSpawnInfo>  SpawnObjectInfos = new List<YMObjectSpawnInfo>();

    /// <summary>
    /// Fixed objects of the map, from the default map only; Type is a
    /// YMSave.YMSaveDefaultMap.YMMapObjectType.
    /// </summary>
    public List<YMObjectSpawnInfo>  MapObjectInfos = new List<YMObjectSpawnInfo>();
}

/// <summary>
/// Tile IDs of one cell of a default map. 0 means no tile of that kind.
/// </summary>
public class YMTileInfo
{
    public int BGTileID;
    public int ItemTileID;
}

/// <summary>
/// Something placed on the map at a tile point. The field widths are those of the saved record
/// (byte, Int16, Int16, Int32).
/// </summary>
public class YMObjectSpawnInfo
{
    public byte     Type;
    public short    PosX;
    public short    PosY;
    public int      Value;
}
