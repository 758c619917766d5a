/*
 * Shared behaviour for tutorial scenes that highlight UI buttons and world objects. Start creates
 * one UI click effect under the popup root and one world click effect, both hidden, and the Show
 * methods reparent them onto a target. UISelectionObject lifts a button above a blocking object
 * and records its old parent and layer, so UIRemoveSelectionObject can put it back. Other helpers
 * show a word bubble and swap in a tutorial joystick controller.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Holds the lifted button, the parent and layer it had before lifting, and the blocking object
/// created behind it. UIRemoveSelectionObject uses these to undo UISelectionObject.
/// </summary>
public class YMSelectionButtonInfo
{
    public Transform UIButtonParent;
    public int UIButtonLayer;
    public UIButton UIButton;
    public GameObject UIBGBlockObject;
}

public class YMTutorialSceneBase : MonoBehaviour
{
    public GameObject ClickEffectPrefab;
    public GameObject WorldClickEffectPrefab;

    protected GameObject _UIRoot;
    protected GameObject _ClickEffect;
    protected GameObject _WorldClickEffect;

    protected YMSelectionButtonInfo _SelectionButtonInfo = new YMSelectionButtonInfo();

    protected virtual void Start()
    {
        // Subclasses that override Start need to call this one, because the Show methods and
        // UIRemoveSelectionObject use both effects without a null check.
        _UIRoot = GameObject.Find(YMUIPopup.PopupTopRootName);
        _ClickEffect = NGUITools.AddChild(_UIRoot, ClickEffectPrefab);
        _ClickEffect.SetActive(false);

        _WorldClickEffect = Instantiate(WorldClickEffectPrefab) as GameObject;
        _WorldClickEffect.SetActive(false);
    }

    protected void ShowClickEffect(string ObjectName)
    {
        GameObject TempObject = GameObject.Find(ObjectName);

        if (TempObject == null)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Find Object NULL!! Name: " + ObjectName);
            return;
        }

        ShowClickEffect(TempObject);
    }

    protected void ShowClickEffect(GameObject Object)
    {
        if (Object == null)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Find Object NULL!!");
            return;
        }

        // There is only one effect object, so showing it on a new target moves it off the previous
        // one. A zero local position places it at the target's origin.
        _ClickEffect.transform.parent = Object.transform;
        _ClickEffect.transform.localPosition = Vector3.zero;
        _ClickEffect.transform.localScale = Vector3.one;
        _ClickEffect.SetActive(true);
    }

    protected void ShowWorldClickEffect(GameObject Object, Vector3 offest)
    {
        if (Object == null)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Object NULL!!");
            return;
        }

        _WorldClickEffect.transform.parent = Object.transform;
        _WorldClickEffect.transform.localPosition = offest;
        _WorldClickEffect.transform.localScale = Vector3.one;
        _WorldClickEffect.SetActive(true);
    }


    /// <summary>
    /// The bubble goes over the local player for YMOT_LOCAL_PLAYER, otherwise over the first
    /// background object of that type. The method does nothing if the game scene or the object is
    /// missing.
    /// </summary>
    protected void ShowWordBouble(YMWordBoubleIndex WordBoubleIndex, Shared.YMObjectType ObjectType)
    {
        YMGameScene GameScene = YMSceneManager.GetInstance().GetScene(Shared.YMScenes.YMS_GAME) as YMGameScene;
        
        if (GameScene == null)
        {
            return;
        }

        YMGameObject SetObject = null;
                
        if (ObjectType == Shared.YMObjectType.YMOT_LOCAL_PLAYER)
        {
            SetObject = YMObjectManager.GetInstance().GetLocalPlayer();
        }
        else
        {
            SetObject = GetBGObject(ObjectType);
        }
         
        if (SetObject == null)
        {
            return;
        }

        GameScene.UIPlayerWordBouble.AddWordBouble(SetObject, WordBoubleIndex, 5.0f);

    }

    protected YMGameObject GetBGObject(Shared.YMObjectType ObjectType)
    {
        // This is a linear search that returns the first match, so of two background objects with
        // the same type only the earlier one is ever returned.
        for (int i = 0; i < YMObjectManager.GetInstance().GetBGObjects().Count; ++i)
        {
            if (YMObjectManager.GetInstance().GetBGObjects()[i].GetObjectType() == ObjectType)
            {
                return YMObjectManager.GetInstance().GetBGObjects()[i]; 
            }
        }

        return null;
    }

    protected IEnumerator UISelectionObject(UIButton ButtonObject)
    {
        if (ButtonObject == null)
        {
            yield break;
        }

        _SelectionButtonInfo.UIButton = ButtonObject;

        GameObject UIRoot = GameObject.Find(YMUIPopup.PopupTopRootName);

        _SelectionButtonInfo.UIBGBlockObject = NGUITools.AddChild(UIRoot, YMGlobalUI.GetInstance().UIBlockPrefab);

        // The blocking object appears at once, while the button is lifted only after this
        // 1.3-second wait.
        yield return new WaitForSeconds(1.3f);

        // The button stays inactive while its panel, parent and layer change, and is activated
        // again at the end.
        _SelectionButtonInfo.UIButton.gameObject.SetActive(false);
        UIPanel Panel = _SelectionButtonInfo.UIButton.gameObject.AddComponent<UIPanel>();
        Panel.depth = 2400;
        Panel.sortingOrder = 18;

        // The parent and layer are saved before the move, and UIRemoveSelectionObject restores
        // them from here.
        _SelectionButtonInfo.UIButtonParent = _SelectionButtonInfo.UIButton.gameObject.transform.parent;
        _SelectionButtonInfo.UIButtonLayer = _SelectionButtonInfo.UIButton.gameObject.layer;

        _SelectionButtonInfo.UIButton.gameObject.transform.parent = UIRoot.transform;
        YMGlobalFunc.SetLayerRecursively(_SelectionButtonInfo.UIButton.gameObject, YMUIPopup.TopGUILayer);
        ShowClickEffect(ButtonObject.gameObject);
        _SelectionButtonInfo.UIButton.gameObject.SetActive(true);
    }

    protected void UIRemoveSelectionObject()
    {
        if (_SelectionButtonInfo.UIButton == null)
        {
            return;
        }

        _SelectionButtonInfo.UIButton.gameObject.SetActive(false);
        UIPanel Panel = _SelectionButtonInfo.UIButton.gameObject.GetComponent<UIPanel>();

        // Without the UIPanel that UISelectionObject adds, the method returns here, before the
        // effect, parent and blocking object are handled.
        if(Panel == null)
        {
            return;
        }

        Destroy(Panel);

        _ClickEffect.transform.parent = null;
        _ClickEffect.SetActive(false);

        // With no saved parent there is nowhere to return the button to, so it is destroyed.
        if (_SelectionButtonInfo.UIButtonParent == null)
        {
            Destroy(_SelectionButtonInfo.UIButton.gameObject);
        }
        else
        {
            _SelectionButtonInfo.UIButton.gameObject.transform.parent = _SelectionButtonInfo.UIButtonParent;
            YMGlobalFunc.SetLayerRecursively(_SelectionButtonInfo.UIButton.gameObject, _SelectionButtonInfo.UIButtonLayer);
        }

        _SelectionButtonInfo.UIButton.gameObject.SetActive(true);

        if (_SelectionButtonInfo.UIBGBlockObject != null)
        {
            Destroy(_SelectionButtonInfo.UIBGBlockObject);
        }
    }

    protected YMTutorialJoystickController CreateTutorialJoystickController()
    {
        YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        
        if (LocalPlayer == null)
        {
            return null;
        }

        // The existing controller's data is read before the component is destroyed. It is then
        // given to a YMTutorialJoystickController added to the same GameObject, which the local
        // player then uses. The method returns null if the player or the controller is missing.
        YMJoystickController JoystickController = FindObjectOfType(typeof(YMJoystickController)) as YMJoystickController;
        
        if (JoystickController == null)
        {
            return null;
        }

        YMJoystickData Data = JoystickController.GetJoystickData();

        GameObject ChangeObject = JoystickController.gameObject; 
        Destroy(JoystickController);

        YMTutorialJoystickController TutorialJoystickController = ChangeObject.AddComponent<YMTutorialJoystickController>();
        TutorialJoystickController.StartController(LocalPlayer);
        TutorialJoystickController.SetJoystickData(Data);
        LocalPlayer.SetController(TutorialJoystickController);

        return TutorialJoystickController;
    }
}
