/*
 * Loads particle prefabs from Resources and spawns copies of them as effects. YMParticleManager
 * caches each loaded prefab by its path. Initialize preloads the tile drill particles and a fixed
 * set of effects, and PlayEffect loads any other path the first time it is played. Cached prefabs
 * are deactivated once loaded, and each PlayEffect call instantiates a copy, activates it and
 * places it under a parent or at an offset. YMParticleInfo instead instantiates a fixed number of
 * copies of one prefab up front.
 */
using UnityEngine;
using System.Collections.Generic;

using YMDebugDLL;




/// <summary>
/// The paths are relative to a Resources folder, as Resources.Load expects, and they are also the
/// cache keys in YMParticleManager. DrillDefaultPath is only a prefix, which GetTileParticleName
/// completes.
/// </summary>
public class ParticlePath
{
    // 드릴이 부서졌을때 나오는 파티클 발생
    public static readonly string DrillDefaultPath = "Prefabs/Particles/Tile/";

    public static readonly string TileBreak = "Prefabs/Particles/Tile/TileBreak";

    // 로켓
    public static readonly string Rocket = "Prefabs/Particles/Character/Rocket";
    public static readonly string RocketEx = "Prefabs/Particles/Character/RocketEx";
    public static readonly string Teleport = "Prefabs/Particles/Character/Teleport";
    public static readonly string Portal = "Prefabs/Particles/Character/Portal";
    public static readonly string PowerUp = "Prefabs/Particles/Character/PowerUp";
    public static readonly string O2Up = "Prefabs/Particles/Character/O2Up";
    public static readonly string DefenceUp = "Prefabs/Particles/Character/DefenceUp";

    // 아이템
    public static readonly string Potion = "Prefabs/Particles/Item/Potion";
    public static readonly string Bomb = "Prefabs/Particles/Item/Bomb";

    // 몬스터
    public static readonly string MonsterHit = "Prefabs/Particles/Monster/MonsterHit";
    public static readonly string MonsterTeleport = "Prefabs/Particles/Monster/Teleport";

    // 타일 이펙트
    public static readonly string PickupCoin = "Prefabs/Particles/Tile/PickupCoin";
    public static readonly string PickupItem = "Prefabs/Particles/Tile/PickupItem";

    //스테이지 이펙트
    public static readonly string PortalStage = "Prefabs/Particles/Stage/PortalStage";
    // 행운의 코인

    public static readonly string PickupLuckCoin = "Prefabs/Particles/Character/LuckMoney";

    // 스피드
    public static readonly string CharacterSpeed = "Prefabs/Particles/Character/Speed";

}

/// <summary>
/// Keeps the path and count from its last CreateParticles call, together with the instances that
/// call made.
/// </summary>
public class YMParticleInfo
{
    private List<Object> FreeParticleObjects = new List<Object>();
    private List<Object> ParticleObjects = new List<Object>();
    private string _Path;
    private int _CreateCount;
    private int _UsedCount;

    /// <summary>
    /// Loads the prefab once and appends CreateCount instances to ParticleObjects, so repeated
    /// calls add up. When the load fails, the path and count are still recorded but nothing is
    /// instantiated; a count of 0 or less creates nothing.
    /// </summary>
    public void CreateParticles(string ParticlePath, int CreateCount)
    {
        _Path = ParticlePath;
        _CreateCount = CreateCount;

        Object Particle = Resources.Load(ParticlePath);

        if (null == Particle)
        {
            YMDebug.Log(YMLogType.YMLOG_ERROR, "Create Particle Error NULL!! Path: " + ParticlePath);
            return;
        }


        for (int n = 0; n < CreateCount; ++n)
        {
            Object NewParticle = GameObject.Instantiate(Particle);

            ParticleObjects.Add(NewParticle);
        }
    }
}

public class YMParticleManager : YMManager
{
    Dictionary<string, Object> ParticleResources = new Dictionary<string, Object>();

    private static YMParticleManager instance = null;

    public YMParticleManager()
    {
        instance = this;
    }

    public static YMParticleManager GetInstance()
    {
        if (null == instance)
        {
            Debug.LogError("New YMParticleManager()");
        }

        return instance;
    }



    /// <summary>
    /// Returns true in every case: a path that fails to load is only logged as a warning and left
    /// out of the cache, and PlayEffect tries it again later.
    /// </summary>
    public override bool Initialize()
    {
        // Covers each tile effect from EARTH up to but not including MAX, preloading the
        // down, left and right drill particles for each.
        for (int nType = (int)Shared.YMTileEffect.YMTE_EARTH; nType < (int)Shared.YMTileEffect.YMTE_MAX; ++nType)
        {
            string ParticleName;

            ParticleName = YMParticleManager.GetTileParticleName((Shared.YMTileEffect)nType, Shared.YMTileEffectDir.YMTED_DOWN);

            CreateResource(ParticleName);

            ParticleName = YMParticleManager.GetTileParticleName((Shared.YMTileEffect)nType, Shared.YMTileEffectDir.YMTED_LEFT);

            CreateResource(ParticleName);

            ParticleName = YMParticleManager.GetTileParticleName((Shared.YMTileEffect)nType, Shared.YMTileEffectDir.YMTED_RIGHT);

            CreateResource(ParticleName);
        }

        CreateResource(ParticlePath.TileBreak);

        CreateResource(ParticlePath.Rocket);
        CreateResource(ParticlePath.RocketEx);

        CreateResource(ParticlePath.Potion);
        CreateResource(ParticlePath.Bomb);

        CreateResource(ParticlePath.PowerUp);
        CreateResource(ParticlePath.O2Up);
        CreateResource(ParticlePath.DefenceUp);

        CreateResource(ParticlePath.MonsterHit);
        CreateResource(ParticlePath.MonsterTeleport);

        CreateResource(ParticlePath.PickupCoin);

        CreateResource(ParticlePath.PickupLuckCoin);

        CreateResource(ParticlePath.CharacterSpeed);



        return true;
    }

    /// <summary>
    /// Deactivates the loaded asset itself, so every copy made by Instantiate starts inactive until
    /// PlayEffect activates it. Dictionary.Add throws on a path that is already cached, so callers
    /// check ContainsKey first, as PlayEffect does.
    /// </summary>
    private bool CreateResource( string ResourcePath )
    {
        GameObject Particle = Resources.Load( ResourcePath ) as GameObject;

        if ( null == Particle )
        {
            YMDebug.Log( YMLogType.YMLOG_WARN, "Create Particle Error NULL!! Path: " + ResourcePath );
            return false;
        }

        Particle.SetActive( false );

        ParticleResources.Add( ResourcePath, Particle );

        return true;
    }



    // 이펙트 발동
    // 파라미터로 이펙트 이름 ( 주로 버튼 이름으로 한다. ) 과 이펙트 발생 위치 그리고 적용될 대상을 붙혀줘야 한다.

    public GameObject PlayEffect(string ParticleName, GameObject Parent)
    {
        // An unknown path is loaded and cached on first use; if it cannot be loaded, nothing is
        // spawned and null is returned.
        if (false == ParticleResources.ContainsKey(ParticleName))
        {
            if (false == CreateResource(ParticleName))
            {
                YMDebug.Log(YMLogType.YMLOG_WARN, "PlayEffect Particle NULL!! Name: " + ParticleName);
                return null;
            }
        }

        // Unity's bool conversion makes a null or destroyed Parent return null before anything is
        // instantiated.
        if (Parent)
        {
            GameObject Particle = Instantiate(ParticleResources[ParticleName]) as GameObject;

            if (null != Particle && null != Parent)
            {
                Particle.SetActive(true);

                // Assigning transform.parent keeps the world pose, so the prefab's local position,
                // rotation and scale are saved and written back after parenting, making them
                // offsets from the parent. A prefab at local position (0, 1, 0) ends up one unit
                // above the parent's origin.
                Transform BaseTrans = Particle.transform;
                Quaternion Rot = BaseTrans.localRotation;
                Vector3 Pos = BaseTrans.localPosition;
                Vector3 Scale = BaseTrans.localScale;

                BaseTrans.parent = Parent.transform;

                BaseTrans.localPosition = Pos;
                BaseTrans.localRotation = Rot;
                BaseTrans.localScale = Scale;

                // Copying the parent's layer means cameras that cull by layer show the effect
                // together with its parent.
                Particle.layer = Parent.layer;
            }

            return Particle;
        }

        return null;
    }

    /// <summary>
    /// Spawns an unparented copy, with Pos added to the prefab's own local position: a prefab at
    /// (0, 1, 0) played at (5, 0, 0) appears at (5, 1, 0).
    /// </summary>
    public GameObject PlayEffect(string ParticleName, Vector3 Pos)
    {
        if (false == ParticleResources.ContainsKey(ParticleName))
        {
            if (false == CreateResource(ParticleName))
            {
                YMDebug.Log(YMLogType.YMLOG_WARN, "PlayEffect Particle NULL!! Name: " + ParticleName);
                return null;
            }
        }


        GameObject Particle = Instantiate(ParticleResources[ParticleName]) as GameObject;

        Particle.SetActive(true);

        Particle.transform.localPosition += Pos;


        return Particle;

    }



    /// <summary>
    /// Joins the prefix, a tile name, "Drill" and a direction: YMTE_ROCK with YMTED_LEFT gives
    /// "Prefabs/Particles/Tile/RockDrillLeft". Any direction other than down or left gives "Right".
    /// A tile effect other than earth, rock or wall adds no tile name, as in
    /// "Prefabs/Particles/Tile/DrillDown".
    /// </summary>
    public static string GetTileParticleName(Shared.YMTileEffect TileEffect, Shared.YMTileEffectDir Dir)
    {
        System.Text.StringBuilder ResourceName = new System.Text.StringBuilder();

        ResourceName.Append(ParticlePath.DrillDefaultPath);

        switch (TileEffect)
        {
            case Shared.YMTileEffect.YMTE_EARTH:
                ResourceName.Append("Earth");
                break;
            case Shared.YMTileEffect.YMTE_ROCK:
                ResourceName.Append("Rock");
                break;
            case Shared.YMTileEffect.YMTE_WALL:
                ResourceName.Append("Wall");
                break;
        }


        ResourceName.Append("Drill");

        if (Dir == Shared.YMTileEffectDir.YMTED_DOWN)
        {
            ResourceName.Append("Down");
        }
        else
            if (Dir == Shared.YMTileEffectDir.YMTED_LEFT)
            {
                ResourceName.Append("Left");
            }
            else
            {
                ResourceName.Append("Right");
            }

        return ResourceName.ToString();
    }

    public override void Terminate()
    {
    }
}
