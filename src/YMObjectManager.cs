/*
 * Creates and tracks the game's runtime objects: characters, monsters and background props. Each
 * Create method looks up a table row by ID, instantiates the row's prefab, wraps it in a new
 * GameObject carrying the matching component, attaches its sprite animator and optional circle
 * collision, and registers it in the shared all-objects list and in one per-kind list.
 * RemoveObject undoes that registration and passes the GameObject to the manager of managers, and
 * RemoveAllObject runs it over every object before a scene change. Creating a local player also
 * sets the local and selected player references.
 */
using UnityEngine;
using System.Collections.Generic;

using YMPacket;

public class YMObjectManager : YMManager
{
    /// <summary>
    /// Set by the constructor, so GetInstance logs an error and returns null until a manager has
    /// been constructed; a later construction replaces it.
    /// </summary>
    private static YMObjectManager instance = null;


    /// <summary>
    /// Holds the index from the latest CreateCharacterObject call that passed the table lookup,
    /// even if creation fails after that; -1 before any such call.
    /// </summary>
    public int CharacterTableIndex = -1;
    public YMPickingObject		CurrentPickingObject;

    public bool                 ShowCollision;


    YMLocalPlayerObject         _LocalPlayer = null;
    YMPlayerObject              _SelectPlayer = null;

    /// <summary>
    /// Every created object is in this list and in one of the three per-kind lists below, so
    /// additions and removals have to keep both in step.
    /// </summary>
    List<YMGameObject>		_AllObjects = new List<YMGameObject>();
    List<YMCharacterObject> _Characters  = new List<YMCharacterObject>();
    List<YMMonsterObject>   _Monsters   = new List<YMMonsterObject>();
    List<YMBGGameObject>    _BGObjects  = new List<YMBGGameObject>();


    // Object
    GameObject              BGObjectParents = null;

    public YMObjectManager()
    {
        instance = this;
    }

    public static YMObjectManager GetInstance()
    {
        if (null == instance)
        {
            Debug.LogError ("New YMObjectManager() Error!!");            
        }

        return instance;
    }

    /// <summary>
    /// Picks the component type from ObjectType; the local player variant also gets an
    /// AudioListener and AudioSource. The prefab comes from the characters asset bundle and is
    /// parented under a new "Player" GameObject. Returns null if the index is not in the character
    /// table, the asset is not found, or the prefab root has no tk2dSpriteAnimator; only a
    /// successful call adds the character to the lists.
    /// </summary>
    public YMCharacterObject CreateCharacterObject(long USN, Shared.YMObjectType ObjectType, int CharacterIndex)
    {
        YMCharacterTable TileTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_CHARACTER) as YMCharacterTable;

        if(false == TileTable.TableData.ContainsKey(CharacterIndex))
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "생성할 캐릭터 인덱스가 없습니다. CharacterIndex: " + CharacterIndex);
            DebugUtils.Assert(false);
            return null;
        }


        CharacterTableIndex = CharacterIndex;

        GameObject Object = new GameObject("Player");

        string ResourceName = TileTable.TableData[CharacterIndex].CharacterPrefab;


        switch(ObjectType)
        {
            case Shared.YMObjectType.YMOT_CHARACTER:
                Object.AddComponent<YMCharacterObject>();
                break;

            case Shared.YMObjectType.YMOT_PLAYER:
                Object.AddComponent<YMPlayerObject>();
                break;

            case Shared.YMObjectType.YMOT_LOCAL_PLAYER:
                Object.AddComponent<YMLocalPlayerObject>();
                Object.AddComponent<AudioListener>();
                Object.AddComponent<AudioSource>();
                break;
        }


        YMCharacterObject CharacterObject = Object.GetComponent("YMCharacterObject") as YMCharacterObject;

        GameObject CharacterResource = YMManagerOfManager.GetInstance().CreateAssetBundleObject(AssetBundleNames.Characters, ResourceName);

        if(null == CharacterResource)
        {


            return null;
        }

        CharacterResource.transform.parent = Object.transform;
        
        
        CharacterObject.CharacterResource = CharacterResource;

        CharacterObject.SetObjectType(ObjectType);

        // The achievement UI is made a child of the local player so that it follows the player;
        // the local player also becomes the selected player.
        if(ObjectType == Shared.YMObjectType.YMOT_LOCAL_PLAYER)
        {
            _LocalPlayer = CharacterObject as YMLocalPlayerObject;
            _SelectPlayer = _LocalPlayer;

            GameObject AchivementObject = YMManagerOfManager.GetInstance().CreateObject("Prefabs/Scenes/Game/UI/UIPlayerAchivement");

            AchivementObject.transform.parent = _LocalPlayer.transform;
        }


        // Only the prefab root is searched, whereas monsters search the whole prefab hierarchy.
        tk2dSpriteAnimator Sprite = CharacterResource.GetComponent<tk2dSpriteAnimator>();
        if(null == Sprite)
        {


            return null;
        }

        CharacterObject.SetSprite(Sprite);



        YMCircleCollision Collision = CharacterResource.GetComponent<YMCircleCollision>();
        if(null != Collision)
        {
            CharacterObject.SetCollisionComponent(Collision);
        }


        _AllObjects.Add(CharacterObject);
        _Characters.Add(CharacterObject);

        return CharacterObject;

    }






    /// <summary>
    /// Unlike characters, the monster bundle asset is created before the wrapping "Monster"
    /// GameObject. The animator and collision may sit anywhere under the prefab. Returns null for
    /// an unknown ID, a missing asset or a missing animator.
    /// </summary>
    public YMMonsterObject CreateMonsterObject(int MonsterID)
    {
        YMMonsterTable Table = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MONSTER) as YMMonsterTable;

        if (false == Table.TableData.ContainsKey(MonsterID))
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "생성할 몬스터 아이디가 없습니다. MonsterID: " + MonsterID);
            DebugUtils.Assert(false);
            return null;
        }

        YMMonsterTable.MonsterTableData Data = Table.TableData[MonsterID];

        string ResourceName = Data.MonsterPrefab;

        GameObject MonsterResource = YMManagerOfManager.GetInstance().CreateAssetBundleObject(AssetBundleNames.Monster, ResourceName);

        if (null == MonsterResource)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "생성할 몬스터 리소스가 없습니다. Resource: " + ResourceName);
            return null;
        }
        
        
        GameObject Object = new GameObject("Monster");

        YMMonsterObject MonsterObject = Object.AddComponent<YMMonsterObject>();

        MonsterObject.SetObjectType(Shared.YMObjectType.YMOT_MONSTER);

        MonsterResource.transform.parent = Object.transform;

        // SpriteController
        tk2dSpriteAnimator Sprite = MonsterResource.GetComponentInChildren<tk2dSpriteAnimator>();

        if (null == Sprite)
        {


            return null;
        }


        MonsterObject.SetMonsterID(MonsterID);
        MonsterObject.SetSprite(Sprite);
        
        // NONE sets the speed to 0 and DEFAULT copies the table speed; any other move type leaves
        // MaxCharacterSpeed at the component's own value.
        if(Data.MonsterMoveType == Shared.YMMonsterMoveType.YMMMT_NONE)
        {
            MonsterObject.MaxCharacterSpeed =  0.0f;
        }

        if (Data.MonsterMoveType == Shared.YMMonsterMoveType.YMMMT_DEFAULT)
        {
            MonsterObject.MaxCharacterSpeed =  Data.Speed;
        }

        YMMapTable.MapTableData MapData = YMMapManager.GetInstance().CurrentMapTableData;

        // The current map's level ratio scales strength and HP, and the cast truncates: Strong 10
        // and HP 25 at ratio 1.5 become 15 and 37. With no map data, or a ratio of 0 or less, the
        // table values are used unchanged.
        if(null != MapData && 0.0f < MapData.MapLevelRatio)
        {
            MonsterObject.CharacterStrong = (int)((float)Data.Strong * MapData.MapLevelRatio);
            MonsterObject.CharacterHP = (int)((float)Data.HP * MapData.MapLevelRatio);
        }
        else
        {
            MonsterObject.CharacterStrong = Data.Strong;
            MonsterObject.CharacterHP = Data.HP;
        }
        YMCircleCollision Collision = MonsterResource.GetComponentInChildren<YMCircleCollision>();
        if (null != Collision)
        {
            MonsterObject.SetCollisionComponent(Collision);
        }


        _AllObjects.Add(MonsterObject);
        _Monsters.Add(MonsterObject);

        return MonsterObject;

    }

    /// <summary>
    /// The prefab is created through CreateObject rather than from an asset bundle, and the object
    /// type comes from the table row. Every prop is parented under one shared "BGGameObjects" root
    /// so the props stay grouped in the hierarchy.
    /// </summary>
    public YMBGGameObject CreateBGObject(int BGObjectID)
    {
        YMBGObjectTable Table = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_BG_OBJECT) as YMBGObjectTable;

        if (false == Table.TableData.ContainsKey(BGObjectID))
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "생성할 배경 오브젝트 아이디가 없습니다. BGObjectID: " + BGObjectID);
            DebugUtils.Assert(false);
            return null;
        }

        YMBGObjectTable.YMBGObjectTableData Data = Table.TableData[BGObjectID];

        string ResourceName = Data.ObjectPrefab;

        GameObject ObjectResource = YMManagerOfManager.GetInstance().CreateObject(ResourceName);

        if (null == ObjectResource)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "생성할 리소스가 없습니다. Resource: " + ResourceName);
            return null;
        }
        
        // The root is created on first use and then reused; because of Unity's null comparison, a
        // destroyed root is also created again.
        if(null == BGObjectParents)
        {
            BGObjectParents = new GameObject("BGGameObjects");
        }
        
        if(null == BGObjectParents)
        {
            return null;
        }

        GameObject Object = new GameObject("BGObject");

        Object.transform.parent = BGObjectParents.transform;

        YMBGGameObject BGObject = Object.AddComponent<YMBGGameObject>();
        BGObject.SetObjectType(Data.ObjectType);

        
        ObjectResource.transform.parent = BGObject.transform;


        _AllObjects.Add(BGObject);
        _BGObjects.Add(BGObject);

        return BGObject;

    }


    /// <summary>
    /// Flags the object as removed first, then takes it out of its per-kind list, tears down sprite
    /// and state for characters and monsters, drops it from the all-objects list and finally hands
    /// its GameObject over for removal. A monster also passes the character cast, so the inner cast
    /// is what sends it to the monster list. Null input is ignored.
    /// </summary>
    public void RemoveObject(YMGameObject InObject)
    {
        if(null == InObject)
        {
            return;
        }

        InObject.SetRemoved(true);


        YMCharacterObject Character = InObject as YMCharacterObject;

        if (null != Character)
        {
            YMMonsterObject Monster = Character as YMMonsterObject;

            if(null == Monster)
            {
                _Characters.Remove(Character);
            }
            else
            {
                _Monsters.Remove(Monster);
            }

            Character.RemoveSprite();

            Character.Terminate();

        }
        else
        {
            YMBGGameObject BGObject = InObject as YMBGGameObject;

            if(null != BGObject)
            {
                _BGObjects.Remove(BGObject);
            }
        }

        _AllObjects.Remove(InObject);

        YMManagerOfManager.GetInstance().RemoveObject(InObject.gameObject);
    }


    // Scene 이전 시에 Clear 호출.
    public void RemoveAllObject()
    {
        // RemoveObject removes items from _AllObjects, and a foreach directly over that list would
        // throw once the list changed, so the loop walks a copy instead.
        List<YMGameObject> Objects = new List<YMGameObject>();


        foreach(YMGameObject YMGameObject in _AllObjects)
        {
            Objects.Add(YMGameObject);
        }

        foreach(YMGameObject YMGameObject in Objects)
        {
            this.RemoveObject(YMGameObject);
        }


        Objects.Clear();
        _Characters.Clear();
        _Monsters.Clear();
        _AllObjects.Clear();
        // Clearing both references means the next scene starts with no local or selected player.
        _LocalPlayer = null;
        _SelectPlayer = null;
    }

    /// <summary>
    /// Changes only the local player; the selected player keeps its current value.
    /// </summary>
    public void SetLocalPlayer( YMLocalPlayerObject Object )
    {
        _LocalPlayer = Object;
    }

    public YMLocalPlayerObject GetLocalPlayer()
    {
        return _LocalPlayer;
    }

    public YMPlayerObject GetSelectPlayer()
    {
        return _SelectPlayer;
    }

    /// <summary>
    /// Returns the manager's own list rather than a copy, so it reflects later creations and
    /// removals.
    /// </summary>
    public List<YMMonsterObject> GetMonsterObjects()
    {
        return _Monsters;
    }

    public List<YMBGGameObject> GetBGObjects()
    {
        return _BGObjects;
    }
}
