/*
 * Base component for pooled tile visuals. Subclasses override the empty lifecycle hooks. The base
 * stores the pool ID assigned by YMTileData and the YMTile that is currently using this instance.
 */
using UnityEngine;

public class YMBaseTileData : MonoBehaviour {
	/// <summary>
	/// YMTileData.RemoveTile sets this and GetFreeTile clears it, so it marks whether the instance
	/// is already back in the free list.
	/// </summary>
	public bool isRemoved = false;
	public int Depth = 0;
	
	private int _TileDataID = 0;
	private YMTile _Tile = null;
	
	public YMBaseTileData() {
	}
	
	public virtual void Setup(int Param0 = 0, int Param1 = 0) {
	}
	public virtual void Idle() {
	}
	public virtual void Landing() {
	}
	public virtual void Hit() {
	}
	public virtual void Remove(bool Delete) {
	}
	public virtual void RemoveSound() {
	}
	public virtual void UpdateBGTileID() {
	}
	public virtual void UpdateTileWarning(bool IsWarning) {
	}
	
	
	public void SetTileDataID(int TileDataID) {
		_TileDataID = TileDataID;
	}
	
	public int GetTileDataID() {
		return _TileDataID;
	}
	
	public void SetTile(YMTile Tile) {
		_Tile = Tile;
	}
	
	public YMTile GetTile() {
		return _Tile;
	}
}
