/*
 * Owns one instance of each scene, indexed by scene ID, and switches between them. ChangeScene
 * only records the requested ID; the switch happens on the next Tick, which calls OnExit on the
 * old scene, then OnEnter on the new one with the previous ID, and ticks the new scene in that
 * same frame. Tick and OnGUI forward only to the current scene.
 */
using UnityEngine;
using Shared;

/// <summary>
/// 씬을 관리해 주는 클래스 입니다.
/// </summary>
public class YMSceneManager : YMManager
{
    /// <summary>
    /// One slot per scene ID; IDs that get no scene in Initialize stay null and can never become
    /// current.
    /// </summary>
    private YMBaseScene[] _Scenes = new YMBaseScene[(int)Shared.YMScenes.YMS_MAX];
    private YMBaseScene _CurrentScene = null;
    private Shared.YMScenes _CurrentSceneID = YMScenes.YMS_NONE;
    private Shared.YMScenes _BeforeSceneID = YMScenes.YMS_NONE;
    private Shared.YMScenes _NextSceneID = YMScenes.YMS_NONE;

    private static YMSceneManager instance;

    public YMSceneManager()
    {
        YMSceneManager.instance = this;

        _IsUpdate = true;
    }

    public static YMSceneManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("New YMSceneManager() Error!!");
        }

        return YMSceneManager.instance;
    }

	/// <summary>
	/// Static guard so the ad setup runs only on the first call, however often InitializeSetting is
	/// called.
	/// </summary>
	private static bool _InitializeSetting = false;
    public static void InitializeSetting()
	{
		if(_InitializeSetting)
			return;
		
		_InitializeSetting = true;
		Debug.Log("YMSceneManager::InitializeSetting()");

        YMIgawManager.Initialize();
		YMAdPopcon.GetInstance().Initialize();
        YMGoogleAds.GetInstance().Initilaize();
        YMGoogleAds.GetInstance().LoadInterstitialAd();
    }

    /// <summary>
    /// Creates the scenes, initializes each one that exists, then requests the login scene, which
    /// becomes current on the first Tick.
    /// </summary>
    public override bool Initialize()
    {
        // 씬들을 여기서 생성하면 됩니다.
        _Scenes[(int) YMScenes.YMS_LOGIN] = new YMLoginScene();
        _Scenes[(int) YMScenes.YMS_LOBBY] = new YMLobbyScene();
        _Scenes[(int) YMScenes.YMS_SINGLE_ROOM] = new YMSingleRoomScene();
        _Scenes[(int) YMScenes.YMS_SINGLE_MAP] = new YMSingleMapSelectScene();
        _Scenes[(int) YMScenes.YMS_LOADING] = new YMLoadingScene();
        _Scenes[(int) YMScenes.YMS_GAME] = new YMGameScene();
		_Scenes[(int) YMScenes.YMS_EXIT] = new YMExitScene();

        for (int nLoop = 0; nLoop < _Scenes.Length; nLoop++)
        {
            if (_Scenes[nLoop] != null)
            {
                _Scenes[nLoop].Initialize();
            }
        }

        ChangeScene(YMScenes.YMS_LOGIN);

        return true;
    }

    public override void Terminate()
    {
        for (int nLoop = 0; nLoop < _Scenes.Length; nLoop++)
        {
            if (_Scenes[nLoop] != null)
            {
                _Scenes[nLoop].Terminate();
            }
        }
    }

    public override void Tick(float fDeltaTime)
    {
        // A request for an ID with no scene instance is not applied and stays pending, so each
        // later Tick checks it again; requesting the current ID does nothing.
        if (_NextSceneID != _CurrentSceneID && _Scenes[(int)_NextSceneID] != null)
        {
			if(_CurrentScene != null)
			{
				_CurrentScene.OnExit();				
			}
			
			_BeforeSceneID = _CurrentSceneID;
            _CurrentSceneID = _NextSceneID;
            _CurrentScene = _Scenes[(int)_NextSceneID];
			
			_CurrentScene.OnEnter(_BeforeSceneID);
        }

        if (_CurrentScene != null)
        {
            _CurrentScene.Tick(fDeltaTime);
        }
    }

    public override void OnGUI()
    {
        if (_CurrentScene != null)
        {
            _CurrentScene.OnGUI();
        }
    }

	/// <summary>
	/// Only the last request made before a Tick takes effect; the result is always true.
	/// </summary>
	public bool ChangeScene(YMScenes Scene)
	{
		_NextSceneID = Scene;
		return true;
	}
	
	public YMBaseScene GetCurrentScene()
	{
		return _CurrentScene;
	}
	
	public YMScenes GetCurrentSceneID()
	{
		return _CurrentSceneID;
	}

	public YMScenes GetNextSceneID()
	{
		return _NextSceneID;
	}
	public YMScenes GetBeforeSceneID()
	{
		return _BeforeSceneID;
	}
	
	public YMBaseScene GetScene(YMScenes Scene)
	{
		return _Scenes[(int)Scene];
	}
}
