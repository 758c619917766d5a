/*
 * A timed explosive placed against a tile found by a downward ray cast. It pulses its sprite
 * colour and, when its countdown ends, attacks that tile with the stored power and owner, then
 * shakes the camera. CreateBomb checks the placement and stores the tile, power and character.
 * Update counts down and animates until Explosion deactivates the object.
 */
using UnityEngine;

/// <summary>
/// 폭탄 오브젝트
/// </summary>
public class YMDynamiteObject : YMGameObject
{
    public float BombTime = 3.0f;
    public tk2dSprite BombSprite;
    public Color from = Color.white;
    public Color to = Color.white;
    public float OffsetPosY = 0.0f;
    float _ColorFactor;
    Color _SpriteColor;
    float _CheckTime;
    Vector3 _CurrentPos;
    int _Power = 100;
    YMTile _AttackTile;
    YMCharacterObject _CharacterObject;
    void Start()
    {

    }

    void Update()
    {
        float DeltaTime = YMManagerOfManager.DeltaTime;
        UpdateBomb(DeltaTime);
        UpdateBombAnimation(DeltaTime);
    }
    void UpdateBomb(float DeltaTime)
    {
        _CheckTime -= DeltaTime;
        if (_CheckTime <= 0f)
        {
            Explosion();
        }
    }
    void Explosion()
    {
        gameObject.SetActive(false);
        YMParticleManager.GetInstance().PlayEffect(ParticlePath.Bomb, gameObject.transform.localPosition);
        // _AttackTile is cleared after use so that the tile is attacked only once per arming.
        if (_AttackTile != null)
        {
            _AttackTile.AttackTileDynamite(_Power, _CharacterObject);
            _AttackTile = null;
        }
        YMLocalPlayerObject LockePlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (LockePlayer != null)
        {
            // This uses the same linear shake as the bomb: strength 10 at the blast point down to
            // 0 at 320 units.
            Vector3 Diff = LockePlayer.transform.position - transform.position;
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
    }
    void UpdateBombAnimation(float DeltaTime)
    {
        if (BombSprite == null)
        {
            return;
        }
        _ColorFactor += DeltaTime;
        if (_ColorFactor > 1f)
        { _ColorFactor = 0f; }
        _SpriteColor = Color.Lerp(from, to, _ColorFactor);
        BombSprite.color = _SpriteColor;
    }
    
    public void CreateBomb(Vector3 Pos, int Power, YMCharacterObject CharacterObject)
    {
        // Placement is refused, and the object is left untouched, unless a ray cast of up to 100
        // finds a tile whose y is exactly Point.y + 1. For example, a point at y 4 needs a tile at
        // y 5.
        YMPoint Point = YMGlobalFunc.YMConvertYMVector3ToPoint(Pos);
        YMTile Tile = GetReyCastTile(Point, -Vector3.up, 100);
        if (Tile == null)
        {
            return;
        }
        if (Point.y + 1 != Tile.Point.y)
        {
            return;
        }
        _Power = Power;
        _CharacterObject = CharacterObject;
        _AttackTile = Tile;
        _CheckTime = BombTime;
        gameObject.SetActive(true);
        // The position snaps to the grid point's world position and keeps the caller's z.
        _CurrentPos = YMGlobalFunc.YMConvertYMPointToVector3(Point,Pos.z);
        UpdatePos();
    }
    void UpdatePos()
    {
        Vector3 Pos = _CurrentPos;

        Pos.y += OffsetPosY;
        gameObject.transform.localPosition = Pos;
    }
}
