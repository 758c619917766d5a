using UnityEngine;
using Shared;
using YMDebugDLL;

/// <summary>
/// The main object (prefab Prefabs/MainObject), kept across scenes. It creates every manager in
/// YMManagerType order, drives their hooks from Unity's frame, creates and removes game objects for
/// them, and runs coroutines for callers that are not MonoBehaviours.
/// </summary>
public class YMManagerOfManager : MonoBehaviour
{
    #region Fields
    private static YMManagerOfManager instance = null;

    /// <summary>
    /// Indexed by YMManagerType. YMM_NETWORK has no manager (the servers are MonoSingletons) and
    /// YMM_RESOURCE is a MonoBehaviour of its own, so those slots stay null.
    /// </summary>
    private YMManager[] _Managers = new YMManager[(int)YMManagerType.YMM_MAX];

    /// <summary>
    /// This frame's delta time, in seconds.
    /// </summary>
    public static float DeltaTime { get; private set; }

    /// <summary>
    /// DateTime.Now.Ticks at the start of this frame.
    /// </summary>
    public static long NowTicks { get; private set; }
    #endregion

    #region Properties
    public YMLanguage Language
    {
        get { return YMSettingManager.GetInstance().GetLanguage(); }
    }
    #endregion

    public static YMManagerOfManager GetInstance()
    {
        return instance;
    }

    #region Monobehaviour MEMBER METHODS
    void Awake()
    {
        // A second main object (a scene holding one) leaves the first in charge.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        NowTicks = System.DateTime.Now.Ticks;

        // Every manager exists before any is initialized, since their Initialize reach each other.
        for (int i = 0; i < _Managers.Length; ++i)
        {
            _Managers[i] = CreateManager((YMManagerType)i);
        }

        // The settings (Setting.txt) come first: the scene manager's login scene reads the server
        // address and the language from them.
        _Managers[(int)YMManagerType.YMM_SETTING].Initialize();

        for (int i = 0; i < _Managers.Length; ++i)
        {
            if (i == (int)YMManagerType.YMM_SETTING)
            {
                continue;
            }

            if (_Managers[i] != null && !_Managers[i].Initialize())
            {
                YMDebug.Log(YMLogType.YMLT_ERROR, "Manager Initialize Error: " + (YMManagerType)i);
            }
        }
    }

    void Update()
    {
        DeltaTime = Time.deltaTime;
        NowTicks = System.DateTime.Now.Ticks;

        for (int i = 0; i < _Managers.Length; ++i)
        {
            if (_Managers[i] != null && _Managers[i].IsUpdate())
            {
                _Managers[i].PreTick();
            }
        }

        for (int i = 0; i < _Managers.Length; ++i)
        {
            if (_Managers[i] != null && _Managers[i].IsUpdate())
            {
                _Managers[i].Tick(DeltaTime);
            }
        }

        for (int i = 0; i < _Managers.Length; ++i)
        {
            if (_Managers[i] != null && _Managers[i].IsUpdate())
            {
                _Managers[i].PostTick();
            }
        }
    }

    void LateUpdate()
    {
        for (int i = 0; i < _Managers.Length; ++i)
        {
            if (_Managers[i] != null)
            {
                _Managers[i].LateUpdate();
            }
        }
    }

    void OnGUI()
    {
        for (int i = 0; i < _Managers.Length; ++i)
        {
            if (_Managers[i] != null)
            {
                _Managers[i].OnGUI();
            }
        }
    }

    void OnApplicationQuit()
    {
        for (int i = 0; i < _Managers.Length; ++i)
        {
            if (_Managers[i] != null)
            {
                _Managers[i].Terminate();
            }
        }
    }
    #endregion

    #region Managers
    /// <summary>
    /// Each manager's constructor sets its own instance; YMResourceManager is made by its static
    /// Initialize.
    /// </summary>
    private YMManager CreateManager(YMManagerType Type)
    {
        switch (Type)
        {
            case YMManagerType.YMM_DATA:            return ScriptableObject.CreateInstance<YMDataManager>();
            case YMManagerType.YMM_OBJECT:          return ScriptableObject.CreateInstance<YMObjectManager>();
            case YMManagerType.YMM_MAP:             return ScriptableObject.CreateInstance<YMMapManager>();
            case YMManagerType.YMM_SCENE:           return ScriptableObject.CreateInstance<YMSceneManager>();
            case YMManagerType.YMM_TILE_DATA:       return ScriptableObject.CreateInstance<YMTileDataManager>();
            case YMManagerType.YMM_INPUT:           return ScriptableObject.CreateInstance<YMInputManager>();
            case YMManagerType.YMM_SETTING:         return ScriptableObject.CreateInstance<YMSettingManager>();
            case YMManagerType.YMM_ROOM:            return ScriptableObject.CreateInstance<YMRoomManager>();
            case YMManagerType.YMM_USER:            return ScriptableObject.CreateInstance<YMUserDataManager>();
            case YMManagerType.YMM_BAG:             return ScriptableObject.CreateInstance<YMBagManager>();
            case YMManagerType.YMM_POPUP:           return ScriptableObject.CreateInstance<YMUIPopupManager>();
            case YMManagerType.YMM_LOG:             return ScriptableObject.CreateInstance<YMLogManager>();
            case YMManagerType.YMM_KAKAO:           return ScriptableObject.CreateInstance<YMKakaoManager>();
            case YMManagerType.YMM_PLUGINS:         return ScriptableObject.CreateInstance<YMPluginsManager>();
            case YMManagerType.YMM_QUEST:           return ScriptableObject.CreateInstance<YMQuestManager>();
            case YMManagerType.YMM_PARTICLE:        return ScriptableObject.CreateInstance<YMParticleManager>();
            case YMManagerType.YMM_SAVE:            return ScriptableObject.CreateInstance<YMSaveManager>();
            case YMManagerType.YMM_SAVE_ITEM:       return ScriptableObject.CreateInstance<YMSaveItemManager>();
            case YMManagerType.YMM_USER_COUNTER:    return ScriptableObject.CreateInstance<YMUserCounterManager>();
            case YMManagerType.YMM_SPAWN:           return ScriptableObject.CreateInstance<YMSpawnManager>();
            case YMManagerType.YMM_BANK:            return ScriptableObject.CreateInstance<YMBankManger>();
            case YMManagerType.YMM_CAMERA:          return ScriptableObject.CreateInstance<YMCameraManager>();
            case YMManagerType.YMM_DROP_ITEM:       return ScriptableObject.CreateInstance<YMDropItemManager>();
            case YMManagerType.YMM_MAIL:            return ScriptableObject.CreateInstance<YMMailManager>();
            case YMManagerType.YMM_RANKING:         return ScriptableObject.CreateInstance<YMRankingManager>();
            case YMManagerType.YMM_HACK:            return ScriptableObject.CreateInstance<YMHackManager>();
            case YMManagerType.YMM_BUDDY:           return ScriptableObject.CreateInstance<YMBuddyManager>();

            case YMManagerType.YMM_RESOURCE:
                YMResourceManager.Initialize();
                return null;
        }

        return null;
    }
    #endregion

    #region Objects
    /// <summary>
    /// Instantiates the Resources prefab at Path; null when there is none.
    /// </summary>
    public GameObject CreateObject(string Path)
    {
        Object Prefab = Resources.Load(Path);
        if (Prefab == null)
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "CreateObject Error Path: " + Path);
            return null;
        }

        return Instantiate(Prefab) as GameObject;
    }

    public void RemoveObject(GameObject RemoveTarget)
    {
        if (RemoveTarget != null)
        {
            Destroy(RemoveTarget);
        }
    }

    /// <summary>
    /// Instantiates the prefab AssetName of the asset bundle AssetBundleName; null when there is
    /// none.
    /// </summary>
    public GameObject CreateAssetBundleObject(string AssetBundleName, string AssetName)
    {
        GameObject Prefab = YMResourceManager.GetInstance().GetAsset(AssetBundleName, AssetName) as GameObject;
        if (Prefab == null)
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "CreateAssetBundleObject Error Bundle: " + AssetBundleName + " Asset: " + AssetName);
            return null;
        }

        return Instantiate(Prefab) as GameObject;
    }

    /// <summary>
    /// Instantiates a bundle prefab holding a sprite animator, at Position on Layer, and returns
    /// the animator; null when the prefab or its animator is missing.
    /// </summary>
    public tk2dSpriteAnimator CreateAnimatedSpriteObjectAssetBundleObject(string AssetBundleName, string AssetName, Vector3 Position, int Layer)
    {
        GameObject SpriteObject = CreateAssetBundleObject(AssetBundleName, AssetName);
        if (SpriteObject == null)
        {
            return null;
        }

        tk2dSpriteAnimator Animator = SpriteObject.GetComponentInChildren<tk2dSpriteAnimator>();
        if (Animator == null)
        {
            RemoveObject(SpriteObject);
            return null;
        }

        SpriteObject.transform.position = Position;
        SpriteObject.layer = Layer;
        return Animator;
    }
    #endregion
}
