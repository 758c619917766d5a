/*
 * Delayed return to the map start. Active validates the row and that the player is idle, sets the
 * effect duration from Value0 ms and the jump delay from Value1 ms, locks the controller and plays
 * a particle. Update moves the player once the delay passes. When the duration runs out,
 * Deactivate releases the lock. Input therefore stays locked for the full duration, not just the
 * delay.
 */
using UnityEngine;

// 이동
public class YMTeleportEffect : YMCharacterEffectBase
{
    float _TeleportDelayTime;
    bool _IsUsed;

    // 이펙트 발동
	override public bool Active(int Param0, int Param1)
	{
		// Unlike the buffs, a running teleport rejects the call instead of restarting.
		if(_IsActive == true)
			return false;
		
		int EffectID = Param0;
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_EFFECT) as YMEffectTable;
		if(null == EffectTable)
            return false;
		if(false==EffectTable.TableData.ContainsKey(EffectID))
            return false;
		YMEffectTable.YMEffectTableData EffectTableData = EffectTable.TableData[EffectID];
		if(EffectTableData.EffectType != YMPacket.YMEffectType.YMET_TELEPORT)
			return false;

		// These timers are written before the player checks below. A rejected call still
		// overwrites them, but _IsActive stays false, so Update ignores them.
		_TotalActiveTime = EffectTableData.Value0 * 0.001f;
		_ActiveTime = _TotalActiveTime;

		_TeleportDelayTime = EffectTableData.Value1 * 0.001f;
		_IsUsed = false;

		YMLocalPlayerObject LocalObjet = _CharacterObject as YMLocalPlayerObject;
		if(null == LocalObjet)
			return false;

		// A busy player gets a message and a rejected call before the controller is locked.
		if(LocalObjet.IsFalling() == true || LocalObjet.UsingRocket() == true || LocalObjet.IsMoving() == true || LocalObjet.IsAttack() == true)
			{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9003, "이동/굴착 중에는 사용할 수 없습니다.", YMLanguageType.Language),false);
			return false;
		}

		YMController ObjectController = LocalObjet.GetController();
		if(ObjectController)
		{                                    
			ObjectController.SetContrllerLock(true);
		}
				
		YMParticleManager.GetInstance().PlayEffect(ParticlePath.Teleport, LocalObjet.gameObject);

		_IsActive = true;
        return true;
	}
	//-----------------------
	//-----------------------
	public override void Update()
    {
	    if(_IsActive == false)
		    return;

	    // The jump happens at most once per activation.
	    if(false == _IsUsed)
	    {
		    _TeleportDelayTime -= YMManagerOfManager.DeltaTime;
		    if(_TeleportDelayTime <= 0.0f)
		    {
			    _IsUsed = true;
			    Teleport();
		    }
	    }
	
	    // Example: Value0 2000 and Value1 1000 jump at 1 s and release input at 2 s. If Value0 is
	    // shorter than Value1, the effect ends first and the jump never happens.
	    _ActiveTime -= YMManagerOfManager.DeltaTime;
	    if(0.0f >= _ActiveTime)
		    Deactivate();

    }
    void Teleport()
    {
	    YMLocalPlayerObject LocalPlayer = _CharacterObject as YMLocalPlayerObject;
	    if(null != LocalPlayer)
	    {
		    YMPoint  StartPos = YMMapManager.GetInstance().GetStartPosition();
		    LocalPlayer.SetPos(StartPos);
	    }
    }
	//--------------------------
	public override void Deactivate()
	{
		// Assumes the character is the local player, which Active requires before it succeeds.
		YMLocalPlayerObject LocalPlayer = _CharacterObject as YMLocalPlayerObject;
		YMController LocalPlayerController = LocalPlayer.GetController();
		if(LocalPlayerController)
		{                                    
			LocalPlayerController.SetContrllerLock(false);
		}
		
		_IsActive = false;
		_ActiveTime = 0.0f;	
		_TotalActiveTime = 0.0f;
	}
}
