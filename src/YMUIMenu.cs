/*
 * Drives the in-game slide-out menu. Opening it from a running game first pauses the player and
 * monsters and saves the map over the network. The menu slides open only once the save reports
 * success, while a game that is already paused opens it at once. Each menu entry opens its popup
 * and slides the menu closed, and the menu items are hidden only when the closing tween calls
 * MenuAnimationEnd. Buff and option buttons are added to the grid at start and bound to handler
 * methods by name.
 */
using UnityEngine;
using YMDebugDLL;

public class YMUIMenu : MonoBehaviour 
{
	public TweenPosition	MenuAnimtaion;

	public GameObject		MenuItems;
	public GameObject		OpenButton;
	public GameObject		CloseButton;
    public UIGrid           MenuGrid;
	public GameObject		MasterButtonPrefab;
    public GameObject       OptionButtonPrefab;
    public GameObject       BuffButtonPrefab;

    public YMUIMainAnimation UIMainAnimation;

	public UIButton			CharacterButton;
	public UIButton			BagButton;
	public UIButton			MisssionButton;
	public UIButton			MailButton;

    public bool IsOpen { get; private set; }

	// Use this for initialization
	void Start () 
	{
        // Starts closed: items hidden and the tween played in reverse toward its closed position.
        IsOpen = false;
        MenuItems.SetActive(false);
		MenuAnimtaion.PlayReverse();

        // The buff button is added only when the user data manager enables it, and before the
        // option button.
        if (YMUserDataManager.GetInstance().ShowBuffMenu)
        {
            AddButton(BuffButtonPrefab, "MenuBuffClick");
        }
        AddButton(OptionButtonPrefab, "MenuOptionClick");


        if (MenuGrid != null)
        {
            MenuGrid.Reposition();
        }
	}

    void Update()
    {
        // While the menu is closed and no middle-layer popup is showing, PlayMainUI(true) is
        // called on every frame that UIMainAnimation.IsPaly is true.
        if (UIMainAnimation.IsPaly && !IsOpen && !YMUIPopupManager.GetInstance().GetIsShowPopup(YMUIPopupLayer.MIDDLE))
        {
            UIMainAnimation.PlayMainUI(true);
        }
    }

    void AddButton(GameObject ButtonPrefab, string EventName)
    {
        if (MenuGrid == null)
        {
            return;
        }

        GameObject objTemp = NGUITools.AddChild(MenuGrid.gameObject, ButtonPrefab);
        if (objTemp == null)
        {
            return;
        }

        UIButton uiButton = objTemp.GetComponent<UIButton>();
        if (uiButton == null)
        {
            return;
        }

        // The handler is bound by method name, so EventName must match a method on this class,
        // such as MenuBuffClick or MenuOptionClick.
        uiButton.onClick.Add(new EventDelegate(this, EventName));
    }

    public void MenuClick()
    {
		// If the save manager is missing or the save fails, the game stays paused and the menu
		// stays closed; the menu opens only from SaveAck.
		if (YMPauseManager.GetInstance().GetIsPause() == false)
		{
            YMPauseManager.GetInstance().VisiblePauseObject(true);

            if (YMSaveManager.GetInstance() != null)
            {
                YMDebug.Log(YMLogType.YMLT_CONNECT, "Save Start");
                YMSaveManager.GetInstance().SaveNetworkMap(this.SaveAck);
            }
            else
            {
                YMDebug.Log(YMLogType.YMLT_WARNING, "YMSaveManager.GetInstance() NULL ");
            }
		}
		else
		{
            // An already paused game requests no save, and the menu opens at once.
            this.ShowMenu();
		}
    }

    private void SaveAck(bool IsSuccess)
    {
        if (IsSuccess)
        {
            this.ShowMenu();
        }
    }

    private void ShowMenu()
    {
        IsOpen = true;

        MenuItems.SetActive(true);
        MenuAnimtaion.PlayForward();

        OpenButton.SetActive(false);
        CloseButton.SetActive(true);

        // PlayMainUI(false) is called only when the main animation isn't already running.
        if (!UIMainAnimation.IsPaly)
		{
            UIMainAnimation.PlayMainUI(false);
		}

        // Opening the menu also cancels the player UI button in the current game scene; outside a
        // game scene this does nothing.
        this.ClosePlayerUIButton();
    }

    void ClosePlayerUIButton()
    {
        YMGameScene gameScene = YMSceneManager.GetInstance().GetCurrentScene() as YMGameScene;
        if (gameScene == null)
        {
            return;
        }

        if (gameScene.UIGameScene == null)
        {
            return;
        }

        gameScene.UIGameScene.UIPlayerUIButton.CancelClick();
    }

    void MenuClose(bool IsPause = false)
    {
        IsOpen = false;

        MenuAnimtaion.PlayReverse();

        OpenButton.SetActive(true);
        CloseButton.SetActive(false);
    }

	public void MenuCloseClick()
	{
		MenuClose();
	}

    /// <summary>
    /// Each menu entry follows the same order: open its popup, slide the menu closed, log the
    /// click.
    /// </summary>
    public void MenuCharacterClick()
    {
        YMUICharacterInfoPopupInfo popupInfo = new YMUICharacterInfoPopupInfo();
        
        YMUIPopupManager.GetInstance().Popup(popupInfo);

        this.MenuClose(true);

        YMDebug.Log(YMLogType.YMLT_RANKKING, "MenuCharacterClick");
    }

	public void MenuBagClick()
	{
        YMUIBagPopupInfo popupInfo = new YMUIBagPopupInfo();
        
        YMUIPopupManager.GetInstance().Popup(popupInfo);

		this.MenuClose(true);

		YMDebug.Log(YMLogType.YMLT_RANKKING, "MenuBagClick");
	}

	public void MenuMissionClick()
	{
        YMUIQuestPopupInfo popupInfo = new YMUIQuestPopupInfo();
        
        YMUIPopupManager.GetInstance().Popup(popupInfo);

		this.MenuClose(true);

		YMDebug.Log(YMLogType.YMLT_RANKKING, "MenuMissionClick");
	}

	public void MenuMailClick()
	{
        YMUIMailPopupInfo popupInfo = new YMUIMailPopupInfo();
        
        YMUIPopupManager.GetInstance().Popup(popupInfo);

		this.MenuClose(true);

		YMDebug.Log(YMLogType.YMLT_RANKKING, "MenuMailClick");
	}


    public void MenuOptionClick()
    {
        YMUIOptionPopupInfo popupInfo = new YMUIOptionPopupInfo();

        YMUIPopupManager.GetInstance().Popup(popupInfo);

        this.MenuClose(true);

        YMDebug.Log(YMLogType.YMLT_RANKKING, "MenuOptionClick");
    }

    public void MenuBuffClick()
    {
        YMUINewBuffPopupInfo popupInfo = new YMUINewBuffPopupInfo();

        YMUIPopupManager.GetInstance().Popup(popupInfo);

        this.MenuClose(true);

        YMDebug.Log(YMLogType.YMLT_RANKKING, "MenuBuffClick");
    }

	// Master Button Events
	public void MasterClick()
	{
	}

	// Called by TweenPosition Animation
	public void MenuAnimationEnd()
	{
		// Runs at the end of both tween directions; the items are hidden only when it runs after a
		// close.
		if (IsOpen == false)
		{
			MenuItems.SetActive(false);
		}
	}

    public bool GetIsOpen()
    {
        return IsOpen;
    }
}
