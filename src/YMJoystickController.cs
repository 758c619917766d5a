/*
 * Turns an on-screen stick into left, right and down flags, and turns screen touches into picks of
 * scene objects. Each frame, Update first derives the flags from the stick or the inherited
 * keyboard state. It then clears them if the controller is locked, mirrors the layout when the
 * hand setting changes, and shows the fixed-direction sprites. SetJoystickData must run before
 * Update, because every frame dereferences _JoystickData. StartController supplies the player that
 * item buttons act on. Touch begin and move publish the object under the finger to the object
 * manager, and touch end triggers whatever is under the release point.
 */
using UnityEngine;

public class YMJoystickController : YMKeybordController
{
	protected YMJoystickData _JoystickData;
	protected YMLocalPlayerObject _LocalPlayerObject;
	private Vector3 LastDir = Vector3.zero;

	/// <summary>
	/// Double-tap window countdown. UpdateController decrements it every frame and refills it to
	/// DoubleClickTime on any idle-stick frame that still has a direction flag set, such as the
	/// frame the stick is released.
	/// </summary>
	private float CheckDoubleClickTime;

    /// <summary>
    /// Latched direction. While it is true, idle-stick frames keep the current flags instead of
    /// clearing them, and Update shows the matching fix sprites.
    /// </summary>
    private bool _FixController;

    private tk2dCamera _TargetCamera;

    private YMPickingObject _BeginPickingObject;

    bool _IsRightController;
    //--------------------
    public YMJoystickController()
	{
	}
	//--------------------
	public override void StartController(YMLocalPlayerObject InPlayerObject)
	{
		_LocalPlayerObject =InPlayerObject;
	}
	//-----------------
	public void SetJoystickData(YMJoystickData InJoystickData)
	{
		_JoystickData = InJoystickData;
		_JoystickData.SetJoystickController(this);
	}
	//---------------------
	//---------------------
	override public void Reset()
	{		
	    _FixController = false;
        _Up = false;
		_Down = false;
		_Left = false;
		_Right = false;
		_Stop = false;
	}
	//----------------
	//----------------
	public void Update()
	{		
		// The order matters: the lock check runs after the flags are computed, so a locked
		// controller ends every frame with all flags false and no latch.
		UpdateController();		
	    UpdateLock();

        // 대칭 설정 상태 체크
        CheckSymmetryController(YMSettingManager.GetInstance().IsRightController);

        // The sprites are only switched on for flags that are set. They are all switched off once
        // the latch drops.
        if (_FixController)
        {
            if(_Left)
                _JoystickData.FixLeftSprite.gameObject.SetActive(true);
            if(_Right)
                _JoystickData.FixRightSprite.gameObject.SetActive(true);
            if(_Down)
                _JoystickData.FixDownSprite.gameObject.SetActive(true);
        }
        else
        {
            _JoystickData.FixLeftSprite.gameObject.SetActive(false);
            _JoystickData.FixRightSprite.gameObject.SetActive(false);
            _JoystickData.FixDownSprite.gameObject.SetActive(false);
        }       
	}
	//-------------------
	public void UpdateLock()
    {
        // Reset clears all five flags and the latch, so holding the lock discards stick input each
        // frame rather than pausing it.
        if(_IsControllerLock == false)
            return;
        
        Reset();
    }
	//----------------------
	//----------------------
    protected virtual void UpdateController()
	{		        
		// 기본 컨트롤
	    CheckDoubleClickTime -= Time.deltaTime;
	    // ConrollerDir stays zero until the finger is at least MinRound from the stick centre, so
	    // small drags also take this idle branch.
	    if(_JoystickData.JoystickDragObject.ConrollerDir == Vector3.zero)
	    {
	        UpdatePCKeybord();
	        // When the inherited keyboard state reports a key down, the latch is dropped and the
	        // method returns early. The flags are left untouched this frame.
	        if(_IsKeyDown == true)
            {
                _FixController = false;
                ResetPCKeybord();
                return;
            }
            
            
	        // Example with DoubleClickTime 0.3. Push right and release: on the release frame the
	        // timer is refilled to 0.3 and the flags are cleared. Push right again and release 0.2
	        // s later: the timer is still about 0.1, so the latch is set, the timer is refilled,
	        // and _Right stays true.
	        if(false == _FixController)
	        {
	            if(0.0f < CheckDoubleClickTime)
                {
	                _FixController = true;                    
                }
                
                if(_Right == true ||  _Left == true ||  _Down == true)
					CheckDoubleClickTime = _JoystickData.DoubleClickTime;
			}	               
            else
            {
                // MinConrollerDir becomes non-zero on any new press or drag of the stick, even
                // inside MinRound. Touching the stick therefore drops the latch, and the flags are
                // cleared just below.
                if(_JoystickData.JoystickDragObject.MinConrollerDir != Vector3.zero)
                {
		            _FixController = false;
                }
            }
			    
            // Without the latch, an idle stick produces no direction, so the flags last set by the
            // stick do not linger.
            if(false == _FixController)
            {
                _Right = false;
		        _Left = false;
		        _Down = false;		            	            
			}
			                        	        	                
		    return;
	    }
	    
		_FixController = false;
		
		// Each axis flag is set when the stick direction lies within 45 degrees of that axis. For
		// a direction of (0.8, -0.6, 0), the angle to right is about 36.9 degrees, so _Right is
		// set. The angle to down is about 53.1 degrees, so _Down is not. The stick never sets _Up.
		float AngleRight = Vector3.Dot(_JoystickData.JoystickDragObject.ConrollerDir ,Vector3.right);
		if(AngleRight >= 0.0f)
		{
			float Angle = Mathf.Acos(AngleRight) * Mathf.Rad2Deg;
			if(Angle <= 45)
			{
				_Right = true;
				
			}
			else
			{
				_Right = false;
				
			}
		}
		else
		{
			_Right = false;
		}

		float AngleLeft = Vector3.Dot(_JoystickData.JoystickDragObject.ConrollerDir ,Vector3.left);
		if(AngleLeft >= 0.0f)
		{
			float Angle = Mathf.Acos(AngleLeft) * Mathf.Rad2Deg;
			if(Angle <= 45)
			{
				_Left = true;
			}
			else
			{
				_Left = false;
			}
		}
		else
		{
			_Left = false;
		}

		float AngleDown = Vector3.Dot(_JoystickData.JoystickDragObject.ConrollerDir , Vector3.down);
		if(AngleDown >= 0.0f)
		{
			float Angle = Mathf.Acos(AngleDown) * Mathf.Rad2Deg;
			if(Angle <= 45)
			{
				_Down = true;
				
			}
			else
			{
				_Down = false;
				
			}
		}
		else
		{
			_Down = false;
		}    
	}
    //------------------
    //------------------
    public void CheckSymmetryController(bool InRightController)
    {
        // 변화 없으면 리턴
        if (_IsRightController == InRightController)
            return;
        
        // The stored side starts false. If the setting is already true, the first Update flips the
        // objects once. Each later change flips them again, so two toggles restore the original
        // scale.
        _IsRightController = InRightController;
        
        // 프레임 위치 바꾸기
        for (int i = 0; i < _JoystickData.ChangeRightControllerObjects.Count; i++)
        {            
            Vector3 Temp = _JoystickData.ChangeRightControllerObjects[i].gameObject.transform.localScale;
            Temp.x *= -1;
            _JoystickData.ChangeRightControllerObjects[i].gameObject.transform.localScale = Temp;
        }
    }

	//------------------
	public virtual void UpButtonDown()
	{
		// The up input cancels down and the latch, so a latched direction does not continue
		// through an up press.
		_Up = true;
		_Down = false;
		_FixController = false;		
	}
	//-----------------
	public virtual void UpButtonUp()
	{
		_Up = false;
		_Down = false;
		_FixController = false;
	}
    //-----------------
	public override void ButtonClick(Object InObject)
	{
		// The lock, a missing player, a non-item button or an empty slot each end the click
		// without effect.
		if(_IsControllerLock == true)
			return;

		if(null == _LocalPlayerObject)
			return;

		YMUIControlItemButton UIButton = InObject as YMUIControlItemButton;
		if(null == UIButton)
			return;

		YMBagItemObject BagItemObject = UIButton.CurrentBagItemObject;
		if(null == BagItemObject)
			return;

        // The save record and the sound follow only when UseItem reports success; the record
        // counts one use of the slot's unique item ID.
        if (_LocalPlayerObject.UseItem(YMUserDataManager.GetInstance().USN, BagItemObject.ItemID, 0,true))
        {
            YMSaveItemManager.GetInstance().UsedItem(BagItemObject.ItemUniqueID, 1);
            _LocalPlayerObject.PlaySound(YMGlobalUI.GetInstance().SoundUseItem, 1.0f);
        } 
		
	}
    //---------------
    //---------------
	protected virtual YMPickingObject GetPickObject(Vector2 TouchPos)
    {	
	    // No pick while paused, while a popup or waiting message shows, or while the pointer is
	    // over NGUI UI. In those cases touches on the world are ignored.
	    if(YMPauseManager.GetInstance().GetIsPause() == true)
		    return null;
    	
	    if(YMUIPopupManager.GetInstance().GetIsShowPopup() == true)
		    return null;

	    if(true == UICamera.isOverUI)
		    return null;

        if (YMWaitingManager.GetInstance().IsVisibleWaitingMessage == true)
            return null;       
    	
	    // The tk2dCamera is searched once and cached. If none exists, every pick returns null, and
	    // the search is repeated on the next call.
	    if(null == _TargetCamera)
            _TargetCamera = Object.FindObjectOfType(typeof(tk2dCamera)) as tk2dCamera;
        
        if(null == _TargetCamera)
            return null;    
                
        YMPickingObject PickingObject = null;    
        
        RaycastHit TempHit;
        // Rays use TouchPos, so with several touches the pick follows the touch that was passed in.
        Ray TempRay = _TargetCamera.ScreenCamera.ScreenPointToRay(TouchPos);
        
	    // Only the first collider hit is checked. A hit on an object without YMPickingObject
	    // yields null, even when a pickable object lies behind it.
	    if(Physics.Raycast(TempRay, out TempHit))
        {
            PickingObject = TempHit.collider.gameObject.GetComponent<YMPickingObject>();            
			
        }            
            
        return PickingObject;
    }
    //------------------
    public override void InputBegin(Vector2 TouchPos)
    {
        // _BeginPickingObject is stored here. InputEnd picks again at the release point instead of
        // reusing it.
        _BeginPickingObject = GetPickObject(TouchPos);    
        YMObjectManager.GetInstance().CurrentPickingObject = _BeginPickingObject;
    }
    //---------------
    public override void InputMove(Vector2 TouchPos)
    {
        YMPickingObject PickingObject = GetPickObject(TouchPos);
        YMObjectManager.GetInstance().CurrentPickingObject = PickingObject;
    }
    //-----------------
    public override void InputEnd(Vector2 TouchPos)
    {
        // The object under the finger at release gets OnPicking. The highlight is cleared whether
        // or not anything was picked.
        YMPickingObject PickingObject = GetPickObject(TouchPos);
        if(null != PickingObject)
        {
            PickingObject.OnPicking();
        }
        
        YMObjectManager.GetInstance().CurrentPickingObject = null;
    }
    //--------------------
	public YMJoystickData GetJoystickData() { return _JoystickData; }   
}
