/*
 * One-shot revive. For a local player, Active requires the player to be dead, re-places it at its
 * current cell and gives 2 s of collision delay. It then adds Value0 percent of MaxO2 to O2,
 * capped at MaxO2. Any character is then resurrected and, when Param1 is 1 or more, a local player
 * is moved to the map start.
 */
using UnityEngine;

// 부활



public class YMResurrectionEffect : YMCharacterEffectBase
{
	override public void Initialize(YMCharacterObject CharacterObject, YMPacket.YMEffectType EffectType)
    {            	    
	    base.Initialize(CharacterObject, EffectType);
    }
    // 이펙트 발동
	override public bool Active(int Param0, int Param1)
	{
		// A revive already in progress rejects the call instead of restarting it.
		if(_IsActive == true)
			return false;

		int EffectID = Param0;
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_EFFECT) as YMEffectTable;
		if(null == EffectTable)
            return false;
		if(false==EffectTable.TableData.ContainsKey(EffectID))
            return false;
		YMEffectTable.YMEffectTableData EffectTableData = EffectTable.TableData[EffectID];
		if(EffectTableData.EffectType != YMPacket.YMEffectType.YMET_RESURRECTION)
			return false;

		// Characters that are not the local player skip the death check and O2 refill but are
		// still resurrected below.
		YMLocalPlayerObject LocalPlayer = _CharacterObject as YMLocalPlayerObject;
		if(null != LocalPlayer)
		{
			// 죽지않았으면 부활아이템을 사용할수 없다.
			if(LocalPlayer.IsDie() == false)
				return false;		
						
			YMPoint CurrentPoint = LocalPlayer.GetCurrentPoint();
			LocalPlayer.SetPos(CurrentPoint);
			LocalPlayer.SetCollisionDelay(2.0f);

			int MaxO2 = (int)LocalPlayer.GetPlayerInfo().MaxO2;
			// Example: MaxO2 200 and Value0 30 add 60. An O2 of 180 becomes 240 and is capped to
			// 200.
			int AddO2 = (int)(MaxO2 * (EffectTableData.Value0 * 0.01f));
			LocalPlayer.GetPlayerInfo().O2 += AddO2;
			if(LocalPlayer.GetPlayerInfo().O2 > MaxO2)
				LocalPlayer.GetPlayerInfo().O2 = MaxO2;
		}
		
		_CharacterObject.Resurrect();
		// 디비로컬에 있는 시작위치로 설정
		if(Param1 >= 1)
		{
			// The start position replaces the cell set above, so the player revives at the map
			// start.
			YMPoint StartPos =  YMMapManager.GetInstance().GetStartPosition();				
			if(null != LocalPlayer)
				LocalPlayer.SetPos(StartPos);					
		}
							
		// Active does not set _ActiveTime. The revive stays active for whatever value it already
		// holds, and Update clears the flag once that reaches zero or less.
		_IsActive = true;
        return true;
	}
	//-----------------------
	//-----------------------
	public override void Update()
    {
	    if(_IsActive == false)
		    return;
	    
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
    }
}
