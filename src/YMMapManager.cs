using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Shared;

/// <summary>
/// Loads the map the loading scene asks for: the map's default data from the maps bundle, then
/// the player's saved map over it when one exists, and builds the tiles, spawns, background
/// objects and stage portals of it.
/// </summary>
public class YMMapManager : YMManager
{
    /********************************************************************/
    /* Member Variables                                                 */
    /********************************************************************/
    public int                              CurrentMapIndex         { get; private set; }
    public YMMapTable.MapTableData          CurrentMapTableData     { get; private set; }
    public YMMapData                        LoadedMap               { get; private set; }

    /// <summary>
    /// The map's background art; the game scene hides it deep under ground.
    /// </summary>
    public GameObject                       MapBGObjects            { get; private set; }

    /// <summary>
    /// The game entities the map has (YMSave.YMSaveDefaultMap.YMMapObjectType.GAME_ENTITY).
    /// </summary>
    public Dictionary<YMGameEntityType, YMObjectSpawnInfo> GameEntity = new Dictionary<YMGameEntityType, YMObjectSpawnInfo>();

    private List<GameObject>                _StagePortals = new List<GameObject>();

    /********************************************************************/
    /* Member Functions                                                 */
    /********************************************************************/
    public YMMapManager()
    {
        instance = this;
        CurrentMapIndex = -1;
    }

    // 인스턴스 받아오기
    private static YMMapManager instance;
    public static YMMapManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("New YMMapManager()");
        }

        return instance;
    }

    /// <summary>
    /// Picks the map LoadMap loads; CurrentMapTableData is null for a map not in the table.
    /// </summary>
    public void SetLoadMap(int MapIndex)
    {
        CurrentMapIndex = MapIndex;
        CurrentMapTableData = null;

        YMMapTable MapTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MAP) as YMMapTable;
        if (MapTable.TableData.ContainsKey(MapIndex))
        {
            CurrentMapTableData = MapTable.TableData[MapIndex];
        }
    }

    /// <summary>
    /// False when the map's row, tile data, default map or saved map cannot be read; the loading
    /// scene then offers to delete the saved map and load again.
    /// </summary>
    public bool LoadMap()
    {
        RemoveMap();

        if (CurrentMapTableData == null)
        {
            return false;
        }

        if (!LoadTileData(CurrentMapTableData.TileDataTable))
        {
            return false;
        }

        // LoadedMap is set first: the saved spawn section writes into it.
        LoadedMap = new YMMapData();
        LoadedMap.MapIndex = CurrentMapIndex;

        if (!YMSave.YMSaveDefaultMap.LoadTiles(GetMapMemoryStreamData(CurrentMapTableData.LoadAsset), LoadedMap))
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Default Map Load Error MapIndex: " + CurrentMapIndex);
            LoadedMap = null;
            return false;
        }

        // 저장된 맵이 있으면 타일, 위치, 몬스터는 저장된 것을 사용
        string SaveFilePath = YMSaveManager.GetInstance().GetSaveFilePath(YMUserDataManager.GetInstance().USN, CurrentMapIndex);
        bool IsLoadTiles;
        if (File.Exists(SaveFilePath))
        {
            IsLoadTiles = YMSaveManager.GetInstance().LoadMapData(SaveFilePath, LoadedMap);
        }
        else
        {
            IsLoadTiles = CreateDefaultTiles();
        }

        if (!IsLoadTiles)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Map Load Error MapIndex: " + CurrentMapIndex);
            LoadedMap = null;
            return false;
        }

        // 몬스터, 배경 오브젝트
        YMSpawnManager SpawnManager = YMSpawnManager.GetInstance();
        SpawnManager.SetMapInfo(CurrentMapTableData);
        for (int i = 0; i < LoadedMap.SpawnObjectInfos.Count; ++i)
        {
            SpawnManager.AddSpawnInfo(LoadedMap.SpawnObjectInfos[i]);
        }

        for (int i = 0; i < LoadedMap.MapObjectInfos.Count; ++i)
        {
            YMObjectSpawnInfo MapObjectInfo = LoadedMap.MapObjectInfos[i];
            if (MapObjectInfo.Type == (byte)YMSave.YMSaveDefaultMap.YMMapObjectType.BG_OBJECT)
            {
                SpawnManager.AddBGObjectSpawnInfo(MapObjectInfo);
            }
            else if (MapObjectInfo.Type == (byte)YMSave.YMSaveDefaultMap.YMMapObjectType.GAME_ENTITY)
            {
                GameEntity[(YMGameEntityType)MapObjectInfo.Value] = MapObjectInfo;
            }
        }
        SpawnManager.SpawnBGObjects();

        // 배경
        if (!string.IsNullOrEmpty(CurrentMapTableData.BGPrefab))
        {
            MapBGObjects = YMManagerOfManager.GetInstance().CreateAssetBundleObject(AssetBundleNames.Maps, CurrentMapTableData.BGPrefab);
        }
        if (MapBGObjects == null)
        {
            // The game scene shows and hides it whether or not the map has background art.
            MapBGObjects = new GameObject("MapBGObjects");
        }

        // 포탈
        if (CurrentMapTableData.IsCreateStartPortal)
        {
            CreateStagePortal(false);
        }
        if (CurrentMapTableData.IsCreateEndPortal)
        {
            CreateStagePortal(true);
        }

        return true;
    }

    /// <summary>
    /// Loads the map's tile data table (its name is in the map row) and builds its sprite pools.
    /// </summary>
    private bool LoadTileData(string TileDataTableName)
    {
        YMTableData TileDataTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_TILEDATA);
        if (TileDataTable.GetAssetName() != TileDataTableName)
        {
            bool IsLoad;
            if (SolveTecBundleManager.LoadXmlInEditor)
            {
                IsLoad = TileDataTable.LoadXmlData(TileDataTableName);
            }
            else
            {
                IsLoad = TileDataTable.LoadBinaryData(TileDataTableName);
            }

            if (!IsLoad)
            {
                YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "TileData Load Error: " + TileDataTableName);
                return false;
            }
        }

        YMTileDataManager.GetInstance().CreateTileData();
        return true;
    }

    /// <summary>
    /// Builds the tiles of the default map the way a saved map's tile section builds them.
    /// </summary>
    private bool CreateDefaultTiles()
    {
        YMSave.YMSaveMapData DefaultMapData = new YMSave.YMSaveMapData();
        DefaultMapData.MapWidth = LoadedMap.Width;
        DefaultMapData.MapHeight = LoadedMap.Height;
        DefaultMapData.TileInfos = new YMSave.YMSaveMapData.CellInfo[LoadedMap.Width * LoadedMap.Height];
        for (int Index = 0; Index < DefaultMapData.TileInfos.Length; ++Index)
        {
            YMTileInfo TileInfo = LoadedMap.TileInfos[Index];
            if (TileInfo == null)
            {
                continue;
            }

            DefaultMapData.TileInfos[Index].BGTileID = (byte)TileInfo.BGTileID;
            DefaultMapData.TileInfos[Index].ItemTileID = (byte)TileInfo.ItemTileID;
        }

        return DefaultMapData.LoadSetting(LoadedMap);
    }

    /// <summary>
    /// Removes what LoadMap placed, including the tile sprite pools: a scene change destroys
    /// their objects, so each map builds them again.
    /// </summary>
    public void RemoveMap()
    {
        for (int i = 0; i < _StagePortals.Count; ++i)
        {
            YMManagerOfManager.GetInstance().RemoveObject(_StagePortals[i]);
        }
        _StagePortals.Clear();

        if (MapBGObjects != null)
        {
            YMManagerOfManager.GetInstance().RemoveObject(MapBGObjects);
        }
        MapBGObjects = null;

        GameEntity.Clear();
        YMSpawnManager.GetInstance().Reset();
        YMTileDataManager.GetInstance().DeleteTileData();

        LoadedMap = null;
    }

    /// <summary>
    /// The default map numbered LoadAsset (asset "&lt;LoadAsset&gt;" of the maps bundle), or null.
    /// </summary>
    public Stream GetMapMemoryStreamData(int LoadAsset)
    {
        TextAsset MapAsset = YMResourceManager.GetInstance().GetAsset(AssetBundleNames.Maps, LoadAsset.ToString()) as TextAsset;
        if (MapAsset == null)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Map Asset Error: " + LoadAsset);
            return null;
        }

        return new MemoryStream(MapAsset.bytes);
    }

    /// <summary>
    /// Places the portal to the next map at the end point, or the portal to the previous map at
    /// the start point.
    /// </summary>
    public void CreateStagePortal(bool IsNextMapPortal)
    {
        GameObject PortalObject = YMManagerOfManager.GetInstance().CreateObject(ParticlePath.PortalStage);
        if (PortalObject == null)
        {
            return;
        }

        PortalObject.GetComponent<YMPortalStageObject>().IsNextMapPortal = IsNextMapPortal;

        YMPoint Point = IsNextMapPortal ? GetEndPosition() : GetStartPosition();
        PortalObject.transform.position = YMGlobalFunc.YMConvertYMPointToVector3(Point);

        _StagePortals.Add(PortalObject);
    }

    /// <summary>
    /// The tile at Point, or null outside the map and on an empty cell.
    /// </summary>
    public YMTile GetTile(YMPoint Point)
    {
        if (Point.x < 0 || Point.y < 0 || Point.x >= LoadedMap.Width || Point.y >= LoadedMap.Height)
        {
            return null;
        }

        return LoadedMap.MapTiles[(Point.y * LoadedMap.Width) + Point.x];
    }

    public int GetMapWidth()
    {
        return LoadedMap.Width;
    }

    public int GetMapHeight()
    {
        return LoadedMap.Height;
    }

    public YMPoint GetStartPosition()
    {
        return new YMPoint(LoadedMap.StartPosX, LoadedMap.StartPosY);
    }

    public YMPoint GetEndPosition()
    {
        return new YMPoint(LoadedMap.EndPosX, LoadedMap.EndPosY);
    }
}
