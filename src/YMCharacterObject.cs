/*
 * Drives one grid-based digging character each frame: gravity, rocket thrust, horizontal walking,
 * choosing an animation, and drilling tiles through animation events. Movement accumulates in the
 * float _RealPosition, and UpdatePos copies a floored version to the transform and derives the
 * grid point and depth from it. Update runs its steps in a fixed order so that each one sees the
 * flags the previous ones set. tk2d animation callbacks only set or clear flags such as
 * _IsAttackEnded, _isLanding and _IsHitted, and the next Update acts on them. Subclasses supply
 * input through Move, MovePoint, Attack and AttackDown, and decide whether an attack is allowed by
 * overriding CheckUseAttack.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class YMCharacterObject : YMGameObject
{
    /// <summary>
    /// Pairs a tile slot with the direction from which a collision with it happened.
    /// </summary>
    public struct CollisionInfo
    {
        public YMTileSlot CellData;
        public Shared.YMCollisionDir CollisionDir;
    }

	#region Varialbles

	/// <summary>
	/// Die invokes DieEventMethod after it has reset the movement state, and Die returns early when
	/// the character is already dead, so the handler runs once per death.
	/// </summary>
	public delegate void DelegateMethod(YMCharacterObject CharacterObject);
	public DelegateMethod DieEventMethod;

    public GameObject CharacterResource;

    protected YMPacket.YMUSN _USN;

    public float _BoosterSpeed     = 0f;
    public float _BoosterTime      = 0f;
    /// <summary>
    /// Downward speed built up while falling. It is capped at MaxGravity and reset to 0 whenever
    /// the character stands on a floor or dies. While the rocket is on, UpdateGravity returns
    /// before touching it.
    /// </summary>
    public float CurrentGravity  = 0f;

    protected YMCharacterEffectManager _CharacterEffectManager;
    public YMItemTable.ItemTableData WeaponItemTableData;

    protected string _WeaponItemPrefabName;

    protected tk2dSpriteAnimator _SpriteAnimation;
    protected tk2dSpriteAnimator _WeaponSpriteAnimation;

    public YMCircleCollision	_CircleCollision;
    protected GameObject		_RocketParticle;
	protected GameObject		_RocketParticleEx;

    /// <summary>
    /// _TargetDir is a unit vector toward _TargetPos and is zeroed on arrival. _LastTargetDir keeps
    /// the last non-zero direction so the sprite keeps facing the same way after the character
    /// stops.
    /// </summary>
    protected Vector3      _TargetPos        = Vector3.zero;
    protected Vector3      _TargetDir        = Vector3.zero;
    protected Vector3      _LastTargetDir    = Vector3.zero;

    /// <summary>
    /// Position in world units with fractions kept. The transform only receives the floored copy
    /// written by UpdatePos.
    /// </summary>
    protected Vector3      _RealPosition     = Vector3.zero;

    protected float        _PosZ             = 0f;

	protected bool         _IsAttack         = false;
    protected YMTile		_AttackTile       = null;
    /// <summary>
    /// Set by the attack animation's completion callback and consumed at the start of the next
    /// Update, which ends the attack and returns to idle.
    /// </summary>
    protected bool         _IsAttackEnded    = false;
	protected bool		   _IsMoving         = false;
	protected bool		   _IsFalling		 = false;
    protected bool         _isLanding         = false;
    protected bool         _IsCollision      = false;
	/// <summary>
	/// While the rocket is on, this chooses the waiting rocket animation instead of the start
	/// animation.
	/// </summary>
	protected bool		   _IsLimitY		 = false;
    protected bool         _IsDie            = false;
	protected bool		   _IsHitted		 = false;
    protected bool         _isResurrect      = false;

    protected bool		   _UsingRocket      = false;

	protected Shared.YMAction	_CurrentAction	 = Shared.YMAction.YMA_IDLE;

	
    protected bool				_FirstUpdate = true;
    protected YMPoint           _CurrentPoint;
    protected YMPoint		    _TargetPoint;
    
    /// <summary>
    /// Grid row minus 9, clamped at 0 by UpdatePos.
    /// </summary>
    protected YMEncryptVar<int>  _Depth;
    protected float                _LimitY           = 0f;

    protected float                _ResurrectDelayTime = 0f;

    protected bool                 _CollisionDelay         = false;
    protected float                _CollisionDelayTime     = 0f;
    protected float               _CollisionColorDelay   = 0.7f;
    protected Color       _CollisionColor         = new Color(1f, 0.58f, 0.58f, 0.6f);

    protected float                StrongCurrentTime     = 0f;
    protected bool                 _IsPowerUp            = false;
    protected bool                 _IsSpeedUp            = false;

	public YMEncryptVar<float>     CharacterSpeed        = 0f;
    public float                MaxCharacterSpeed        = 600f;
    public float                AccelerationCharacterSpeed      = 1200f;
    public YMEncryptVar<int>     CharacterDefense      = 0;      // 방어력
    public YMEncryptVar<int>     CharacterStrong       = 0;      // 스트롱
    public YMEncryptVar<int>     CharacterWeight       = 0;      // 무게

    public YMEncryptVar<int>     CharacterDex          = 1;      // 민첩
    public YMEncryptVar<int>     CharacterHP           = 1;      // 최대 생명력
    public YMEncryptVar<int>     DrillLevel             = 1;
    public YMEncryptVar<int>     DefenseLevel         = 1;
    public YMEncryptVar<int>     AddDepth             = 0;
    /// <summary>
    /// Compared against Random.Range(0, 100000), so it counts in hundred-thousandths. For example,
    /// 5000 gives a 5% critical chance, because 5000 of the 100000 possible rolls (0 to 99999) are
    /// below it.
    /// </summary>
    public YMEncryptVar<int>     CriticalPercent       = 0;
    public float                DefancePenalty        = 5f;
    public float                DefancePerSecond      = 200f;

    public YMEncryptVar<float>     MaxBoosterSpeed      = 700.0f;
    public float                MaxBoosterSpeedEx = 1000.0f;
    public float                AccelerationBoosterSpeed    = 900f;

    /// <summary>
    /// At 1500 per second, falling speed climbs from 0 to the 1200 cap in 0.8 seconds.
    /// </summary>
    public float                AccelerationGravity = 1500f;
    public float                MaxGravity   = 1200f;

    /// <summary>
    /// A new attack sets the cooldown to this value times _AttackPercent.
    /// </summary>
    public YMEncryptVar<float>     DefaultAttackDelayTime  = 0.333f;

    /// <summary>
    /// Kept between 0 and 1 by SetAttackSpeedUp. For example, 0.5 halves the cooldown to 0.1665
    /// seconds.
    /// </summary>
    protected float            _AttackPercent = 1f;
    /// <summary>
    /// Cooldown left before the next attack. Every unpaused Update lowers it, and it may go below
    /// zero. Attack and AttackDown only proceed once it is 0 or less.
    /// </summary>
    protected float            _AttackDelayTime = 0f;

    protected float            _AttackLimitTime = 5f;
    protected float            _AttackCurrentTime = 0f;
    /// <summary>
    /// Extra fall speed added on top of CurrentGravity and CharacterWeight while an attack speed-up
    /// is active.
    /// </summary>
    protected int              _AttackGravityOffSet = 0;

    /// <summary>
    /// Indexed by Shared.YMStatType. The STRONG entry is added to CharacterStrong for each drill
    /// hit.
    /// </summary>
    public int[]               _EffectStat = new int[5];

    protected bool                _IsLocalPlayer = false;
    #endregion
    #region MonoBehaviour mehod

	public YMCharacterObject() {}
    /// <summary>
    /// DontDestroyOnLoad keeps the character's GameObject alive across scene loads.
    /// </summary>
    protected virtual void Awake() 
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public virtual void Initialize()
    {
        if(_CharacterEffectManager == null)
        {
            _CharacterEffectManager = new YMCharacterEffectManager();
        }
        _CharacterEffectManager.Initialize(this);
    }

	public virtual void Terminate() {}

    public void SetSprite(tk2dSpriteAnimator AniSprite)
    {
        _SpriteAnimation = AniSprite;
    }

	/// <summary>
	/// Links back so the collision component knows which game object owns it.
	/// </summary>
	public void SetCollisionComponent(YMCircleCollision CircleCollision)
	{
		_CircleCollision = CircleCollision;
		_CircleCollision._YMGameObject = this;
	}

    /// <summary>
    /// Resolves the weapon prefab from the item table. An unknown ID, or a missing prefab name,
    /// falls back to P_DefaultDrill. WeaponItemTableData is updated before any early return.
    /// </summary>
    public void SetWeapon(int ItemID)
    {
        YMItemTable ItemDataTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;

        string PrefabName = null;
        WeaponItemTableData = null;
        if(ItemDataTable.TableData.ContainsKey(ItemID) == true)
        {
            WeaponItemTableData = ItemDataTable.TableData[ItemID];
            PrefabName = ItemDataTable.TableData[ItemID].ItemPrefab;
        }

        if(PrefabName == null)
        {
            PrefabName = "P_DefaultDrill";
        }

        // 중복 교체 확인
        if (_WeaponItemPrefabName == PrefabName)
            return;

        tk2dSpriteAnimator ItemSprite = YMManagerOfManager.GetInstance().CreateAnimatedSpriteObjectAssetBundleObject(AssetBundleNames.CharacterItems,
                                                                                                                     PrefabName,
                                                                                                                     Vector3.zero,
                                                                                                                     0);
        // The new sprite is created before the old one is removed, so if creation fails the old
        // weapon sprite stays in place.
        if (ItemSprite == null)
            return;

        _WeaponItemPrefabName = PrefabName;
        if (ItemSprite != null )
        {
            if(_WeaponSpriteAnimation != null)
                YMManagerOfManager.GetInstance().RemoveObject(_WeaponSpriteAnimation.gameObject);
        }
        SetWeaponSprite(ItemSprite);
        // The weapon stays hidden until PlaySpriteAnimation plays a body clip whose name also
        // exists on the weapon.
        ItemSprite.gameObject.SetActive(false);
    }
    /// <summary>
    /// Parents the weapon to the character at the body sprite's local x and y, with local z set to
    /// -1. This reads _SpriteAnimation, so SetSprite must have been called first.
    /// </summary>
    private void SetWeaponSprite(tk2dSpriteAnimator WeaponSprite)
    {
        if (WeaponSprite == null)
            return;

        _WeaponSpriteAnimation = WeaponSprite;
        _WeaponSpriteAnimation.transform.parent = transform;
        Vector3 Pos;
        Pos.x = _SpriteAnimation.transform.localPosition.x;
        Pos.y = _SpriteAnimation.transform.localPosition.y;
        Pos.z = -1f;
        _WeaponSpriteAnimation.transform.localPosition = Pos;
    }
    public void RemoveSprite()
    {
        YMManagerOfManager.GetInstance().RemoveObject(_SpriteAnimation.gameObject);

        if (_WeaponSpriteAnimation != null)
            YMManagerOfManager.GetInstance().RemoveObject(_WeaponSpriteAnimation.gameObject);
    }


    /// <summary>
    /// Per-frame driver. Position-changing steps run in order: gravity, rocket, walking.
    /// UpdateAnimation then reads the flags those steps set, and UpdatePos runs last so the
    /// transform and _CurrentPoint reflect all of this frame's movement.
    /// </summary>
    public virtual void Update() 
    {
        if (_IsPause)
            return;

        float fDeltaTime = YMManagerOfManager.DeltaTime;
        // Caps each step at 0.1 seconds. After a 0.5-second hitch, a fall at MaxGravity with no
        // weight or offset moves at most 120 units instead of 600, which limits how far one step
        // can jump past a tile.
        if (fDeltaTime > 0.1f)
        {
            fDeltaTime = 0.1f;
        }

        if (_FirstUpdate == true)
		{
            _FirstUpdate = false;
			FirstUpdate();
		}

        // The attack's end is handled here, a frame after the animation callback, rather than
        // inside the tk2d callback.
        if(_IsAttackEnded == true)
        {
            _IsAttackEnded = false;
            _IsAttack = false;

            _AttackTile         = null;

            SetAction(Shared.YMAction.YMA_IDLE);
        }
        _AttackDelayTime -= fDeltaTime;

        UpdateGravity(fDeltaTime);
		UpdateRocket(fDeltaTime);
		UpdateMove(fDeltaTime);

        UpdateAnimation();

        UpdateResurrect(fDeltaTime);

        UpdatePos();

        if (_CharacterEffectManager != null)
        {
            _CharacterEffectManager.Update();
        }
    }

    /// <summary>
    /// Builds the state text through OutputLog, and only while the log manager is showing debug
    /// logs.
    /// </summary>
    void UpdateDebug()
    {
        if (YMLogManager.GetInstance().GetShowDebugLog() == false)
            return;

        StringBuilder sb = new StringBuilder();
        OutputLog(sb);           

        YMLogManager.GetInstance().SetStateLog(sb.ToString());
    }
    #endregion

	#region Update
	protected virtual void FirstUpdate() {}
    /// <summary>
    /// The transform gets the floored coordinates, so (123.7, -456.2) becomes (123, -457). The grid
    /// point is computed from the unfloored position. For example, row 15 gives depth 6, and any
    /// row up to 9 gives depth 0.
    /// </summary>
    protected void UpdatePos()
    {
        Vector3 RealPosition;
        RealPosition.x = Mathf.Floor(_RealPosition.x);
        RealPosition.y = Mathf.Floor(_RealPosition.y);
        RealPosition.z = _PosZ;
        transform.position = RealPosition;

        _CurrentPoint = YMGlobalFunc.YMConvertYMVector3ToPoint(_RealPosition);
        _Depth = _CurrentPoint.y - 9;
        if (_Depth < 0)
            _Depth = 0;
    }

    #endregion

    public void CreateMap(YMMapData[] MapData, int Width, int Height)
    {
    }


    /// <summary>
    /// Only _RealPosition changes here. The transform, _CurrentPoint and depth catch up on the next
    /// UpdatePos.
    /// </summary>
    public void SetPos(YMPoint Pos)
    {
        _RealPosition = YMGlobalFunc.YMConvertYMPointToVector3(Pos, _PosZ);
    }

	public Vector3 GetTargetDir()
	{
		return _TargetDir;
	}
	/// <summary>
	/// Ignored during an attack. Unlike MovePoint, the direction may include a vertical component,
	/// although UpdateMove only uses the target's x to decide arrival.
	/// </summary>
	protected virtual void Move(Vector3 TargetPos)
    {
		if(_IsAttack == true)
        {
            return;
        }

		_TargetPos = TargetPos;

		_TargetDir = _TargetPos - _RealPosition;
        _TargetDir.Normalize();
		_LastTargetDir = _TargetDir;
        _IsMoving = true;
    }

	/// <summary>
	/// Splits a grid target into two intents. Horizontally, it walks toward the target column's x
	/// at the current height. Vertically, it only switches the rocket: on when the target row is
	/// smaller (higher), off otherwise, leaving any descent to gravity.
	/// </summary>
	public virtual void MovePoint(YMPoint TargetPoint)
	{
		// Repeating the last requested target does nothing. The comparison is against the stored
		// target, not the current cell.
		if(_TargetPoint == TargetPoint)
        {
            return;
        }

		// The target is stored before any movement starts, so a later request for the same point
		// returns early even if no walk was begun.
		_TargetPoint.x = TargetPoint.x;
		_TargetPoint.y = TargetPoint.y;

		// When already in the target column, the current walk state is left unchanged.
		if(_CurrentPoint.x != TargetPoint.x)
        {
			YMPoint SameYTargetPoint = TargetPoint;
			SameYTargetPoint.y = _CurrentPoint.y;
            Vector3 TargetPos = YMGlobalFunc.YMConvertYMPointToVector3(SameYTargetPoint, _PosZ);
			_TargetPos = TargetPos;
			_TargetPos.y = _RealPosition.y;
			
			_TargetDir = _TargetPos - _RealPosition;
            _TargetDir.Normalize();
			_LastTargetDir = _TargetDir;
            _IsMoving = true;
        }

		if(_CurrentPoint.y != TargetPoint.y)
		{
			if(TargetPoint.y < _CurrentPoint.y)
			{
				_UsingRocket = true;
			}
			else
			{
				_UsingRocket = false;
			}
		}
		else
        {
            if (_UsingRocket == true)
            {
                _UsingRocket = false;
            }
        }
	}

    /// <summary>
    /// Returns false without replaying when the action is unchanged, except for LANDING, which
    /// always restarts. Callbacks are cleared first so the previous action's completion or event
    /// handlers cannot fire during the new clip. YMA_RESURRECT has no case here: it updates
    /// _CurrentAction and clears the callbacks, but plays no clip.
    /// </summary>
    protected bool SetAction(Shared.YMAction Action)
    {
        if (Action != Shared.YMAction.YMA_LANDING && _CurrentAction == Action)
        {
            return false;
        }

        _CurrentAction = Action;

        // 기존 AnimationComplete Callback 제거
        _SpriteAnimation.AnimationCompleted = null;
        _SpriteAnimation.AnimationEventTriggered = null;

        switch (Action)
        {
            case Shared.YMAction.YMA_IDLE:
                {
                    PlaySpriteAnimation("Idle");
                }
                break;

            case Shared.YMAction.YMA_MOVE:
                {
                    PlaySpriteAnimation("Walk");
                }
                break;
            case Shared.YMAction.YMA_ATTACK:
                {
                    PlaySpriteAnimation("Attack");
                    // Completion ends the attack through _IsAttackEnded. Each event frame of the
                    // clip triggers one drill hit through AttackEventDelegate.
                    _SpriteAnimation.AnimationCompleted = AttackCompleteDelegate;
                    _SpriteAnimation.AnimationEventTriggered = AttackEventDelegate;
                }
                break;
            case Shared.YMAction.YMA_ATTACK_DOWN:
                {
                    PlaySpriteAnimation("AttackDown");
                    _SpriteAnimation.AnimationCompleted = AttackCompleteDelegate;
                    _SpriteAnimation.AnimationEventTriggered = AttackEventDelegate;
                }
                break;
            case Shared.YMAction.YMA_ROCKET:
                {
                    PlaySpriteAnimation("RocketStart");
                    _SpriteAnimation.AnimationCompleted = BoosterStartCompleteDelegate;
                }
                break;
            case Shared.YMAction.YMA_ROCKET_WATTING:
                {
                    PlaySpriteAnimation("RocketWaitting");
                }
                break;
            case Shared.YMAction.YMA_FALLING:
                {
                    PlaySpriteAnimation("Falling");
                }
                break;
            case Shared.YMAction.YMA_LANDING:
                {
                    PlaySpriteAnimation("Landing");
                    _SpriteAnimation.AnimationCompleted = LandingCompleteDelegate;
                }
                break;
            case Shared.YMAction.YMA_DIE:
                {
                    PlaySpriteAnimation("Die");
                }
                break;
            case Shared.YMAction.YMA_HIT:
                {
                    PlaySpriteAnimation("Hitted");
                    _SpriteAnimation.AnimationCompleted = HittedCompleteDelegate;
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// The weapon mirrors the body clip only when it has a clip with the same name. GetClipIdByName
    /// returns -1 otherwise, and the weapon is stopped and hidden, for example during a body clip
    /// the drill lacks.
    /// </summary>
    protected virtual void PlaySpriteAnimation(string AnimationName)
    {
        _SpriteAnimation.Play(AnimationName);

        if (_WeaponSpriteAnimation != null)
        {
            if (_WeaponSpriteAnimation.GetClipIdByName(AnimationName) != -1)
            {
                _WeaponSpriteAnimation.gameObject.SetActive(true);
                _WeaponSpriteAnimation.Play(AnimationName);
            }
            else
            {
                _WeaponSpriteAnimation.Stop();
                _WeaponSpriteAnimation.gameObject.SetActive(false);
            }
        }
    }
    private void AttackCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
    {
        _IsAttackEnded = true;
    }
    /// <summary>
    /// Runs on each event frame of an attack clip. Strength is CharacterStrong plus the STRONG
    /// effect stat. The critical roll uses CriticalPercent in hundred-thousandths. The particle and
    /// sound play before the tile receives the damage, and the frame's eventInt selects the
    /// particle direction.
    /// </summary>
    private void AttackEventDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip, int frameNum)
    {
        if(_AttackTile != null)
        {
            int Attackstrong = CharacterStrong;
            Attackstrong += _EffectStat[(int)Shared.YMStatType.STRONG];

            int Criticalpercent = CriticalPercent;
            bool Critical = false;
            int RandomNum = Random.Range(0, 100000);
            if(RandomNum < Criticalpercent)
            {
                Critical = true;
            }

            AttackTileEffect(_AttackTile, clip.frames[frameNum].eventInt, true);
            _AttackTile.AttackTile(Attackstrong, Critical, this);

            if (_AttackTile == null)
                return;
        }
    }

    /// <summary>
    /// The sound plays only when this object is a YMLocalPlayerObject, using the double-drilling
    /// sound when the tile reports GetIsRemove. Particles appear 80 units above the tile's sprite
    /// position, and only for tiles with a drill effect.
    /// </summary>
    protected void AttackTileEffect(YMTile AttackTile, int EventInt, bool PlaySound = true)
    {
        if (AttackTile == null)
            return;

        if (PlaySound)
        {
            YMLocalPlayerObject PlayerObject = this as YMLocalPlayerObject;
            if (PlayerObject != null)
            {
                if (AttackTile.GetIsRemove() == true)
                {
                    PlayerObject.Play3DSound(YMGlobalUI.GetInstance().SoundDoubleDrilling, transform.position);
                }
                else
                {
                    PlayerObject.Play3DSound(YMGlobalUI.GetInstance().SoundDrill, transform.position);
                }

            }
        }

        // Effect
        if(AttackTile.BGTileData.DrillTileEffect != Shared.YMTileEffect.YMTE_NONE)
        {
            Vector3 Pos = AttackTile.GetSpritePos();
            Pos.y += 80f;

            // eventInt 1 plays the downward particle, and 2 plays a sideways one. Any other value
            // plays no particle.
            if (EventInt == 1)
            {                   
                string ParticleStr = YMParticleManager.GetTileParticleName(AttackTile.BGTileData.DrillTileEffect, Shared.YMTileEffectDir.YMTED_DOWN);
                YMParticleManager.GetInstance().PlayEffect(ParticleStr, Pos);
            }
            else if (EventInt == 2)
            {
                // A positive x scale means facing right, as set by UpdateAnimation. The particle
                // then moves 40 units left, back toward the character; the left-facing case
                // mirrors this.
                if (_SpriteAnimation.Sprite.scale.x > 0)
                {
                    string ParticleStr = YMParticleManager.GetTileParticleName(AttackTile.BGTileData.DrillTileEffect, Shared.YMTileEffectDir.YMTED_RIGHT);
                    Pos.x -= 40f;
                    YMParticleManager.GetInstance().PlayEffect(ParticleStr, Pos);
                }
                else
                {
                    string ParticleStr = YMParticleManager.GetTileParticleName(AttackTile.BGTileData.DrillTileEffect, Shared.YMTileEffectDir.YMTED_LEFT);
                    Pos.x += 40f;
                    YMParticleManager.GetInstance().PlayEffect(ParticleStr, Pos);
                }
            }
        }
    }
    /// <summary>
    /// Clearing the flag lets UpdateAnimation pick actions again on the next frame.
    /// </summary>
    private void HittedCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
    {
        _IsHitted = false;
    }
    /// <summary>
    /// Until this clears _isLanding, UpdateAnimation keeps the landing clip and Attack and
    /// AttackDown refuse to start.
    /// </summary>
    private void LandingCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
    {
        _isLanding = false;
    }
    /// <summary>
    /// Plays the loop clip directly without changing _CurrentAction. The per-frame
    /// SetAction(YMA_ROCKET) then returns false, so it does not restart RocketStart.
    /// </summary>
    private void BoosterStartCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
    {
        // 부스트 대기
        PlaySpriteAnimation("Rocket");
    }
    /// <summary>
    /// With the rocket on, gravity is skipped entirely and CurrentGravity keeps its value, so a
    /// fall that resumes afterwards continues at that speed.
    /// </summary>
    protected virtual void UpdateGravity(float fDeltaTime)
	{
		if(_UsingRocket == true)
        {
            _IsFalling = false;
            return;
        }

        Vector3 NextRealPosition;
        YMTile ReyCastTile;
        // Begin Falling
		if(_IsFalling == false)
        {
            NextRealPosition = _RealPosition;
            NextRealPosition.y -= 10f;
            Vector3 HitPos;
            // A floor whose top is at most 10 units below snaps the character onto it. Otherwise
            // falling begins in this same frame.
            if(CheckFloor(out HitPos, out ReyCastTile) == true)
            {
                _RealPosition.y = HitPos.y;
            }
            else
            {
                _IsFalling = true;
                Falling();
            }
        }

        // Falling
		if(_IsFalling == false)
        {
            CurrentGravity = 0;
            return;
        }
        
        // At 60 fps (dt 0.016), each frame adds 24 to the falling speed.
        CurrentGravity += (AccelerationGravity * fDeltaTime);
        if (CurrentGravity > MaxGravity)
        {
            CurrentGravity = MaxGravity;
        }
        // This frame's drop is (gravity + weight + offset) × dt. For example, (1200 + 0 + 120) ×
        // 0.1 = 132 units.
        NextRealPosition = _RealPosition + (-Vector3.up * ((CurrentGravity + CharacterWeight + _AttackGravityOffSet) * fDeltaTime));
        YMPoint RayCastPoint = YMGlobalFunc.YMConvertYMVector3ToPoint(_RealPosition);
        Vector3 RayCastPos = YMGlobalFunc.YMConvertYMPointToVector3(RayCastPoint, _PosZ);

        // The ray starts at the centre x of the occupied cell, at the real y, so it scans the
        // column the character is in.
        Vector3 RayCastStartPos = _RealPosition;
        RayCastStartPos.x = RayCastPos.x;
        if (RayCast(RayCastStartPos, -Vector3.up, out ReyCastTile, 1000f) == true)
        {
            Vector3 TilePos = ReyCastTile.GetSpritePos();
            TilePos.y += 80f;
            // When this step would reach or pass the tile top (sprite y + 80), the character lands
            // exactly on the top instead of moving through the tile.
            if (NextRealPosition.y <= TilePos.y)
            {
                Landing(ReyCastTile, TilePos.y);

                _IsFalling = false;
                _RealPosition.y = TilePos.y;
            }
            else
            {
                _RealPosition = NextRealPosition;
            }
        }
        else
        {
            // With no tile found below, the character keeps falling freely.
            _RealPosition = NextRealPosition;
        }
    }

    /// <summary>
    /// Finds the first tile from the start cell along dir through GetReyCastTile, then applies
    /// Range using squared distances. For example, with Range 80, a tile 100 units away gives 10000
    /// &gt; 6400 and fails. A tile lying behind the start (negative cosine) skips the range check
    /// and is returned.
    /// </summary>
    protected bool RayCast(Vector3 StartPos, Vector3 dir, out YMTile OutTile, float Range)
    {
        OutTile = null;

        YMPoint OutPoint = YMGlobalFunc.YMConvertYMVector3ToPoint(StartPos);

        YMTile HitTile = GetReyCastTile(OutPoint, dir, 10);

        if (HitTile == null)
            return false;

        Vector3 HitPos = HitTile.GetSpritePos();
        Vector3 HitPos2D = HitPos;
        HitPos2D.z = 0;

        Vector3 HitDir = HitPos2D - StartPos;
        HitDir.Normalize();

        float Cosine = Vector3.Dot(HitDir, dir);
        if(Cosine >= 0)
        {
            float Length = (HitPos2D - StartPos).sqrMagnitude;
            if(Length > Range * Range)
            {
                return false;
            }
        }
        OutTile = HitTile;
        return true;
    }
    /// <summary>
    /// Looks straight down from the centre x of the character's cell, as the falling ray does. True
    /// when the top of the tile found (sprite y + 80) lies no more than 10 units below the
    /// character; HitPos is the character position on that top.
    /// </summary>
    protected bool CheckFloor(out Vector3 HitPos, out YMTile Tile)
    {
        HitPos = _RealPosition;

        YMPoint CenterPoint = YMGlobalFunc.YMConvertYMVector3ToPoint(_RealPosition);
        Vector3 CheckPos = _RealPosition;
        CheckPos.x = YMGlobalFunc.YMConvertYMPointToVector3(CenterPoint, _PosZ).x;

        if (RayCast(CheckPos, -Vector3.up, out Tile, 1000f) == false)
            return false;

        HitPos.y = Tile.GetSpritePos().y + 80f;
        // For example, with the character at y 500 and a tile sprite at y 415, the top is 495,
        // which is at least 490, so it counts as floor and HitPos.y becomes 495. A top of 485
        // fails. A top above the character also passes and lifts it.
        return HitPos.y >= _RealPosition.y - 10f;
    }
    /// <summary>
    /// Casts from each start point and keeps the nearest hit along the direction: the smallest tile
    /// x when dir.x is positive, the largest otherwise. A dir.x of 0 takes the leftward branch.
    /// HitPos is the tile centre moved 40 units back toward the character. An empty list returns
    /// false.
    /// </summary>
    protected bool MultiRayCastLeftRightTiles(List<Vector3> MultiStartPos, Vector3 dir, out Vector3 HitPos, out YMTile OutTile, float Range)
    {
        HitPos = Vector3.zero;
        OutTile = null;

        if (MultiStartPos.Count <= 0)
            return false;

        YMTile BeHitTile = null;        
        foreach(Vector3 StartPos in MultiStartPos)
        {
            if (dir.x > 0)
            {
                if (RayCast(StartPos, dir, out OutTile, Range) == true)
                {
                    if (BeHitTile != null)
                    {
                        if (BeHitTile.GetSpritePos().x <= OutTile.GetSpritePos().x)
                            continue;
                    }
                    HitPos = OutTile.GetSpritePos();
                    HitPos.x -= 40f;
                    BeHitTile = OutTile;
                }
            }
            else
            {

                if (RayCast(StartPos, dir, out OutTile, Range) == true)
                {
                    if (BeHitTile != null)
                    {
                        if (BeHitTile.GetSpritePos().x >= OutTile.GetSpritePos().x)
                            continue;
                    }
                HitPos = OutTile.GetSpritePos();
                HitPos.x += 40f;
                BeHitTile = OutTile;
                }
            }
        }

        if (BeHitTile == null)
            return false;

        OutTile = BeHitTile;
        return true;
    }

    /// <summary>
    /// Without the rocket, the particle is hidden. With the rocket but a booster speed of 0 or
    /// less, neither the position nor the particle changes. Otherwise the character rises by speed
    /// × dt, for example 700 × 0.016 = 11.2 units.
    /// </summary>
    protected virtual void UpdateRocket(float fDeltaTime)
    {
        if (_UsingRocket == false)
        {
            if (_RocketParticle != null)
                _RocketParticle.SetActive(false);
            return;
        }
        if (_BoosterSpeed <= 0)
            return;

        Vector3 NextRealPosition = _RealPosition + (Vector3.up * (_BoosterSpeed * fDeltaTime));
        _RealPosition = NextRealPosition;

        if (_RocketParticle != null)
            _RocketParticle.SetActive(true);
    }
    /// <summary>
    /// Steps along _TargetDir at CharacterSpeed and detects arrival by overshoot. For example, at x
    /// 100 with a target of 110, a 12-unit step reaches 112, the direction to the target flips, and
    /// x snaps to 110. Landing exactly on the target gives a zero vector, so the stop only happens
    /// on the next frame's overshoot.
    /// </summary>
    protected virtual void UpdateMove(float fDeltaTime)
	{
        if(_IsMoving == false)
        {
            return;
        }

        Vector3 NextRealPosition = _RealPosition + (_TargetDir * (CharacterSpeed * fDeltaTime));
        // Aligning the target's y with the next position makes the arrival test depend on x only.
        _TargetPos.y = NextRealPosition.y;
		Vector3 NextTargetDir = _TargetPos - NextRealPosition;
        NextTargetDir.Normalize();

        float Cosine = Vector3.Dot(NextTargetDir, _TargetDir);
        if (Cosine < 0f)
        {
            _IsMoving = false;
            _RealPosition.x = _TargetPos.x;
            _TargetDir = Vector3.zero;
        }
        else
        {
            _RealPosition = NextRealPosition;
        }
	}

    /// <summary>
    /// Sets the facing from _LastTargetDir and then picks the action by priority. Death and hit
    /// freeze the current clip, and landing holds. After that come rocket, then falling, then an
    /// attack in progress (held), then walking, then idle. Repeated SetAction calls return early,
    /// so calling this every frame does not restart clips.
    /// </summary>
    protected virtual void UpdateAnimation()
    {

        if(_LastTargetDir != Vector3.zero)
        {
            if (Vector3.Dot(_LastTargetDir, Vector3.right) > 0)
            {
                _SpriteAnimation.Sprite.scale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                _SpriteAnimation.Sprite.scale = new Vector3(-1f, 1f, 1f);
            }
            // 방향 전환
            if (_WeaponSpriteAnimation != null)
            {
                _WeaponSpriteAnimation.Sprite.scale = _SpriteAnimation.Sprite.scale;
            }
        }

        if (_IsDie == true)
        {
            return;
        }

        if (_IsHitted == true)
        {
            return;
        }

        if(_isLanding == true)
        {
        }
        else if(_UsingRocket == true)
        {
            if(_IsLimitY == true)
            {
                SetAction(Shared.YMAction.YMA_ROCKET_WATTING);    
            }                                                   
            else
            {
                SetAction(Shared.YMAction.YMA_ROCKET);
            }
        }
        else if (_IsFalling == true)
		{
			SetAction(Shared.YMAction.YMA_FALLING);
		}
        else
        {
            if (_IsAttack == true)
            {
            }
            else if (_IsMoving == true)
            {
                SetAction(Shared.YMAction.YMA_MOVE);
            }
            else
            {
                SetAction(Shared.YMAction.YMA_IDLE);
            }
        }
    }

    protected virtual void UpdateResurrect(float DeltaTime)
    {

    }
    #region Attack
    /// <summary>
    /// Refuses when dead, already attacking, hit, on the rocket, falling, cooling down or landing.
    /// It also needs a tile within 80 units straight below, meaning the character is standing.
    /// CheckUseAttack returns false in this class, so only subclasses that override it can attack.
    /// </summary>
    protected virtual bool Attack(YMTile AttackTile)
    {
        if (_IsDie == true)
        {
            return false;
        }

        if (_IsAttack == true)
        {
            return false;
        }

        if (_IsHitted == true)
        {
            return false;
        }

        // 질주나 추락시 공격 불가
        if (_UsingRocket == true || _IsFalling == true)
        {
            return false;
        }

        if (_AttackDelayTime > 0)
            return false;

        if(_isLanding == true)
        {
            return false;
        }


        YMTile Tile;
        if (RayCast(_RealPosition, -Vector3.up, out Tile, 80f) == true)
        {
            if (CheckUseAttack() == false)
            {
                return false;
            }

            // _AttackTile is assigned before SetAction, so it is set even when SetAction returns
            // false.
            _AttackTile         = AttackTile;

            if (SetAction(Shared.YMAction.YMA_ATTACK) == true)
            {
                _AttackDelayTime   = DefaultAttackDelayTime * _AttackPercent;
                _IsAttack = true;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same gates as Attack, plus no walking. The drilled tile is the one found within 80 units
    /// straight below.
    /// </summary>
    protected virtual bool AttackDown()
    {
        if (_IsDie == true)
        {
            return false;
        }

        if(_IsHitted == true)
        {
            return false;
        }

        if (_IsAttack == true)
        {
            return false;
        }

        if (_UsingRocket == true || _IsFalling == true)
        {
            return false;
        }

        if(_IsMoving == true)
        {
            return false;
        }

        if (_isLanding == true)
        {
            return false;
        }

        if (_AttackDelayTime > 0)
            return false;

        YMTile AttackTile;
        if (RayCast(_RealPosition, -Vector3.up, out AttackTile, 80f) == true)
        {
            if (CheckUseAttack() == false)
            {
                return false;
            }

            _AttackTile         = AttackTile;

            if (SetAction(Shared.YMAction.YMA_ATTACK_DOWN) == true)
            {
                _AttackDelayTime   = DefaultAttackDelayTime * _AttackPercent;
                _IsAttack = true;
                return true;
            }
        }
        return false;
    }
    protected virtual bool CheckUseAttack() { return false; }
    #endregion

    protected void Falling()
	{
        return;
	}
	/// <summary>
	/// Clears callbacks and marks the resurrect state, but SetAction plays no clip for
	/// YMA_RESURRECT. _IsDie is left as it is here.
	/// </summary>
	public virtual void Resurrect()
	{
		SetAction(Shared.YMAction.YMA_RESURRECT);
		_ResurrectDelayTime = 0f;
        _isResurrect = true;
	}
    /// <summary>
    /// Clears hit and attack state and always replays the landing clip, because SetAction makes an
    /// exception for LANDING. Ignored once dead.
    /// </summary>
    protected virtual void Landing(YMTile LandingTile, float HitPosY)
    {
        if (_IsDie == true)
            return;

        _IsHitted = false;
        _IsAttack = false;
        _isLanding = true;
        SetAction(Shared.YMAction.YMA_LANDING);
	}
	/// <summary>
	/// Interrupts any attack or landing. _IsHitted is only set when SetAction actually switches to
	/// HIT. HittedCompleteDelegate or Landing clears it.
	/// </summary>
	public virtual void Hit(YMCharacterObject Attacker, int AttackHP)
	{
        if (IsDie() == true)
            return;

        // 공격은 초기화
        _IsAttack = false;
        _AttackTile = null;

        // 착지 도중 피격
        _isLanding = false;

        if (SetAction(Shared.YMAction.YMA_HIT) == true)
        {
            _IsHitted = true;
        }
	}

    /// <summary>
    /// Runs once per death. All motion flags and gravity are cleared before the Die clip and
    /// DieEventMethod, so listeners see a settled character.
    /// </summary>
    protected virtual void Die()
    {
        if (_IsDie == true)
            return;

        // 공격은 초기화
        _IsAttack = false;
        _AttackTile = null;

        _isLanding = false;

        _IsHitted = false;

        _UsingRocket = false;

        _IsFalling = false;

        _IsMoving = false;

        CurrentGravity = 0;

        _IsDie = true;

        SetAction(Shared.YMAction.YMA_DIE);
        if(DieEventMethod != null)
        {
            DieEventMethod(this);
        }
    }
    /// <summary>
    /// Loads the prefab of the currently selected character. If the object or its
    /// tk2dSpriteAnimator is missing, it returns false and leaves the old CharacterResource
    /// untouched. Otherwise it replaces the old object, switches the body sprite, and relinks
    /// collision only when the new prefab has a YMCircleCollision.
    /// </summary>
    public bool ChangeCharacter()
    {
        YMCharacterTable.CharacterTableData CurrentChracterTableData = YMUserDataManager.GetInstance().GetCurrentCharacterTableData();
        string PrefabName = CurrentChracterTableData.CharacterPrefab;
        GameObject AnimationPrefab = YMManagerOfManager.GetInstance().CreateAssetBundleObject(AssetBundleNames.Characters, 
                                                                                              PrefabName);
        if (AnimationPrefab == null)
            return false;

        tk2dSpriteAnimator Animator = AnimationPrefab.GetComponent<tk2dSpriteAnimator>();

        if (Animator == null)
            return false;

        YMManagerOfManager.GetInstance().RemoveObject(CharacterResource);

        // The prefab's position and scale are read before parenting and then reapplied as local
        // values, so its own offsets become offsets from the character.
        Vector3 NewPos = AnimationPrefab.transform.position;
        Vector3 NewScale = AnimationPrefab.transform.localScale;
        AnimationPrefab.transform.parent = transform;
        AnimationPrefab.transform.localPosition = NewPos;
        AnimationPrefab.transform.localScale = NewScale;
        CharacterResource = AnimationPrefab;
        SetSprite(Animator);

        YMCircleCollision Component = CharacterResource.GetComponent<YMCircleCollision>();
        if (Component != null)
        {
            SetCollisionComponent(Component);
        }
        return true;
    }

	/// <summary>
	/// Virtual so subclasses can append their own state lines after these.
	/// </summary>
	protected virtual void OutputLog(StringBuilder sb)
	{
		sb.Append("Pos : ");
		sb.Append(_CurrentPoint);
		sb.Append("\n");
		sb.Append("_IsDie = ");
		sb.Append(_IsDie);
	    sb.Append("\n");
		sb.Append("_IsFalling = ");
		sb.Append(_IsFalling);
	    sb.Append("\n");
		sb.Append("_UsingRocket = ");
		sb.Append(_UsingRocket);
		sb.Append("\n");
		sb.Append("_IsMoving = ");
		sb.Append(_IsMoving);
		sb.Append(" _Target Dir = ");
		sb.Append(_TargetDir);
		sb.Append("\n");
		sb.Append("_CurrentAction = ");
		sb.Append(_CurrentAction);
		sb.Append("\n");
        sb.Append("_IsAttack = ");
		sb.Append(_IsAttack);
		sb.Append("\n");
		sb.Append("_isLanding = ");
		sb.Append(_isLanding);
		sb.Append("\n");
        sb.Append("_IsHitted = ");
        sb.Append(_IsHitted);
        sb.Append("\n");
		sb.Append("_TargetPoint = ");
		sb.Append(_TargetPoint);
		sb.Append("\n");
		sb.Append("_LimitY = ");
		sb.Append(_LimitY);
		sb.Append("\n");
	}

    protected virtual void OnGUI()
    {
	}

    public YMPacket.YMUSN GetUSN()
    {
        return _USN;
    }
    public void SetUSN(YMPacket.YMUSN Value)
    {
        _USN = Value;
    }
    public bool IsDie()
    {
        return _IsDie;
    }
    public bool IsResurrect()
    {
        return _isResurrect;
    }
	public void SetBoosterSpeed(float Speed)
	{
		_BoosterSpeed = Speed;
	}

    /// <summary>
    /// Speed becomes the cooldown multiplier, clamped to between 0 and 1. For example, 1.5 becomes
    /// 1 (no speed-up) and -0.2 becomes 0 (no cooldown). Grivity, 120 by default, is added to the
    /// falling speed until ResetAttackSpeedUp.
    /// </summary>
    public void SetAttackSpeedUp(float Speed, int Grivity = 120)
    {
        _IsSpeedUp = true;
        _AttackCurrentTime = 0f;
        _AttackPercent = Speed;
        _AttackGravityOffSet = Grivity;
        if (_AttackPercent < 0f)
        {
            _AttackPercent = 0f;
        }
        if (_AttackPercent > 1f)
        {
            _AttackPercent = 1f;
        }
    }
    /// <summary>
    /// Restores the full cooldown and removes the extra fall speed.
    /// </summary>
    public void ResetAttackSpeedUp()
    {
        _IsSpeedUp = false;
        _AttackPercent = 1f;
        _AttackGravityOffSet = 0;
    }
    /// <summary>
    /// Marks the power-up active and restarts StrongCurrentTime.
    /// </summary>
    public void SetAttackStrongUp(float _Strong)
    {
        _IsPowerUp = true;
        StrongCurrentTime = 0f;
    }
    public void SetCollision(bool Collision)
    {
        _IsCollision = Collision;
    }
    public Vector3 GetRealPosition()
    {
        return _RealPosition;
    }
    public YMPoint GetCurrentPoint()
    {
        return _CurrentPoint;
    }
    public bool GetFirstUpdate()
    {
        return _FirstUpdate;
    }
    public int GetDepth()
    {
        return _Depth;
    }
    public bool GetIsLocalPlayer()
    {
        return _IsLocalPlayer;
    }
    public bool GetIsPowerUp()
    {
        return _IsPowerUp;
    }
    public tk2dSpriteAnimator GetSprite()
    {
        return _SpriteAnimation;
    }
    public YMCharacterEffectManager	GetCharacterEffectManager()
	{
		return _CharacterEffectManager;
	}
	public bool IsFalling()
	{
		return _IsFalling;
	}
	public bool UsingRocket()
	{
		return _UsingRocket;
	}
	public bool IsMoving()
	{
		return _IsMoving;
	}
    public bool IsAttack()
    {
        return _IsAttack;
    }
}
