/*
 * Adds a fixed amount to the local player's O2 when an HP entry of the effect table is activated,
 * capped at the player's maximum, and plays a potion particle. The entry's duration then keeps the
 * effect active, which refuses further activations until it runs out.
 */
using UnityEngine;
using Shared;
using YMPacket;

public class YMHPEffect : YMCharacterEffectBase {
	
	public YMHPEffect() {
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
		if(EffectTableData.EffectType != YMEffectType.YMET_HP) {
			return false;
		}
		
		// Value1 is in milliseconds, so 3000 gives 3 seconds.
		_TotalActiveTime = EffectTableData.Value1 * 0.001f;
		_ActiveTime = _TotalActiveTime;

		// Only a local player gains O2. The particle and the active state apply to any character.
		YMLocalPlayerObject LocalPlayerObject = _CharacterObject as YMLocalPlayerObject;
		if(LocalPlayerObject != null) {
			// With O2 at 80, a Value0 of 30 and a maximum of 100, O2 first becomes 110 and is then
			// capped to 100.
			int PotionPoint = EffectTableData.Value0;
			LocalPlayerObject.GetPlayerInfo().O2 += PotionPoint;

			int MaxO2 = LocalPlayerObject.GetMaxO2();
			if(LocalPlayerObject.GetPlayerInfo().O2 > MaxO2) {
				LocalPlayerObject.GetPlayerInfo().O2 = MaxO2;
			}
		}

		// potion effect..
		YMParticleManager.GetInstance().PlayEffect(ParticlePath.Potion, _CharacterObject.gameObject);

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
