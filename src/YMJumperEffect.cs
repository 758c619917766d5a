/*
 * Locks the local player's controller, plays a portal particle and moves the player to the map's
 * start position after a delay. The controller is unlocked when the total duration ends. In the
 * effect table entry, Value0 is the total time and Value1 the delay, both in milliseconds.
 */
using UnityEngine;
using Shared;
using YMPacket;

public class YMJumperEffect : YMCharacterEffectBase {
	/// <summary>
	/// Seconds left before the teleport.
	/// </summary>
	private float _DelayTime;
	/// <summary>
	/// Set once the teleport has run, so it happens only once per activation.
	/// </summary>
	private bool _IsUsed;

	public YMJumperEffect() {
	}

	public override bool Active(int Param0, int Param1) {
		if(_IsActive) {
			return false;
		}
		
		int EffectIndex = Param0;
		
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_EFFECT) as YMEffectTable;
		if(EffectTable == null) {
			return false;
		}
		if(!EffectTable.TableData.ContainsKey(EffectIndex)) {
			return false;
		}
		YMEffectTable.YMEffectTableData EffectTableData = EffectTable.TableData[EffectIndex];
		if(EffectTableData.EffectType != YMEffectType.YMET_JUMPER) {
			return false;
		}

		_TotalActiveTime = EffectTableData.Value0 * 0.001f;
		_ActiveTime = _TotalActiveTime;
		_DelayTime = EffectTableData.Value1 * 0.001f;
		_IsUsed = false;

		YMLocalPlayerObject LocalPlayerObject = _CharacterObject as YMLocalPlayerObject;
		// A non-local character fails here, after the timers are set but before the controller is
		// locked.
		if(LocalPlayerObject == null) {
			return false;
		}

		YMController Controller = LocalPlayerObject.GetController();
		if(Controller) {
			Controller.SetContrllerLock(true);
		}

		// portal effect
		YMParticleManager.GetInstance().PlayEffect(ParticlePath.Portal, LocalPlayerObject.gameObject);

		_IsActive = true;

		return true;
	}
	
	public override void Update() {
		if(!_IsActive) {
			return;
		}

		// The delay is checked before the duration within the same frame. With Value0 3000 and
		// Value1 1000, the player teleports at 1 second and is unlocked at 3. A delay longer than
		// the total never teleports.
		if(!_IsUsed) {
			_DelayTime -= YMManagerOfManager.DeltaTime;
			if(_DelayTime <= 0f) {
				_IsUsed = true;
				Teleport();
			}
		}

		_ActiveTime -= YMManagerOfManager.DeltaTime;
		
		if(_ActiveTime <= 0f) {
			Deactivate();
		}
	}

	private void Teleport() {
		YMLocalPlayerObject LocalPlayerObject = _CharacterObject as YMLocalPlayerObject;
		if(LocalPlayerObject != null) {
			// start position
			YMPoint StartPosition = YMMapManager.GetInstance().GetStartPosition();
			LocalPlayerObject.SetPos(StartPosition);
		}
	}

	/// <summary>
	/// Unlocks the controller that Active locked.
	/// </summary>
	public override void Deactivate() {
		YMLocalPlayerObject LocalPlayerObject = _CharacterObject as YMLocalPlayerObject;

		YMController Controller = LocalPlayerObject.GetController();
		if(Controller) {
			Controller.SetContrllerLock(false);
		}

		_IsActive = false;
		_ActiveTime = 0;
		_TotalActiveTime = 0;
	}
}
