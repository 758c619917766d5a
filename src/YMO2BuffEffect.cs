/*
 * Timed oxygen buff. Active accepts only an O2_UP effect row, reads Value0 as a percent and Value1
 * as milliseconds, and shows a particle. It then adds that percent of the local player's MaxO2 to
 * the character's O2 effect stat. Update recomputes the bonus each frame so it follows MaxO2
 * changes, and counts the timer down. Deactivate hides the particle and subtracts the bonus that
 * was last added.
 */
using UnityEngine;

// O2증가
public class YMO2BuffEffect : YMCharacterEffectBase
{
	private GameObject _PowerParticle;	
	private int _AddO2;
    private float _Percent;
    //---------------------
    // 이펙트 발동
	override public bool Active(int Param0, int Param1)
	{		
		int EffectID = Param0;
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_EFFECT) as YMEffectTable;
		if(null == EffectTable)
            return false;
		if(false==EffectTable.TableData.ContainsKey(EffectID))
            return false;		
		if(EffectTable.TableData[EffectID].EffectType!=YMPacket.YMEffectType.YMET_O2_UP)
            return false;

        // Reactivating removes the running bonus first, so bonuses do not stack and the timer
        // restarts.
        if(_IsActive == true)
			Deactivate();

        // Example: Value0 25 and Value1 10000 give 0.25 and a 10 s duration.
        _Percent = EffectTable.TableData[EffectID].Value0 * 0.01f;

        _TotalActiveTime = EffectTable.TableData[EffectID].Value1 * 0.001f;
		// A zero or negative duration rejects the call. If the buff was running, it has already
		// been deactivated above.
		if(_TotalActiveTime<=0.0f)
			return false;

		_ActiveTime = _TotalActiveTime;

		// The particle is created on first activation and then only toggled on later activations.
		if(_PowerParticle == null)
		    _PowerParticle = YMParticleManager.GetInstance().PlayEffect(ParticlePath.O2Up, _CharacterObject.gameObject);;
		if(_PowerParticle != null)
		    _PowerParticle.SetActive(true);

        YMLocalPlayerObject LocalPlayer = _CharacterObject as YMLocalPlayerObject;
        if (null != LocalPlayer)
        {
            // Example: MaxO2 200 at 0.25 gives a bonus of 50. A character that is not the local
            // player gets the timer and particle but no O2 bonus.
            _AddO2 = (int)((int)LocalPlayer.GetPlayerInfo().MaxO2 * _Percent);
            _CharacterObject._EffectStat[(int)Shared.YMStatType.O2] += _AddO2;
        } 

		_IsActive = true;
        return true;
	}
	//-----------------------
	//-----------------------
	public override void Update()
    {
	    if(_IsActive == false)
		    return;

        YMLocalPlayerObject LocalPlayer = _CharacterObject as YMLocalPlayerObject;
        if (null != LocalPlayer)
        {
            // The old bonus is swapped for the new one, so the stat holds only the current amount.
            // For example, MaxO2 rising from 200 to 240 moves the bonus from 50 to 60.
            int NewAddO2 = (int)((int)LocalPlayer.GetPlayerInfo().MaxO2 * _Percent);
            if (NewAddO2 != _AddO2)
            {
                _CharacterObject._EffectStat[(int)Shared.YMStatType.O2] -=  _AddO2;
                _CharacterObject._EffectStat[(int)Shared.YMStatType.O2] += NewAddO2; 
                _AddO2 = NewAddO2;
            } 
        }
        
        _ActiveTime -= YMManagerOfManager.DeltaTime;
        if(0.0f >= _ActiveTime)
		    Deactivate();
    }
	//--------------------------
	public override void Deactivate()
    {
	    _IsActive = false;
	    _ActiveTime = 0.0f;	
	    _TotalActiveTime = 0.0f;
	    if(_PowerParticle != null)		
	        _PowerParticle.SetActive(false);

        // Subtracting exactly _AddO2 and then zeroing it keeps a second Deactivate from taking
        // oxygen away twice.
        _CharacterObject._EffectStat[(int)Shared.YMStatType.O2] -= _AddO2;	
        _AddO2 = 0;
    }
}
