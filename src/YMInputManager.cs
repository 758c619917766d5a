/*
 * Reads Unity input each tick and forwards pointer events to the local player's controller, using
 * touches on Android and iOS and the left mouse button elsewhere. It also latches an Escape key
 * release, which GetBackButtonDown reports once. SetEnableEnter switches the whole Tick off, so
 * while it is disabled neither Escape nor pointer input is seen.
 */
using System.Linq.Expressions;
using UnityEngine;
using Shared;

public class YMInputManager : YMManager
{
    static YMInputManager instance = null;

    /// <summary>
    /// Tick latches it, and the first GetBackButtonDown that reads it clears it.
    /// </summary>
    bool _BackButtonDown = false;

    bool EnableEnter = true;

    public YMInputManager()
    {
        instance = this;

        _IsUpdate = true;
    }

    public static YMInputManager GetInstance()
    {
        if (instance == null)
            Debug.LogError("New YMInputManager()");

        return instance;
    }

    public override void Tick(float fDeltaTime)
    {
        if (EnableEnter == false)
            return;

        if(Input.GetKeyUp(KeyCode.Escape))
        {
            _BackButtonDown = true;
        }

        UpdateMouse();
    }

    void UpdateMouse()
    {
        YMController Controller = null;

        // With no local player or no controller, no pointer input is forwarded.
        YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (LocalPlayer != null)
            Controller = LocalPlayer.GetController();

        if (Controller == null)
            return;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            UpdateMobile(Controller);
        else
            UpdatePC(Controller);
    }

    void UpdateMobile(YMController Controller)
    {
        if (Controller == null)
            return;

        // Every active touch goes to the same controller in index order.
        for (int i = 0; i < Input.touchCount; i++)
        {
            var Pos = Input.GetTouch(i).position;

            // A touch in its Began phase gets InputBegin; any other phase, Ended included, gets
            // InputMove, and an Ended touch then also gets InputEnd.
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                if (Controller != null)
                    Controller.InputBegin(Pos);
            }
            else
            {
                if (Controller != null)
                    Controller.InputMove(Pos);
            }

            if (Input.GetTouch(i).phase == TouchPhase.Ended)
            {
                if (Controller != null)
                    Controller.InputEnd(Pos);
            }
        }
    }

    void UpdatePC(YMController Controller)
    {
        if (Controller == null)
            return;

        // While the button is held, the press frame sends InputBegin and later frames send
        // InputMove; the release frame sends InputEnd.
        bool LeftButtonDown = Input.GetMouseButton(0);

        if (LeftButtonDown)
        {
            // mousePosition is a Vector3; assigning it to a Vector2 drops z.
            Vector2 Pos = Input.mousePosition;

            if (Input.GetMouseButtonDown(0))
            {
                if (Controller != null)
                    Controller.InputBegin(Pos);
            }
            else
            {
                if (Controller != null)
                    Controller.InputMove(Pos);
            }
        }
        else
        {
            Vector2 Pos = Input.mousePosition;

            if (Input.GetMouseButtonUp(0))
            {
                if (Controller != null)
                    Controller.InputEnd(Pos);
            }
        }
    }


    public bool GetBackButtonDown()
    {
        // Reading the flag clears it, so only one caller sees each Escape press.
        if (_BackButtonDown)
        {
            _BackButtonDown = false;

            return true;
        }

        return false;
    }

    public void SetEnableEnter(bool Enable)
    {
        EnableEnter = Enable;
    }
}
