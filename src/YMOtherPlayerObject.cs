/*
 * Shows another room member's avatar moving between grid points. Start binds the object to the
 * room user in RoomSlotIndex and hides it for an empty slot, a USN of zero or less, or the local
 * user. Each frame, Update reads that user's latest point from the current YMGameScene and snaps
 * to it on the first frame. After that, it starts a straight move whenever the point differs from
 * the last point reached.
 */
using UnityEngine;

/// <summary>
/// 다른 플레이어 오브젝트
/// </summary>
public class YMOtherPlayerObject : YMObject
{
    public int RoomSlotIndex;
    public tk2dSprite PlayerSprite;
    YMPoint _CurrentPoint;
    YMPoint _TargetPoint;
    Vector3 _CurreintPos;
    Vector3 _TargetPos;
    bool _IsMoving;
    float _StartTime;
    float Speed = 700f;
    YMPacket.YMPacketRoomUserInfo _RoomUserInfo;
    bool _IsFirstUpdate = true;

    void Start()
    {
        YMPacket.YMPacketRoomUserInfo RoomUserInfo = YMRoomManager.GetInstance().GetRoomUserInfo(RoomSlotIndex);
        if (RoomUserInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }
        if (RoomUserInfo.USN <= 0)
        {
            gameObject.SetActive(false);
            return;
        }
        if (YMUserDataManager.GetInstance().USN == RoomUserInfo.USN)
        {
            gameObject.SetActive(false);
            return;
        }
        _RoomUserInfo = RoomUserInfo;
    }
    void Update()
    {
        YMGameScene Scene = YMSceneManager.GetInstance().GetCurrentScene() as YMGameScene;
        if (Scene == null)
            return;
        if (_RoomUserInfo == null)
            return;
        YMOtherPlayerInfo PlayerInfo = Scene.GetOtherPlayerInfo(_RoomUserInfo.USN);
        if (PlayerInfo == null)
            return;
        if (_IsFirstUpdate)
        {
            _IsFirstUpdate = false;
            FirsetUpdate(PlayerInfo);
        }
        if (_IsMoving == false)
        {
            // New points are read only after the current move finishes, so points that arrive
            // during a move are skipped in favour of the latest one.
            if (_CurrentPoint == PlayerInfo.Point)
                return;
            MoveStart(PlayerInfo.Point);
        }

        UpdateMove();
    }
    void FirsetUpdate(YMOtherPlayerInfo PlayerInfo)
    {
        Vector3 PosVector = YMGlobalFunc.YMConvertYMPointToVector3(PlayerInfo.Point, 0.1f);
        _CurrentPoint = PlayerInfo.Point;
        transform.localPosition = PosVector;
        if (PlayerSprite != null)
            PlayerSprite.gameObject.SetActive(true);
    }
    void MoveStart(YMPoint TargetPoint)
    {
        _IsMoving = true;
        _TargetPoint = TargetPoint;
        _StartTime = Time.time;
        _CurreintPos = YMGlobalFunc.YMConvertYMPointToVector3(_CurrentPoint, 0.1f);
        _TargetPos = YMGlobalFunc.YMConvertYMPointToVector3(_TargetPoint, 0.1f);
    }
    void UpdateMove()
    {
        // The avatar moves at a constant 700 units per second from the start of the move, measured
        // with Time.time rather than the game's DeltaTime. For example, 350 units takes 0.5
        // seconds. Lerp clamps Factor at 1, so the position reaches _TargetPos exactly, which ends
        // the move.
        float DistnaceLength = (Time.time - _StartTime) * Speed;
        float CurrentDistance = Vector3.Distance(_TargetPos, _CurreintPos);
        float Factor = DistnaceLength / CurrentDistance;
        transform.localPosition = Vector3.Lerp(_CurreintPos, _TargetPos, Factor);
        if (transform.localPosition == _TargetPos)
        {
            _IsMoving = false;
            _CurrentPoint = _TargetPoint;
        }
    }
}
