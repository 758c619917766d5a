/*
 * Four scene-wide UI managers share one lazy singleton pattern: a fade screen, a pause overlay
 * that also halts the player and monsters, a countdown before server shutdown, and waiting
 * overlays. Each GetInstance first looks for an existing component in the scene. It creates a new
 * object, marked to survive scene loads, only when none is found. Overlays are built from prefabs
 * on the first show call rather than at creation, and are placed near popup root objects found by
 * name, so those roots must exist in the scene by then. The shutdown countdown ends by
 * disconnecting, showing a message box and switching to the exit scene.
 */
using UnityEngine;
using YMDebugDLL;
using System.Collections.Generic;
using Shared;
using System.Collections;
using YMPacket;
using System.Text;

class YMFadeManager : MonoBehaviour
{    
    private GameObject _FadeObject;
    private UISprite _SpriteObject;

    /// <summary>
    /// 싱글톤 인스턴스
    /// </summary>
    private static YMFadeManager instance;

    /// <summary>
    /// Reuses the cached or scene instance first; the Unity null test also treats a destroyed
    /// instance as missing, so a fresh lookup or a new object follows.
    /// </summary>
    public static YMFadeManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(YMFadeManager)) as YMFadeManager;
            if (!instance)
            {
                GameObject objTemp = new GameObject("YMFadeManager");

                instance = objTemp.AddComponent(typeof(YMFadeManager)) as YMFadeManager;

                DontDestroyOnLoad(instance);
            }
        }

        return instance;
    }

    /// <summary>
    /// Tweens the fade sprite to alpha 0, uncovering the screen; the fade prefab is created on the
    /// first fade call of either kind.
    /// </summary>
    public void FadeIn(float FadeInTime = 1.0f)
    {
        if (_FadeObject == null)
        {
            CreateFadeObject();
        }

        StartCoroutine(StartFadeIn(FadeInTime));
    }

    /// <summary>
    /// Tweens the sprite to alpha 1 so it covers the screen over FadeOutTime seconds.
    /// </summary>
    public void FadeOut(float FadeOutTime = 1.0f)
    {
        if (_FadeObject == null)
        {
            CreateFadeObject();
        }

        StartCoroutine(StartFadeOut(FadeOutTime));
    }

    /// <summary>
    /// The coroutine starts the tween and then only waits out its duration; nothing runs after the
    /// wait.
    /// </summary>
    IEnumerator StartFadeIn(float Time)
    {
        TweenAlpha.Begin(_SpriteObject.gameObject, Time, 0.0f);
        yield return new WaitForSeconds(Time);
    }

    IEnumerator StartFadeOut(float Time)
    {
        TweenAlpha.Begin(_SpriteObject.gameObject, Time, 1.0f);
        yield return new WaitForSeconds(Time);
    }

    private void CreateFadeObject()
    {
        _FadeObject = YMManagerOfManager.GetInstance().CreateObject(@"Prefabs/Popup/PopupShard/Fade");
        if (_FadeObject == null)
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "Create Fade Object NULL!! [YMFadeManager::Start]");
        }

        // The manager itself is moved under the top popup root and the fade object under the
        // manager, taking the root's scale so it matches the UI sizing there.
        Transform tfParent = GameObject.Find(YMUIPopup.PopupTopRootName).transform;

        this.gameObject.transform.parent = tfParent;
        _FadeObject.transform.parent = this.gameObject.transform;
        _FadeObject.transform.localScale = tfParent.localScale;

        _SpriteObject = _FadeObject.GetComponentInChildren<UISprite>();
    }
}

class YMPauseManager : MonoBehaviour
{
    private enum YMWattingType
    {
        DEFAULT = 0,
        MESSAGE
    }

    private GameObject _PushObject;

    private UnityStandardAssets.ImageEffects.Grayscale _CameraGrayscle;

    private bool _IsPause;

    /// <summary>
    /// 싱글톤 인스턴스
    /// </summary>
    private static YMPauseManager instance;

    public static YMPauseManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(YMPauseManager)) as YMPauseManager;
            if (!instance)
            {
                GameObject objTemp = new GameObject("YMPauseManager");

                instance = objTemp.AddComponent(typeof(YMPauseManager)) as YMPauseManager;

                DontDestroyOnLoad(instance);
            }
        }

        return instance;
    }

    /// <summary>
    /// Shows or hides the pause prefab at its parent's origin, sets the same pause state on the
    /// local player and on each monster the object manager returns, then records it for GetIsPause.
    /// </summary>
    public void VisiblePauseObject(bool IsPause)
    {
        if (_PushObject == null)
        {
            CreateWaitingObject();
        }
        
        Vector3 xyzTemp;
        xyzTemp.x = 0;
        xyzTemp.y = 0;
        xyzTemp.z = 0;

        if (_PushObject)
        {
            _PushObject.transform.localPosition = xyzTemp;
            _PushObject.gameObject.SetActive (IsPause);
        }

        // A missing local player is skipped, but the monster list is iterated directly, so
        // GetMonsterObjects has to return a list.
        YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (localPlayer != null)
        {
            localPlayer.SetPause(IsPause);
        }

        List<YMMonsterObject> monsterObjectList = YMObjectManager.GetInstance().GetMonsterObjects();
        for (int i = 0; i < monsterObjectList.Count; ++i)
        {
            monsterObjectList[i].SetPause(IsPause);
        }

        _IsPause = IsPause;
    }

    private void CreateWaitingObject()
    {
        _PushObject = YMManagerOfManager.GetInstance().CreateObject(@"Prefabs/Popup/PopupShard/Pause");
        if (_PushObject == null)
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "Create Push Object NULL!! [YMPushManager::Start]");
        }
        
        // Unlike the fade object, the pause object stays parented to the manager; the popup root
        // is looked up only to copy its scale.
        Transform tfParent = GameObject.Find(YMUIPopup.PopupRootName).transform;

        _PushObject.transform.parent = this.gameObject.transform;
        _PushObject.transform.localScale = tfParent.localScale;
    }

    private void GetGrayscle()
    {
        tk2dCamera cameraTempk2d = GameObject.FindObjectOfType<tk2dCamera>();
        if (cameraTempk2d == null)
        {
            return;
        }

        _CameraGrayscle = cameraTempk2d.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>();
    }

    /// <summary>
    /// Reports the last value passed to VisiblePauseObject; false until the first call.
    /// </summary>
    public bool GetIsPause()
    {
        return _IsPause;
    }
}

class YMTerminateManager : MonoBehaviour
{
    public UILabel TerminateTextLabel;

    private GameObject _TerminateObject;
    
    private float _TimeCheck;

    private bool _IsTerminate;


    /// <summary>
    /// 싱글톤 인스턴스
    /// </summary>
    private static YMTerminateManager instance;

    public static YMTerminateManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(YMTerminateManager)) as YMTerminateManager;
            if (!instance)
            {
                GameObject objTemp = new GameObject("YMTerminateManager");

                instance = objTemp.AddComponent(typeof(YMTerminateManager)) as YMTerminateManager;

                DontDestroyOnLoad(instance);
            }
        }

        return instance;
    }

    /// <summary>
    /// Time is the number of seconds left; each call shows the notice and restarts the countdown
    /// that Update runs.
    /// </summary>
    public void VisibleTerminateObject(int Time)
    {
        if (_TerminateObject == null)
        {
            CreateTerminateObject();
        }

        if (_TerminateObject)
        {
            _TerminateObject.gameObject.SetActive(true);
        }

        _TimeCheck = Time;

        YMDebug.Log(YMLogType.YMLT_DEBUG, "Terminate Server Time: " + _TimeCheck);
    }
    
    private void CreateTerminateObject()
    {
        _TerminateObject = YMManagerOfManager.GetInstance().CreateObject(@"Prefabs/Scenes/Game/TerminateMessage");
        if (_TerminateObject == null)
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "Create Waiting Object NULL!! [YMTerminateManager::CreateTerminateObject]");
        }
        
        // The notice goes straight under the top popup root at unit scale and takes the manager's
        // layer.
        Transform tfParent = GameObject.Find(YMUIPopup.PopupTopRootName).transform as Transform;

        _TerminateObject.transform.parent = tfParent.transform;
        _TerminateObject.layer = this.gameObject.layer;
        _TerminateObject.transform.localScale = new Vector3(1,1,1);

        // Assigning the label here is what starts the countdown, since Update returns early while
        // it is null.
        TerminateTextLabel = _TerminateObject.GetComponentInChildren<UILabel>();
    }

    void Update()
    {
        if (TerminateTextLabel == null)
        {
            return;
        }

        // Counts down by frame time; once below zero it clamps to zero and calls Terminate, which
        // is then reached again every frame and relies on _IsTerminate to act once.
        float deltaTime = UnityEngine.Time.deltaTime;        
        _TimeCheck -= deltaTime;

        if (_TimeCheck < 0)
        {
            _TimeCheck = 0;

            Terminate();
        }

        // Adding one before truncating shows the second currently under way: 4.3 left shows 5, 0.2
        // shows 1, and after clamping to 0 the label stays at 1.
        int intTemp = (int)(_TimeCheck + 1);
        StringBuilder message = new StringBuilder();
        message.Append(intTemp.ToString());
        // The remaining text is string 3403 from the data manager, with the Korean sentence passed
        // along as the default text for the call.
        message.Append(YMDataManager.GetInstance().GetString(3403, "초 후 서버가 종료됩니다.\n 미리 게임을 종료해 주세요.", YMLanguageType.Language));

        TerminateTextLabel.text = message.ToString();
    }

    private void Terminate()
    {
        // Guards against the repeated calls from Update so the disconnect and message box happen
        // once.
        if (_IsTerminate)
        {
            return;
        }
        _IsTerminate = true;

        MonoSingleton<YMMMServer>.Instance.Disconnect();

        YMUIMessageBoxInfo popupInfo = new YMUIMessageBoxInfo(Shared.YMMessageBoxType.YMMBT_OK);
        popupInfo.Title = YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language);
        popupInfo.Message = YMDataManager.GetInstance().GetString(3404, "서버가 종료되었습니다.", YMLanguageType.Language);
        // Both buttons route to OKClick, so closing the box either way moves to the exit scene.
        popupInfo.OkMethod = OKClick;
        popupInfo.CancelMethod = OKClick;
        
        YMUIPopupManager.GetInstance().Popup(popupInfo);
    }

    private void OKClick(GameObject objTemp)
    {
        YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_EXIT);
    }
}

class YMWaitingManager : MonoBehaviour
{
    private enum YMWattingType
    {
        DEFAULT = 0,
        MESSAGE
    }

    private GameObject _WaitingObject;
    private GameObject _WaitingMessageObject;

    public bool IsVisibleWaitingMessage { get; private set; }

    /// <summary>
    /// 싱글톤 인스턴스
    /// </summary>
    private static YMWaitingManager instance;

    public static YMWaitingManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(YMWaitingManager)) as YMWaitingManager;
            if (!instance)
            {
                GameObject objTemp = new GameObject("YMWaitingManager");

                instance = objTemp.AddComponent(typeof(YMWaitingManager)) as YMWaitingManager;

                DontDestroyOnLoad(instance);
            }
        }

        return instance;
    }

    /// <summary>
    /// Shows or hides the plain waiting prefab and always hides the message variant, so this call
    /// never leaves both on screen.
    /// </summary>
    public void VisibleWaitingObject(bool Visible, float EnableDelayTime = 1.0f)
    {
        if (_WaitingObject == null)
        {
            CreateWaitingObject();
        }

        Vector3 xyzTemp;
        xyzTemp.x = 0;
        xyzTemp.y = 0;
        xyzTemp.z = 0;

        // IsVisibleWaitingMessage follows the last Visible argument from either method, not which
        // overlay is actually shown.
        IsVisibleWaitingMessage = Visible;

        if (_WaitingObject)
        {
            _WaitingObject.transform.localPosition = xyzTemp;
            _WaitingObject.gameObject.SetActive(Visible);
            _WaitingMessageObject.gameObject.SetActive(false);

            // The delay is handed to the YMUIWaiting component only when showing; GetComponent is
            // used unchecked, so the waiting prefab has to carry that component.
            if (Visible)
            {
                YMUIWaiting instance = _WaitingObject.GetComponent<YMUIWaiting>();
                instance.EnableDelayTime = EnableDelayTime;
            }
        }
    }

	/// <summary>
	/// 단순 대기 텍스트 팝업 띄우기
	/// </summary>
    public void VisibleWaitingMessageObject(bool Visible, string Message = "")
    {
        // Both overlays are built together, so a null message object triggers the same creation as
        // the plain one.
        if (_WaitingMessageObject == null)
        {
            CreateWaitingObject();
        }

        Vector3 xyzTemp;
        xyzTemp.x = 0;
        xyzTemp.y = 0;
        xyzTemp.z = 0;

        IsVisibleWaitingMessage = Visible;

        if (_WaitingMessageObject)
        {
            _WaitingMessageObject.transform.localPosition = xyzTemp;
            // The plain waiting overlay is hidden first, so only the message overlay can remain.
            _WaitingObject.gameObject.SetActive(false);

            YMUIWaiting instance = _WaitingMessageObject.GetComponent<YMUIWaiting>();
            // Without a YMUIWaiting component the object is simply toggled; with one, showing sets
            // the message before activating, while hiding is left to SetDisable instead of
            // deactivating here.
            if (instance == null)
            {
                _WaitingMessageObject.gameObject.SetActive(Visible);
            }
            else
            {
                if (Visible)
                {
                    instance.SetMessage(Message);
                    _WaitingMessageObject.gameObject.SetActive(Visible);
                }
                else
                {
                    instance.SetDisable();
                }
            }
        }
    }

    /// <summary>
    /// Creates both waiting prefabs under the manager, each copying the popup root's scale, with an
    /// error logged separately for each prefab that fails.
    /// </summary>
    private void CreateWaitingObject()
    {
        _WaitingObject = YMManagerOfManager.GetInstance().CreateObject(@"Prefabs/Popup/PopupShard/Waiting");
        if (_WaitingObject == null)
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "Create Waiting Object NULL!! [YMWaitingManager::Start]");
        }

        _WaitingMessageObject = YMManagerOfManager.GetInstance().CreateObject(@"Prefabs/Popup/PopupShard/WaitingMessage");
        if (_WaitingMessageObject == null)
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "Create Waiting Message Object NULL!! [YMWaitingManager::Start]");
        }
        
        Transform tfParent = GameObject.Find(YMUIPopup.PopupRootName).transform;

        _WaitingObject.transform.parent = this.gameObject.transform;
        _WaitingObject.transform.localScale = tfParent.localScale;

        _WaitingMessageObject.transform.parent = this.gameObject.transform;
        _WaitingMessageObject.transform.localScale = tfParent.localScale;
    }
    
}
