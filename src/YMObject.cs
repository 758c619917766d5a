/*
 * Base objects carry a type tag. Game objects add pause and removal flags, virtual picking and
 * collision hooks, and a step-by-step tile ray walk.
 */
using UnityEngine;

public class YMObject : MonoBehaviour
{

	private Shared.YMObjectType _ObjectType = Shared.YMObjectType.YMOT_NONE;
	
	public void SetObjectType(Shared.YMObjectType ObjectType)
	{
		_ObjectType = ObjectType;
	}

	public Shared.YMObjectType GetObjectType()
	{
		return _ObjectType;
	}
}

public class YMGameObject : YMObject
{
	protected bool _IsPause = false;
	protected bool _IsRemovedObject = false;
	public virtual void Picking(UnityEngine.Object Object)
	{
	}
	public virtual void Collision(YMCharacterObject InObject)
	{

	}

	public void SetRemoved(bool Value)
	{
		_IsRemovedObject = Value;
	}

	/// <summary>
	/// Moves one tile along dir per recursive call, for up to MaxRange tiles. It returns the first
	/// tile that exists, is not removed and has colliding BG data, or null when the range runs out;
	/// a positive dir.y lowers the y index.
	/// </summary>
	protected YMTile GetReyCastTile(YMPoint Point, Vector3 dir, int MaxRange)
	{
		if (MaxRange <= 0)
		{
			return null;
		}
		
		YMTile Tile = YMMapManager.GetInstance().GetTile(Point);
		
		if (null == Tile || Tile.GetIsRemove() || (null == Tile.BGTileData) || !Tile.BGTileData.Collision)
        {


            Point.x += (int)dir.x;
            Point.y -= (int)dir.y;

            return GetReyCastTile(Point, dir, MaxRange - 1);
        }

        return Tile;
	}
	
	public virtual void SetPause(bool IsPause)
	{
		_IsPause = IsPause;
	}
}
