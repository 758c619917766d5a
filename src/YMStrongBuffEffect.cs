/*
 * Timed strength buff for any character. Active accepts only a POWERUP row, reads Value0 as a
 * percent and Value1 as milliseconds, and shows a particle. It adds that percent of
 * CharacterStrong to the STRONG effect stat. Update recomputes the bonus each frame and counts the
 * timer down. Deactivate hides the particle and removes the last bonus.
 */
using UnityEngine;

public class YMStrongBuffEffect : YMCharacterEffectBase
{
	private GameObject _PowerParticle;	
	private int _AddStrong;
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
		if(EffectTable.TableData[EffectID].EffectType!=YMPacket.YMEffectType.YMET_POWERUP)
            return false;

        // Reactivating removes the running bonus first, so bonuses do not stack and the timer
        // restarts.
        if(_IsActive == true)
			Deactivate();

        // Example: Value0 50 and Value1 8000 give 0.5 and an 8 s duration.
        _Percent = EffectTable.TableData[EffectID].Value0 * 0.01f;

        _TotalActiveTime = EffectTable.TableData[EffectID].Value1 * 0.001f;
		if(_TotalActiveTime<=0.0f)
			return false;

		_ActiveTime = _TotalActiveTime;

		// The particle is created on the first activation and only toggled afterwards.
		if(_PowerParticle == null)
		    _PowerParticle = YMParticleManager.GetInstance().PlayEffect(ParticlePath.PowerUp, _CharacterObject.gameObject);;
		if(_PowerParticle != null)
		    _PowerParticle.SetActive(true);

		// The result is truncated. Strength 37 at 0.5 gives 18.5, stored as 18.
		_AddStrong = (int)((int)_CharacterObject.CharacterStrong * _Percent);
		_CharacterObject._EffectStat[(int)Shared.YMStatType.STRONG] += _AddStrong;
		_IsActive = true;
        return true;
	}
	//-----------------------
	//-----------------------
	public override void Update()
    {
	    if(_IsActive == false)
		    return;
		
		// The old bonus is swapped for the new one, so the stat holds only the current amount when
		// strength changes.
		int NewAddStrong = (int)((int)_CharacterObject.CharacterStrong * _Percent);
		if(NewAddStrong != _AddStrong)
		{
			_CharacterObject._EffectStat[(int)Shared.YMStatType.STRONG] -=  _AddStrong;
			_CharacterObject._EffectStat[(int)Shared.YMStatType.STRONG] += NewAddStrong; 
			_AddStrong = NewAddStrong;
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

        // Subtracting exactly _AddStrong and then zeroing it keeps a second Deactivate from
        // removing strength twice.
        _CharacterObject._EffectStat[(int)Shared.YMStatType.STRONG] -= _AddStrong;	
        _AddStrong = 0;
    }
}
