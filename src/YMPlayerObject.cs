/*
 * A player character that spawns at the map's end position when IsRespawnEndPoint is set and at
 * its start position otherwise. It begins idle with its current and target points equal. It also
 * offers rocket and falling flags for other code to set.
 */
using UnityEngine;
using Shared;

/// <summary>
/// 캐릭터 오브젝트
/// </summary>
public class YMPlayerObject : YMCharacterObject
{
    public YMPlayerInfo _PlayerInfo = new YMPlayerInfo();

    public override void Initialize()
    {
        base.Initialize();

        YMPoint StartPoint;
        if (YMUserDataManager.GetInstance().IsRespawnEndPoint)
            StartPoint = YMMapManager.GetInstance().GetEndPosition();
        else
            StartPoint = YMMapManager.GetInstance().GetStartPosition();

        SetPos(StartPoint);
        
        _CurrentPoint = YMGlobalFunc.YMConvertYMVector3ToPoint(_RealPosition);
        _TargetPoint = _CurrentPoint;

        SetAction(YMAction.YMA_IDLE);
        UpdatePos();
    }
    public virtual void InitializeMap(YMMapData MapData)
    {

    }
    public virtual void TerminateMap()
    {

    }
    public override void Update()
    {
        base.Update();
    }
    public YMPlayerInfo GetPlayerInfo()
    {
        return _PlayerInfo;
    }
    public void SetUsingRocket()
    {
        _UsingRocket = true;
    }

    /// <summary>
    /// Falling ends rocket use and makes FaliingY the target row while keeping the target column.
    /// </summary>
    public void SetFalling(int FaliingY)
    {
        _UsingRocket = false;
        _IsFalling = true;
        _TargetPoint.y = FaliingY;
    }
}
