/*
 * Object pool for one tile prefab. Initialize records the ID and asset name, creates a parent
 * GameObject, and instantiates a first batch of inactive instances. GetFreeTile hands out the
 * first free instance and grows the pool by the same batch size when none is free. RemoveTile
 * deactivates an instance and puts it back. Terminate passes every instance to
 * YMManagerOfManager.RemoveObject and clears the asset name, so CreateTiles returns false until
 * Initialize runs again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class YMTileData : ScriptableObject {
	private int _TileDataID = 0;
	private string _AssetName = string.Empty;
	private int _InitCreateCount = 0;
	private int _CreatedCount = 0;
	private GameObject _Parent = null;
	private List<YMBaseTileData> _FreeTiles = new List<YMBaseTileData>();
	/// <summary>
	/// _AllTiles keeps every instance, whether handed out or free, so Terminate can release them
	/// all. _FreeTiles holds only the available ones.
	/// </summary>
	private List<YMBaseTileData> _AllTiles = new List<YMBaseTileData>();
	
	public YMTileData() {
	}
	
	public bool Initialize(int TileDataID, string TilePath, int CreateCount) {
		_TileDataID = TileDataID;
		_AssetName = TilePath;
		_InitCreateCount = CreateCount;
		if (_Parent == null) {
			string PlayerName = "Tiles_" + TileDataID.ToString();
			_Parent = new GameObject(PlayerName);
		}
		if (!CreateTiles(CreateCount)) {
			return false;
		}		
		return true;
	}
	
	public void Terminate() {
		foreach(YMBaseTileData item in _AllTiles) {
			YMManagerOfManager.GetInstance().RemoveObject(item.gameObject);
		}
		_FreeTiles.Clear();
		_AllTiles.Clear();
		_InitCreateCount = 0;
		_CreatedCount = 0;
		_AssetName = string.Empty;
	}
	
	public YMBaseTileData GetFreeTile() {
		if (_FreeTiles.Count <= 0) {
			// The pool grows by _InitCreateCount. If that count is 0, nothing is created and the
			// check below returns null.
			if (!CreateTiles(_InitCreateCount)) {
				return null;
			}
		}

		if (_FreeTiles.Count <= 0) {
			return null;
		}
		YMBaseTileData TileData = _FreeTiles.First();
		TileData.isRemoved = false;
		_FreeTiles.RemoveAt(0);
		TileData.gameObject.SetActive(true);
		return TileData;
	}
	
	public void RemoveTile(YMBaseTileData TileData) {
		// The isRemoved check turns a second RemoveTile on the same instance into a no-op, so the
		// free list never holds duplicates.
		if (TileData.isRemoved == false) {
			TileData.isRemoved = true;
			TileData.gameObject.SetActive(false);
			_FreeTiles.Add(TileData);
		}
	}
	
	private bool CreateTiles(int CreateCount) {
		if (_AssetName.Length <= 0) {
			return false;
		}
		Object resObject = YMResourceManager.GetInstance().GetAsset(AssetBundleNames.Tiles, _AssetName);
		if (resObject == null) {
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Error, "Create Tile Error: " + _AssetName);
			return false;
		}
		// If a step fails partway through, the instances already made in this batch stay in both
		// lists and the method returns false.
		for(int i=0; i < CreateCount; i++) {
			GameObject Object = ((GameObject)Instantiate(resObject));
			if (Object == null) {
				return false;
			}
			Object.transform.parent = _Parent.transform;
			// Only the first YMBaseTileData component on the prefab is pooled.
			YMBaseTileData[] components = Object.GetComponents<YMBaseTileData>();
			if (components.Length <= 0) {
				return false;
			}
			components[0].gameObject.SetActive(false);
			components[0].SetTileDataID(_TileDataID);
			_FreeTiles.Add(components[0]);
			_AllTiles.Add(components[0]);
			++_CreatedCount;
		}
		return true;
	}
	
	public int GetFreeTileSize() {
		return _FreeTiles.Count;
	}
	
	public int GetAllTileSize() {
		return _AllTiles.Count;
	}
	
	public string GetAssetName() {
		return _AssetName;
	}
	
}
