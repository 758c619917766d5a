/*
 * Drives the player character the local user controls in a tile-digging game. It turns controller
 * input into sideways steps, rocket climbing, falling and drill attacks, and moves the stored
 * position against tile ray casts and the map bounds. Oxygen (O2) serves as the health pool:
 * depth, hard landings, hits and tile breaks drain it, and the surface refills it. Start must run
 * before the first Update, because it builds the joystick controller that the per-frame code
 * relies on. FirstUpdate then marks the game as started and builds the pooled text and particle
 * objects that Terminate later removes.
 */
#region Using

using UnityEngine;
using System.Collections.Generic;

using System.Text;
using Shared;

using YMPacket;
using YMNet;
using YMDebugDLL;

#endregion // Using

public class YMLocalPlayerObject : YMPlayerObject {
	#region Constraints

	#endregion // Constraints

	#region Delegate and Events

	#endregion // Delegate and Events

	#region Member Variables

	/// <summary>
	/// Created in Start. While it is null, Update does nothing beyond the base update and play-time
	/// counting.
	/// </summary>
	private YMController _Controller = null;
	/// <summary>
	/// Once set, gravity, O2 drain and attack commands stop. UpdateGoalCheck and ForceGameEnd set
	/// it.
	/// </summary>
	private bool _IsGameEnd = false;

	private YMPoint _LastSendPoint = new YMPoint(-1, -1);
	private Vector3 _GoalPos = Vector3.zero;
	private YMPoint _GoalPoint = new YMPoint(-1,-1);
	/// <summary>
	/// Set to false in Start and to true by FirstUpdate. Movement, rocket use, attacks and O2 drain
	/// all wait for it.
	/// </summary>
	private bool _IsGameStart = false;

	private int _ReceiveMoney = 0;
	private long _StartTicks = 0;
	private long _LastCheckPlayTime = 0;
	private	long _LastCheckO2Ticks = 0;
	private int _TotalHitCount = 0;
	/// <summary>
	/// Set by UseBoosterPoint when the point gauge is full. UpdateBooster clears it again.
	/// </summary>
	private bool _BoosterOn = false;
	private bool _IsGameClear = false;

	/// <summary>
	/// Guard that keeps SendGameEnd to a single run, even if the goal is reached again or
	/// ForceGameEnd is called afterwards.
	/// </summary>
	private bool _IsSendGameEnd = false;
	private int _RemoveTileCount = 0;
	private int _JoinRemoveTileCount = 0;

	/// <summary>
	/// Two quick slots holding item IDs. A value of 0 or less marks an empty slot.
	/// </summary>
	private int[] _QuickSlotItems = new int[2];
    /// <summary>
    /// A landing with more downward gravity than this deals fall damage instead of playing the
    /// normal landing action.
    /// </summary>
    public float HitGravity = 1000;

    public YMBGFarObject BGObject = null;

	/// <summary>
	/// Pool of three resource texts built in FirstUpdate and reused by PlayReceiveMoneyText.
	/// </summary>
	private List<YMUIReceiveResourceText> _UIReceiveResourceTextList = new List<YMUIReceiveResourceText>();
	/// <summary>
	/// Pool of ten damage texts built in FirstUpdate and reused by PlayDamageText.
	/// </summary>
	private List<YMUIDamageText> _UIDamageTextList = new List<YMUIDamageText>();
	private Color _MoneyColor = new Color32(104, 255, 0, 255);

	private GameObject MaxSpeedPartilce = null;

	/// <summary>
	/// Map corners cached in Initialize. Left-top gives the minimum x and the maximum y,
	/// right-bottom gives the maximum x and the minimum y, and the movement code clamps the
	/// position to them.
	/// </summary>
	private Vector3 _MapLeftTop = Vector3.zero;
	private Vector3 _MapRightBottom = Vector3.zero;

	/// <summary>
	/// Cooldown in seconds for the drill warning message. Update counts it down and CheckUseAttack
	/// resets it to 1 after it shows a message.
	/// </summary>
	private float _DrillMessageDelayTime = 0.0f;
	/// <summary>
	/// Countdown before the buy-stamina popup appears. It only decreases inside CheckUseAttack, so
	/// it runs only while attacks are being refused for lack of stamina.
	/// </summary>
	private float _BuyStaminaPopupDelayTime = 0.0f;
	/// <summary>
	/// Cached unique ID of the stamina recharge item in the bag. It is looked up again only while
	/// it is 0 or less.
	/// </summary>
	private long _StaminaUniqueID = 0;
	private bool _CheckStaminaPopup = false;

	/// <summary>
	/// Whether standing at depth 0 or above refills O2. It defaults to true in Start and can be
	/// overridden by the current map table data.
	/// </summary>
	private bool _IsRechargeO2 = false;
	#endregion // Member Variables

	#region Methods

	protected override void Awake() {
		base.Awake();
	}

	/// <summary>
	/// Creates both rocket particle effects hidden, so UpdateRocket only has to toggle them. It
	/// also points the camera at this object and caches the map bounds used for clamping.
	/// </summary>
	public override void Initialize() {
		base.Initialize();		

		_RocketParticle = YMParticleManager.GetInstance().PlayEffect(ParticlePath.Rocket, gameObject);
		_RocketParticle.SetActive(false);
		
		_RocketParticleEx = YMParticleManager.GetInstance().PlayEffect(ParticlePath.RocketEx, gameObject);
		_RocketParticleEx.SetActive(false);
				
		SetCollision(true);

		_IsLocalPlayer = true;

		YMCameraManager.GetInstance().InitializeCamera();
		YMCameraManager.GetInstance().SetTargetObject(this);
		
		_MapLeftTop = YMMapManager.GetInstance().LoadedMap.MapStartPos;
		_MapRightBottom = YMMapManager.GetInstance().LoadedMap.MapEndPos;		
	}

	/// <summary>
	/// Releases the drop minerals, the pooled UI texts and the speed particle that FirstUpdate
	/// created, and empties the lists so nothing refers to the removed objects.
	/// </summary>
	public override void Terminate() {		
		YMDropItemManager.GetInstance().RemoveAllMineral();		

		for(int i = 0; i < _UIReceiveResourceTextList.Count; ++i) {
			YMManagerOfManager.GetInstance().RemoveObject(_UIReceiveResourceTextList[i].gameObject);
		}
		_UIReceiveResourceTextList.Clear();

		for(int i = 0; i < _UIDamageTextList.Count; ++i) {
			YMManagerOfManager.GetInstance().RemoveObject(_UIDamageTextList[i].gameObject);
		}
		_UIDamageTextList.Clear();

		YMManagerOfManager.GetInstance().RemoveObject(MaxSpeedPartilce);
		MaxSpeedPartilce = null;
	}
		
	/// <summary>
	/// Resets the per-session counters and fills O2 to the user's stored maximum. UpdateStat may
	/// then lower O2 to GetMaxO2, since it reloads MaxO2 from the same user data.
	/// </summary>
	public void Start() {					
		_PlayerInfo.AddScore = 0;
		_PlayerInfo.HighDepth = YMUserDataManager.GetInstance().UserInfo.HighDepth;
		_PlayerInfo.AddPlayTime = 0;
		_PlayerInfo.AddCharacterExp = 0;		
		int MaxO2 = (int)(YMUserDataManager.GetInstance().UserInfo.O2);
		_PlayerInfo.MaxO2 = MaxO2;
	    _PlayerInfo.O2 = MaxO2;
        
		UpdateStat();

	    // The player starts each session with a single life.
	    _PlayerInfo.LifeCount = 1;

		_IsRechargeO2 = true;
		// When the current map has table data, it decides whether the surface refills O2 and at
		// what depth the map starts. Without it, the surface refills O2 and AddDepth keeps its
		// existing value.
		YMMapTable.MapTableData MapTableData = YMMapManager.GetInstance().CurrentMapTableData;
		if(MapTableData != null)
		{
			_IsRechargeO2 = MapTableData.IsRechargeO2;
			AddDepth = MapTableData.StartDepth;
		}

		// The joystick controller is built on a new GameObject and fed the scene's joystick data,
		// then started with this player as its owner.
		YMJoystickData JoystickData = FindObjectOfType(typeof(YMJoystickData)) as YMJoystickData;
		GameObject Go = new GameObject("JoystickController");
		YMJoystickController Controller = Go.AddComponent<YMJoystickController>();
		if (Controller == null) {
			Debug.LogError("JoystickController == null");
		}
		Controller.SetJoystickData(JoystickData);
		_Controller = Controller;

		_Controller.StartController(this);

		// The game does not count as started until FirstUpdate runs, so input is ignored until
		// then.
		_IsGameStart = false;
		_TotalHitCount = 0;	
	}

	/// <summary>
	/// Play time is added before any early return, so it keeps growing while paused or without a
	/// controller. The order of the remaining steps matters: O2 and the goal check run before
	/// booster points are spent and before the invincibility blink is advanced.
	/// </summary>
	public override void Update() {
        UpdatePlayTime();

		float DeltaTime = YMManagerOfManager.DeltaTime;

		base.Update();

		if (_Controller == null) {
			return;
		}

		if (_IsPause == true) {
			return;
		}

		UpdateSendPos();
		UpdatePlayer(DeltaTime);

		UseBoosterPoint();

		UpdateInvincible(DeltaTime);
		UpdateWordBoubleMessage();
		
		if(BGObject != null)
			BGObject.PlayerUpdate();

		// Counting the drill message cooldown down every frame lets CheckUseAttack show a message
		// again after one second.
		_DrillMessageDelayTime -= DeltaTime;
		CheckStaminaPopup();
	}
	
	/// <summary>
	/// Runs once CheckUseAttack has found the stamina item used up. As soon as the player stands
	/// still and is not holding down, the popup countdown is re-armed to 0.8 seconds and the flag
	/// is cleared. The next stretch of refused attacks must therefore last 0.8 seconds of frames
	/// before the popup shows.
	/// </summary>
	private void CheckStaminaPopup()
	{
		if(_CheckStaminaPopup == false)
			return;

		if(_IsMoving == true)
			return;

		if(_Controller.GetDown() == true)
			return;

		_BuyStaminaPopupDelayTime = 0.8f;
		_CheckStaminaPopup = false;		
	}


	/// <summary>
	/// Uses Unity's unscaled frame delta, Time.deltaTime, rather than the manager's DeltaTime that
	/// the rest of the update uses.
	/// </summary>
	private void UpdatePlayTime() {
		_PlayerInfo.AddPlayTime = _PlayerInfo.AddPlayTime + Time.deltaTime;
	}

	private void UpdateSendPos() {
	}
		
        
	/// <summary>
	/// Moves the player downward. While the rocket is on, it only uses up any downward speed left
	/// over from falling. Otherwise it checks for a floor, accelerates the fall up to a cap and
	/// lands on the first tile found by a downward ray.
	/// </summary>
	protected override void UpdateGravity(float fDeltaTime) {
		if (_IsGameEnd == true) {
			return;
		}		

		if (IsDie()) {
			return;
		}
				
        Vector3 OutPos;
		YMTile FloorTile;

		// The ray starts from the horizontal center of the cell the player is in, not from the
		// exact x. This keeps the floor check aligned to the tile column.
		YMPoint CenterPoint = YMGlobalFunc.YMConvertYMVector3ToPoint(_RealPosition);
		Vector3 CenterPos = YMGlobalFunc.YMConvertYMPointToVector3(CenterPoint, _PosZ);
		Vector3 CheckPos = _RealPosition;
		CheckPos.x = CenterPos.x;

		if (_UsingRocket == true) {
			_IsFalling = false;
						
			// While the rocket is on, leftover fall speed still moves the player down until
			// UpdateRocket burns it off. Landing snaps y to 80 units above the floor tile's sprite
			// position.
			if (CurrentGravity > 0) {
				Vector3 FallingPos = _RealPosition + (-Vector3.up * ((CurrentGravity + _AttackGravityOffSet) * fDeltaTime));
				if (RayCast(CheckPos, -Vector3.up, out FloorTile, 1000) == true) {
					Vector3 FloorPos = FloorTile.GetSpritePos();
					FloorPos.y += 80;

					if (FallingPos.y <= FloorPos.y) {
						Landing(FloorTile, FloorPos.y);

						_RealPosition.y = FloorPos.y;
						CurrentGravity = 0;
					} else {
						_RealPosition = FallingPos;
					}
				} else {
					_RealPosition = FallingPos;
				}
			}
			return;
		}
		
		// A player standing still re-checks the ground each frame. Losing the floor switches to
		// falling and calls Falling once.
		if (_IsFalling == false) {			
            Vector3 checkpos = _RealPosition;
            checkpos.y -= 10;
			bool IsCheckFloor = CheckFloor(out OutPos, out FloorTile);
			if (IsCheckFloor == true) {
				_RealPosition.y = OutPos.y;
			} else {
				_IsFalling = true;
				Falling();
			}
		}

		if (_IsFalling == false) {
			CurrentGravity = 0;
			return;
		}

        // Gravity grows by (AccelerationGravity + CharacterWeight) per second and is capped at
        // MaxGravity + CharacterWeight, so heavier characters fall faster. For example, with an
        // acceleration of 2000, a weight of 100 and a frame of 0.02 s, gravity grows by 42 each
        // frame.
        CurrentGravity += (AccelerationGravity + CharacterWeight) * fDeltaTime;

        if (CurrentGravity > MaxGravity + CharacterWeight) {
            CurrentGravity = MaxGravity + CharacterWeight;
        }

		// _AttackGravityOffSet is added to the fall speed only when the position is moved, not
		// when the gravity value is stored.
		Vector3 NextPos = _RealPosition + (-Vector3.up * ((CurrentGravity + _AttackGravityOffSet) * fDeltaTime));

		CenterPoint = YMGlobalFunc.YMConvertYMVector3ToPoint(_RealPosition);
		CenterPos = YMGlobalFunc.YMConvertYMPointToVector3(CenterPoint, _PosZ);
		CheckPos = _RealPosition;
		CheckPos.x = CenterPos.x;

		if (RayCast(CheckPos, -Vector3.up, out FloorTile, 1000) == true) {
			Vector3 FloorPos = FloorTile.GetSpritePos();
            FloorPos.y += 80;

			// When the next step would pass the floor line (tile y + 80), the player lands on it.
			// Without a hit, the player keeps falling freely.
			if (NextPos.y <= FloorPos.y) {
				Landing(FloorTile, FloorPos.y);
				_IsFalling = false;

				_RealPosition.y = FloorPos.y;
			} else {
				_RealPosition = NextPos;
			}
		} else {
			_RealPosition = NextPos; //fall throug tile
		}

		// The map's bottom edge is a hard floor, even when no tile is below.
		if(_RealPosition.y < _MapRightBottom.y) {
			_RealPosition.y = _MapRightBottom.y;
		}
	}

	/// <summary>
	/// Rocket climbing. Any downward gravity is cancelled first, and only then does the upward
	/// booster speed build. The speed cap rises after three seconds of continuous boosting, and the
	/// particle effect switches at the same time. Hitting a ceiling resets both the time and the
	/// speed.
	/// </summary>
	protected override void UpdateRocket(float fDeltaTime) {
        float DeltaTime = fDeltaTime;

        if (_UsingRocket == false) {            
            _BoosterSpeed = 0;
            _BoosterTime = 0;
			_RocketParticle.SetActive(false);
			_RocketParticleEx.SetActive(false);
            return;
        }
				
		// Using the rocket ends any attack that is in progress.
		if(_IsAttack)
			_IsAttackEnded = true;

        float AddSpeed = _PlayerInfo.AddSpeed;
		float AddedAccelerationBoosterSpeed = AccelerationBoosterSpeed + AddSpeed;

		// While falling, the booster's acceleration first subtracts from gravity, and the player
		// does not rise in that frame. Only when gravity reaches 0 does the climb begin.
		if (CurrentGravity > 0) {
			_RocketParticle.SetActive(true);
			CurrentGravity -= AddedAccelerationBoosterSpeed * DeltaTime;
			if (CurrentGravity > 0) {
				return;
			} else if (CurrentGravity < 0) {
				CurrentGravity = 0;
			}
		}

		_BoosterSpeed += AddedAccelerationBoosterSpeed * DeltaTime;
		_BoosterTime += DeltaTime;
		// For the first 3 seconds the speed is capped at MaxBoosterSpeed + AddSpeed. After that it
		// is capped at MaxBoosterSpeedEx + AddSpeed, and the extended particle replaces the normal
		// one.
		if (_BoosterTime > 3.0f) {
			_RocketParticle.SetActive(false);
			_RocketParticleEx.SetActive(true);
			if (_BoosterSpeed > (MaxBoosterSpeedEx + AddSpeed)) {
				_BoosterSpeed = MaxBoosterSpeedEx + AddSpeed;
			}
			
		} else {
			_RocketParticle.SetActive(true);
			_RocketParticleEx.SetActive(false);
			if (_BoosterSpeed > MaxBoosterSpeed + AddSpeed) {
				_BoosterSpeed = MaxBoosterSpeed + AddSpeed;
			}
		}
		
		Vector3 NextPos = _RealPosition + (Vector3.up * (_BoosterSpeed * DeltaTime));
		Vector3 OutPos = NextPos;
		// A ceiling hit places the player just under the tile and drops the booster speed and time
		// to 0, so the climb starts slowly again.
		if (CheckUpPos(NextPos, ref OutPos) == true) {
			_BoosterTime = 0;
			_BoosterSpeed = 0;

			_RealPosition.y = OutPos.y;
		} else {
			_RealPosition.y = NextPos.y;
		}
        
        // The map's top edge caps how high the rocket can climb.
        if(_RealPosition.y > _MapLeftTop.y) {
            _RealPosition.y = _MapLeftTop.y;
        }
	}
		
	/// <summary>
	/// Casts upward from 40 units left and 39 units right of the player. A tile hit by the upward
	/// ray is ignored when a downward ray started 40 units higher hits the same tile. It returns
	/// true, with NewPos.y set to the tile's y minus 80, when NextPos would reach that line. The
	/// left side is checked first and wins.
	/// </summary>
	private bool CheckUpPos(Vector3 NextPos, ref Vector3 NewPos) {
		YMTile UpTile;
		YMTile DownTile;
        bool bIsHit = false;
		//left		
		Vector3 CheckPos = _RealPosition;
		CheckPos.x -= 40;
		if (RayCast(CheckPos, Vector3.up, out UpTile, 300) == true) {
            bIsHit = true;
			CheckPos.y += 40;
			if (RayCast(CheckPos, Vector3.down, out DownTile, 300) == true) {
				if (UpTile == DownTile) {
			        bIsHit = false;
				}
			}
		}
        if(bIsHit == true) {
		    Vector3 UpTilePos = UpTile.GetSpritePos();		        		
			if (NextPos.y >= UpTilePos.y - 80) {
				NewPos.y = UpTilePos.y - 80;
				return true;
			}            
        }
		//right
        bIsHit = false;
		CheckPos = _RealPosition;
		CheckPos.x += 39;
		if (RayCast(CheckPos, Vector3.up, out UpTile, 300) == true) {
	        bIsHit = true;
			CheckPos.y += 40;
			if (RayCast(CheckPos, Vector3.down, out DownTile, 300) == true) {
				if (UpTile == DownTile) {
			        bIsHit = false;
				}
			}
		}    
        if(bIsHit == true) {
		    Vector3 UpTilePos = UpTile.GetSpritePos();		        		
			if (NextPos.y >= UpTilePos.y - 80) {
				NewPos.y = UpTilePos.y - 80;
				return true;
			}            
        }

		return false;
	}

    /// <summary>
    /// Caches the goal cell and its world position for UpdateGoalCheck.
    /// </summary>
    public override void InitializeMap(YMMapData MapData) {
    	base.InitializeMap(MapData);
        
		_GoalPoint = YMMapManager.GetInstance().GetEndPosition();
		_GoalPos = YMGlobalFunc.YMConvertYMPointToVector3(_GoalPoint, _PosZ);
	}

    /// <summary>
    /// Runs once before normal updates. It marks the game as started, creates the drop items and
    /// builds the text pools and the speed particle that Terminate later removes.
    /// </summary>
    protected override void FirstUpdate() {
		base.FirstUpdate();
		SetIsGameStart(true);

		YMDropItemManager.GetInstance().CreateDropItemObjects();
		
		for(int i = 0; i < 3; ++i) {
			GameObject ReceiveResourceObject = YMManagerOfManager.GetInstance().CreateObject("Prefabs/Scenes/Game/ReceiveResource");
			YMUIReceiveResourceText UIReceiveResourceText = ReceiveResourceObject.GetComponent<YMUIReceiveResourceText>();
			UIReceiveResourceText.gameObject.SetActive(false);
			_UIReceiveResourceTextList.Add(UIReceiveResourceText);
		}

		for(int i = 0; i < 10; ++i) {
			GameObject DamageTextObject = YMManagerOfManager.GetInstance().CreateObject("Prefabs/Scenes/Game/DamageText");
			YMUIDamageText UIDamageText = DamageTextObject.GetComponent<YMUIDamageText>();
			UIDamageText.gameObject.SetActive(false);
			_UIDamageTextList.Add(UIDamageText);
		}

		// The speed particle is re-parented to the player. Its local transform is saved before and
		// restored after, so it keeps the prefab's offset, rotation and scale relative to the
		// player.
		MaxSpeedPartilce = YMManagerOfManager.GetInstance().CreateObject(ParticlePath.CharacterSpeed);
		Transform ParticleTransform = MaxSpeedPartilce.transform;
		Quaternion rot = ParticleTransform.localRotation;
		Vector3 p = ParticleTransform.localPosition;
		Vector3 scale = ParticleTransform.localScale;
		ParticleTransform.parent = transform;
		ParticleTransform.localPosition = p;
		ParticleTransform.localRotation = rot;
		ParticleTransform.localScale = scale;
		MaxSpeedPartilce.SetActive(false);
	}
	
    /// <summary>
    /// Drops 30% of the carried minerals, rounded up, as mineral objects flying from the player.
    /// For example, 25 carried gives ceil(7.5) = 8 to drop. Each drop object takes at most 10 units
    /// from a randomly chosen mineral type. Every drop is created in the world and recorded as a
    /// negative change with the save-item manager.
    /// </summary>
    public void DropMineralObject() {
        List<YMUIMineralCountInfo> MineralStoreInfoList = new List<YMUIMineralCountInfo>();
		YMGlobalFunc.GetItemList(ref MineralStoreInfoList, false);

        int TotalCount = 0;
        for(int i = 0; i < MineralStoreInfoList.Count; ++i) {
            TotalCount += MineralStoreInfoList[i].ItemCount;
        }

        if(TotalCount <= 0) {
            return;
        }

        // Ceil(TotalCount * 0.3) never exceeds TotalCount when TotalCount is 1 or more, so the
        // loop below can always find enough minerals to finish.
        int DropCount = (int)Mathf.Ceil(TotalCount * 0.3f);
        if(DropCount <= 0) {
            return;
        }

        short iMaxCreateObjectCount = 10;

        List<YMUIMineralCountInfo> DropMineralStoreInfoList = new List<YMUIMineralCountInfo>();
        int iTotalDropCount = DropCount;

        while(iTotalDropCount > 0) {
            int RandomIndex = UnityEngine.Random.Range(0, MineralStoreInfoList.Count);

            int iDropCount = 0;
            // Takes 10 when both the chosen type and the remaining amount are at least 10.
            // Otherwise it takes all that is left to drop if the type has enough, or else empties
            // the type. A type that is already empty yields 0 and is skipped.
            if(MineralStoreInfoList[RandomIndex].ItemCount >= iMaxCreateObjectCount && iTotalDropCount >= iMaxCreateObjectCount) {
                MineralStoreInfoList[RandomIndex].ItemCount -= iMaxCreateObjectCount;
                iTotalDropCount -= iMaxCreateObjectCount;
                iDropCount = iMaxCreateObjectCount;
            } else if(MineralStoreInfoList[RandomIndex].ItemCount >= iTotalDropCount) {
                iDropCount = iTotalDropCount;
                MineralStoreInfoList[RandomIndex].ItemCount -= iTotalDropCount;
                iTotalDropCount = 0;
            } else {
                iDropCount = MineralStoreInfoList[RandomIndex].ItemCount;
                iTotalDropCount -= MineralStoreInfoList[RandomIndex].ItemCount;
                MineralStoreInfoList[RandomIndex].ItemCount = 0;
            }

            if(iDropCount <= 0) {
                continue;
            }

            YMUIMineralCountInfo UIMineralCountInfo = new YMUIMineralCountInfo();                
            UIMineralCountInfo.ItemID = MineralStoreInfoList[RandomIndex].ItemID;
            UIMineralCountInfo.ItemCount = (short)iDropCount;
            UIMineralCountInfo.ItemTableData = MineralStoreInfoList[RandomIndex].ItemTableData;

            DropMineralStoreInfoList.Add(UIMineralCountInfo);
        }
        
        // 드랍아이템이 5개보다 작으면 분할 해준다.
        if(DropMineralStoreInfoList.Count <= 5) {
            // Adds up to (5 - Count) extra entries by halving existing ones. Indices run through
            // the list once and then stay on entry 0. For example, one entry of 7 splits into 4
            // and 3, then 2 and 2, and so on. An entry holding 1 or less is not split.
            List<YMUIMineralCountInfo> DivMineralStoreInfoList = new List<YMUIMineralCountInfo>();
            int DivCount = 5 - DropMineralStoreInfoList.Count;

            int DropIndex = 0;
            for(int i = 0; i < DivCount; ++i) {
                if(i >= DropMineralStoreInfoList.Count) {
                    DropIndex = 0;
                }

                if(DropMineralStoreInfoList[DropIndex].ItemCount > 1) {
                    int Value = (int)(DropMineralStoreInfoList[DropIndex].ItemCount / 2);
                    DropMineralStoreInfoList[DropIndex].ItemCount -= Value;

                    YMUIMineralCountInfo UIMineralCountInfo = new YMUIMineralCountInfo();                
                    UIMineralCountInfo.ItemID = DropMineralStoreInfoList[DropIndex].ItemID;
                    UIMineralCountInfo.ItemCount = (short)Value;
                    UIMineralCountInfo.ItemTableData = DropMineralStoreInfoList[DropIndex].ItemTableData;
                    DivMineralStoreInfoList.Add(UIMineralCountInfo);
                }

                ++DropIndex;
            }

            for(int i = 0; i < DivMineralStoreInfoList.Count; ++i) {
                DropMineralStoreInfoList.Add(DivMineralStoreInfoList[i]);
            }
        }

        // Each drop starts at the player's local position, with z stepped by 0.1 per entry. Its
        // launch vector points upward by 1000 to 1500 and sideways by 120 to 450 units to a
        // randomly picked side.
        Vector3 SetDropPos = gameObject.transform.localPosition;
        Vector3 Dir;
        Dir = new Vector3();
        for(int i = 0; i < DropMineralStoreInfoList.Count; ++i) {
            Dir.y = UnityEngine.Random.Range(1000, 1500);            
            if(UnityEngine.Random.Range(0, 2) == 0) {
                Dir.x = UnityEngine.Random.Range(120, 450);
            } else {                
                Dir.x = UnityEngine.Random.Range(-120, -450);
            }
            Dir.z = 0;

            SetDropPos.z = i * 0.1f;
            YMMineralObject Mineral = YMDropItemManager.GetInstance().CreateMineral(SetDropPos, Dir, DropMineralStoreInfoList[i].ItemID, DropMineralStoreInfoList[i].ItemCount, 10.0f, true, true, null);
            YMSaveItemManager.GetInstance().AddNewMineral(DropMineralStoreInfoList[i].ItemID, (short)(-DropMineralStoreInfoList[i].ItemCount));
        }
    }

	/// <summary>
	/// Places the item in the first empty slot. When both slots are taken, the item is dropped
	/// silently.
	/// </summary>
	public void AddQuickSlotItem(int ItemID) {
		for(int i = 0; i < _QuickSlotItems.Length; ++i) {
			if(_QuickSlotItems[i] <= 0) {
				_QuickSlotItems[i] = ItemID;
				return;
			}
		}
	}

	/// <summary>
	/// Indices past the end return 0, which reads as an empty slot. Negative indices are not
	/// checked.
	/// </summary>
	public int GetQuickSlotItemID(int SlotIndex) {
		if(_QuickSlotItems == null) {
			return -1;
		}

		if(SlotIndex >= _QuickSlotItems.Length) {
			return 0;
		}

		return _QuickSlotItems[SlotIndex];
	}

	/// <summary>
	/// Only plays the use sound and empties the slot. Applying the item's effect happens elsewhere.
	/// </summary>
	public void UseQuickSlotItem(int UseslotIndex) {
		int ItemID = _QuickSlotItems[UseslotIndex];
		if(ItemID <= 0) {
			return;
		}

		PlaySound(YMGlobalUI.GetInstance().SoundUseItem);
		_QuickSlotItems[UseslotIndex] = 0;	
	}

	/// <summary>
	/// Holding up turns the rocket on, but only after the game has started. Releasing it turns the
	/// rocket off at once. The rest of the frame runs in order: sideways movement, then movement
	/// input, attack input, booster, power-up and speed effect.
	/// </summary>
	protected override void UpdateMove(float fDeltaTime) {		
		if (IsDie() == true) {
			return;
		}
		
		if (_Controller == null) {
			return;
		}

		if (_Controller.GetUp() == true) {
			if (_IsGameStart == true) {
                
				_UsingRocket = true;
			}
		} else {
			_UsingRocket = false;
		}

		UpdateMoveObject(fDeltaTime);
		MoveCommand();
		UpdateAttackCommand(fDeltaTime);	
		UpdateBooster(fDeltaTime);
		UpdatePower(fDeltaTime);
		UpdateSpeedEffect();
	}

	/// <summary>
	/// Accelerates toward the target set by Move, by (AccelerationCharacterSpeed + AddSpeed) per
	/// second, capped at MaxCharacterSpeed + AddSpeed. It stops exactly on the target, or 40 units
	/// short of the first tile found ahead, which it then attacks. When not moving, the speed drops
	/// to 0.
	/// </summary>
	private void UpdateMoveObject(float fDeltaTime) {
		if (_IsMoving == false) {
			CharacterSpeed = 0;
			MaxSpeedPartilce.SetActive(false);
			return;
		}

		float AddSpeed = _PlayerInfo.AddSpeed;		

		CharacterSpeed += (AccelerationCharacterSpeed + AddSpeed) * fDeltaTime;		
		if (CharacterSpeed > MaxCharacterSpeed + AddSpeed) {
			CharacterSpeed = MaxCharacterSpeed + AddSpeed;
		}

		Vector3 NextPos = _RealPosition + (_TargetDir * ((float)CharacterSpeed * fDeltaTime));
		// If the direction from the next position to the target points against the travel
		// direction, the step would overshoot. The player snaps to the target x and stops.
		Vector3 NextDir = _TargetPos - NextPos;
		NextDir.Normalize();	
		if (Vector3.Dot(NextDir, _TargetDir) < 0) {
			_IsMoving = false;
			_RealPosition.x = _TargetPos.x;
			_TargetDir = Vector3.zero;
		} else {	
			Vector3 HitPos;
			YMTile Tile;			
					
			// Casts two horizontal rays, from the player's y and 40 units above it, up to 200
			// units. This lets a tile at either height block the move.
			Vector3 rayOrigin	= _RealPosition;			
			List<Vector3> rayOrigins = new List<Vector3>();
			rayOrigins.Add(rayOrigin);
			rayOrigin.y += 40f;
			rayOrigins.Add(rayOrigin);			
						
			if (Vector3.Dot(_TargetDir, Vector3.right) > 0) {
                if (MultiRayCastLeftRightTiles(rayOrigins, 
							Vector3.right, 
							out HitPos, 
							out Tile, 
							200)) {
					if (NextPos.x >= (HitPos.x - 40)) {
						_RealPosition.x = HitPos.x - 40;
						_IsMoving = false;
						_TargetDir = Vector3.zero;
						CharacterSpeed = 0;
						Attack(Tile);
					} else {
						_RealPosition.x = NextPos.x;
					}
				} else {					
					_RealPosition.x = NextPos.x;							
				}							
			} else {
                if (MultiRayCastLeftRightTiles(rayOrigins, 
							-Vector3.right, 
							out HitPos, 
							out Tile, 
							200)) {
					if (NextPos.x <= (HitPos.x + 40)) {
						_RealPosition.x = HitPos.x + 40;
						_IsMoving = false;
						_TargetDir = Vector3.zero;
						CharacterSpeed = 0;
						Attack(Tile);
					} else {
						_RealPosition.x = NextPos.x;
					}
				} else {
					_RealPosition.x = NextPos.x;					
				}				
			}
		}

		// The map's side edges clamp x after every step, including the snap to a target.
		if(_RealPosition.x < _MapLeftTop.x) {
			_RealPosition.x = _MapLeftTop.x;
		}
		if(_RealPosition.x > _MapRightBottom.x) {
			_RealPosition.x = _MapRightBottom.x;
		}
	}

	/// <summary>
	/// The particle can only exceed the base MaxCharacterSpeed when AddSpeed is positive, because
	/// UpdateMoveObject caps speed at MaxCharacterSpeed + AddSpeed. It is turned 90 degrees toward
	/// the direction of travel.
	/// </summary>
	private void UpdateSpeedEffect() {
		if(_IsMoving == false || _UsingRocket == true) {
			MaxSpeedPartilce.SetActive(false);
			return;
		}
		
		if(CharacterSpeed > MaxCharacterSpeed) {
			MaxSpeedPartilce.SetActive(true);

			if(Vector3.Dot(_TargetDir, Vector3.right) > 0) {
				MaxSpeedPartilce.transform.localEulerAngles = new Vector3(0, 0, 90);
			} else {
				MaxSpeedPartilce.transform.localEulerAngles = new Vector3(0, 0, -90);
			}

		} else {
			MaxSpeedPartilce.SetActive(false);
		}
	}

	/// <summary>
	/// Clears the dead state only after the resurrect delay has run out and the player is no longer
	/// falling, so revival waits for the body to land.
	/// </summary>
	protected override void UpdateResurrect(float DeltaTime) {
		if (_IsDie == false) {
			return;
		}

		if (_isResurrect == false) {
			return;
		}

		_ResurrectDelayTime -= DeltaTime;
		if (_ResurrectDelayTime > 0) {
			return;
		}
		
		if (_IsFalling == true) {
			return;
		}

		_IsDie = false;
		_isResurrect = false;
	}
	
	protected override bool Attack(YMTile AttackTile) {
        if(base.Attack(AttackTile) == true) {
            return true; 
        }
        return false;
	}

	protected override bool AttackDown() {
        if(base.AttackDown() == true) {
            return true;
        }

		return false;
	}

	/// <summary>
	/// Decides whether a drill attack may start. A full bag, counting pending changes, blocks it.
	/// So does the stamina recharge item when its bag count minus the count already used this
	/// session is 0 or less, and so does missing that item entirely. Messages are throttled by the
	/// one-second drill cooldown.
	/// </summary>
	protected override bool CheckUseAttack() {
		int BagSize = YMBagManager.GetInstance().GetBagSize() + YMSaveItemManager.GetInstance().GetModifyBagSize();
		if(BagSize >= YMBagManager.GetInstance().GetMaxBagSize()) {
			if(_DrillMessageDelayTime <= 0.0f) {
				_DrillMessageDelayTime = 1.0f;
				YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9011, "가방이 무거워서 드릴사용이 불가능합니다.", YMLanguageType.Language));
			}
			return false;
		}
		if(_StaminaUniqueID <= 0) {
			_StaminaUniqueID = YMBagManager.GetInstance().GetItemUniqueIDToItemType(YMPacket.YMItemType.YMIT_RECHARGE_ITEM, 1);		
		}
		YMBagItemObject BagItem = YMBagManager.GetInstance().GetBagItem(_StaminaUniqueID);

		if(BagItem != null) {
			int ItemCount = BagItem.ItemCount;
			int UsedItemCount = YMSaveItemManager.GetInstance().GetUsedItem(BagItem.ItemUniqueID);
			if(UsedItemCount > 0) {
				ItemCount -= UsedItemCount;
			}

			// With no stamina left, each refused call subtracts one frame from the popup
			// countdown. Once the countdown is at 0 or below, the buy-stamina popup is requested.
			// CheckStaminaPopup re-arms the countdown once the player stops.
			if(ItemCount <= 0) {
				_CheckStaminaPopup = true;
				_BuyStaminaPopupDelayTime -= YMManagerOfManager.DeltaTime;

				if(_DrillMessageDelayTime <= 0.0f) {
					_DrillMessageDelayTime = 1.0f;
				}
				if(_BuyStaminaPopupDelayTime <= 0.0f) {
					ShowBuyStaminaPopup();
				}

				return false;
			}			
		}	else {
			if(_DrillMessageDelayTime <= 0.0f) {
				_DrillMessageDelayTime = 1.0f;
				YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9012, "행동력 오류로 드릴사용이 불가능합니다.", YMLanguageType.Language));
			}
			
			return false;
		}

		return true;
	}

	/// <summary>
	/// A landing faster than HitGravity costs a third of max O2. For example, a max O2 of 300 costs
	/// 100. The damage goes through Hit with no attacker, so it never drops minerals. Gravity is
	/// reset to 0 on every landing of a living player, hard or soft.
	/// </summary>
	protected override void Landing(YMTile LandingTile, float HitPosY) {
		if (_IsDie == true) {
			return;
		}

		_IsHitted = false;
		_IsAttack = false;
		
		if (CurrentGravity > HitGravity) {
            int MaxO2 = GetMaxO2();
            float DecO2 = MaxO2 / 3f;
                                            
            YMCharacterTable.CharacterTableData CharTableData = YMUserDataManager.GetInstance().GetCurrentCharacterTableData();
					if(CharTableData != null) {
						// This character type takes only 10% of the fall damage (300 max O2 costs
						// 10). Its landing also blasts the tile below with a strength taken from
						// the character table.
						if(CharTableData.CharacterType == YMPacket.YMCharacterType.YMCHART_ZETE) {
							DecO2 *= 0.1f;
							if(LandingTile != null) {
								LandingTile.AttackTileDynamite((int)CharTableData.EffectTypeVaule1, this);
								AttackTileEffect(LandingTile, 1, false);
							}
						}
					}
            Hit(null, (int)DecO2);
		} else {
			if (SetAction(Shared.YMAction.YMA_LANDING) == true) {
				_isLanding = true;
			}
		}				
				
		Play3DSound(YMGlobalUI.GetInstance().SoundLanding, transform.position);
		CurrentGravity = 0;
	}

	/// <summary>
	/// Once booster points reach 100 and no booster is active, the gauge is spent and the booster
	/// is switched on.
	/// </summary>
	public void UseBoosterPoint() {
		if ((int)_PlayerInfo.BoosterPoint < 100) {
			return;
		}

		if (_BoosterOn == true) {
			return;
		}

		_BoosterOn = true;
		_PlayerInfo.BoosterPoint = 0;
		PlaySound(YMGlobalUI.GetInstance().SoundStartBooster);
	}
	
	//---------------------------------------------- command -----------------------------------------------
	public void MoveCommand() {
		if (_IsGameStart == false) {
			return;
		}
		if (_IsAttack == true) {	
			bool IsChangeDir = false;

			if (_Controller.GetLeft() == false
				&& _Controller.GetRight() == false) {
				IsChangeDir = true;
			} else if (_Controller.GetLeft()) {
				if (Vector3.Dot(_LastTargetDir, -Vector3.right) < 0) {
					IsChangeDir = true;
				}
			} else if (_Controller.GetRight()) {
				if (Vector3.Dot(_LastTargetDir, Vector3.right) < 0) {
					IsChangeDir = true;
				}				
			}

			if (_UsingRocket == true) {
				IsChangeDir = true;
			}

			if (IsChangeDir == true) {
				if (_CurrentAction == Shared.YMAction.YMA_ATTACK) {
					_IsAttackEnded = true;
				}				
			}
			return;
		}

		Vector3 NextPos = Vector3.zero;
		if (IsMoving() == false) {
			bool IsUsingLeftArrow = _Controller.GetLeft();
			bool IsUsingRightArrow = _Controller.GetRight();

			if (IsUsingLeftArrow == true) {
				NextPos = GetRealPosition() + (-Vector3.right * 80);
				Move(NextPos);
			} else if (IsUsingRightArrow == true) {
				NextPos = GetRealPosition() + (Vector3.right * 80);
				Move(NextPos);
			}			
		}
	}
	
	/// <summary>
	/// An active attack speed-up keeps the booster on until its time limit passes. The speed-up is
	/// then reset and the booster is turned off in the same frame. Without a speed-up, the booster
	/// is turned off on the first call after it was switched on.
	/// </summary>
	private void UpdateBooster(float fDeltaTime) {
		if (_IsSpeedUp == true) {
			_AttackCurrentTime += fDeltaTime;
			
			if (_AttackCurrentTime >= _AttackLimitTime) {
				ResetAttackSpeedUp();
			} else {
				return;
			}
		}

		if (_BoosterOn == false) {
			return;
		}

		_BoosterOn = false;
	}
    
    /// <summary>
    /// Power-up lasts 10 seconds of accumulated frame time. The timer is then reset to 0 for the
    /// next power-up.
    /// </summary>
    private void UpdatePower(float fDeltaTime) {
        if (_IsPowerUp == false) {
            return;
        }

        StrongCurrentTime += fDeltaTime;
        float PowerLimitTime = 10.0f;

        if(StrongCurrentTime < PowerLimitTime) {
            return;
        }

        StrongCurrentTime = 0.0f;

        _IsPowerUp = false;        
	}

	private void UpdateAttackCommand(float fDeltaTime) {
		if(_IsGameEnd == true)
			return;

		if(_IsGameStart == false)
			return;

		if(_IsAttack == true) {
			if(_AttackTile == null || _AttackTile.GetIsRemove() == true) {//다른 캐릭에서 공격으로 타일을 없엄.					
				_IsAttackEnded = true;
			}
		}
					
		// Holding down tries a downward attack every frame. Releasing it ends a downward attack
		// but leaves sideways attacks running.
		if(_Controller.GetDown() == true) {
			AttackDown();
		} else {					
			if (_IsAttack == true &&_CurrentAction == Shared.YMAction.YMA_ATTACK_DOWN) {
				_IsAttackEnded = true;				
			}			
		}
	}

	#region OutputLog

	/// <summary>
	/// Adds the local player's O2, drill level, dex, play time and gravity to the base debug text,
	/// followed by the tile data manager's debug text.
	/// </summary>
	protected override void OutputLog(StringBuilder sb) {
		base.OutputLog(sb);

		sb.Append("O2 : ");
		sb.Append(_PlayerInfo.O2);
		sb.Append("\n");

		sb.Append("Drill Level : ");
		sb.Append(DrillLevel);
		sb.Append("\n");
		
		sb.Append("Dex : ");
		sb.Append(CharacterDex);
		sb.Append("\n");

		sb.Append("AddPlayTime : ");
		sb.Append(_PlayerInfo.AddPlayTime);
		sb.Append("\n");

		sb.Append("CurrentGravity : ");
		sb.Append(CurrentGravity);
		sb.Append("\n");
		
		string OutPutLog;
		YMTileDataManager.GetInstance().GetTileDataManagerDebugLog(out OutPutLog);
		sb.Append(OutPutLog);
	}

	#endregion

	/// <summary>
	/// O2 runs before the goal check, so a player whose O2 runs out this frame dies before the goal
	/// can be reached.
	/// </summary>
	private void UpdatePlayer(float fDeltaTime) {
		UpdateO2(fDeltaTime);
		UpdateGoalCheck();
		UpdatePlayerHead();
	}

	/// <summary>
	/// At depth 0 or above, with recharge on, O2 refills at MaxO2 per second, so an empty tank
	/// fills in one second. Deeper down, O2 drains at the depth table's rate. The rate goes up when
	/// total defense is below the depth and down by defense / 200, with 0.5 per second as the
	/// minimum. Running out calls Die.
	/// </summary>
	private void UpdateO2(float fDeltaTime) {
		if (_IsGameStart == false) {
			return;
		}
		
		if(_IsGameEnd == true) {
			return;
		}
		
		if (IsDie()) {
			return;
		}

		YMTileDepthTable TileDepthTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_TILE_DEPTH) as YMTileDepthTable;
		if (TileDepthTable == null) {
			return;
		}

		float O2 = _PlayerInfo.O2;
        if (_Depth <= 0 && _IsRechargeO2 == true) {
            int MaxO2 = GetMaxO2();
            if (O2 < MaxO2) {
    			O2 += MaxO2 * fDeltaTime;
            }

            if(O2 >= MaxO2) {
				O2 = (float)MaxO2;
            }
			
			_PlayerInfo.O2 = O2;
			return;
        }

        {
            // O2 최대값 초과시 강제로 채워 놓기.
            int MaxO2 = GetMaxO2();
            if(O2 >= MaxO2) {
				_PlayerInfo.O2 = (float)MaxO2;
            }
        }
        
		// 50 per second is the rate used when the table has no row for this depth. In that case
		// the defense adjustments are skipped as well.
		float DecO2Value = 50.0f;
		// The recorded depth includes the map's starting depth, and the high-depth record is
		// updated from it.
		int SaveDepth = _Depth + AddDepth;

		if (SaveDepth > _PlayerInfo.HighDepth) {
			_PlayerInfo.HighDepth = (short)SaveDepth;
		}

		YMTileDepthTable.YMTileDepthTableData TileDepthTableData = TileDepthTable.GetTileDepth(SaveDepth);
		if(TileDepthTableData != null) {
			DecO2Value = TileDepthTableData.DecrementO2;
            // For example, a table rate of 5, a total defense of 100, a depth of 150 and a MaxO2
            // of 300 give 5 + 45 = 50, then 50 - 0.5 = 49.5 O2 per second.
            int depth = (int)(CharacterDefense + _EffectStat[(int)YMStatType.DEFENCE]);
            if(depth < SaveDepth) {
                DecO2Value += _PlayerInfo.MaxO2 * 0.15f;
            }
            
            DecO2Value -= (depth / 200f);
            if(DecO2Value < 0.5f) {
                DecO2Value = 0.5f;
            }
		}
		_PlayerInfo.O2 = _PlayerInfo.O2 - DecO2Value * fDeltaTime;

		if (_PlayerInfo.O2 < 0) {
			_PlayerInfo.O2 = 0;
			Die();
	    }
	}

	/// <summary>
	/// Clears the game once the player is in the goal cell and at or below the goal's y.
	/// </summary>
	private void UpdateGoalCheck() {
		if(_CurrentPoint != _GoalPoint) {
			return;
		}

		if(_GoalPos.y < _RealPosition.y) {
			return;
		}

		_IsGameClear = true;
		_IsGameEnd = true;
		
		SendGameEnd();
	}

	private void UpdatePlayerHead() {
	}

    /// <summary>
    /// Applies the item's effect only when the given user number is the local user and the effect
    /// targets self or everyone. It returns true only if the effect manager activated the effect.
    /// When IncreaseCount is set, a successful use is counted.
    /// </summary>
    public bool UseItem(long USN, int ItemID, int Param = 0, bool IncreaseCount = true) {
        long localUSN = YMUserDataManager.GetInstance().USN;

        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (ItemTable.TableData.ContainsKey(ItemID) == false) {
            return false;
        }

        int EffectID = ItemTable.TableData[ItemID].EffectID;

        YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_EFFECT) as YMEffectTable;
        if (EffectTable.TableData.ContainsKey(EffectID) == true) {
			YMItemTarget Target = EffectTable.TableData[EffectID].Target;

            if (localUSN == USN) {
				if (Target == YMItemTarget.YMIT_SELF || Target == YMItemTarget.YMIT_EVERY) {
					if(_CharacterEffectManager.ActiveEffect(EffectTable.TableData[EffectID].EffectType, EffectID, Param) == true) {
                        if(IncreaseCount == true) {
                            YMUserCounterManager.GetInstance().IncreaseCount(YMCounterType.YMCT_USE_ITEM, ItemID);
                        }
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// When a resurrect is available, O2 is refilled to GetMaxO2 and the player does not die.
	/// Otherwise the base death runs, the rocket stops, the resurrect flag is used up, respawn is
	/// set 300 seconds ahead and the map is saved. The game-over popup appears only after a
	/// successful save.
	/// </summary>
	protected override void Die() {
        if (IsDie()) {
			return;
		}
        
        if(IsResurrect()) {
            if((int)_PlayerInfo.O2 >= 0) {
                _PlayerInfo.O2 = GetMaxO2();                
            }
            return;
        }
        
		base.Die();

        _UsingRocket = false;
        YMUserDataManager.GetInstance().IsResurrect = false;
        YMUserDataManager.GetInstance().PlayerRespawnTime = System.DateTime.Now.AddSeconds(300);
        YMUserCounterManager.GetInstance().IncreaseCount(YMCounterType.YMCT_DIE);
        YMSaveManager.GetInstance().SaveNetworkMap(DieSaveAckEvent);
    }
    
    private void DieSaveAckEvent(bool IsSuccess) {
    	if(IsSuccess == true) {
            YMUIGameOverPopupInfo UIPlayerDeadPopupInfo = new YMUIGameOverPopupInfo();
            YMUIPopupManager.GetInstance().Popup(UIPlayerDeadPopupInfo);
    	}
    }
    
	/// <summary>
	/// Ends the session from outside without a clear. SendGameEnd's guard still keeps the log to a
	/// single entry.
	/// </summary>
	public void ForceGameEnd() {
		_IsGameEnd = true;
		SendGameEnd();
	}

	/// <summary>
	/// Only logs a summary of hits, money and score, and only once per session.
	/// </summary>
	private void SendGameEnd() {		
		if (_IsSendGameEnd == true) {
			return;
		}
		_IsSendGameEnd = true;
		StringBuilder sb = new StringBuilder();
		sb.Append("GameEnd");
		sb.Append(" _TotalHitCount: ");
		sb.Append(_TotalHitCount);
		sb.Append(" _ReceiveMoney: ");
		sb.Append(_ReceiveMoney);
		sb.Append(" _Score: ");
		sb.Append(_PlayerInfo.AddScore);
		YMDebug.Log(YMLogType.YMLT_CQ_LOG, sb.ToString());
	}
	
	/// <summary>
	/// Ignores hits during the invulnerability window, with damage of 0 or less, or while dead. A
	/// hit that counts starts a 2-second window, shakes the camera and counts toward the hit total.
	/// A monster attacker also makes the player drop minerals. The base hit reaction runs only if
	/// the player survives.
	/// </summary>
	public override void Hit(YMCharacterObject Attacker, int AttackHP) {
		if (_CollisionDelay == true) {
			return;
		}

		if (AttackHP <= 0) {
			return;
		}

		if (IsDie()) {
			return;
		}

		SetCollisionDelay(2.0f);

        _PlayerInfo.O2 = _PlayerInfo.O2 - AttackHP;
		++_TotalHitCount;

		YMCameraManager.GetInstance().SetCameraShake(6.0f);

		if(Attacker != null && Attacker.GetObjectType() == YMObjectType.YMOT_MONSTER) {
			DropMineralObject();
		}

		if (_PlayerInfo.O2 <= 0) {
			_PlayerInfo.O2 = 0;
			Die();
		} else {
			base.Hit(Attacker, AttackHP);
		}
	}
	
	public void SetCollisionDelay(float Time = 2.0f) {
		_CollisionDelay = true;
		_CollisionDelayTime = Time;
	}
	
	/// <summary>
	/// Takes O2 for breaking a tile, without starting an invulnerability window, and kills the
	/// player at 0.
	/// </summary>
	public void TileBareak(float DecrementHP) {
		if(DecrementHP <= 0) {
			return;
		}

		if (IsDie()) {
			return;
		}

        _PlayerInfo.O2 = _PlayerInfo.O2 - DecrementHP;

		if (_PlayerInfo.O2 <= 0) {
			_PlayerInfo.O2 = 0;
			Die();
		}
	}

	/// <summary>
	/// During invulnerability, the sprite swaps between white and the collision color every 0.2
	/// seconds. It is set back to white when the window ends.
	/// </summary>
	private void UpdateInvincible(float fDeltaTime) {
		if (_CollisionDelay == false) {
			return;
		}

		_CollisionDelayTime -= fDeltaTime;		
		_CollisionColorDelay -= fDeltaTime;

		if (_CollisionDelayTime > 0) {
			if (_CollisionColorDelay < 0) {
				_CollisionColorDelay = 0.2f;
				if (_CollisionColor == _SpriteAnimation.Sprite.color) {
					_SpriteAnimation.Sprite.color = Color.white;
				} else {
					_SpriteAnimation.Sprite.color = _CollisionColor;
				}
			}
			return;
		}

		_CollisionDelay = false;
		_SpriteAnimation.Sprite.color = Color.white;
	}
	
	void UpdateWordBoubleMessage() {			
	}

	protected override void OnGUI() {
	}

    /// <summary>
    /// Overwrites the current O2 with the value from the server's user info packet, with no clamp
    /// to the maximum.
    /// </summary>
    public void SetUpdateUserInfo(YMPacket.YMGSUpdateUserInfo GSUpdateUserInfo) {
        _PlayerInfo.O2 = (float)GSUpdateUserInfo.m_O2;
    }

	/// <summary>
	/// Refreshes the derived stats from the user's stored info. The character level comes from the
	/// exp table using saved plus session exp. Current O2 is clamped to the new maximum. Drill
	/// level and weapon come from equip slot 0, and defense level from equip slot 2. Dex equals the
	/// character level.
	/// </summary>
	public void UpdateStat() {
        Shared.YMUserInfo MyUserInfo = YMUserDataManager.GetInstance().UserInfo;

        {// 캐릭터 경험치로 레벨 계산.
            int CharExp = YMUserDataManager.GetInstance().GetCurrentCharacterInfo().m_CharacterExp + (int)_PlayerInfo.AddCharacterExp;
            YMCharacterExpTable CharacterExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
            YMCharacterExpTable.CharacterExpTableData CharExpTableData = CharacterExpTable.GetExpTableDataExp(CharExp);
            _PlayerInfo.CharacterLevel = CharExpTableData.Level;
        }

        CharacterStrong = MyUserInfo.Strong;
        CharacterDefense = MyUserInfo.Defense;
        CriticalPercent = MyUserInfo.Critical;        
        _PlayerInfo.MaxO2 = MyUserInfo.O2;
        _PlayerInfo.AddSpeed = (int)MyUserInfo.Speed;

        int MaxO2 = GetMaxO2();
        if(_PlayerInfo.O2 > MaxO2) {
            _PlayerInfo.O2 = MaxO2;
        }
        
		CharacterWeight = MyUserInfo.Weight;
		CharacterDex = _PlayerInfo.CharacterLevel;		
		
		DrillLevel = 0;
		// A weapon entry that is missing or absent from the bag sets weapon 0 and leaves
		// DrillLevel at 0.
		long WeaponUsn = YMUserDataManager.GetInstance().UserInfo.EquipItem[(int)YMUserEquipType.YMUET_ITEM0];
		if (WeaponUsn > 0) {
			YMBagItemObject WeaponItemObject = YMBagManager.GetInstance().GetBagItem(WeaponUsn);
			if (WeaponItemObject != null) {				
				DrillLevel = (int)WeaponItemObject.ItemTableData.ItemLevel;
				SetWeapon(WeaponItemObject.ItemID);
			} else {
				SetWeapon(0);
			}
		} else {
			SetWeapon(0);
		}

		DefenseLevel = 0;
		long DefenseUsn = YMUserDataManager.GetInstance().UserInfo.EquipItem[(int)YMUserEquipType.YMUET_ITEM2];
		if (DefenseUsn > 0) {			
			YMBagItemObject DefenseItemObject = YMBagManager.GetInstance().GetBagItem(DefenseUsn);
			if (DefenseItemObject != null) {
				DefenseLevel = (int)DefenseItemObject.ItemTableData.ItemLevel;
			}
		}		
	}
	
	/// <summary>
	/// Shows the player's UI button at the player's position, but only when the current scene is
	/// the game scene with its UI loaded.
	/// </summary>
	public override void Picking(Object Object) {
		Debug.Log("Picking Local Player");

		YMGameScene Scene = YMSceneManager.GetInstance().GetCurrentScene() as YMGameScene;
		if (Scene == null) {
			return;
		}
		
		if (Scene.UIGameScene == null) {
			return;
		}

		Scene.UIGameScene.UIPlayerUIButton.PlayUIButton(gameObject.transform.position);
	}
    	
	public bool GetIsGameEnd() {
		return _IsGameEnd;
	}
	
	public void SetIsGameEnd(bool Value) {
		_IsGameEnd = Value;
	}

	public bool GetIsGameStart() {
		return _IsGameStart;
	}

	public int GetReceiveMoney() {
		return _ReceiveMoney;
	}

	public void SetController(YMController Controller) {
		_Controller = Controller;
	}

	public YMController GetController() {
		return _Controller;
	}

	/// <summary>
	/// Records the start time from the manager's tick counter and resets both check timestamps to
	/// it.
	/// </summary>
	public void SetIsGameStart(bool IsGameStart) {
		_IsGameStart = IsGameStart;
		_StartTicks = YMManagerOfManager.NowTicks;
		_LastCheckO2Ticks = _StartTicks;
		_LastCheckPlayTime = _StartTicks;
	}

	/// <summary>
	/// Restarts the looping background track on this object's audio source unless background music
	/// is switched off in the settings.
	/// </summary>
	public void PlayBGM(AudioClip Sound) {
		YMSetting Setting = YMSettingManager.GetInstance().GetBGMSetting();

		if (Setting == YMSetting.YM_OFF) {
			return;
		}

        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().clip = Sound;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
	}

	public void StopBGM() {
		GetComponent<AudioSource>().Stop();
	}

	public void PlaySound(AudioClip Sound, float volumeScale = 1.0f) {
		YMSetting Setting = YMSettingManager.GetInstance().GetEffectSetting();

		if (Setting == YMSetting.YM_OFF) {
			return;
		}
		
		if(GetComponent<AudioSource>() == null) {
			return;
		}

		GetComponent<AudioSource>().PlayOneShot(Sound, volumeScale);
	}

	/// <summary>
	/// Plays the clip once, only when effects are on and the position is within 500 units of this
	/// object.
	/// </summary>
	public void Play3DSound(AudioClip Sound, Vector3 pos) {
		if(Sound == null) {
			return;
		}

		YMSetting Setting = YMSettingManager.GetInstance().GetEffectSetting();

		if (Setting == YMSetting.YM_OFF) {
			return;
		}
		
		if(GetComponent<AudioSource>() == null) {
			return;
		}
		
		float fDist = Vector3.Distance(transform.position, pos);
		if (fDist <= 500.0f) {
			GetComponent<AudioSource>().PlayOneShot(Sound);
		}
	}
	
	public bool UseBooster() {
		return _BoosterOn;
	}
	
	public void AddRemoveTileCount(int TileCount) {
		_RemoveTileCount += TileCount;
	}

	public void AddRemoveJoinTileCount(int TileCount) {
		_JoinRemoveTileCount += TileCount;
	}
	
	public int GetTotalMoney() {
		return _ReceiveMoney;
	}

	public void ResetSaved() {		
		_PlayerInfo.AddScore = 0;
		_PlayerInfo.AddPlayTime = 0;
		_PlayerInfo.AddCharacterExp = 0;
	}

	public long GetAddScore() {
		return _PlayerInfo.AddScore;
	}

	public void AddScore(int AddScore) {
		_PlayerInfo.AddScore += AddScore;
	}

	/// <summary>
	/// Bonus exp is added when the character's effect type boosts exp. For example, 10 exp at a
	/// value of 0.5 adds int(5), giving 15 in total. The level is then looked up from the exp total
	/// read before this call's exp was added.
	/// </summary>
	public void AddExp(float AddExp) {
        float _AddExp = AddExp;
		int CharExp = YMUserDataManager.GetInstance().GetCurrentCharacterInfo().m_CharacterExp + (int)_PlayerInfo.AddCharacterExp;
		YMCharacterTable.CharacterTableData CharTableData = YMUserDataManager.GetInstance().GetCurrentCharacterTableData();		
		if(CharTableData != null) {
			if(CharTableData.EffectType == YMCharacterEffectType.YMCEFEECTT_EXP) {				
				int Exp = (int)(AddExp * CharTableData.EffectTypeVaule);
				_AddExp += Exp;
			}
		}

		_PlayerInfo.AddCharacterExp += _AddExp;

		YMCharacterExpTable CharacterExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
		YMCharacterExpTable.CharacterExpTableData CharExpTableData = CharacterExpTable.GetExpTableDataExp(CharExp);
        _PlayerInfo.CharacterLevel = CharExpTableData.Level;
	}
    
	/// <summary>
	/// Freezes or resumes both the body and the weapon sprite animations together with the base
	/// pause.
	/// </summary>
	public override void SetPause(bool IsPause) {
		base.SetPause(IsPause);

		if (_IsPause == true) {
			_SpriteAnimation.Pause();
			_WeaponSpriteAnimation.Pause();
		} else {
			_SpriteAnimation.Resume();
			_WeaponSpriteAnimation.Resume();
		}
	}

	/// <summary>
	/// Only resource-piece items show a text. It shows their store sell price in the green money
	/// color.
	/// </summary>
	public void PlayReceiveItemIDText(int ItemID) {
		if(_UIReceiveResourceTextList.Count <= 0) {
			return;
		}
		
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if(ItemTable.TableData.ContainsKey(ItemID) == false) {
			return;
		}
		
		if(ItemTable.TableData[ItemID].ItemType != YMItemType.YMIT_RESOURCES_PIECE) {
			return;
		}

		PlayReceiveMoneyText(ItemTable.TableData[ItemID].StoreSellPrice, _MoneyColor);
	}

	/// <summary>
	/// Uses the last pooled text that is not playing, or else the first one. Money is formatted
	/// with thousands separators, so 12345 shows as "+ 12,345".
	/// </summary>
	public void PlayReceiveMoneyText(int Money, Color MoneyColor) {
		YMUIReceiveResourceText UIReceiveResourceText = null;
		for(int i = 0; i < _UIReceiveResourceTextList.Count; ++i) {
			if(_UIReceiveResourceTextList[i].IsPlaying == false) {
				UIReceiveResourceText = _UIReceiveResourceTextList[i];
			}
		}

		if(UIReceiveResourceText == null) {
			UIReceiveResourceText = _UIReceiveResourceTextList[0];
		}

		UIReceiveResourceText.gameObject.SetActive(true);
		StringBuilder sb = new StringBuilder();
		sb.Append("+ ");
		sb.Append(Money.ToString("#,##0"));
		UIReceiveResourceText.PlayText(sb.ToString(), MoneyColor);
		UIReceiveResourceText.transform.position = transform.position;
	}

	/// <summary>
	/// Uses the first idle damage text, or else restarts the first one. A miss shows "Miss" without
	/// critical styling.
	/// </summary>
	public void PlayDamageText(Vector3 pos, int Damage, bool IsCritical, bool IsMiss) {
		YMUIDamageText DamageText = null;
		for(int i = 0; i < _UIDamageTextList.Count; ++i) {
			if(_UIDamageTextList[i].IsPlaying == false) {
				DamageText = _UIDamageTextList[i];
				break;
			}
		}

		if(DamageText == null) {
			DamageText = _UIDamageTextList[0];
		}

		DamageText.gameObject.SetActive(true);
		if(IsMiss == true) {
			DamageText.PlayText("Miss", false);
			DamageText.transform.position = pos;
		} else {
			DamageText.PlayText(Damage.ToString("#,##0"), IsCritical);
			DamageText.transform.position = pos;
		}
	}

	/// <summary>
	/// Clears held input first, so the player does not keep moving behind the popup. Pending item
	/// changes are saved to the network before the popup opens, and in that case the popup opens
	/// from the save callback.
	/// </summary>
	void ShowBuyStaminaPopup() {
		_Controller.Reset();

		if(YMUIPopupManager.GetInstance().GetIsShowPopup() == true)
			return;

		YMPauseManager.GetInstance().VisiblePauseObject(true);

		if(YMSaveItemManager.GetInstance().IsNeedSave() == true) {
			if(YMSaveManager.GetInstance() != null) {
				YMSaveManager.GetInstance().SaveNetworkMap(BuyStaminaSaveAckEvent);
			} else {
				YMDebug.Log(YMLogType.YMLT_ERROR, "YMSaveManager.GetInstance() NULL ");
			}		
		} else {
			YMUIBuyStaminaPopupInfo UIBuyStaminaPopupInfo = new YMUIBuyStaminaPopupInfo();
			YMUIPopupManager.GetInstance().Popup(UIBuyStaminaPopupInfo);
		}
	}

	private void BuyStaminaSaveAckEvent(bool IsSuccess) {
		if(IsSuccess == true) {
			YMPauseManager.GetInstance().VisiblePauseObject(true);
			YMUIBuyStaminaPopupInfo UIBuyStaminaPopupInfo = new YMUIBuyStaminaPopupInfo();
			YMUIPopupManager.GetInstance().Popup(UIBuyStaminaPopupInfo);
		}
	}

    /// <summary>
    /// Max O2 is the stored value plus the O2 bonus from active effects. All O2 caps and refills go
    /// through this method.
    /// </summary>
    public int GetMaxO2() {
        return _PlayerInfo.MaxO2 + _EffectStat[(int)YMStatType.O2];
    }
    public int GetDefense() {
        return (int)CharacterDefense + _EffectStat[(int)YMStatType.DEFENCE];
    }
    #endregion // Methods
}
