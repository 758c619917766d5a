/*
 * Keeps the tk2d camera attached to a character and offsets it every frame by three parts: a
 * vertical lead when the character falls or boosts fast, a decaying random shake, and a ground
 * offset that depends on the character's depth. InitializeCamera must find the camera before
 * SetTargetObject runs, because SetTargetObject reparents that camera to the target. Tick updates
 * the three offset vectors. LateUpdate adds them into the camera's local position, keeps its
 * original local z, and clamps its world y to a floor derived from the map height.
 */
using System;
using Shared;
using UnityEngine;

public class YMCameraManager : YMManager
{
    /// <summary>
    /// Set by the constructor, so the most recently constructed manager is the one GetInstance
    /// returns.
    /// </summary>
    static YMCameraManager instance = null;

    tk2dCamera _Camera = null;

    YMCharacterObject _TargetCharacterObject = null;

    /// <summary>
    /// Fall lead: once CurrentGravity reaches _MaxCameraSpeedY the camera shifts up, at most to
    /// _MaxCameraMoveY, and eases back at _RetrunCameraSpeedY per second.
    /// </summary>
    float _MaxCameraMoveY = 320f;
    float _MaxCameraSpeedY = 400f;
    float _RetrunCameraSpeedY = 300f;

    /// <summary>
    /// Boost lead: once _BoosterSpeed reaches _MaxCameraSpeedUpY the camera shifts down, at most to
    /// -_MaxCameraMoveUpY.
    /// </summary>
    float _MaxCameraMoveUpY = 240f;
    float _MaxCameraSpeedUpY = 600f;

    float _CameraPosZ = 0f;
    float _CameraShakePower = 0f;
    Vector3 _CameraShakePos = Vector3.zero;
    Vector3 _CameraMovePos = Vector3.zero;

    bool _IsCameraMove = false;
    bool _IsCameraMoveUp = false;

    /// <summary>
    /// The ground offset moves between _GroundDownOffset and _GroundUpOffset at _GroundOffsetSpeed
    /// per second.
    /// </summary>
    Vector3 _CurrentGroundOffset = Vector3.zero;
    float _GroundUpOffset = 90f;
    float _GroundDownOffset = -20f;
    float _GroundOffsetSpeed = 220f;

    /// <summary>
    /// World-space floor for the camera's y, computed in SetTargetObject.
    /// </summary>
    float _CameraEndPosY = 0.0f;

    public YMCameraManager()
    {
        instance = this;

        _IsUpdate = true;
    }

    public static YMCameraManager GetInstance()
    {
        // Only logs; it still returns null when no manager has been constructed.
        if (instance == null)
            Debug.LogError("New YMCameraManager()");

        return instance;
    }

    public tk2dCamera GetCamera()
    {
        return _Camera;
    }

    public void InitializeCamera()
    {
        if (_Camera == null)
            _Camera = FindObjectOfType(typeof(tk2dCamera)) as tk2dCamera;

    }

    void Reset()
    {
        _CameraMovePos = Vector3.zero;
        _CameraShakePos = Vector3.zero;
    }

    public void SetTargetObject(YMCharacterObject CharacterObject)
    {
        _TargetCharacterObject = CharacterObject;
        // Parenting makes the camera follow the character, and every later offset is written as a
        // local position relative to it.
        _Camera.transform.parent = _TargetCharacterObject.gameObject.transform;
        // The camera's local z at this moment is kept and reapplied by UpdateCameraPos on every
        // write.
        _CameraPosZ = _Camera.transform.localPosition.z;

        Reset();

        UpdateCameraPos();

        var Depth = _TargetCharacterObject.GetDepth();
        // The ground offset snaps straight to its target here instead of sliding there as
        // UpdateCameraGround does.
        if (Depth <= 0)
            _CurrentGroundOffset.y = _GroundUpOffset;
        else
            _CurrentGroundOffset.y = _GroundDownOffset;

        YMPoint Pos;
        Pos.x = 0;
        // A map point at x 0 and y five less than the map height is converted to world space and
        // raised by 40 to give the floor.
        Pos.y = YMMapManager.GetInstance().GetMapHeight() - 5;
        Vector3 EndPos = YMGlobalFunc.YMConvertYMPointToVector3(Pos, 0f);
        EndPos.y += 40f;
        _CameraEndPosY = EndPos.y;
    }

    public void SetCameraShake(float Power)
    {
        _CameraShakePower = Power;
    }

    public override void Tick(float fDeltaTime)
    {
        if (_Camera == null)
            return;

        UpdateCameraMove(fDeltaTime);

        UpdateCameraShake(fDeltaTime);

        UpdateCameraGround(fDeltaTime);
    }

    void UpdateCameraMove(float fDeltaTime)
    {
        if (_TargetCharacterObject == null)
            return;

        // The fall and boost leads exclude each other: a fall lead only starts while no boost lead
        // is active, and the fall branch sets _IsCameraMove in the same tick, which skips the
        // boost branch below.
        if (_IsCameraMoveUp == false)
        {
            if (_TargetCharacterObject.CurrentGravity >= _MaxCameraSpeedY)
            {
                _IsCameraMove = true;
                // Speed above the threshold sets the rate: gravity 500 gives (500 - 400) * 0.3 =
                // 30 units per second, clamped at 320.
                var Offset = (_TargetCharacterObject.CurrentGravity - _MaxCameraSpeedY) * 0.3f;
                _CameraMovePos.y += Offset * fDeltaTime;

                if (_CameraMovePos.y >= _MaxCameraMoveY)
                {
                    _CameraMovePos.y = _MaxCameraMoveY;
                }
            }
            else if (_IsCameraMove)
            {
                var Offset = _RetrunCameraSpeedY;
                // Once gravity drops below the threshold, the lead returns at a fixed 300 per
                // second and clears the flag at zero.
                _CameraMovePos.y -= Offset * fDeltaTime;

                if (_CameraMovePos.y <= 0f)
                {
                    _IsCameraMove = false;
                    _CameraMovePos.y = 0f;
                }
            }
        }

        if (_IsCameraMove == false)
        {
            if (_TargetCharacterObject._BoosterSpeed >= _MaxCameraSpeedUpY)
            {
                _IsCameraMoveUp = true;
                // Booster speed 700 gives (700 - 600) * 0.3 = 30 units per second downward,
                // clamped at -240.
                var Offset = (_TargetCharacterObject._BoosterSpeed - _MaxCameraSpeedUpY) * 0.3f;
                _CameraMovePos.y -= Offset * fDeltaTime;

                if (_CameraMovePos.y <= -_MaxCameraMoveUpY)
                {
                    _CameraMovePos.y = -_MaxCameraMoveUpY;
                }
            }
            else if (_IsCameraMoveUp)
            {
                // The return rate uses the fall threshold minus booster speed, but never drops
                // below the fall return rate.
                var Offset = Mathf.Max(_MaxCameraSpeedY - _TargetCharacterObject._BoosterSpeed, _RetrunCameraSpeedY);
                // With booster speed 0 the return rate is max(400, 300) = 400 per second.
                _CameraMovePos.y += Offset * fDeltaTime;

                if (_CameraMovePos.y >= 0f)
                {
                    _IsCameraMoveUp = false;
                    _CameraMovePos.y = 0f;
                }
            }
        }
    }

    void UpdateCameraShake(float fDeltaTime)
    {
        if (_CameraShakePower <= 0f)
            return;

        // A zero or negative step keeps the last shake offset instead of drawing a new one.
        if (fDeltaTime <= 0f)
            return;

        // Power decays by 15 per second, so a shake of power 3 lasts about 0.2 seconds.
        _CameraShakePower -= 15f * fDeltaTime;

        if (_CameraShakePower <= 0f)
        {
            _CameraShakePos = Vector3.zero;
            return;
        }

        // Each tick draws a fresh random offset whose length is at most the remaining power.
        Vector3 Shake = UnityEngine.Random.insideUnitSphere * _CameraShakePower;
        _CameraShakePos = Shake;
    }

    void UpdateCameraGround(float fDeltaTime)
    {
        if (_TargetCharacterObject == null)
            return;

        var Depth = _TargetCharacterObject.GetDepth();
        // A depth of zero or less raises the offset toward 90; any positive depth lowers it toward
        // -20, both at 220 per second.
        if (Depth <= 0)
        {
            _CurrentGroundOffset.y += _GroundOffsetSpeed * fDeltaTime;

            if (_CurrentGroundOffset.y >= _GroundUpOffset)
                _CurrentGroundOffset.y = _GroundUpOffset;
        }
        else
        {
            _CurrentGroundOffset.y -= _GroundOffsetSpeed * fDeltaTime;

            if (_CurrentGroundOffset.y < _GroundDownOffset)
                _CurrentGroundOffset.y = _GroundDownOffset;
        }
    }

    void UpdateCameraPos()
    {
        if (_Camera == null)
            return;

        // z is overwritten after the sum, so shake never moves the camera in depth.
        Vector3 Pos = _CameraMovePos + _CameraShakePos + _CurrentGroundOffset;
        Pos.z = _CameraPosZ;
        _Camera.transform.localPosition = Pos;

        // The clamp works in world space after the local write, so the character's own position
        // also counts toward the floor.
        var CameraPos = _Camera.transform.position;
        if (CameraPos.y < _CameraEndPosY)
        {
            CameraPos.y = _CameraEndPosY;
            _Camera.transform.position = CameraPos;
        }
    }

    /// <summary>
    /// The position is written only here and in SetTargetObject; Tick just changes the offset
    /// fields.
    /// </summary>
    public override void LateUpdate()
    {
        UpdateCameraPos();
    }
}
