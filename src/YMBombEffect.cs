/*
 * Spawns a bomb object at the local player's position when a bomb entry of the effect table is
 * activated. The effect then stays active for a duration read from the same entry, counted down
 * each frame.
 */
using UnityEngine;
using YMPacket;
using Shared;

public class YMBombEffect : YMCharacterEffectBase {
	// bomb Object.
	private YMBombObject _BombObject;
	
	public YMBombEffect() {
	}

	public override void Initialize(YMCharacterObject CharacterObject, YMEffectType EffectType) {
		base.Initialize(CharacterObject, EffectType);

		// Loaded once per effect instance and kept hidden until CreateBomb is called.
		GameObject BombObject = YMManagerOfManager.GetInstance().CreateAssetBundleObject(AssetBundleNames.CharacterItems, "P_Bomb");
		_BombObject = BombObject.GetComponent<YMBombObject>();
		_BombObject.gameObject.SetActive(false);
	}

	/// <summary>
	/// Param0 is the effect table key. A second activation is refused until the timer runs out.
	/// </summary>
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

		if(EffectTableData.EffectType != YMEffectType.YMET_BOMB) {
			return false;
		}

		// Value2 is in milliseconds, so 2500 gives 2.5 seconds.
		_TotalActiveTime = EffectTableData.Value2 * 0.001f;
		_ActiveTime = _TotalActiveTime;

		// Only a local player places a bomb, but any character still enters the active state.
		YMLocalPlayerObject LocalPlayerObject = _CharacterObject as YMLocalPlayerObject;
		if(LocalPlayerObject != null) {
			Vector3 LocalPlayerPosition = LocalPlayerObject.gameObject.transform.localPosition;
			_BombObject.CreateBomb(LocalPlayerPosition, EffectTableData.Value1);
		}

		_IsActive = true;

		return true;
	}

	public override void Update() {
		if(!_IsActive) {
			return;
		}
		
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
