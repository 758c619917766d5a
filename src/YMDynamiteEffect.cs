/*
 * Places a dynamite object at the local player's position, with a range and the owning character,
 * when a dynamite entry of the effect table is activated. The effect then stays active for a
 * duration from that entry.
 */
using UnityEngine;
using Shared;
using YMPacket;

public class YMDynamiteEffect : YMCharacterEffectBase {
	// dynamite object
	private YMDynamiteObject _DynamiteObject;

	public YMDynamiteEffect() {
	}

	// initialize
	public override void Initialize(YMCharacterObject CharacterObject, YMEffectType EffectType) {
		base.Initialize(CharacterObject, EffectType);
		
		// Loaded once and kept hidden until CreateBomb is called.
		GameObject DynamiteObject = YMManagerOfManager.GetInstance().CreateAssetBundleObject(AssetBundleNames.CharacterItems, "P_Dynamite");
		_DynamiteObject = DynamiteObject.GetComponent<YMDynamiteObject>();
		_DynamiteObject.gameObject.SetActive(false);
	}
	
	// active
	public override bool Active(int Param0, int Param1) {
		if(_IsActive) {
			return false;
		}
		
		// Param0 is the effect table key. Value0 is the explosion range and Value1 the duration in
		// milliseconds.
		int EffectIndex = Param0;
		
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_EFFECT) as YMEffectTable;
		if(EffectTable == null) {
			return false;
		}

		if(!EffectTable.TableData.ContainsKey(EffectIndex)) {
			return false;
		}
		YMEffectTable.YMEffectTableData EffectTableData = EffectTable.TableData[EffectIndex];

		if(EffectTableData.EffectType != YMEffectType.YMET_DYNAMITE) {
			return false;
		}

		_TotalActiveTime = EffectTableData.Value1 * 0.001f;
		_ActiveTime = _TotalActiveTime;

		// A falling or rocket-using player makes this return false before _IsActive is set, so
		// activation can be retried at once. A non-local character becomes active without placing
		// anything.
		YMLocalPlayerObject LocalPlayerObject = _CharacterObject as YMLocalPlayerObject;
		if(LocalPlayerObject != null) {
			// check falling state
			if(LocalPlayerObject.IsFalling() || LocalPlayerObject.UsingRocket()) {
				return false;
			}
			
			int ExplosionRange = EffectTableData.Value0;
			Vector3 LocalPlayerPosition = LocalPlayerObject.gameObject.transform.localPosition;

			_DynamiteObject.CreateBomb(LocalPlayerPosition, ExplosionRange, _CharacterObject);
		}

		_IsActive = true;

		return true;
	}
	
	// update
	public override void Update() {
		if(!_IsActive) {
			return;
		}
		
		// Counts down with the shared frame delta until Deactivate clears the timers.
		_ActiveTime -= YMManagerOfManager.DeltaTime;
		
		if(_ActiveTime <= 0f) {
			Deactivate();
		}
	}
	
	public override void Deactivate() {
		_IsActive = false;
		_ActiveTime = 0;
		_TotalActiveTime = 0;
	}
}
