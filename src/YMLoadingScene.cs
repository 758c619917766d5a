/*
 * Prepares the chosen map: OnEnter checks the map index, remembers the map's scene name, tells the
 * map manager which map to load and opens the loading level. For ordinary maps, when the purchase
 * counter is at zero or below, it may also show an interstitial ad. Once LoadingStart has been
 * called and the map's level is the loaded one, Tick runs LoadingMap. LoadingMap loads the tile
 * map a single time, creates the local character, refreshes the game scene's tiles and switches to
 * the game scene. If the load fails, a yes/no prompt either deletes the saved map data so the next
 * Tick tries again, or leaves through the exit scene.
 */
using UnityEngine;
using YMPacket;
using Shared;
using YMDebugDLL;

public class YMLoadingScene : YMBaseScene
{
    private string _SceneName;
    private int _MapIndex;
    private bool _LoadingStart = false;
    private bool _Loading = false;

    public override bool OnEnter(YMScenes BeforeScene)
    {
        _MapIndex = YMRoomManager.GetInstance().GetMapIndex();
        // A negative map index makes OnEnter return false before any state changes.
        if (_MapIndex < 0)
        {
            return false;
        }

        YMMapTable MapDataTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MAP) as YMMapTable;

        if (MapDataTable.TableData[_MapIndex] == null)
        {
            return false;
        }

        YMMapTable.MapTableData MapData = MapDataTable.TableData[_MapIndex];
        _SceneName = MapData.SceneName;
        _LoadingStart = false;
        _Loading = false;

        YMMapManager.GetInstance().SetLoadMap(_MapIndex);
        YMDebug.Log(YMLogType.YMDEBUG_LOG_DEFAULT, "맵로드 : " + _SceneName);
        // Opens the loading level; the map's own scene name is checked later in Tick.
        Application.LoadLevel("2_YMLoadingScene");

        YMUserDataManager.GetInstance().ClearStage = false;

        // The ad path is skipped for tutorial and boss maps, and when respawning at the end point.
        if (!MapData.IsTutorial && !MapData.IsBoss && !YMUserDataManager.GetInstance().IsRespawnEndPoint)
        {
            YMUserCounterBase BuyCash = YMUserCounterManager.GetInstance().GetCounter(YMCounterType.YMCT_BUY_CASH);
            if (null != BuyCash)
            {
                int _Count = BuyCash.GetCount();
                // An ad is shown only when the purchase counter exists and is 0 or below. A
                // missing counter means no ad.
                if (_Count <= 0)
                {
                    if (YMUserDataManager.GetInstance().IsUseGoogleAds)
                    {
                        YMGoogleAds.GetInstance().ShowInterstitialAd();
                        YMGoogleAds.GetInstance().LoadInterstitialAd();
                    }
                    else
                    {
                        // ADPOPCorn
                        YMAdPopcon.GetInstance().ShowInterstitialAd();
                    }
                    
                }
            }
        }

        return true;
    }

    public override void Tick(float fDeltaTime)
    {
        if (!_LoadingStart)
        {
            return;
        }

        // Runs on every tick once the map level is loaded, so LoadingMap guards against a second
        // run itself.
        if(Application.loadedLevelName == _SceneName)
        {
            YMUIPopupManager.GetInstance().AllClosePopup();
            LoadingMap();
        }

    }

    public override void OnGUI()
    {
    }

    private void LoadingMap()
    {
        if (_Loading)
        {
            return;
        }
        // Set before the load, so later ticks return at once, even while the failure prompt is
        // open.
        _Loading = true;

        YMDebug.Log(YMLogType.YMDEBUG_LOG_DEFAULT, "타일 맵로드 MapIndex: " + _MapIndex.ToString());
        if (!YMMapManager.GetInstance().LoadMap())
        {
            YMUIPopupManager.GetInstance().MessageBoxYesOrNo(
                YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), 
                YMDataManager.GetInstance().GetString(9017, "맵을 로드할 수 없습니다. 초기화 후 다시 로드하시겠습니까?", YMLanguageType.Language), 
                ResetMapLoad, Quit, true);

            
            return;
        }
        // Creates the character before the tile refresh, because UpdateTile returns early when
        // there is no local player.
        CreateLocalCharacter();
        YMGameScene pScene = YMSceneManager.GetInstance().GetScene(YMScenes.YMS_GAME) as YMGameScene;
        if (pScene != null)
        {
            // Builds the first tile window before the scene switch; this relies on the game scene
            // being paused-free and having a selected player.
            pScene.UpdateTile();
        }

        YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_GAME);
    }

    private void ResetMapLoad(GameObject Object)
    {
        string path = YMSaveManager.GetInstance().GetSaveFilePath(YMUserDataManager.GetInstance().USN, _MapIndex);
        YMSaveManager.GetInstance().DeleteMapData(path);
        // Clearing the flag lets the next Tick call LoadingMap again, now without the deleted
        // save.
        _Loading = false;
    }

    private void Quit(GameObject Object)
    {
        YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_EXIT);
    }

    public string GetLoadingSceneName()
    {
        return _SceneName;
    }

    private void CreateLocalCharacter()
    {
        YMCharacterTable.CharacterTableData CharacterTableData = YMUserDataManager.GetInstance().GetCurrentCharacterTableData();

        YMCharacterObject LocalPlayer =YMObjectManager.GetInstance().CreateCharacterObject(YMUserDataManager.GetInstance().USN, YMObjectType.YMOT_LOCAL_PLAYER, CharacterTableData.CharacterID);
        LocalPlayer.Initialize();
        // Only the x, y and z values set below are used, so the character ends up at a uniform 1.2
        // scale.
        Vector3 scale = Vector3.down;
        scale.x = 1.2f;
        scale.y = 1.2f;
        scale.z = 1.2f;
        LocalPlayer.transform.localScale = scale;
    }

    /// <summary>
    /// Tick does nothing until this is called.
    /// </summary>
    public void LoadingStart()
    {
        _LoadingStart = true;
    }
}
