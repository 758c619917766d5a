/*
 * Runs the in-game scene: each Tick samples the frame rate, then keeps the background, the visible
 * tile window, danger warnings, the delayed game-result effect, the exit and the pause overlay in
 * step with the local player and the camera. UpdateTile rebuilds two shared sets, the map tiles
 * whose sprites are on and pooled background tiles for empty cells, and UpdateTileWarning reads
 * both sets right after it in the same Tick. Game-server packets reach ReceivePacket, which hands
 * each one to a handler. The handlers store a pending result for UpdateShowGameResult, track other
 * players' positions and deaths, and pass items and user info to the local player or the UI. An
 * exit sets a flag, and UpdateExit then waits for the result wait to end, or for 10 seconds,
 * before switching to the single room scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Shared;
using YMPacket;
using YMDebugDLL;

public class YMGameScene : YMBaseScene
{
    public YMUIGameScene UIGameScene = null;
    public YMUIPlayerWordBouble UIPlayerWordBouble = null;
    /// <summary>
    /// Set by ProcessExitGameRoom; UpdateExit does nothing until this is true.
    /// </summary>
    private bool _ExitScene = false;
    private float _ExitTime = 0.0f;
    /// <summary>
    /// Set once UpdateExit has issued the scene change, so later ticks do not call ChangeScene
    /// again.
    /// </summary>
    private bool _ForceExitScene = false;
    /// <summary>
    /// Last position taken from a GSSCPosResult packet.
    /// </summary>
    private YMPoint _ReceivePos;

    /// <summary>
    /// True from OnEnter until SetIsWattingGameResultMM(false). While it stays true, an exit
    /// request is held back for up to 10 seconds of accumulated frame time.
    /// </summary>
    private bool _IsWattingGameResultMM = false;

    /// <summary>
    /// Frame counter, time counter and last frame rate form a sampling window for the frame rate;
    /// Tick restarts the window each time it closes.
    /// </summary>
    private int m_frameCounter = 0;
    private float m_timeCounter = 0.0f;
    private float m_lastFramerate = 0.0f;

    private tk2dCamera _Camera = null;
    private YMUIMenu _UIMenu = null;

    private bool _IsMaster = false;
    private int _UserCount = 0;
    private int _UsingObjectCount = 0;
    private int _UsingRoomCount = 0;
    /// <summary>
    /// Static, so every instance shares it. It starts at 0, so the first UpdateMaster call sends a
    /// request at once and later calls send one every 10 seconds.
    /// </summary>
    private static float SendDelayTime = 0;

    /// <summary>
    /// Keyed by TileIndex. Holds the map tiles whose sprite UpdateTile turned on; a tile leaves the
    /// set when it drops out of the view window.
    /// </summary>
    private Dictionary<int, YMTile> _VisibleTiles = new Dictionary<int, YMTile>();
    /// <summary>
    /// Background tile data borrowed from YMTileDataManager for empty or removed cells. UpdateTile
    /// gives every entry back and borrows anew on each rebuild, and UpdateTileWarning reads the
    /// entries in between.
    /// </summary>
    private List<YMBaseTileData> _VisibleBreakBGTiles = new List<YMBaseTileData>();

    /// <summary>
    /// Resets all per-game state, because the same scene object can be entered again. It also
    /// locates the scene's UI components by type, so those components must already exist in the
    /// loaded level.
    /// </summary>
    public override bool OnEnter(YMScenes BeforeScene)
    {
        _IsMaster = YMUserDataManager.GetInstance().UserInfo.IsMaster;
        YMIgawManager.FirstTimeExperience(YMIGADefine.EnterGame);
        int mapIndex = YMMapManager.GetInstance().CurrentMapIndex;
        YMIgawManager.FirstTimeExperience(YMIGADefine.Stage + mapIndex);

        UIGameScene = UnityEngine.Object.FindObjectOfType(typeof(YMUIGameScene)) as YMUIGameScene;
        _UIMenu = UnityEngine.Object.FindObjectOfType(typeof(YMUIMenu)) as YMUIMenu;
        UIPlayerWordBouble = UnityEngine.Object.FindObjectOfType(typeof(YMUIPlayerWordBouble)) as YMUIPlayerWordBouble;
        _ExitScene = false;
        _ExitTime = 0.0f;
        _ForceExitScene = false;

        // An exit now waits until something calls SetIsWattingGameResultMM(false), or until the 10
        // second timeout in UpdateExit runs out.
        _IsWattingGameResultMM = true;

        m_frameCounter = 0;
        m_timeCounter = 0.0f;
        m_lastFramerate = 0.0f;
        m_refreshTime = 1.0f;

        _GSGameResult = null;
        // The result delay only counts down once a result packet is pending. It is 0.5 s in AI
        // rooms and 1.5 s in other rooms.
        if(YMRoomManager.GetInstance().GetRoomType() == YMRoomType.YMRT_AI)
        {
            _GameResultDealyTime = 0.5f;
        }
        else
        {
            _GameResultDealyTime = 1.5f;
        }
        // Records the map being played so that later scenes can read it as the previous map.
        YMUserDataManager.GetInstance().BeforeMapIndex = YMRoomManager.GetInstance().GetMapIndex();
        return true;
    }

    /// <summary>
    /// Removes all spawned objects and clears the per-game caches, and drops any result that was
    /// never shown, so the next OnEnter starts empty.
    /// </summary>
    public override void OnExit()
    {
        YMObjectManager.GetInstance().RemoveAllObject();
        _ExitUserName.Clear();
        _OtherUserInfo.Clear();
        _VisibleTiles.Clear();
        _VisibleBreakBGTiles.Clear();
        _GSGameResult = null;
    }


    public float m_refreshTime = 1.0f;
    /// <summary>
    /// Samples with Time.deltaTime rather than the passed fDeltaTime. For example, 58 frames
    /// counted by the time the counter reaches 1.01 s gives a frame rate of about 57.4; both
    /// counters are then reset.
    /// </summary>
    public override void Tick(float fDeltaTime)
    {
        if (m_timeCounter < m_refreshTime)
        {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        }
        else
        {
            //  just grab the frames
            m_lastFramerate = (float)m_frameCounter / m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
        }

        // Order matters here: UpdateTile must run before UpdateTileWarning, which reads the sets
        // that UpdateTile has just rebuilt.
        UpdateBG();
        UpdateTile();
        UpdateTileWarning();
        UpdateShowGameResult(fDeltaTime);
        UpdateExit();

        UpdatePause();
    }

    /// <summary>
    /// Hides the pause overlay only when every guard passes: the menu exists and is closed, the
    /// game is paused, no save is in progress, nothing is shown on the middle popup layer, and the
    /// top popup is not the stamina purchase popup. If any guard fails, the overlay stays as it is.
    /// </summary>
    private void UpdatePause()
    {
        if (null == _UIMenu)
        {
            return;
        }

        if (_UIMenu.GetIsOpen())
        {
            return;
        }

        if (!YMPauseManager.GetInstance().GetIsPause())
        {
            return;
        }

        if (YMSaveManager.GetInstance().IsSaving)
        {
            return;
        }

        if (YMUIPopupManager.GetInstance().GetIsShowPopup(YMUIPopupLayer.MIDDLE))
        {
            return;
        }

        YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
        if (null != UIPopup &&
            UIPopup.GetUIPopupInfo().PopupType.Equals(YMPopupType.YMPT_BUY_STAMINA))
        {
            return;
        }

        YMPauseManager.GetInstance().VisiblePauseObject(false);

    }

    /// <summary>
    /// Toggles the background by the local player's depth, and is skipped while paused.
    /// </summary>
    private void UpdateBG()
    {
        if (YMPauseManager.GetInstance().GetIsPause())
        {
            return;
        }

        YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
        if (Player == null)
        {
            return;
        }

        int depth = Player.GetDepth();
        // At depth 12 and below, the map background and every background object are hidden. For
        // example, depth 11 shows them and depth 12 hides them.
        if (depth >= 12)
        {
            YMMapManager.GetInstance().MapBGObjects.SetActive(false);

            List<YMBGGameObject> BGGameObjects = YMObjectManager.GetInstance().GetBGObjects();
            for(int i = 0; i < BGGameObjects.Count; ++i)
            {
                if(BGGameObjects[i] != null)
                {
                    BGGameObjects[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            YMMapManager.GetInstance().MapBGObjects.SetActive(true);

            List<YMBGGameObject> BGGameObjects = YMObjectManager.GetInstance().GetBGObjects();
            for (int i = 0; i < BGGameObjects.Count; ++i)
            {
                // When showing, only objects flagged IsActiveBGGameObject are turned back on; the
                // others stay hidden.
                if (BGGameObjects[i] != null && BGGameObjects[i].IsActiveBGGameObject)
                {
                    BGGameObjects[i].gameObject.SetActive(true);
                }

            }
        }
    }

    /// <summary>
    /// Camera tile point from the last completed rebuild, used to skip rebuilds while the camera
    /// stays on the same tile.
    /// </summary>
    private YMPoint _BeforePlayerPoint;
    private int _BeforeCharacterDefense = 0;
    private bool _ForceTileUpdate = false;
    /// <summary>
    /// Forces a rebuild even if the camera has not moved. If the rebuild stops early, for example
    /// while paused, the flag stays set until a later pass gets past those checks.
    /// </summary>
    public void SetForceUpdateTile()
    {
        _ForceTileUpdate = true;
        UpdateTile();
    }
    /// <summary>
    /// Rebuilds the visible tile window around the camera's tile point. Tiles in the window get
    /// their sprite turned on with a depth and background ID for their row, and empty or removed
    /// cells below row 10 get a pooled background tile. Tiles from the last pass that are now
    /// outside the window are hidden.
    /// </summary>
    public void UpdateTile()
    {
        if (YMPauseManager.GetInstance().GetIsPause())
        {
            return;
        }

        YMPlayerObject pPlayer = YMObjectManager.GetInstance().GetSelectPlayer();
        if(pPlayer == null)
        {
            return;
        }

        YMLocalPlayerObject localplayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if(localplayer == null)
        {
            return;
        }

        tk2dCamera Camera = YMCameraManager.GetInstance().GetCamera();
        YMPoint currentPlayerPoint = YMGlobalFunc.YMConvertYMVector3ToPoint(Camera.gameObject.transform.position);
        if (_BeforePlayerPoint == currentPlayerPoint && !_ForceTileUpdate)
        {
            return;
        }
        // Cleared only here, after the pause, player and camera checks have passed.
        _ForceTileUpdate = false;


        YMTileDepthTable tileDepthTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_TILE_DEPTH) as YMTileDepthTable;
        if (tileDepthTable == null)
        {
            return;
        }

        YMMapTable.MapTableData mapTableData = YMMapManager.GetInstance().CurrentMapTableData;
        YMInfinityMapTable infinityMapTable = null;
        // Infinity maps take the row's background ID from the infinity table; all other map types
        // look it up in the depth table.
        if(mapTableData.MapType == YMMapType.YMMT_INFINITY)
        {
            infinityMapTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_INFINITY_MAP) as YMInfinityMapTable;
            if (infinityMapTable == null)
            {
                return;
            }
        }
        // 보이던 배경 타일은 전부 다 숨기자.
        int postCount = _VisibleBreakBGTiles.Count;
        // Every pooled background tile is returned before the window is refilled, so the list only
        // ever holds tiles from the current pass.
        for (int i = 0; i < postCount; ++i)
        {
            YMTileDataManager.GetInstance().RemoveTileData(_VisibleBreakBGTiles[i]);
        }
        _VisibleBreakBGTiles.Clear();

        YMMapManager MapManager = YMMapManager.GetInstance();
        int MapHeight = MapManager.GetMapHeight();
        int MapWidth = MapManager.GetMapWidth();

        // The window is 22 tiles wide and 14 tiles tall, centred on the camera. Y grows upward, so
        // the loop walks rows from startY down to endY.
        const int nViewTileWidth = 22;
        const int nViewTileHeight = 14;

        // Example: a camera at (30, 40) gives startX 19, endX 41 (exclusive), startY 47 and endY
        // 33, which means 15 rows from 47 down to 33, each with x from 19 to 40.
        int startX = currentPlayerPoint.x - nViewTileWidth / 2;
        int startY = currentPlayerPoint.y + nViewTileHeight / 2;

        int endX = startX + nViewTileWidth;
        if (startX < 0)
        {
            startX = 0;
        }
        if (endX > MapWidth)
        {
            endX = MapWidth;
        }

        int endY = startY - nViewTileHeight;
        if (endY < 0)
        {
            endY = 0;
        }

        // The start row is clamped only when it lies past the map height. The end row and the X
        // range are clamped to the map edges above.
        if (startY > MapHeight)
        {
            startY = MapHeight - 1;
        }


        YMPoint vTilePoint;
        int depth, bgTileID;

        Dictionary<int, YMTile> newVisibleTiles = new Dictionary<int, YMTile>();

        for (int y = startY; y >= endY; y--)
        {
            vTilePoint.y = y;

            // 타일 뎁스 계산
            depth = vTilePoint.y - 9 + (int)localplayer.AddDepth;

            // BreakBGTile 계산
            bgTileID = 0;
            if(mapTableData.MapType == YMMapType.YMMT_INFINITY)
            {
                // Each infinity table entry covers 50 depth levels; for example, depth 120 gives
                // index 2. Negative depths truncate toward zero and so land on index 0. Indices
                // past the table leave bgTileID at 0.
                int mapTableIndex = (int)((float)depth / 50f);
                if(mapTableIndex < infinityMapTable.TableData.Count)
                {
                    bgTileID = infinityMapTable.TableData[mapTableIndex].BreakBGTileID;
                }
            }
            else
            {
                YMTileDepthTable.YMTileDepthTableData pTableData = tileDepthTable.GetTileDepth(depth);
                if (pTableData != null)
                {
                    bgTileID = pTableData.BGTileID;
                }
            }
            
            for (int x = startX; x < endX; x++)
            {
                vTilePoint.x = x;
                YMTile tile = MapManager.GetTile(vTilePoint);
                
                if (tile == null || tile.GetIsRemove())
                {
                    // 배경타일도 y>9 이상일때만 배경을 출력하자
                    if (vTilePoint.y <= 9)
                    {
                        continue;
                    }

                    // 그냥 타일일경우
                    YMBaseTileData bgTileData = YMTileDataManager.GetInstance().GetTileData(1);
                    // The pooled tile is placed at the cell with z 20 and gets the row's depth,
                    // which UpdateTileWarning later compares against the player's defense.
                    bgTileData.transform.position = YMGlobalFunc.YMConvertYMPointToVector3(vTilePoint, 20f);

                    bgTileData.Setup(bgTileID, 1);
                    bgTileData.Depth = depth;
                    _VisibleBreakBGTiles.Add(bgTileData);

                    continue;
                }
                
                if(!tile.GetIsRemove())
                {
                    tile.SetTileSpriteVisible(bgTileID, true);
                    tile.GetTileSpriteData().Depth = depth;

                    // The set keeps a tile across passes; newVisibleTiles records only the tiles
                    // seen in this pass, which is what the cleanup below compares against.
                    if (!_VisibleTiles.ContainsKey(tile.TileIndex))
                    {
                        _VisibleTiles.Add(tile.TileIndex, tile);
                    }
                    newVisibleTiles.Add(tile.TileIndex, tile);
                }
            }
        }

        // 이미 그려놓은 timmp 타일 중에 화면에서 벗어난 타일은 정리한다.
        List<int> removeList = new List<int>();
        // Any tile that was shown before but was not reached in this pass has its sprite turned
        // off. Keys are collected first and removed afterwards, because a Dictionary cannot be
        // changed while it is being enumerated.
        foreach(KeyValuePair<int, YMTile> visibleTile in _VisibleTiles)
        {
            if(!newVisibleTiles.ContainsKey(visibleTile.Value.TileIndex))
            {
                visibleTile.Value.SetTileSpriteVisible(0, false);
                removeList.Add(visibleTile.Key);
            }
        }

        foreach (int index in removeList)
        {
            _VisibleTiles.Remove(index);
        }

        // Saved only after a full rebuild, so the next call with the same camera tile returns
        // early.
        _BeforePlayerPoint = currentPlayerPoint;
    }

    /// <summary>
    /// 표시 타일 정보를 가지고 있는 것과 캐릭터 방어력을 가지고 있는 것을 비교하여 타일 경고창을 보여주자.
    /// </summary>
    private void UpdateTileWarning()
    {
        // Marks a tile as dangerous when its depth is greater than the player's defense. For
        // example, with defense 10, a tile at depth 11 is flagged and one at depth 10 is not. Map
        // tiles with no sprite data are skipped.
        YMLocalPlayerObject pPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (pPlayer == null)
        {
            return;
        }
        int defense = pPlayer.GetDefense();
        int PlayerCurrentDepth = (int)pPlayer.AddDepth;

        foreach (KeyValuePair<int, YMTile> tile in _VisibleTiles)
        {
            YMTile pTile = tile.Value;
            if(null == pTile.GetTileSpriteData())
            {
                continue;
            }

            int tileDepth = pTile.GetTileSpriteData().Depth;
            if (tileDepth > defense)
            {
                tile.Value.UpdateWarning(true);
            }
            else
            {
                tile.Value.UpdateWarning(false);
            }
        }

        // The pooled background tiles get the same depth-against-defense test as the map tiles.
        int BreakBGTilesCount = _VisibleBreakBGTiles.Count;
        for (int i = 0; i < BreakBGTilesCount; ++i)
        {
            int tileDepth = _VisibleBreakBGTiles[i].Depth;
            if (tileDepth > defense)
            {
                _VisibleBreakBGTiles[i].UpdateTileWarning(true);
            }
            else
            {
                _VisibleBreakBGTiles[i].UpdateTileWarning(false);
            }
        }
    }

    /// <summary>
    /// Stored by GS_SCGameResult and consumed here once the delay set in OnEnter has run out.
    /// </summary>
    private YMPacket.YMGSGameResult _GSGameResult;
    private float _GameResultDealyTime = 0.0f;

    private void UpdateShowGameResult(float fDeltaTime)
    {
        if(null == _GSGameResult)
        {
            return;
        }

        // The delay only decreases while a result is pending, and it is not reset after the result
        // is consumed.
        _GameResultDealyTime -= fDeltaTime;
        if (_GameResultDealyTime > 0f)
        {
            return;
        }

        YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
        Player.StopBGM();
        Player.PlaySound(YMGlobalUI.GetInstance().SoundGameResult, 1.0f);
        // Stops the music, plays the result sound and marks the player's game as ended, all once,
        // because the pending result is cleared right after.
        Player.SetIsGameEnd(true);
        _GSGameResult = null;
    }

    /// <summary>
    /// Runs after an exit request. The scene changes at once if no result is awaited; otherwise it
    /// waits until the wait flag clears, or until more than 10 seconds of frame time have added up.
    /// </summary>
    private void UpdateExit()
    {
        if (!_ExitScene)
        {
            return;
        }

        if (_ForceExitScene)
        {
            return;
        }

        bool IsProcessExit = false;
        if (!_IsWattingGameResultMM)
        {
            IsProcessExit = true;
        }

        if (!IsProcessExit)
        {
            _ExitTime += Time.deltaTime;

            if (_ExitTime > 10f)
            {
                _ForceExitScene = true;
                IsProcessExit = true;
            }
        }


        if (IsProcessExit)
        {
            // Set before ChangeScene, so the scene change is issued only once.
            _ForceExitScene = true;
            YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_SINGLE_ROOM);
        }
    }

    /// <summary>
    /// Only the master polls the master server for its state; the reply arrives through
    /// ServerStateAck.
    /// </summary>
    private void UpdateMaster()
    {
        if (!_IsMaster)
        {
            return;
        }

        SendDelayTime -= UnityEngine.Time.deltaTime;

        if (SendDelayTime < 0)
        {
            SendDelayTime = 10f;
            YMMServerStateReq MO_MaserState_REQ = new YMMServerStateReq();
            YMMServerStateAck MO_MaserState_ACK = new YMMServerStateAck();
            MonoSingleton<YMMMServer>.Instance.Send(MO_MaserState_REQ, MO_MaserState_ACK, ServerStateAck);
        }
    }

    /// <summary>
    /// Copies the user, object and room counts from the reply. On a timeout, the previous values
    /// are kept.
    /// </summary>
    void ServerStateAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {

        if (TimeOut == false)
        {
            YMMServerStateAck responseData = PacketBase as YMMServerStateAck;
            _UserCount = responseData.m_UserCount;
            _UsingObjectCount = responseData.m_UsingObjectCount;
            _UsingRoomCount = responseData.m_UsingRoomCount;
        }

    }

    public override void OnGUI()
    {
    }

    /// <summary>
    /// Draws the three server counts from ServerStateAck in a GUI area that starts 300 px from the
    /// left and 200 px above the bottom of the screen.
    /// </summary>
    private void MasterLog()
    {
        if (!_IsMaster)
        {
            return;
        }

        //Log
        GUILayout.BeginArea(new Rect(300, Screen.height - 200, Screen.width, Screen.height));

        StringBuilder strText = new StringBuilder();
        strText.Append("User : ");
        strText.Append(_UserCount);
        GUILayout.Label(strText.ToString());

        // Setting Length to 0 empties the builder so it can be reused for the next label.
        strText.Length = 0;
        strText.Append("UsingObject: ");
        strText.Append(_UsingObjectCount);
        GUILayout.Label(strText.ToString());

        strText.Length = 0;
        strText.Append("UsingRoomCount: ");
        strText.Append(_UsingRoomCount);
        GUILayout.Label(strText.ToString());




        GUILayout.EndArea();
    }

    /// <summary>
    /// Debug overlay, drawn only when tile logging is on. It labels each tile in a 20 by 20 block
    /// around the player with its coordinates, and for tiles that bombs can break, it adds level,
    /// HP, hit counts and penalty percent.
    /// </summary>
    private void OnGUITileLog()
    {
        if (!YMLogManager.GetInstance().GetShowTileLog())
        {
            return ;
        }

        // The camera is looked up once and cached in _Camera for later calls.
        if (null == _Camera)
        {
            _Camera = UnityEngine.Object.FindObjectOfType(typeof(tk2dCamera)) as tk2dCamera;
        }

        if (null == _Camera)
        {
            return;
        }

        GUI.contentColor = Color.white;
        Rect viewRect = new Rect(0f, 0f, Screen.width, Screen.height);
        Vector3 worldPos = new Vector3();
        YMPoint point;
        StringBuilder strText = new StringBuilder();

        int mapWidth = YMMapManager.GetInstance().GetMapWidth();
        int mapHeight = YMMapManager.GetInstance().GetMapHeight();

        YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (localPlayer == null)
        {
            return;
        }
        YMPoint playerPoint = localPlayer.GetCurrentPoint();
        YMMapManager mapManager = YMMapManager.GetInstance();

        int width = 20;
        int height = 20;
        // The block spans x from playerX - 10 to playerX + 9, and likewise for y. Cells outside
        // the map and removed tiles are skipped.
        int startX = playerPoint.x - width / 2;
        int startY = playerPoint.y - height / 2;
        int checkX = 0;
        int checkY = 0;

        for (int i = 0; i < height; ++i)
        {
            checkY = startY + i;
            if (checkY < 0)
            {
                continue;
            }
            if (checkY >= mapHeight)
            {
                continue;
            }
            for (int j = 0; j < width; ++j)
            {
                checkX = startX + j;
                if (checkX < 0)
                {
                    continue;
                }
                if (checkX >= mapWidth)
                {
                    continue;
                }

                strText.Length = 0;
                strText.Capacity = 0;

                point.x = checkX;
                point.y = checkY;
                YMTile tile = mapManager.GetTile(point);
                if (tile != null)
                {
                    if (tile.GetIsRemove())
                    {
                        continue;
                    }

                    // The penalty is refreshed against the local player before it is printed
                    // below.
                    tile.UpdatePanalty(localPlayer);
                    // World position from tile coordinates at 80 units per tile, with y flipped
                    // from 800. For example, tile (2, 3) maps to (160, 480).
                    worldPos.x = checkX * 80;
                    worldPos.y = 800 - ((checkY + 1) * 80);
                    strText.Append(point.x.ToString());
                    strText.Append(",");
                    strText.Append(point.y.ToString());
                    strText.Append(" ");

                    if (tile.BGTileData != null && tile.BGTileData.BombBreak == true)
                    {
                        strText.Append("Lv.");
                        strText.Append(tile.BGTileData.TileLevel);
                        strText.Append("\n");
                        strText.Append("HP: ");
                        strText.Append(tile.CellHP);
                        strText.Append("/");
                        strText.Append(tile.CellMaxHP);
                        strText.Append("\n");
                        strText.Append(tile.TotalHitCount);
                        strText.Append("/");
                        strText.Append(tile.HitCount);
                        strText.Append("\n");
                        // The fraction becomes a whole percent by truncation; for example, 0.375
                        // prints as 37%.
                        int penalty = (int)(tile.Penalty * 100);
                        strText.Append(penalty);
                        strText.Append("%");
                    }


                    Vector3 ViewPos = _Camera.ScreenCamera.WorldToScreenPoint(worldPos);
                    // The screen Y is flipped because GUI rectangles measure from the top while
                    // screen points measure from the bottom. The label is then shifted 10 px right
                    // and 80 px up.
                    int ViewPosY = Screen.height - (int)ViewPos.y;
                    int ViewPosX = (int)ViewPos.x;
                    ViewPosX += 10;
                    ViewPosY -= 80;
                    GUI.Label(new Rect(ViewPosX, ViewPosY, 150, 90), strText.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Shows the waiting indicator, then runs the same exit path that the server's exit packets
    /// use.
    /// </summary>
    public void ExitGame()
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);
        ProcessExitGameRoom();
    }

    private void ProcessExitGameRoom()
    {
        _ExitScene = true;
        // Switches at once only when no result is awaited and the game scene is still the current
        // scene; otherwise UpdateExit finishes the exit on later ticks.
        if (!_IsWattingGameResultMM && YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_GAME)
        {
            YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_SINGLE_ROOM);
        }
    }

    /// <summary>
    /// Created on first mention by a position or death packet, and filled in field by field after
    /// that.
    /// </summary>
    private System.Collections.Generic.Dictionary<YMUSN, YMOtherPlayerInfo> _OtherUserInfo = new Dictionary<YMUSN, YMOtherPlayerInfo>();
    /// <summary>
    /// Names of players who left, kept so the names can still be shown after the players leave.
    /// OnExit clears the list.
    /// </summary>
    private System.Collections.Generic.Dictionary<YMUSN, string> _ExitUserName = new Dictionary<YMUSN, string>();
    /// <summary>
    /// Keeps the first name recorded for a USN and ignores any duplicates.
    /// </summary>
    public void AddExitUser(YMUSN USN, string NickName)
    {
        if (_ExitUserName.ContainsKey(USN))
        {
            return;
        }
        _ExitUserName.Add(USN, NickName);
    }

    /// <summary>
    /// Returns an empty string for an unknown USN, never null.
    /// </summary>
    public string GetExitUserName(YMUSN USN)
    {
        if (!_ExitUserName.ContainsKey(USN))
        {
            return string.Empty;
        }

        return _ExitUserName[USN];
    }

    public void SetIsWattingGameResultMM(bool Value)
    {
        _IsWattingGameResultMM = Value;
    }

    /// <summary>
    /// Returns 0 when the packet is handled, -1 when the buffer fails to parse, and 1 for a packet
    /// type this scene does not handle.
    /// </summary>
    public override int ReceivePacket(int PacketType, byte[] RecvBuffer)
    {
        switch ((YMPacketProtocol.PTID_Game_Server_Base)PacketType)
        {
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCGameResult:
                return GS_SCGameResult(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCExitGameUserDisconnect:
                return GS_SCExitGameUserDisconnect(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCRemoveGameRoom:
                return GS_SCRemoveGameRoom(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCPosResult:
                return GS_SCPosResult(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCSellAllResultItemsAck:
                return GS_SCSellAllResultItemsAck(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCStartGame:
                return GS_SCStartGame(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCUpdateUserInfo:
                return GSUpdateUserInfo(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCReceiveItem:
                return GSReceiveItem(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCReceiveMultiItem:
                return GSReceiveMultiItem(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCUseEffectItemAck:
                return GSSCUseEffectItemAck(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCUserDie:
                return GSSCUserDie(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCFirstGameClear:
                return GSSCFirstGameClear(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCForceGameEnd:
                return GSSCForceGameEnd(RecvBuffer);
            case YMPacketProtocol.PTID_Game_Server_Base.GSSCTestUserInfo:
                return CSSCTestUserInfo(RecvBuffer);


        }
        return 1;
    }


    private int GS_SCGameResult(byte[] RecvBuffer)
    {
        YMGSGameResult packet = new YMGSGameResult();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }
        // Only stored here; UpdateShowGameResult acts on it after the delay.
        _GSGameResult = packet;

        return 0;
    }

    private int GS_SCExitGameUserDisconnect(byte[] RecvBuffer)
    {
        YMGSPacketExitGameUserDisconnect packet = new YMGSPacketExitGameUserDisconnect();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        // Exits only when the disconnected USN is the local user's own.
        if (packet.m_USN == (YMUSN)YMUserDataManager.GetInstance().USN)
        {
            ProcessExitGameRoom();
        }

        return 0;
    }

    private int GS_SCRemoveGameRoom(byte[] RecvBuffer)
    {
        YMGSRemoveGameRoom packet = new YMGSRemoveGameRoom();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        // The room was removed, so the local player always leaves, whatever the packet contains.
        ProcessExitGameRoom();
        return 0;
    }


    private int GS_SCPosResult(byte[] RecvBuffer)
    {
        YMGSPacketPosResult packet = new YMGSPacketPosResult();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        _ReceivePos.x = packet.m_PosX;
        _ReceivePos.y = packet.m_PosY;

        Vector2 ReceivePos;
        ReceivePos.x = Mathf.Floor(_ReceivePos.x);
        ReceivePos.y = Mathf.Floor(_ReceivePos.y);

        // The coordinates are floored and then converted to a depth as y - 9, clamped at 0. For
        // example, y 25 gives depth 16, and y 5 gives -4, which becomes 0.
        int CharacterDepth = (int)ReceivePos.y - 9;  // y좌표를 내깊이로.

        if (CharacterDepth < 0)
        {
            CharacterDepth = 0;
        }

        YMPoint pos = new YMPoint();
        pos.x = (int)ReceivePos.x;
        pos.y = (int)ReceivePos.y;

        if (!_OtherUserInfo.ContainsKey(packet.m_USN))
        {
            YMOtherPlayerInfo info = new YMOtherPlayerInfo();
            _OtherUserInfo.Add(packet.m_USN, info);
        }

        _OtherUserInfo[packet.m_USN].Depth = CharacterDepth;
        _OtherUserInfo[packet.m_USN].Point = pos;

        return 0;
    }

    /// <summary>
    /// Returns null for a player with no recorded position or death.
    /// </summary>
    public YMOtherPlayerInfo GetOtherPlayerInfo(YMUSN USN)
    {
        if (_OtherUserInfo.ContainsKey(USN))
        {
            return _OtherUserInfo[USN];
        }

        return null;
    }

    private int GS_SCSellAllResultItemsAck(byte[] RecvBuffer)
    {
        YMGSPacketSellAllResultItemsAck packet = new YMGSPacketSellAllResultItemsAck();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

       return 0;
    }

    private int GS_SCStartGame(byte[] RecvBuffer)
    {
        YMGSStartGame packet = new YMGSStartGame();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        short iSize = packet.m_Count;

        float currentTime = Time.time;

        return 0;
    }

    private int GSUpdateUserInfo(byte[] RecvBuffer)
    {
        YMGSUpdateUserInfo packet = new YMGSUpdateUserInfo();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (localPlayer != null)
        {
            localPlayer.SetUpdateUserInfo(packet);
        }

        return 0;
    }

    private int GSReceiveItem(byte[] RecvBuffer)
    {
        YMGSReceiveItem packet = new YMGSReceiveItem();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        YMItemTable itemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;

        if (localPlayer != null)
        {
            for (int i = 0; i < packet.m_Size; ++i)
            {
                // Plays the mineral pickup sound at most once per packet, on the first mineral
                // item, and only when a local player exists.
                if (itemTable.TableData.ContainsKey(packet.m_ItemID[i]) && itemTable.TableData[packet.m_ItemID[i]].IsMineral == true)
                {
                    localPlayer.PlaySound(YMGlobalUI.GetInstance().SoundPickupMineral, 1.0f);
                    break;
                }
            }
        }

        // Passes the packet to the UI even when there is no local player.
        UIGameScene.ReceiveItem(packet);

        return 0;
    }

    private int GSReceiveMultiItem(byte[] RecvBuffer)
    {
        YMGSReceiveMultiItem packet = new YMGSReceiveMultiItem();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (localPlayer != null)
        {
            // Adds the item to the quick slots and plays the effect item pickup sound.
            localPlayer.AddQuickSlotItem(packet.m_ItemID);
            localPlayer.PlaySound(YMGlobalUI.GetInstance().SoundPickupEffectItem, 1.0f);
        }

        return 0;
    }

    private int GSSCUseEffectItemAck(byte[] RecvBuffer)
    {
        YMGSUseEffectItemAck packet = new YMGSUseEffectItemAck();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        return 0;
    }

    private int GSSCUserDie(byte[] RecvBuffer)
    {
        YMGSUserDie packet = new YMGSUserDie();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        // A death can arrive before any position does, so the entry is created here if it is
        // missing.
        if (!_OtherUserInfo.ContainsKey(packet.m_USN))
        {
            YMOtherPlayerInfo info = new YMOtherPlayerInfo();
            _OtherUserInfo.Add(packet.m_USN, info);
        }

        _OtherUserInfo[packet.m_USN].IsDie = true;

        return 0;
    }

    private int GSSCFirstGameClear(byte[] RecvBuffer)
    {
        YMGSFirstGameClear packet = new YMGSFirstGameClear();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        return 0;
    }

    private int GSSCForceGameEnd(byte[] RecvBuffer)
    {
        YMGSForceGameEnd packet = new YMGSForceGameEnd();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (localPlayer != null)
        {
            // Ends the game on the local player if one exists; the packet is otherwise only
            // parsed.
            localPlayer.ForceGameEnd();
        }

        return 0;
    }

    private int CSSCTestUserInfo(byte[] RecvBuffer)
    {
        YMGSTestUserInfo packet = new YMGSTestUserInfo();
        if (false == packet.ReadPacket(RecvBuffer))
        {
            return -1;
        }

        // Writes the packet's O2, Exp and Score values to the UI debug log.
        System.Text.StringBuilder strSrcText = new System.Text.StringBuilder();
        strSrcText.Append("O2: ");
        strSrcText.Append(packet.m_O2);
        strSrcText.Append(" Exp: ");
        strSrcText.Append(packet.m_Exp);
        strSrcText.Append(" Score: ");
        strSrcText.Append(packet.m_Score);
        YMDebug.Log(YMLogType.YMDEBUG_LOG_UI, strSrcText.ToString());

        return 0;
    }
}
