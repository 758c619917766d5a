/*
 * Scene-side holder of the joystick's references and tuning that YMJoystickController reads each
 * frame. Its back-reference is set by SetJoystickController. The rocket button handlers forward to
 * UpButtonDown and UpButtonUp and do nothing until that link exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class YMJoystickData : MonoBehaviour
{	
	public YMJoystickDragObject JoystickDragObject;

	private YMJoystickController _JoystickController;

	public UISprite FixLeftSprite;
	public UISprite FixRightSprite;
	public UISprite FixDownSprite;

	public UILabel Button1Label;
	public UILabel Button2Label;
	public UILabel Button3Label;

	/// <summary>
	/// Seconds allowed between releasing the stick and releasing it again for a direction to latch.
	/// </summary>
	public float DoubleClickTime = 0.3f;

    public List<GameObject> ChangeRightControllerObjects;
        
	//-----------------
	public void SetJoystickController(YMJoystickController JoystickController)
	{
		_JoystickController = JoystickController;
	}
	
	//---------------------
	public void RocketButtonDown()
	{
		if(null != _JoystickController)
			_JoystickController.UpButtonDown();
	}
	//-----------------
	public void RocketButtonUp()
	{
		if(null != _JoystickController)
			_JoystickController.UpButtonUp();
	}	
}
