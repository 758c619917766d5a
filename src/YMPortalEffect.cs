/*
 * Portal item effect for the local player. Active checks the table row and that the player is
 * idle, locks the controller for Value0 ms, and places a start portal at the map start. It also
 * places a target portal at the player's current spot and remembers that cell. Update waits Value1
 * ms and then moves the player to the map start once. Separately, it releases the controller lock
 * when that lock timer runs out. The UseTartPortal coroutine returns the player to the remembered
 * cell after the same delay and ends the effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 포탈
public class YMPortalEffect : YMCharacterEffectBase
{
    private static readonly string PortalStartPath = "Prefabs/Particles/Character/PortalStart";
    private static readonly string PortalTargetPath = "Prefabs/Particles/Character/PortalTarget";
    private static readonly string PortalMessagePath = "Prefabs/Scenes/Game/UI/PortalMessage";

	/// <summary>
	/// Makes the delayed jump in Update happen once per activation.
	/// </summary>
	private bool _IsUsed;
	private float _CurrentPortalDelayTime;
	private float _PortalDelayTime;
	private bool _IsControllerLock;
	private float _ControllerLockTime;
	private YMUIPortalMessage _PortlaMessage;
	/// <summary>
	/// Reset by Active and set by the first UseStartPortal call. Any later call returns without
	/// moving the player.
	/// </summary>
	public bool UsedStartPortal{get;private set;}
	private YMPortalStartObject _PortalStartObject;
	/// <summary>
	/// The prefab's own position, captured at creation, is added as an offset to each placement.
	/// </summary>
	private Vector3 _PortalStartPos;
	private GameObject _PortalTargetObject;
	private Vector3 _PortalTargetPos;

	private YMPoint _TargetPoint;

    public YMUIPortalMessage UIPortalMessage()
    {
    	return _PortlaMessage;
    }
    // 이펙트 발동
	override public bool Active(int Param0, int Param1)
	{
		int EffectID = Param0;
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_EFFECT) as YMEffectTable;
		if(null == EffectTable)
            return false;
		if(false==EffectTable.TableData.ContainsKey(EffectID))
            return false;
		YMEffectTable.YMEffectTableData EffectTableData = EffectTable.TableData[EffectID];
		if(EffectTableData.EffectType != YMPacket.YMEffectType.YMET_PORTAL)
            return false;

		YMLocalPlayerObject LocalPlayer = _CharacterObject as YMLocalPlayerObject;
		if(null == LocalPlayer)
			return false;

		// A busy player gets a message and a rejected call, before any timer, object or lock is
		// touched.
		if(LocalPlayer.IsFalling() == true || LocalPlayer.UsingRocket() == true || LocalPlayer.IsMoving() == true || LocalPlayer.IsAttack() == true)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9003, "이동/굴착 중에는 사용할 수 없습니다.", YMLanguageType.Language),false);
			return false;
		}
        
        // Example: Value0 1500 and Value1 3000 give a 1.5 s input lock and a jump after 3 s. The
        // two timers run independently, so input can return before the jump.
        _ControllerLockTime = EffectTableData.Value0 * 0.001f;
        _PortalDelayTime = EffectTableData.Value1 * 0.001f;
        _CurrentPortalDelayTime = _PortalDelayTime;
        _IsUsed = false;     
               
        CreatePortalObjects();

        YMPoint StartPos = YMMapManager.GetInstance().GetStartPosition();
        Vector3 StartVec = YMGlobalFunc.YMConvertYMPointToVector3(StartPos,0.0f);
		// Example: a prefab offset of (0, 1, 0) and a map start at (5, 2, 0) give a portal at (5,
		// 3, 0).
		_PortalStartObject.transform.position = _PortalStartPos + StartVec;
		_PortalStartObject.gameObject.SetActive(true);
		
		YMParticleManager.GetInstance().PlayEffect(ParticlePath.Portal, LocalPlayer.gameObject);

        Vector3 TargetPos = LocalPlayer.GetRealPosition();
        TargetPos.z = 0.0f;
        _PortalTargetObject.transform.position = _PortalTargetPos + TargetPos;
        _PortalTargetObject.gameObject.SetActive(true);

		YMController LocalPlayerController = LocalPlayer.GetController();
        // If there is no controller, the lock step is skipped and Update has nothing to release.
        if (LocalPlayerController)
		{
            _IsControllerLock = true;
            LocalPlayerController.SetContrllerLock(true);
		}              

        // The cell the player stands on now is where the target portal sits and where
        // UseTartPortal puts the player back.
        _TargetPoint = LocalPlayer.GetCurrentPoint();

        _IsActive = true;		
		UsedStartPortal = false;
        return true;
	}
	//------------------
	//------------------
	void CreatePortalObjects()
	{
		// The portal objects and message popup are built on the first activation and reused by
		// later ones. The start portal receives this effect and the character.
		if(null == _PortalStartObject)
		{
			GameObject PortalStartObject = YMManagerOfManager.GetInstance().CreateObject(PortalStartPath);
			_PortalStartObject = PortalStartObject.GetComponent<YMPortalStartObject>();
			_PortalStartObject.Initialize(this, _CharacterObject);
			_PortalStartPos = _PortalStartObject.transform.position;
		}
		
		if(null == _PortalTargetObject)
		{
			_PortalTargetObject = YMManagerOfManager.GetInstance().CreateObject(PortalTargetPath);
			_PortalTargetPos = _PortalTargetObject.transform.position;
		}
		
		if (null == _PortlaMessage)
		{
			GameObject prefab = YMManagerOfManager.GetInstance().CreateObject(PortalMessagePath);
			_PortlaMessage = prefab.GetComponent<YMUIPortalMessage>();
			// Kept hidden until ShowUsePortalMessage shows it.
			_PortlaMessage.gameObject.SetActive(false);
		}
	}
	//-----------------------
	//-----------------------
	public override void Update()
    {
	    if(_IsActive == false)
		    return;
	
	    // Update never ends the effect itself; it stays active until Deactivate runs.
	    if(false == _IsUsed)
	    {
		    _CurrentPortalDelayTime -= YMManagerOfManager.DeltaTime;
		    if(_CurrentPortalDelayTime <= 0.0f)
		    {
			    _IsUsed = true;
			    UseStartPortal();			    		    
		    }
	    }

        if(_IsControllerLock == true)
        {
            _ControllerLockTime -= YMManagerOfManager.DeltaTime;
            if (_ControllerLockTime <= 0.0f)
            {                
                _IsControllerLock = false;

                YMLocalPlayerObject LocalPlayer = _CharacterObject as YMLocalPlayerObject;
                YMController LocalPlayerController = LocalPlayer.GetController();
                if (LocalPlayerController)
                {
                    LocalPlayerController.SetContrllerLock(false);
                }
            }
        }
    }

	//--------------------------
	public override void Deactivate()
	{
	    // Dereferences the objects created in Active, so it requires a prior successful
	    // activation.
	    _PortalStartObject.gameObject.SetActive(false);
	    _PortalTargetObject.gameObject.SetActive(false);
	    _PortlaMessage.gameObject.SetActive(false);
	    _IsActive = false;
	    _ActiveTime = 0.0f;	
	    _TotalActiveTime = 0.0f;
    }
    //---------------------
    public void UseStartPortal()
    {
        if(UsedStartPortal == true)
            return;
        
        UsedStartPortal = true;

        YMLocalPlayerObject LocalPlayer = _CharacterObject as YMLocalPlayerObject;
        if(null != LocalPlayer)
        {
            YMPoint  StartPos = YMMapManager.GetInstance().GetStartPosition();
            LocalPlayer.SetPos(StartPos);
        }		        	        
    }
    //-------------------
    public IEnumerator UseTartPortal()
    {
        YMLocalPlayerObject LocalPlayer = _CharacterObject as YMLocalPlayerObject;
        YMParticleManager.GetInstance().PlayEffect(ParticlePath.Portal, LocalPlayer.gameObject);

        YMController Controller = LocalPlayer.GetController();
        Controller.SetContrllerLock(true);

        // Input stays locked for the whole wait, then the player is returned and released.
        yield return new WaitForSeconds(_PortalDelayTime);

        YMPoint StartPos = YMMapManager.GetInstance().GetStartPosition();

        LocalPlayer.SetPos(_TargetPoint);
        Controller.SetContrllerLock(false);
        Deactivate();
    }
    //--------------------
    public void ShowUsePortalMessage(YMUIPortalMessage.DelegateMethod Delegate, string Message)
    {
        // The popup's click handler is replaced each time, so only the latest delegate runs.
        _PortlaMessage.gameObject.SetActive(true);
        _PortlaMessage.ClickMessage = Delegate;
        _PortlaMessage.MessageLabel.text = Message;         
    }
}
