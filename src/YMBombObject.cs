/*
 * A timed bomb that falls onto the tile beneath it, pulses its sprite colour, and when its
 * countdown ends damages nearby monsters with distance falloff and shakes the camera. CreateBomb
 * arms it by setting the countdown, start position and power. Update then runs the countdown, the
 * fall and the colour pulse each frame, in that order. _CurrentPos and _UpdateGravity carry the
 * fall state between CreateBomb, UpdateGravity and UpdatePos. While the object manager's
 * ShowCollision flag is on, a debug prefab sized to MaxRadius follows the bomb.
 */
using UnityEngine;

/// <summary>
/// 폭탄 오브젝트
/// </summary>
public class YMBombObject : YMGameObject
{
    public float BombTime = 3.0f;
    public tk2dSprite BombSprite;
    public Color from = Color.white;
    public Color to = Color.white;
    public float Radius = 100f;
    public float MaxRadius = 200f;
    public int Power = 100;
    public float OffsetPosY = 0.0f;

    float _ColorFactor;
    Color _SpriteColor;
    float _CheckTime;
    bool _UpdateGravity;
    Vector3 _CurrentPos;
    GameObject TestCollision;
    Vector3 TestCollisoinScale;
    void Start()
    {

    }

    void Update()
    {
        float DeltaTime = YMManagerOfManager.DeltaTime;
        UpdateBomb(DeltaTime);
        UpdateGravity(DeltaTime);
        UpdateBombAnimation(DeltaTime);

        ShowCollision();
    }
    void UpdateBomb(float DeltaTime)
    {
        // _CheckTime starts at BombTime in CreateBomb; if CreateBomb was never called it is zero,
        // so an active bomb explodes on its first frame.
        _CheckTime -= DeltaTime;
        if (_CheckTime <= 0f)
        {
            Explosion();
        }
    }
    void Explosion()
    {
        gameObject.SetActive(false);
        if (TestCollision != null)
        {
            TestCollision.SetActive(false);
        }
        YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
        // Without a local player the bomb is only deactivated: there is no effect, sound, damage
        // or shake.
        if ( Player == null )
            return;
        YMParticleManager.GetInstance().PlayEffect(ParticlePath.Bomb, gameObject.transform.localPosition );
        Player.Play3DSound(YMGlobalUI.GetInstance().SoundBoom, transform.position);

        Vector3 BombPos = gameObject.transform.position;
        System.Collections.Generic.List<YMMonsterObject> MonsterList = YMObjectManager.GetInstance().GetMonsterObjects();
        for (int i = 0; i < MonsterList.Count; ++i)
        {
            if (MonsterList[i].IsDie())
                continue;
            Vector3 TargetPos = MonsterList[i]._CircleCollision.transform.position;
            TargetPos = TargetPos + MonsterList[i]._CircleCollision.OffsetPos;
            float MonsterRadius = MonsterList[i]._CircleCollision.Radius;
            // The monster's collision radius is added to both ranges, so distance is measured edge
            // to edge rather than centre to centre.
            float ApplyMaxRadius = MaxRadius + MonsterRadius;
            Vector3 DiffVector = BombPos - TargetPos;
            if (DiffVector.sqrMagnitude <= ApplyMaxRadius * ApplyMaxRadius)
            {
                float Distance = DiffVector.magnitude;
                float BombPower = Power;
                // Falloff example with Radius 100, MaxRadius 200 and monster radius 50: at
                // distance 200, FactorDistance is 50 and RangeFacotr is 100, so the factor is 0.5
                // and power 100 becomes 50. At distance 250 the factor would be 0, but it is
                // raised to 0.1 and gives 10.
                if ( Distance > Radius + MonsterRadius)
                {
                    float RangeFacotr = MaxRadius - Radius;
                    float FactorDistance = Distance - ( Radius + MonsterRadius);
                    if (FactorDistance > 0f && RangeFacotr > 0f)
                    {
                        float PowerFactor = 1.0f - (FactorDistance / RangeFacotr);
                        if (PowerFactor < 0.1f)
                            PowerFactor = 0.1f;
                        BombPower = BombPower * PowerFactor;
                    }
                }
                // No attacker is passed, and the cast truncates, so 49.9 becomes 49.
                MonsterList[i].Hit( null, (int)BombPower);
            }
        }
        CameraShake();
    }
    void CameraShake()
    {
        YMLocalPlayerObject LockePlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if ( LockePlayer == null )
        {
            return;
        }
        Vector3 Diff = LockePlayer.transform.position - transform.position;
        // Shake strength falls linearly from 10 at the bomb to 0 at 320 units, so 160 units away
        // gives 5; beyond 320 there is no shake.
        float MaxRange = 320.0f;
        if (Diff.sqrMagnitude <= MaxRange * MaxRange)
        {
            float Range = 1.0f;
            if (Diff.sqrMagnitude > 0)
            {
                Range = 1.0f - (Diff.magnitude / MaxRange);
            }
            YMCameraManager.GetInstance().SetCameraShake(Range * 10.0f);
        }
    }
    void UpdateGravity(float DeltaTime)
    {
        if (_UpdateGravity == false)
        {
            return;
        }
        // The fall is a constant 800 units per second with no acceleration. It stops on the first
        // tile found by a downward ray cast of up to 1000 from the current grid point; with no
        // tile found the bomb keeps falling.
        Vector3 Gravity = -Vector3.up * (800f * DeltaTime);
        Vector3 NextPos = _CurrentPos + Gravity;
        YMPoint Point = YMGlobalFunc.YMConvertYMVector3ToPoint(_CurrentPos);
        YMTile Tile = GetReyCastTile(Point, -Vector3.up, 1000);
        if (Tile != null)
        {
            Vector3 TargetPos = YMGlobalFunc.YMConvertYMPointToVector3(Tile.Point, 0f);
            if (NextPos.y <= TargetPos.y + OffsetPosY)
            {
                NextPos.y = TargetPos.y + OffsetPosY;
                _UpdateGravity = false;
            }
        }
        _CurrentPos = NextPos;
        UpdatePos();
    }
    void UpdateBombAnimation(float DeltaTime)
    {
        if (BombSprite == null)
        {
            return;
        }
        // _ColorFactor wraps back to 0 after one second, so the colour repeatedly ramps from
        // 'from' to 'to'.
        _ColorFactor += DeltaTime;
        if (_ColorFactor > 1f)
        { _ColorFactor = 0f; }
        _SpriteColor = Color.Lerp(from, to, _ColorFactor);
        BombSprite.color = _SpriteColor;
    }
    /// <summary>
    /// This re-arms the object: it restarts the countdown and the fall from Pos and replaces Power
    /// with the passed value.
    /// </summary>
    public void CreateBomb(Vector3 Pos, int BombPower)
    {
        _CheckTime = BombTime;
        gameObject.SetActive(true);
        _UpdateGravity = true;
        _CurrentPos = Pos;
        Power = BombPower;
        if (TestCollision != null)
        {
            TestCollision.SetActive(true);
        }
        UpdatePos();
    }
    void UpdatePos()
    {
        // _CurrentPos is the logical position; OffsetPosY here only shifts where the bomb is
        // drawn.
        Vector3 Pos = _CurrentPos;
        
        Pos.y += OffsetPosY;
        gameObject.transform.localPosition = Pos;
    }
    void ShowCollision()
    {
        if (YMObjectManager.GetInstance().ShowCollision == false)
        {
            if (TestCollision != null)
            {
                TestCollision.SetActive(false);
            }
            return;
        }

        // The debug object is created lazily on first use and is scaled to the blast diameter,
        // MaxRadius times 2.
        if (TestCollision == null)
        {
            TestCollision = YMManagerOfManager.GetInstance().CreateObject("Prefabs/Editor/CollisionTest");
        }
        else
        {
            TestCollision.SetActive(true);
        }

        Vector3 Pos = transform.position;
        TestCollision.transform.position = Pos;
        TestCollisoinScale.x = MaxRadius * 2f;
        TestCollisoinScale.y = MaxRadius * 2f;
        TestCollisoinScale.z = 1f;
        TestCollision.transform.localScale = TestCollisoinScale;
    }
    void OnDestroy()
    {
        // The debug object is released through the same manager that created it.
        if (TestCollision == null)
            return;
        YMManagerOfManager.GetInstance().RemoveObject(TestCollision);
    }
}
