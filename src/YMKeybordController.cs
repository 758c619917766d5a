/*
 * Maps arrow keys to movement flags, adds debug shortcuts, and wraps the joystick with lock
 * switches for tutorials. Up is edge-triggered by key down and key up. Down, Left and Right are
 * set while held but cleared only by ResetPCKeybord, so both methods must run for held keys to
 * release. The tutorial controller checks its locks before calling the base joystick behavior.
 */
using UnityEngine;
using System;

public class YMKeybordController : YMController
{
	protected bool _IsKeyDown = false;
	/// <summary>
	/// _IsKeyDown is reset on each call and set whenever any arrow event fires in this frame,
	/// including the Up release.
	/// </summary>
	public virtual void UpdatePCKeybord()
	{
		_IsKeyDown = false;
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			_Up = true;
			_IsKeyDown = true;
		}

		if (Input.GetKeyUp(KeyCode.UpArrow))
		{
			_Up = false;
			_IsKeyDown = true;
		}

		if (Input.GetKey(KeyCode.DownArrow))
		{
			_Down = true;
			_IsKeyDown = true;
		}

		if (Input.GetKey(KeyCode.LeftArrow))
		{
			_Left = true;
			_IsKeyDown = true;
		}

		if (Input.GetKey(KeyCode.RightArrow))
		{
			_Right = true;
			_IsKeyDown = true;
		}
	}

	/// <summary>
	/// Up is not touched here because its key-up event in UpdatePCKeybord already clears it.
	/// </summary>
	public void ResetPCKeybord()
	{
		if (!Input.GetKey(KeyCode.DownArrow))
		{
			_Down = false;
		}

		if (!Input.GetKey(KeyCode.LeftArrow))
		{
			_Left = false;
		}

		if (!Input.GetKey(KeyCode.RightArrow))
		{
			_Right = false;
		}
	}

	/// <summary>
	/// Debug toggles fire on function-key release. F5 steps the language and wraps from YML_MAX
	/// back to YML_KOREAN, and F8 zeroes the week score and sets the reset flag.
	/// </summary>
	private void TestKey()
	{
		if (Input.GetKeyUp(KeyCode.F2))
		{
			YMLogManager.GetInstance().SetShowDebugLog(!YMLogManager.GetInstance().GetShowDebugLog());
		}
		if (Input.GetKeyUp(KeyCode.F3))
		{
			YMLogManager.GetInstance().SetShowTileLog(!YMLogManager.GetInstance().GetShowTileLog());
		}
		if (Input.GetKeyUp(KeyCode.F4))
		{
			// 충돌 처리 연산 처리 체크용
			YMObjectManager.GetInstance().ShowCollision = !YMObjectManager.GetInstance().ShowCollision;
		}
		if (Input.GetKeyUp(KeyCode.F5))
		{
			// Language 바
			YMLanguage Lang = YMSettingManager.GetInstance().GetLanguage();
			
			Lang++;
			
			if (Lang == YMLanguage.YML_MAX)
				Lang = YMLanguage.YML_KOREAN;
			
			YMSettingManager.GetInstance().SetLanguage(Lang);
		}
		if (Input.GetKeyUp(KeyCode.F6))
		{
			// 몬스터 생성
			YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
			if (LocalPlayer == null)
			{
				return;
			}
			
			Debug.Log("Debug Create Monster Object");
			YMMonsterObject MonsterObject = YMObjectManager.GetInstance().CreateMonsterObject(14);
			MonsterObject.SetSpawnPoint(LocalPlayer.GetCurrentPoint());
			MonsterObject.Initialize();
		}
		if (Input.GetKeyUp(KeyCode.F7))
		{
			// 플레이어의 위치에 광물을 드롭
			YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
			if (LocalPlayer == null)
			{
				return;
			}

			LocalPlayer.DropMineralObject();
		}
		if (Input.GetKeyUp(KeyCode.F8))
		{
			// 주간 점수 리셋 ( 디버그 )
			YMUserDataManager.GetInstance().IsResertWeekScore = true;
			YMUserDataManager.GetInstance().UserInfo.WeekScore = 0;
		}
		if (Input.GetKeyUp(KeyCode.F9))
		{
			//커넥션 끊김 ( 디버그 )
			MonoSingleton<YMMMServer>.Instance.UserSock.Disconnect();
		}
		if (Input.GetKeyUp(KeyCode.F10))
		{
			YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
			if (LocalPlayer == null)
			{
				return;
			}
		}
		if (Input.GetKeyUp(KeyCode.F11))
		{
			YMUIGameOverPopupInfo UIPopupInfo = new YMUIGameOverPopupInfo();
			YMUIPopupManager.GetInstance().Popup(UIPopupInfo);
		}
	}
}



public class YMMouseController : YMController
{

}

public class YMTutorialJoystickController : YMJoystickController
{
	public bool LockRocket = false;
	public bool LockDrill = false;
	public bool LockUseItem = false;
	public bool LockPickingObject = false;
	
	protected override void UpdateController()
	{
		base.UpdateController();
		// Runs after the base update, so a Down input it set is cleared in the same frame.
		if (LockDrill)
		{
			_Down = false;
		}
	}
	
	public override void UpButtonDown()
	{
		if (LockRocket)
		{
			return;
		}

		base.UpButtonDown();
	}
	
	/// <summary>
	/// The click ends on the item lock, a locked controller, a missing local player, or a sender
	/// that is not an item button. Otherwise the button's TestItemID is used and the use-item sound
	/// plays.
	/// </summary>
	public override void ButtonClick(UnityEngine.Object InObject)
	{
		if (LockUseItem)
		{
			return;
		}

		if (_IsControllerLock)
		{
			return;
		}
		
		if (_LocalPlayerObject == null)
		{
			return;
		}

		YMUIControlItemButton ControlItemButton = InObject as YMUIControlItemButton;

		if (ControlItemButton == null)
		{
			return;
		}

		_LocalPlayerObject.UseItem(YMUserDataManager.GetInstance().USN, ControlItemButton.TestItemID);
		_LocalPlayerObject.PlaySound(YMGlobalUI.GetInstance().SoundUseItem, 1.0f);
	}
	
	/// <summary>
	/// Returning null turns off object picking while locked.
	/// </summary>
	protected override YMPickingObject GetPickObject(Vector2 TouchPos)
	{
		if (LockPickingObject)
		{
			return null;
		}

		return base.GetPickObject(TouchPos);
	}
}
