/*
 * Builds a map information popup that lists what a map can yield: items dropped by its tiles, the
 * contents of any random boxes among them, and the contents of the map's boss box. Initialize
 * sizes the viewport and calls UpdateMapItems. That method loads the map's tile layout from its
 * asset stream, collects item IDs with GetMapReceiveItems, orders them with SortItems and spawns
 * one item object per ID. GetRandomBoxItems then runs twice on one reused ID list, once for the
 * map's random boxes and once for the boss box, and each result fills its own grid.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared;

public class YMUIMapInfoPopup : YMUIPopup
{
	private YMUIMapInfoPopupInfo	_UIPopupInfo;
	public UILabel					TabDescLabel;				//!< 탭 설명 레이블
	public GameObject				MapItemObjectPrefab;		//!< 맵 아이템 오브젝트 프리팹
	public UIGrid					MapItemParentObject;		//!< 맵 획득 아이템 부모 오브젝트
	public GameObject				RandomBoxObjectPrefab;		//!< 랜덤박스 오브젝트 프리팹
	public UIGrid					RandomBoxParentObject;		//!< 랜덤박스 부모 오브젝트
	public UIGrid					BossBoxParentObject;		//!< 보스상자 부모 오브젝트
	public UIDraggableCamera		ItemDraggableCamera;		//!< 아이템 드래그 카메라
	public UIViewport				UIItemView;					//!< 아이템뷰
	public UIPanel					Panel;
	public UILabel MapDescLabel;
	public UILabel RandomBoxDescLabel;
	public UILabel BossBoxDescLabel;

	/// <summary>
	/// 초기화
	/// </summary>
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUIMapInfoPopupInfo;
		
		if (UIItemView != null)
		{
			// Makes the viewport's full size match the main camera's orthographic size, so a main
			// camera must exist.
			UIItemView.fullSize = Camera.main.orthographicSize;
		}
		
		UpdateItems();
	}
	
	/// <summary>
	/// 아이템 갱신
	/// </summary>
	void UpdateItems()
	{
		UpdateMapItems(_UIPopupInfo.MapIndex);
	}
	
	/// <summary>
	/// 맵 아이템 갱신
	/// </summary>
	void UpdateMapItems(int MapIndex)
	{
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if (ItemTable == null)
		{
			return;
		}
		// Cleared first, so an early return after this point leaves blank labels rather than text
		// from an earlier map.
		MapDescLabel.text = string.Empty;
		RandomBoxDescLabel.text = string.Empty;
		BossBoxDescLabel.text = string.Empty;

		YMMapTable MapTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MAP) as YMMapTable;
		if (MapTable.TableData.ContainsKey(MapIndex) == false)
		{
			return;
		}
		
		YMMapTable.MapTableData MapTableData = MapTable.TableData[MapIndex];

		MapDescLabel.text = YMDataManager.GetInstance().GetMapName(MapIndex, YMLanguageType.Language);
		
		YMMapData LoadedMap = new YMMapData();
		LoadedMap.MapIndex = MapIndex;
		
		System.IO.Stream MapStream = YMMapManager.GetInstance().GetMapMemoryStreamData(MapTableData.LoadAsset);
		// If the tiles fail to load, nothing is spawned and only the map name label is set.
		if (YMSave.YMSaveDefaultMap.LoadTiles(MapStream, LoadedMap) == false)
		{
			return;
		}
		
		List<int> MapItemIDs = new List<int>();
		
		GetMapReceiveItems(LoadedMap, ref MapItemIDs);		//!< 아이템 수집
		
		SortItems(ref MapItemIDs);							//!< 아이템 정렬

		//! 맵 아이템 가공 및 추가
		GameObject ItemObject;
		for (int i = 0; i < MapItemIDs.Count; i++)
		{
			// Random box items are among these IDs, because filtering happens only afterwards, so
			// they appear in the map grid too.
			ItemObject = NGUITools.AddChild(MapItemParentObject.gameObject, MapItemObjectPrefab);
			
			YMUIMapInfoItemObject UIItemObject = ItemObject.GetComponent<YMUIMapInfoItemObject>();
			UIItemObject.Initialize(this, MapItemIDs[i]);
		}
		
		//! 랜덤박스 아이템 수집
		List<YMUIItemListInfo> ReceiveRandomBoxItems = new List<YMUIItemListInfo>();
		// On return, MapItemIDs holds only the random box item IDs if at least one was found;
		// otherwise it still holds the full sorted list. Example: sorted [100, 200, 300] where
		// only 300 is a random box becomes [300], and the label then shows item 300's name.
		GetRandomBoxItems(ref MapItemIDs, ref ReceiveRandomBoxItems);
		if (ReceiveRandomBoxItems.Count > 0 && MapItemIDs.Count > 0 && ItemTable.TableData.ContainsKey(MapItemIDs[0]))
		{
			RandomBoxDescLabel.text = YMDataManager.GetInstance().GetItemName(MapItemIDs[0], YMLanguageType.Language);
		}
		//! 랜덤박스 아이템 추가
		if (ReceiveRandomBoxItems.Count > 0)
		{
			for(int i = 0; i < ReceiveRandomBoxItems.Count; i++)
			{
				ItemObject = NGUITools.AddChild(RandomBoxParentObject.gameObject, RandomBoxObjectPrefab);
				
				YMUIItemListObject RandomItemObject = ItemObject.GetComponent<YMUIItemListObject>();
				RandomItemObject.Initialize(Panel, ReceiveRandomBoxItems[i].ItemIDs,
				                            ReceiveRandomBoxItems[i].ItemCount, ReceiveRandomBoxItems[i].Perset);
			}
		}


		//! 보스 아이템 수집
		MapItemIDs.Clear();
		// The list is reused for the boss box. It holds at most the single boss box ID, and only
		// when the map row gives a positive one.
		if (MapTable.TableData.ContainsKey(MapIndex) &&
		    MapTable.TableData[MapIndex].BuyBossBoxItemID > 0)
		{
			MapItemIDs.Add (MapTable.TableData[MapIndex].BuyBossBoxItemID);
		}

		List<YMUIItemListInfo> ReceiveBossBoxItems = new List<YMUIItemListInfo>();
		GetRandomBoxItems(ref MapItemIDs, ref ReceiveBossBoxItems);
		// If the boss box item is not of random box type, GetRandomBoxItems leaves the list as it
		// was, so the label still shows the item's name while no contents are listed.
		if (MapItemIDs.Count > 0 && ItemTable.TableData.ContainsKey(MapItemIDs[0]))
		{
			BossBoxDescLabel.text = YMDataManager.GetInstance().GetItemName(MapItemIDs[0], YMLanguageType.Language);
		}

		//! 보스 아이템 추가
		if (ReceiveBossBoxItems.Count > 0)
		{
			for(int i = 0; i < ReceiveBossBoxItems.Count; i++)
			{
				ItemObject = NGUITools.AddChild(BossBoxParentObject.gameObject, RandomBoxObjectPrefab);
				
				YMUIItemListObject RandomItemObject = ItemObject.GetComponent<YMUIItemListObject>();
				RandomItemObject.Initialize(Panel, ReceiveBossBoxItems[i].ItemIDs,
				                            ReceiveBossBoxItems[i].ItemCount, ReceiveBossBoxItems[i].Perset);
			}
		}

		LoadedMap = null;
	}
	
	/// <summary>
	/// 아이템 정렬
	/// </summary>
	void SortItems(ref List<int> ItemIDs)
	{
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		// Without the item table, the list keeps its incoming order.
		if (ItemTable == null)
		{
			return;
		}
		
		// Every ID must be a key in the item table, since rows are fetched with the indexer.
		// List.Sort is not stable, so IDs with equal InvenOrder may come out in either order.
		List<YMItemTable.ItemTableData> TableDatas = new List<YMItemTable.ItemTableData>();
		
		for(int i = 0; i < ItemIDs.Count; i++)
		{
			TableDatas.Add(ItemTable.TableData[ItemIDs[i]]);
		}
		
		TableDatas.Sort(delegate (YMItemTable.ItemTableData x, YMItemTable.ItemTableData y)
		                {
			return x.InvenOrder.CompareTo(y.InvenOrder);
		})
			;
		
		ItemIDs.Clear();
		
		for(int i = 0; i < TableDatas.Count; i++)
		{
			ItemIDs.Add (TableDatas[i].ItemID);
		}
	}
	
	/// <summary>
	/// 맵파일로 부터 본래 획득 아이템을 가져옴 (블럭 + 배경 + 보상)
	/// </summary>
	void GetMapReceiveItems(YMMapData LoadedMap, ref List<int> ItemIDs)
	{
		// Appends to ItemIDs the distinct item IDs the map can yield from block tiles and
		// background tiles. A missing table or an unknown map index returns without adding
		// anything.
		YMTileItemTable ItemTileTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_TILE) as YMTileItemTable;
		if (ItemTileTable == null)
		{
			return;
		}
		
		YMTileBGTable TileBGTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_BG_TILE) as YMTileBGTable;
		if (TileBGTable == null)
		{
			return;
		}
		
		YMMapTable MapTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MAP) as YMMapTable;
		if (MapTable == null)
		{
			return;
		}

		if (MapTable.TableData.ContainsKey(LoadedMap.MapIndex) == false)
		{
			return;
		}
		
		YMMapTable.MapTableData MapTableData = MapTable.TableData[LoadedMap.MapIndex];
		
		Dictionary<int, int> TileReceiveItems = new Dictionary<int, int>();	
		Dictionary<int, int> BGReceiveItems = new Dictionary<int, int>();			//!< 배경타일은 중복제거를 위해
		
		// 블럭 + 배경타일 아이템 수집
		int Index = 0;
		YMTileInfo TileInfo = null;
		for (int Y = 0; Y < LoadedMap.Height; Y++)
		{
			for (int X = 0; X < LoadedMap.Width; X++)
			{
				// Tiles are stored row by row: on a map 10 wide, tile X=3, Y=2 sits at index 23.
				Index = Y * LoadedMap.Width + X;
				
				TileInfo = LoadedMap.TileInfos[Index];
				if (TileInfo == null)
				{
					continue;
				}
				
				// 블럭 타일 아이템 수집
				if (TileInfo.ItemTileID > 0 && 
				    TileReceiveItems.ContainsKey(TileInfo.ItemTileID) == false && 
				    ItemTileTable.TableData.ContainsKey(TileInfo.ItemTileID) == true)
				{
					// Each item tile ID is resolved once. DEFAULT create type always yields its
					// item; other types yield only on a matching map, RARE tiles on rare maps and
					// NORMAL tiles on default maps. A tile yielding 0 is not recorded, so a later
					// tile with the same ID is checked again with the same outcome.
					int ReceiveItemID = 0;
					if (ItemTileTable.TableData[TileInfo.ItemTileID].CreateType != YMCreateItemTileType.YMITT_DEFAULT)
					{
						if (MapTableData.MapType == YMMapType.YMMT_RARE &&
						    ItemTileTable.TableData[TileInfo.ItemTileID].CreateType == YMCreateItemTileType.YMITT_RARE)
						{
							ReceiveItemID = ItemTileTable.TableData[TileInfo.ItemTileID].ReceiveItemID;
						}
						else if (MapTableData.MapType == YMMapType.YMMT_DEFAULT &&
						         ItemTileTable.TableData[TileInfo.ItemTileID].CreateType == YMCreateItemTileType.YMITT_NORMAL)
						{
							ReceiveItemID = ItemTileTable.TableData[TileInfo.ItemTileID].ReceiveItemID;
						}
					}
					else
					{
						ReceiveItemID = ItemTileTable.TableData[TileInfo.ItemTileID].ReceiveItemID;
					}
					
					// 획득 아이템이 있다면
					if (ReceiveItemID > 0)
					{
						TileReceiveItems.Add(TileInfo.ItemTileID, ReceiveItemID);
					}
				}
				
				// 배경 타일 아이템 수집
				if (TileInfo.BGTileID > 0 && 
				    BGReceiveItems.ContainsKey((int)TileInfo.BGTileID) == false &&
				    TileBGTable.TableData.ContainsKey(TileInfo.BGTileID) == true)
				{
					// Only the background tile ID is kept here, as a set; its items are looked up
					// after the scan.
					BGReceiveItems.Add(TileInfo.BGTileID, TileInfo.BGTileID);
				}
			}
		}
		
		// 배경타일 획득 아이템 수집
		Dictionary<int, int> BGReceiveItemIDs = new Dictionary<int, int>();
		
		// This dictionary serves as a set of item IDs from both sources. Block tile items go in
		// first, then background tile items, each once. Example: a block tile yielding 100 and a
		// background tile listing 100 and 200 give {100, 200}.
		foreach (KeyValuePair<int, int> Item in TileReceiveItems)
		{
			if (Item.Value > 0 && BGReceiveItemIDs.ContainsKey(Item.Value) == false)
			{
				BGReceiveItemIDs.Add(Item.Value, Item.Value);
			}
		}
		
		// 배경 타일 수집
		foreach (KeyValuePair<int, int> Item in BGReceiveItems)
		{
			if (Item.Value > 0)
			{
				YMTileBGTable.YMTileBGTableData BGTableData = TileBGTable.TableData[Item.Value];
				
				for (int i = 0; i < BGTableData.ReveiveItems.Count; i++)
				{
					int BGReceiveItemID = BGTableData.ReveiveItems[i].ReceiveItemID;
					// Entries with a non-positive receive ID add nothing.
					if (BGReceiveItemID <= 0)
					{
						continue;
					}
					
					//배경 타일 수집 목록의 타일ID가 블럭타일과 중복 여부 확인
					if (BGReceiveItemIDs.ContainsKey(BGReceiveItemID) == false)
					{
						BGReceiveItemIDs.Add(BGReceiveItemID, BGReceiveItemID);
					}
				}
			}
		}//!< 배경타일 수집 완료

		//맵 수집 아이템
		foreach(KeyValuePair<int, int> Item in BGReceiveItemIDs)
		{
			// Dictionary enumeration order is not defined, which is why the caller sorts the
			// result afterwards.
			ItemIDs.Add (Item.Key);
		}

		BGReceiveItemIDs = null;

		TileReceiveItems = null;
	}
	
	/// <summary>
	/// 랜덤박스 아이템 구성정보 수집
	/// </summary>
	void GetRandomBoxItems(ref List<int> InItemIDs, ref List<YMUIItemListInfo> OutRandomBoxItems)
	{
		// Picks the random box items out of InItemIDs and expands each box into one
		// YMUIItemListInfo per entry of its random box table row, appending them to
		// OutRandomBoxItems. A missing table or no random boxes returns early with both lists
		// unchanged.
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		
		if (ItemTable == null)
		{
			return;
		}
		
		YMRandomBoxTable RandomBoxTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_RANDOM_BOX) as YMRandomBoxTable;
		
		if (RandomBoxTable == null)
		{
			return;
		}
		
		List<int> NonRandomBoxIndex = new List<int>();
		
		Dictionary<int, YMItemTable.ItemTableData> RandomBoxItemTable = new Dictionary<int, YMItemTable.ItemTableData>();
		
		YMItemTable.ItemTableData	ItemTableData = null;
		
		for(int i = 0; i < InItemIDs.Count; i++)
		{
			int CompareItemID = InItemIDs[i];
			
			if (ItemTable.TableData.ContainsKey(CompareItemID) == false)
			{
				continue;
			}
			
			ItemTableData = ItemTable.TableData[CompareItemID];
			
			// 아이템 타입이 랜덤박스인경우
			if (ItemTableData.ItemType == YMPacket.YMItemType.YMIT_RANDOM_BOX)
			{
				// Dictionary.Add throws on a repeated key, so the input IDs must be distinct. The
				// map list comes from dictionary keys, and the boss list holds one ID.
				RandomBoxItemTable.Add(CompareItemID, ItemTableData);
				NonRandomBoxIndex.Add(CompareItemID);
			}
		}
		
		if (RandomBoxItemTable.Count <= 0)
		{
			return;
		}

		// Empties the caller's original list object. Then, through ref, the caller's variable is
		// pointed at the list of random box IDs.
		InItemIDs.Clear();
		InItemIDs = NonRandomBoxIndex;

		YMRandomBoxTable.YMRandomBoxTableData RandomBoxTableData = null;
		
		foreach(KeyValuePair<int, YMItemTable.ItemTableData> Item in RandomBoxItemTable)
		{
			int RandomTableIndex = Item.Value.RandomTableIndex;
			// A box whose RandomTableIndex has no row adds no entries, but its ID stays in
			// InItemIDs.
			if (RandomBoxTable.TableData.ContainsKey(RandomTableIndex) == false)
			{
				continue;
			}
			
			RandomBoxTableData = RandomBoxTable.TableData[RandomTableIndex];
			
			for(int i = 0; i < RandomBoxTableData.RandomBoxInfos.Count; i++)
			{
				OutRandomBoxItems.Add(new YMUIItemListInfo(RandomBoxTableData.RandomBoxInfos[i].ItemIDs,
				                                           RandomBoxTableData.RandomBoxInfos[i].ItemCount,
				                                           RandomBoxTableData.RandomBoxInfos[i].ItemPercent));
			}
		}
	}
}
