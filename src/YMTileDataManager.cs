/*
 * Keeps one sprite pool per tile-data table entry, keyed by entry ID, for YMTile to borrow from
 * and return to. CreateTileData builds the pools from the current table and skips the work when
 * that table's asset is already loaded. DeleteTileData tears the pools down and clears the
 * remembered asset so that the next create rebuilds them. The constructor registers the instance
 * as a static singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Shared;

internal class YMTileDataManager : YMManager
{
    #region 데이터
    private Dictionary<int, YMTileData> _TileDataPool = new Dictionary<int, YMTileData>();
    private string _LoadedDataTablePath;
    #endregion

    #region 싱글톤
    public YMTileDataManager()
    {
        // Each construction replaces the static instance, so the latest one is what GetInstance
        // returns.
        instance = this;
    }

    public static YMTileDataManager GetInstance()
    {
        // 해당 변수값 비교 부분에서 null 이 아닌것으로 판단하는 경우가 있어 == 를 사용함
        if (instance == null)
        {
            // Only logs; callers still receive null.
            Debug.LogError("New YMTileDataManager() Error!!");
        }
        return instance;
    }

    private static YMTileDataManager instance;
    #endregion 

    #region 메소드
    #region 타일 데이터 생성
    public void CreateTileData()
    {
        // 데이터 테이블 초기화
        YMTileDataTable DataTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_TILEDATA) as YMTileDataTable;
        if (_LoadedDataTablePath == DataTable.GetAssetName())
        {
            return;
        }

        // 데이터 초기화
        DeleteTileData();

        // 구워진 프리팹 사용으로 변경
        _LoadedDataTablePath = DataTable.GetAssetName();
        foreach (KeyValuePair<int, YMTileDataTable.TileDataTableData> KeyValue in DataTable.TableData)
        {
            YMTileData TileData = ScriptableObject.CreateInstance<YMTileData>();

            int CreateSize = KeyValue.Value.CreateSize;

            // A failed Initialize is logged and asserted, but the pool is still added under its
            // key.
            if (false == TileData.Initialize(KeyValue.Key, KeyValue.Value.TilePrefab, CreateSize))
            {
                YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "타일 데이터 생성 실패!! Tile Path: " + KeyValue.Value.TilePrefab + " Create Count : " + CreateSize.ToString());
                DebugUtils.Assert(false);
            }
            _TileDataPool.Add(KeyValue.Key, TileData);
        }
    }
    #endregion

    #region 타일 데이터 삭제
    public void DeleteTileData()
    {
        // 데이터 초기화
        foreach (KeyValuePair<int, YMTileData> KeyValue in _TileDataPool)
        {
            KeyValue.Value.Terminate();
        }
        _TileDataPool.Clear();
        _LoadedDataTablePath = string.Empty;
    }
    #endregion

    #region 타일 데이터 가져오기
    public YMBaseTileData GetTileData(int DataID)
    {
        // IDs of 0 or less mean no sprite and return null without logging.
        if (0 >= DataID)
        {
            return null;
        }

        if (false == _TileDataPool.ContainsKey(DataID))
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "GetTileData() Error DataID: " + DataID.ToString());
            return null;
        }

        return _TileDataPool[DataID].GetFreeTile();
    }
    #endregion

    #region 타일 데이터 삭제
    public void RemoveTileData(YMBaseTileData TileData)
    {
        // The pool is found by the sprite's own data ID. The Dictionary indexer throws if that ID
        // has no pool, as after DeleteTileData.
        _TileDataPool[TileData.GetTileDataID()].RemoveTile(TileData);
    }
    #endregion
    #endregion

    public void GetTileDataManagerDebugLog(out string Log)
    {
        StringBuilder LogMessage = new StringBuilder();

        foreach (KeyValuePair<int, YMTileData> KeyValue in _TileDataPool)
        {
            LogMessage.Append(KeyValue.Value.GetAssetName());
            LogMessage.Append(" : ");
            LogMessage.Append("Total Count: ");
            int AllTitleSize = KeyValue.Value.GetAllTileSize();
            LogMessage.Append(AllTitleSize.ToString());
            LogMessage.Append(" Using Count: ");
            // The used count is the total minus the free count.
            LogMessage.Append((AllTitleSize - KeyValue.Value.GetFreeTileSize()));
            LogMessage.Append(" Free Count: ");
            LogMessage.Append(KeyValue.Value.GetFreeTileSize().ToString());
            LogMessage.Append("\n");
        }
        Log = LogMessage.ToString();
    }
}
