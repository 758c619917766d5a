/*
 * Runs one map monster: it spawns at a set point, patrols left and right on tiles and turns at
 * walls and ledges, takes hits, shows a head HP bar, and on death drops a mineral, updates kill
 * counters and stage clear, then removes itself. Initialize starts the Action coroutine, which
 * runs the state coroutine named by _MonsterAction until the monster dies. Update picks the next
 * patrol step once movement stops, and the Move state moves the monster along it. Die reads the
 * current map's table data to choose the drop, the counter ID and the boss-clear handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using YMPacket;
using Shared;

public class YMMonsterObject : YMCharacterObject {
	public float HPOffsetY;

	private int _MonsterID;
	private YMMonsterTable.MonsterTableData _MonsterTableData;

	private YMPoint _SpawnPoint;

	private bool _LastMoveRight;

	private bool _IsWall;

	private TweenPosition _TweenPos;
	private YMDieAlphaAnimation _DieAnimation;

	private YMUIHeadHPBar _UIHPBar;

	private tk2dCamera _TargetCamera;

	private YMMonsterAction _MonsterAction;

	private int _MaxMonsterHP;

	/// <summary>
	/// While this list is empty the Move state never hands over to Skill.
	/// </summary>
	private List<YMMonsterSkillBase> MonsterSkill = new List<YMMonsterSkillBase>();
	public YMMonsterTable.MonsterTableData GetMonsterTableData() {
		return _MonsterTableData;
	}
	/// <summary>
	/// SetSpawnPoint must be called before this. The HP cap is taken from CharacterHP here, so HP
	/// must already be set.
	/// </summary>
	public override void Initialize() {
		this.SetPos(_SpawnPoint);

		this._CurrentPoint = YMGlobalFunc.YMConvertYMVector3ToPoint(_RealPosition);
		this._TargetPoint = _CurrentPoint;

		SetAction(YMAction.YMA_IDLE);

		UpdatePos();

		_TweenPos = base.GetComponentInChildren<TweenPosition>();

		_DieAnimation = base.GetComponentInChildren<YMDieAlphaAnimation>();
		if (_DieAnimation != null) {
			_DieAnimation.enabled = false;
		}

		_MaxMonsterHP = (int)this.CharacterHP;

		base.StartCoroutine(Action());
	}

	/// <summary>
	/// The state is started by name through StartCoroutine(string), so each YMMonsterAction member
	/// name must match a coroutine method in this class (Idle, Move, Skill). Each state ends by
	/// setting the next state and returning.
	/// </summary>
	IEnumerator Action()
	{
		while (!IsDie()) {
			if( _IsRemovedObject ) 
				yield break;

			yield return StartCoroutine(_MonsterAction.ToString());
		}
	}

	IEnumerator Idle() {
		_MonsterAction = YMMonsterAction.Move;
		yield return null;
	}

	/// <summary>
	/// Moves the monster once per frame and ends as soon as a skill is available, so Action can
	/// start the Skill state.
	/// </summary>
	IEnumerator Move() {
		while(true) {
			if( _IsRemovedObject ) 
				yield break;

			float DeltaTime = YMManagerOfManager.DeltaTime;
			UpdateMoveObject(DeltaTime);

			if(MonsterSkill.Count > 0) {
				_MonsterAction = YMMonsterAction.Skill;
				yield break;

			}

			yield return null;
		}
	}

	IEnumerator Skill() {


		
		yield return null;
	}
	/// <summary>
	/// 초기화.
	/// </summary>
	public void Reset()
	{
		_IsMoving = false;
	}
	/// <summary>
	/// If the ID is not in the monster table, the table data from before is left as it was.
	/// </summary>
	public void SetMonsterID( int MonsterID )
	{
		_MonsterID = MonsterID;
		YMMonsterTable MonsterTable = YMDataManager.GetInstance().GetData( YMDataTable.YMDT_MONSTER ) as YMMonsterTable;
		if(!MonsterTable.TableData.ContainsKey(MonsterID)) return;
		_MonsterTableData = MonsterTable.TableData[MonsterID];
	}

	/// <summary>
	/// A dead monster deals no contact damage. A live one hits the other object for its
	/// CharacterStrong value, cut down to an int.
	/// </summary>
	public override void Collision(YMCharacterObject InObject) {
		if( IsDie() )
			return;

		if( InObject != null ) {
			InObject.Hit(this, (int)this.CharacterStrong);
		}
	}


	/// <summary>
	/// Damage of zero or less is ignored. HP is held at 0 on death, and the HP bar is only created
	/// on the first hit the monster survives.
	/// </summary>
	public override void Hit(YMCharacterObject Attacker, int AttackHP)
	{
		if( IsDie() )
			return; // 캐릭터 죽은 처리 된경우 체크 하지 않습니다.

		if (AttackHP <= 0)
			return;

		YMParticleManager.GetInstance().PlayEffect(ParticlePath.MonsterHit, this.gameObject);

		CharacterHP -= AttackHP;

		if( (int)CharacterHP <= 0 ) {
			CharacterHP = 0;
			Die();
		}
		else {
			CreateHPBar();
		}
	}

	protected override void Die()
	{
		if( _IsDie )
			return;

		base.Die();

		if (_TweenPos != null) {
			_TweenPos.style = UITweener.Style.Once;
			_TweenPos.PlayReverse ();
		}

		if(_DieAnimation != null) {
			_DieAnimation.enabled = true;
		}


		// On a rare map the drop is the rare item. A drop ID of 0 or less means no mineral is
		// dropped.
		YMMapTable.MapTableData MapTableData = YMMapManager.GetInstance().CurrentMapTableData;
		int MineralID = 0;
		if(MapTableData != null && MapTableData.MapType == YMMapType.YMMT_RARE) {
			MineralID = _MonsterTableData.RareReceiveItemID;
		}
		else {
			MineralID = _MonsterTableData.ReceiveItemID;
		}


		// 죽으면 그거에 해당되는 미네랄로 해줍니다.
		if(MineralID > 0) {
			YMDropItemBoxInfo DropItemBoxInfo = new YMDropItemBoxInfo();
			DropItemBoxInfo.ItemID = MineralID;
			DropItemBoxInfo.ItemCount = 1;
			DropItemBoxObject(DropItemBoxInfo);
			DropItemBoxInfo = null;
		}

		// This runs on the manager object rather than on this component, so Unity keeps the
		// removal delay going even if this object is deactivated.
		YMManagerOfManager.GetInstance().StartCoroutine(ProcessMonsterDie(_MonsterTableData.IsBoss));

		bool IsCurrentMapBoss = false;
		if(MapTableData != null && MapTableData.IsBoss == true) {
			IsCurrentMapBoss = true;
		}

		// On a boss map only the boss's own death counts the kill and clears the stage. Non-boss
		// kills there are not counted. On other maps every non-tutorial kill is counted.
		if(IsCurrentMapBoss == true) {
			// 보스 잡앗다.
			// 마지막 () 보스일경우 스테이지 클리어함.
			if( _MonsterTableData.IsBoss == true) {

				// 보스 클리어 체크.
				bool IsRare = false;
				if( MapTableData.MapType == YMMapType.YMMT_RARE)
					IsRare = true;
				int MonsterID = _MonsterTableData.MonsterID;
				// Rare kills are counted under a separate ID, for example monster 37 on a rare map
				// counts as 10037.
				if(IsRare) MonsterID = _MonsterTableData.MonsterID + 10000;

				YMUserCounterManager.GetInstance().IncreaseCount(YMCounterType.YMCT_MONSTER, MonsterID);

				YMUserDataManager.GetInstance().ClearStage = true;

				List<YMMonsterObject> MonsterObjects = YMObjectManager.GetInstance().GetMonsterObjects();
				// Every monster still alive is hit with a huge amount of damage, so the whole map
				// dies along with the boss.
				for( int i = 0; i < MonsterObjects.Count; ++i ) {
					if( MonsterObjects[i].IsDie() ) continue;

					YMPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
					MonsterObjects[i].Hit(Player, 10000000);
				}
			
				
				// The clear is stored in PlayerPrefs under a key built from the user, the map and
				// the rarity.
				string TempString = YMGlobalFunc.ClearBossString( YMUserDataManager.GetInstance().USN, MapTableData.MapID, IsRare );
				PlayerPrefs.SetInt( TempString, 1 );
			}
				
		}
		else if(_MonsterTableData.IsTutorial == false)
		{
			int MonsterID = _MonsterTableData.MonsterID;
			if(MapTableData != null && MapTableData.MapType == YMMapType.YMMT_RARE) MonsterID += 10000;
			YMUserCounterManager.GetInstance().IncreaseCount(YMCounterType.YMCT_MONSTER, MonsterID);
		}
		
		// 데미지 관련 체크
		if(_UIHPBar) {
			GameObject.Destroy (_UIHPBar.gameObject);
			_UIHPBar = null;
		}
	}

	/// <summary>
	/// Bosses wait 2 seconds and then open the stage portal. Other monsters wait 1 second. Both are
	/// then removed from the object manager.
	/// </summary>
	IEnumerator ProcessMonsterDie(bool IsBoss) {
		if(IsBoss) {
			yield return new WaitForSeconds(2.0f);
			YMMapManager.GetInstance().CreateStagePortal(true);
		}
		else {
			yield return new WaitForSeconds(1.0f);
		}

		YMObjectManager.GetInstance().RemoveObject(this);
	}

	private void DropItemBoxObject(YMDropItemBoxInfo DropItemBoxInfo)
	{
		// The mineral starts 20 units below the monster. Its target y is a random integer from
		// 1200 to 1499, and its target x stays 0.
		Vector3 Position = this.transform.position;
		Position.y -= 20.0f;

		Vector3 TargetPosition = new Vector3();	
		
		TargetPosition.z = 0.0f;
		TargetPosition.y = UnityEngine.Random.Range (1200, 1500);

		YMMineralObject Mineral = YMDropItemManager.GetInstance().CreateMineral(Position, TargetPosition, 100, 1, 120.0f, false, true, DropItemBoxInfo);

		YMCameraManager.GetInstance().SetCameraShake(6.0f);
	}

	public override void Update()
	{
		if (_IsPause)
			return;

		float DeltaTime = YMManagerOfManager.DeltaTime;

		base.Update ();

		UpdateTarget();
		UpdateHPBar();
	}

	/// <summary>
	/// Left empty so that the base per-frame movement is replaced by UpdateMoveObject, which the
	/// Move coroutine drives.
	/// </summary>
	protected override void UpdateMove(float fDeltaTime) {}

	/// <summary>
	/// Speed grows by the acceleration each frame up to MaxCharacterSpeed. The new x is checked
	/// both for passing the target and for walls.
	/// </summary>
	private void UpdateMoveObject(float fDeltaTime)
	{
		if (this.IsDie())
			return;

		if (false == this._IsMoving) 
		{
			this.CharacterSpeed = 0.0f;
			return;
		}

		this.CharacterSpeed += this.AccelerationCharacterSpeed * fDeltaTime;

		if(this.CharacterSpeed > this.MaxCharacterSpeed)
			this.CharacterSpeed = this.MaxCharacterSpeed;

		Vector3 CurrentPosition = this._RealPosition + 
			(this._TargetDir * ((float)CharacterSpeed * fDeltaTime));


		Vector3 TargetDir = _TargetPos - CurrentPosition;
		TargetDir.Normalize ();
		// A negative dot product means this step would pass the target, so x snaps to the target
		// and movement stops.
		if (Vector3.Dot (TargetDir, _TargetDir) < 0.0f) {
			_IsMoving = false;
			this._RealPosition.x = this._TargetPos.x;
			_TargetDir = Vector3.zero;
		} else {
			Vector3 HitPoint; YMTile Tile;
			Vector3 OriginPosition = _RealPosition;
			// Rays are cast from the feet and from MoveHeight above them, so a wall at either
			// height stops the monster.
			List<Vector3> OriginPoints = new List<Vector3>();

			OriginPoints.Add(OriginPosition);
			OriginPosition.y += _MonsterTableData.MoveHeight;
			OriginPoints.Add (OriginPosition);

			if (Vector3.Dot (_TargetDir, Vector3.right) > 0.0f) {
				if(MultiRayCastLeftRightTiles(OriginPoints, Vector3.right, out HitPoint, out Tile, 200.0f)) {
					// The monster stops 40 units short of a wall. For example, with a hit at x=500
					// and a next x of 470, 470 ≥ 460, so x becomes 460 and _IsWall is set.
					if(CurrentPosition.x >= HitPoint.x - 40.0f) {
						this._RealPosition.x = HitPoint.x - 40.0f;
						_IsMoving = false;
						_TargetDir = Vector3.zero;
						_IsWall = true;
					}
					else {
						_RealPosition.x = CurrentPosition.x;
					}
				}
				else {
					_RealPosition.x = CurrentPosition.x;
				}
			} else {

				if(MultiRayCastLeftRightTiles(OriginPoints, -Vector3.right, out HitPoint, out Tile, 200.0f)) {
					if(CurrentPosition.x <= HitPoint.x + 40.0f) {
						this._RealPosition.x = HitPoint.x + 40.0f;
						_IsMoving = false;
						_TargetDir = Vector3.zero;
						_IsWall = true;
					}
					else {
						_RealPosition.x = CurrentPosition.x;
					}
				}
				else {
					_RealPosition.x = CurrentPosition.x;
				}
			}
		}
	}

	/// <summary>
	/// Only runs while the monster is standing still. It turns around after a wall, then checks for
	/// ground 80 units ahead and 10 below with a downward ray. If ground is found it moves 80 units
	/// that way; if not, it reverses for the next frame, so the monster never walks off a ledge.
	/// </summary>
	private void UpdateTarget() {
		if(IsMoving() == true) 
			return;


		if(_IsWall == true) {
			_IsWall = false;
			_LastMoveRight = ! _LastMoveRight;
		}	

		Vector3 HitPoint;
		YMTile Tile;
		
		if(_LastMoveRight == true) {
			Vector3 OffsetPosition = _RealPosition;
			
			OffsetPosition.x += 80.0f;
			OffsetPosition.y -= 10.0f;
			
			if(RayCast(OffsetPosition, -Vector3.up, out Tile, 80.0f)) {
				Vector3 NewPosition = _RealPosition + Vector3.right * 80;
				this.Move(NewPosition);
			}
			else {
				_LastMoveRight = false;
			}
		}
		else {
			Vector3 OffsetPosition = _RealPosition;
			
			OffsetPosition.x -= 80.0f;
			OffsetPosition.y -= 10.0f;
			
			if(RayCast(OffsetPosition, -Vector3.up, out Tile, 80.0f)) {
				Vector3 NewPosition = _RealPosition + -Vector3.right * 80;
				this.Move(NewPosition);
			}
			else {
				_LastMoveRight = true;
			}
		}	

	}

	/// <summary>
	/// 추진체.
	/// </summary>
	public void SetUsingRocket()
	{
		_UsingRocket = true;
	}

	/// <summary>
	/// 갑자기 추락 하는 함수.
	/// </summary>
	public void SetFalling( int FaliingY ) {
		_UsingRocket = false;
		this._IsFalling = true;
		_TargetPoint.y = FaliingY;
	}

	protected override void PlaySpriteAnimation( string AnimationName )
	{
	}

	/// <summary>
	/// HP 표시UI 생성.
	/// </summary>
	private void CreateHPBar() {
		if (_UIHPBar != null) 
			return;
		
		GameObject HPBarObject = NGUITools.AddChild( YMUIGameScene.UIRoot, YMGlobalUI.GetInstance().UIHeadHPBarPrefab);
		_UIHPBar = HPBarObject.GetComponent<YMUIHeadHPBar>();
		_UIHPBar.gameObject.SetActive(true);

		Vector3 Scale = _UIHPBar.transform.localScale;
		Scale.x *= _MonsterTableData.HPBarScaleX;
		_UIHPBar.transform.localScale = Scale;

		HPOffsetY = _MonsterTableData.HPBarOffsetY;

		UpdateHPBar();

		return;
	}

	/// <summary>
	/// HP 표시UI 갱신.
	/// </summary>
	private void UpdateHPBar() {
		
		if (_UIHPBar == null)
			return;

		if (_TargetCamera == null) 
			_TargetCamera = GameObject.FindObjectOfType (typeof(tk2dCamera)) as tk2dCamera;

		// The bar's position is changed from the tk2d camera's screen space into NGUI world space.
		// z is zeroed so it sits on the UI plane. If no UI camera is current, the bar is left
		// where it is.
		Vector3 TempBarPos = _SpriteAnimation.gameObject.transform.position;
		TempBarPos.y += this.HPOffsetY;

		Vector3 ScreenPosition = _TargetCamera.ScreenCamera.WorldToScreenPoint(TempBarPos);
		ScreenPosition.z = 0.0f;

		if (UICamera.currentCamera == null) {
			return;
		}
		
		Vector3 HPBarPos =  UICamera.currentCamera.ScreenToWorldPoint(ScreenPosition);

		_UIHPBar.gameObject.transform.position = HPBarPos;	

		_UIHPBar.UpdateHP((int)CharacterHP, _MaxMonsterHP);

		return;
	}

	public void SetSpawnPoint( YMPoint Point ) {
		_SpawnPoint = Point;
	}

	/// <summary>
	/// The sprite animation and the tween are paused or resumed together with the base pause state.
	/// </summary>
	public override void SetPause( bool IsPause ) {
		base.SetPause(IsPause);

		if( this._IsPause ) {
			this._SpriteAnimation.Pause();
			if( this._TweenPos != null )
				this._TweenPos.enabled = false;
		}
		else {
			this._SpriteAnimation.Resume();
			if( this._TweenPos != null )
				this._TweenPos.enabled = true;
		}
	}

	public void SetActiveMonster(bool IsActive) {
		if(IsActive) {
			this.gameObject.SetActive(true);
			if(_UIHPBar != null) {
				_UIHPBar.gameObject.SetActive(true);
			}
			// Unity stops coroutines when a GameObject is deactivated, so Action is started again
			// when the monster is reactivated.
			StartCoroutine(Action());
		}
		else {
			this.gameObject.SetActive(false);
			if(_UIHPBar != null) {
				_UIHPBar.gameObject.SetActive(false);
			}
		}
	}
}
