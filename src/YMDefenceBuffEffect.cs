/*
 * Raises the character's DEFENCE effect stat by a percentage of its defense for a set time and
 * shows a particle while active. The added amount is kept so it can follow defense changes each
 * frame and be taken back exactly on deactivation.
 */
using UnityEngine;
using Shared;
using YMPacket;

public class YMDefenceBuffEffect : YMCharacterEffectBase {
	private GameObject _PowerParticle;
    private int _AddDefence;
	private float _Percent;
	
	public YMDefenceBuffEffect() {
	}

	/// <summary>
	/// Activating while active ends the running buff first, so the new entry restarts the timer
	/// instead of being refused.
	/// </summary>
	public override bool Active(int Param0, int Param1) {
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_EFFECT) as YMEffectTable;
		if(EffectTable == null) {
			return false;
		}
		
		if(!EffectTable.TableData.ContainsKey(Param0)) {
			return false;
		}

		if(EffectTable.TableData[Param0].EffectType != YMEffectType.YMET_DEFENCE_UP) {
			return false;
		}

		if(_IsActive) {
			Deactivate();
		}
		
		// Value0 is a percent and Value1 is in milliseconds, so 25 gives 0.25 and 10000 gives 10
		// seconds.
		_Percent = EffectTable.TableData[Param0].Value0 * 0.01f;
		_TotalActiveTime = EffectTable.TableData[Param0].Value1 * 0.001f;

		// A zero or negative duration fails even though any running buff was already ended above.
		if(_TotalActiveTime <= 0f)
		{
			return false;
		}
		
		_ActiveTime = _TotalActiveTime;
		
		// Created on first activation, then only toggled on and off.
		if(_PowerParticle == null) {
			_PowerParticle = YMParticleManager.GetInstance().PlayEffect(ParticlePath.DefenceUp, _CharacterObject.gameObject);
		}
		
		if(_PowerParticle != null) {
			_PowerParticle.SetActive(true);
		}

        // Defense 153 at 0.25 gives 38.25, which truncates to 38.
        _AddDefence = (int)((int)_CharacterObject.CharacterDefense * _Percent);
        _CharacterObject._EffectStat[(int)YMStatType.DEFENCE] += _AddDefence;

		_IsActive = true;
		
		return true;
	}

	public override void Update() {
		if(!_IsActive) {
			return;
		}

        // If defense moves from 153 to 200, the bonus goes from 38 to 50. The old 38 is subtracted
        // and 50 added, so the stat never holds both.
        int UpdateAddDefense = (int)((int)_CharacterObject.CharacterDefense * _Percent);
        if (UpdateAddDefense != _AddDefence) {
            _CharacterObject._EffectStat[(int)YMStatType.DEFENCE] -= _AddDefence;
            _CharacterObject._EffectStat[(int)YMStatType.DEFENCE] += UpdateAddDefense;

            _AddDefence = UpdateAddDefense;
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
		if(_PowerParticle != null) {
			_PowerParticle.SetActive(false);
		}

        // Removes exactly the last bonus added.
        _CharacterObject._EffectStat[(int)YMStatType.DEFENCE] -= _AddDefence;
        _AddDefence = 0;
	}
}
