/*
 * Holds the spawn points of the current map and turns them into objects. Loaders register monster
 * and background entries, converting each tile point to a world position; SpawnBGObjects creates
 * every background object at once, while Tick creates monsters lazily as the local player comes
 * within one band of 7 tile rows and, outside boss maps, hides or shows them by distance. Killed
 * monsters are removed from the lists through the die callback, so they are not created again.
 * Reset empties the lists between maps.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// Base spawn record: the source spawn data plus its precomputed world position.
/// </summary>
public class YMSpawnInfo
{
    public bool IsSpawn = false;
    public Vector3 SpawnPos;
    public YMObjectSpawnInfo SpawnInfo;
}

/// <summary>
/// Monster record; MonsterObject stays null until the monster is created, and that null is what
/// marks an entry as not yet spawned.
/// </summary>
public class YMMonsterSpawnInfo : YMSpawnInfo
{
    public YMPoint SpawnPoint = new YMPoint();
    public bool IsDie = false;
    public YMMonsterObject MonsterObject = null;
}

public class YMSpawnManager : YMManager
{
	private int MonsterSpawnLength = 2400;

	
	private List<YMMonsterSpawnInfo> _MonsterSpawnInfos = new List<YMMonsterSpawnInfo>();
	private List<YMSpawnInfo> _BGObjectSpawnInfos = new List<YMSpawnInfo>();
	
	/// <summary>
	/// Receives monster entries only; GetAllSpawnList hands out this list itself.
	/// </summary>
	private List<YMSpawnInfo> _AllSpawnInfos = new List<YMSpawnInfo>();

    private static YMSpawnManager instance;

    /// <summary>
    /// Only used to tell boss maps apart; while null, the map counts as not a boss map.
    /// </summary>
    private YMMapTable.MapTableData _MapTableData = null;

    public YMSpawnManager()
    {
        instance = this;
        _IsUpdate = true;
    }

    public static YMSpawnManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("New YMSpawnManager()");
        }

        return instance;
    }

    public override bool Initialize()
    {
        return true;
    }

    public override void Terminate()
    {
    }
    
	/// <summary>
	/// Clears every list but keeps the map data set by SetMapInfo.
	/// </summary>
	public void Reset()
	{
        _MonsterSpawnInfos.Clear();
        _BGObjectSpawnInfos.Clear();
        _AllSpawnInfos.Clear();
	}
	
	
    public void SetMapInfo(YMMapTable.MapTableData InMapTableData)
    {
        _MapTableData = InMapTableData;
    }
	
	/// <summary>
	/// Only monster-type entries are stored; other types are ignored but still return true, and
	/// only a null argument returns false.
	/// </summary>
	public bool AddSpawnInfo(YMObjectSpawnInfo SpawnInfo)
	{
		if (SpawnInfo == null)
		{
			return false;
		}

		switch (SpawnInfo.Type)
		{
			case (byte)YMObjectSpawnType.MONSTER :
				YMMonsterSpawnInfo MonsterSpawnInfo = new YMMonsterSpawnInfo();
				MonsterSpawnInfo.SpawnInfo = SpawnInfo;
				
				MonsterSpawnInfo.SpawnPoint.x = SpawnInfo.PosX;
				MonsterSpawnInfo.SpawnPoint.y = SpawnInfo.PosY;
				MonsterSpawnInfo.SpawnPos = YMGlobalFunc.YMConvertYMPointToVector3(MonsterSpawnInfo.SpawnPoint);
				
				_MonsterSpawnInfos.Add(MonsterSpawnInfo);
				
				_AllSpawnInfos.Add(MonsterSpawnInfo);
				break;
		}

		return true;
	}
	
	public bool AddBGObjectSpawnInfo(YMObjectSpawnInfo SpawnInfo)
	{
		if (SpawnInfo == null)
		{
			return false;
		}

		YMPoint SpawnPoint;
		SpawnPoint.x = SpawnInfo.PosX;
		SpawnPoint.y = SpawnInfo.PosY;
		
        YMSpawnInfo BGObjectSpawnInfo = new YMSpawnInfo();
        BGObjectSpawnInfo.SpawnInfo = SpawnInfo;
        BGObjectSpawnInfo.SpawnPos = YMGlobalFunc.YMConvertYMPointToVector3(SpawnPoint);

		_BGObjectSpawnInfos.Add(BGObjectSpawnInfo);

		return true;
	}
	
	
	/// <summary>
	/// Creates every background object in one pass; a null result from CreateBGObject is skipped
	/// and its entry stays in the list.
	/// </summary>
	public void SpawnBGObjects()
	{
        for (int nLoop = 0, listCount = _BGObjectSpawnInfos.Count; nLoop < listCount; nLoop++ )
		{
			YMBGGameObject BGObject = YMObjectManager.GetInstance().CreateBGObject(_BGObjectSpawnInfos[nLoop].SpawnInfo.Value);
			if (BGObject != null)
			{
                BGObject.transform.position = _BGObjectSpawnInfos[nLoop].SpawnPos;
			}
		}
	}
	
	public override void Tick(float fDeltaTime)
	{
		UpdateSpawnMonster();
	}

    private void UpdateSpawnMonster()
    {
        YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (LocalPlayer == null)
        {
            return;
        }

        if (_MonsterSpawnInfos.Count <= 0)
        {
            return;
        }

		bool IsBoss=false;
		if(_MapTableData != null)
		{
			IsBoss = _MapTableData.IsBoss;
		}
		
		// Positions are grouped into bands of 7 tile rows by integer division. Example: player y
		// 20 is band 2; a monster at y 14 (band 2) or 27 (band 3) is in range, one at y 28 (band
		// 4) is not.
		int PointTileSize=7;
        YMPoint LocalPlayerPoint = LocalPlayer.GetCurrentPoint();
		int LocalPlayerPointX= LocalPlayerPoint.x / PointTileSize;
		int LocalPlayerPointY= LocalPlayerPoint.y / PointTileSize;

        for (int nLoop = 0, listCount = _MonsterSpawnInfos.Count; nLoop < listCount; nLoop++)
        {
            YMMonsterSpawnInfo MonsterSpawnInfo = _MonsterSpawnInfos[nLoop];
            // Not yet created: compare the spawn point's band, and once in range create, place and
            // initialize the monster and hook the die callback, which later removes the entry so
            // it is not created again.
            if (MonsterSpawnInfo.MonsterObject == null)
            {
				int MonsterSpawnInfoY = MonsterSpawnInfo.SpawnPoint.y / PointTileSize;

				int AbsPointY = Mathf.Abs(LocalPlayerPointY - MonsterSpawnInfoY);
				
				if(AbsPointY <= 1)
				{
                    MonsterSpawnInfo.MonsterObject = YMObjectManager.GetInstance().CreateMonsterObject(MonsterSpawnInfo.SpawnInfo.Value);
                    MonsterSpawnInfo.MonsterObject.SetSpawnPoint(MonsterSpawnInfo.SpawnPoint);
                    MonsterSpawnInfo.MonsterObject.Initialize();
                    MonsterSpawnInfo.MonsterObject.DieEventMethod = MonsterDieEvent;
				}
            }
			else
            {
				// On non-boss maps created monsters are shown or hidden each tick by their current
				// band, which can differ from the spawn band once they move; on boss maps their
				// active state is left alone.
				if(IsBoss == false)
				{
					YMPoint MonsterCurrentPoint = MonsterSpawnInfo.MonsterObject.GetCurrentPoint();
					int MonsterCurrentPointY= MonsterCurrentPoint.y / PointTileSize;
					
					int AbsPointY = Mathf.Abs(LocalPlayerPointY - MonsterCurrentPointY);
					
					if(AbsPointY <= 1 )
					{
						if(MonsterSpawnInfo.MonsterObject.gameObject.activeSelf == false)
						{
							MonsterSpawnInfo.MonsterObject.SetActiveMonster(true);
						}
					}
					else
					{
						if(MonsterSpawnInfo.MonsterObject.gameObject.activeSelf == true)
						{
							MonsterSpawnInfo.MonsterObject.SetActiveMonster(false);
							
						}
					}
				}
            }
        }
    }

    /// <summary>
    /// Finds the entry that owns the dead object and removes it from both lists; the loop stops
    /// right after removing, since the cached count and index would no longer match the list.
    /// </summary>
    public void MonsterDieEvent(YMCharacterObject CharacterObject)
    {
        for (int nLoop = 0, listCount = _MonsterSpawnInfos.Count; nLoop < listCount; nLoop++)
        {
            YMMonsterSpawnInfo MonsterSpawnInfo = _MonsterSpawnInfos[nLoop];
            if (MonsterSpawnInfo.MonsterObject == CharacterObject)
            {
                _MonsterSpawnInfos.Remove(MonsterSpawnInfo);
                _AllSpawnInfos.Remove(MonsterSpawnInfo);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the internal list itself, so callers see later additions and removals.
    /// </summary>
    public List<YMSpawnInfo> GetAllSpawnList()
    {
        return _AllSpawnInfos;
    }
}
