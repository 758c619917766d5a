/*
 * Pools the mineral pickup objects dropped into the world. _AllMineralObjects records every object
 * created, and _MineralObjects holds those free for reuse. CreateDropItemObjects prefills both
 * lists with ten inactive objects. CreateMineral takes a free object or builds a new one,
 * RemoveMineral hands an object back, and RemoveAllMineral destroys the tracked objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Shared;

public class YMDropItemManager : YMManager
{
    static YMDropItemManager instance = null;

    GameObject _ParentObject = null;

    List<YMMineralObject> _MineralObjects = new List<YMMineralObject>();
    List<YMMineralObject> _AllMineralObjects = new List<YMMineralObject>();

    int _CreateDefaultCount = 10;

    public YMDropItemManager()
    {
        instance = this;
    }

    public static YMDropItemManager GetInstance()
    {
        if (instance == null)
            Debug.LogError("New YMDropItemManager()");

        return instance;
    }

    public void CreateDropItemObjects()
    {
        _MineralObjects.Clear();
        _AllMineralObjects.Clear();

        for (int i = 0; i < _CreateDefaultCount; ++i)
        {
            YMMineralObject MineralObject = CreateMineralObject();
            _MineralObjects.Add(MineralObject);

            _AllMineralObjects.Add(MineralObject);
        }
    }

    YMMineralObject CreateMineralObject()
    {
        if (_ParentObject == null)
            _ParentObject = new GameObject("MineralItemObjects");

        GameObject Object = YMManagerOfManager.GetInstance().CreateAssetBundleObject(AssetBundleNames.Tiles, "P_MineralObject");
        Object.transform.parent = _ParentObject.transform;

        YMMineralObject MineralObject = Object.GetComponent<YMMineralObject>();
        // New objects start inactive while they wait in the pool.
        MineralObject.gameObject.SetActive(false);

        return MineralObject;
    }

    public YMMineralObject CreateMineral(Vector3 Pos, Vector3 Dir, int ItemID, int Count, float RemoveTime, bool VisibleCount = true, bool IsCollision = true, object UserData = null)
    {
        YMMineralObject MineralObject;
        // An empty free list grows the pool by one object, which is recorded in the all-objects
        // list but not in the free list.
        if (_MineralObjects.Count <= 0)
        {
            MineralObject = CreateMineralObject();
            _AllMineralObjects.Add(MineralObject);
        }
        else
        {
            // Free objects are taken from the front of the list.
            MineralObject = _MineralObjects.First();
            _MineralObjects.RemoveAt(0);
        }

        MineralObject.CreateMineral(Pos, Dir, ItemID, Count, RemoveTime, IsCollision, VisibleCount, UserData);

        return MineralObject;
    }

    public void RemoveMineral(YMMineralObject MineralObject)
    {
        if (MineralObject == null)
            return;

        // Returns the object to the free list; null is ignored.
        _MineralObjects.Add(MineralObject);
    }

    public void RemoveAllMineral()
    {
        for (int i = 0; i < _AllMineralObjects.Count; ++i)
        {
            YMManagerOfManager.GetInstance().RemoveObject(_AllMineralObjects[i].gameObject);
        }
        
        _AllMineralObjects.Clear();
    }

    public override void Terminate()
    {
    }
}
