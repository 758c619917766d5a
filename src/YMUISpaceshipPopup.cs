/*
 * Builds the map-selection popup. Initialize picks one of two paths. In a tutorial, only the map
 * after the current one is added, and its change-map button replaces UIFirstChangeMapButton.
 * Otherwise every visible map is sorted into a default/infinity grid or a rare grid, each ordered
 * by MapOrder with the current map pulled to the front, and the tab matching the current map's
 * type is selected. Each frame, Update refreshes a countdown for the free boss box bag item,
 * cached in FreeBossBoxItem. StaminaClick opens the cash shop on its stamina tab.
 */
using UnityEngine;
using Shared;
using System.Collections.Generic;

/// <summary>
/// Pairs a map row with its sort key; the key is copied from MapOrder but replaced by -100 for the
/// current map.
/// </summary>
public class YMMapSortInfo
{
	public int						Order			 							= 0;
	public YMMapTable.MapTableData	MapTable 		 							= null;
	
}

public  class YMUISpaceshipPopupInfo : YMUIPopupInfo 
{
	public YMUISpaceshipPopupInfo() : 
					base(YMPopupType.YMPT_SPACESHIP, YMUIPopupLayer.MIDDLE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupSpaceshipPrefab;
	} 
}

public class YMUISpaceshipPopup : YMUIPopup
{
	private YMUISpaceshipPopupInfo 	_UIPopupInfo 				= null;
	public  GameObject 				SpaceshipStageObjetPrefab    = null;
	public  GameObject 				RereStageObjetPrefab    = null;
	public UIGrid					DefaultStageParentObject	= null;
	public UIGrid					RereStageParentObject	= null;

	public UIButton 				UIFirstChangeMapButton    	= null;	
	
	public UILabel					FreeBoxBoxTimeLabel			= null;
	
	public UIDraggableCamera 		ItemDraggableCamera 		= null;
	public UIViewport 				UIItemView 					= null;
	

	public YMUITabObject 			UITabObject		 			= null;
	public YMUITabObject 			UIRereTabObject		 			= null;
	

	private bool _IsTutorial = false;


	public YMBagItemObject FreeBossBoxItem 		{ get; private set; }

	
	public override void Initialize( YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		_UIPopupInfo =  UIPopupInfo as YMUISpaceshipPopupInfo;

		_IsTutorial = YMRoomManager.GetInstance().IsTutorial();

		if(UIItemView != null)
		{				
			// The viewport's full size follows the main camera's orthographic size.
			UIItemView.fullSize = Camera.main.orthographicSize;
		}	
		
		if(_IsTutorial)
			UpdateTutorialStageObjects();
		else
		{
			UpdateStageObjects();
			UpdateFreeBossBoxTime();
		}
	}

	void UpdateTutorialStageObjects()
	{
		UITabObject.TabToggle.value = true;

		YMMapTable myStageTable = YMDataManager.GetInstance().GetData (YMDataTable.YMDT_MAP) as YMMapTable;
		if(myStageTable == null)
			return;

		int currentMapIndex = YMMapManager.GetInstance().CurrentMapIndex;
		// Both the current map index and its NextMapID must be keys of the map table; the indexer
		// has no fallback.
		int nextMapIndex = myStageTable.TableData[currentMapIndex].NextMapID;

		YMMapTable.MapTableData mapTableData = myStageTable.TableData[ nextMapIndex ];


		GameObject pObject 						= NGUITools.AddChild(DefaultStageParentObject.gameObject, SpaceshipStageObjetPrefab);

		YMUISpaceshipStageObject fObject 			= pObject.GetComponent<YMUISpaceshipStageObject>();
		fObject.Initialize(this, mapTableData);			

		// Replaces the inspector value with the button of the single stage object created here.
		UIFirstChangeMapButton = fObject.UIChangeMapButton;

		DefaultStageParentObject.Reposition();
		

	}

	void UpdateStageObjects()
	{
		YMMapTable myStageTable = YMDataManager.GetInstance().GetData (YMDataTable.YMDT_MAP) as YMMapTable;
		if(myStageTable == null)
			return;

		List<YMMapSortInfo> list = new List<YMMapSortInfo>();
		List<YMMapSortInfo> list1 = new List<YMMapSortInfo>();

		int myStageIndex = YMMapManager.GetInstance().CurrentMapIndex;
		bool isRereStage = false;
		// If the current map is not in the table, neither tab is set inside this block and the
		// default tab is selected below.
		if(myStageTable.TableData.ContainsKey(myStageIndex))
		{
			if(myStageTable.TableData[myStageIndex].MapType == YMMapType.YMMT_RARE)
			{
				UIRereTabObject.TabToggle.value = true;
				isRereStage = true;
			}
		}

		if(!isRereStage)
			UITabObject.TabToggle.value = true;

		foreach( KeyValuePair< int, YMMapTable.MapTableData > mapTableData in myStageTable.TableData )
		{
			if(!mapTableData.Value.Visible)
				continue;

			YMMapSortInfo fSortInfo		 = new YMMapSortInfo();
			fSortInfo.Order				 = mapTableData.Value.MapOrder;
			fSortInfo.MapTable			 = mapTableData.Value;

			// -100 puts the current map ahead of every map whose MapOrder is above -100; e.g. with
			// orders 1, 2 and 3 where the current map has 3, it is listed first.
			if(fSortInfo.MapTable.MapID == myStageIndex)
				fSortInfo.Order = -100;

			// Visible maps of any other type go into neither list and are not shown.
			if(mapTableData.Value.MapType == YMMapType.YMMT_DEFAULT || mapTableData.Value.MapType == YMMapType.YMMT_INFINITY)
			{
				list.Add(fSortInfo);
			}
			else if(	mapTableData.Value.MapType == YMMapType.YMMT_RARE)
			{
				list1.Add(fSortInfo);
			}
			
		}

		// List.Sort is not stable, so maps with equal MapOrder may appear in any order.
		list.Sort((x, y) => x.Order.CompareTo(y.Order));

		for(int i = 0; i < list.Count; ++i)
		{
			GameObject pObject 						= NGUITools.AddChild(DefaultStageParentObject.gameObject, SpaceshipStageObjetPrefab);
			
			YMUISpaceshipStageObject fObject 		= pObject.GetComponent<YMUISpaceshipStageObject>();
			fObject.Initialize(this, list[i].MapTable);
	
		}
		

		// The grid lays out its new children only once Reposition is called.
		DefaultStageParentObject.Reposition();
		
		
		list1.Sort((x, y) => x.Order.CompareTo(y.Order));
		
		for(int i = 0; i < list1.Count; ++i)
		{
			GameObject pObject 						= NGUITools.AddChild(RereStageParentObject.gameObject, RereStageObjetPrefab);
			
			YMUISpaceshipStageObject fObject 		= pObject.GetComponent<YMUISpaceshipStageObject>();
			fObject.Initialize(this, list1[i].MapTable);
			
		}
		
		RereStageParentObject.Reposition();

	}

	void Update()
	{
		UpdateFreeBossBoxTime();
	}

	void UpdateFreeBossBoxTime()
	{
		// Looked up every frame until found; once cached it is not looked up again.
		if(FreeBossBoxItem == null)
			FreeBossBoxItem = YMBagManager.GetInstance().GetSameItem((int)YMItemManager.ChangeBuySpecial.YMS_FREEBOSSBOX);
		
		if(FreeBossBoxItem == null) 
			return;
		
		
		// The countdown is computed only while the count is 0; when it is positive the label keeps
		// its last text.
		if(FreeBossBoxItem.ItemCount > 0) 
			return;
		
		
		// The stored start time is shifted by the server offset, and the recharge ends data.Time
		// seconds later.
		System.DateTime startDateTime = YMGlobalFunc.YMInt64ToDateTime(FreeBossBoxItem.RechargeStartTime);
		startDateTime = startDateTime + YMUserDataManager.GetInstance().GetServerOffectTime();
		
		YMRechargeItemTable d = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_RECHARGE_ITEM) as YMRechargeItemTable;
		// The bag item's ItemID must be a key of the recharge table.
		YMRechargeItemTable.YMRechargeItemData data = d.TableData[FreeBossBoxItem.ItemID];
		
		System.DateTime dt = startDateTime.AddSeconds(data.Time);
		
		// Compared with local DateTime.Now; e.g. an adjusted start of 10:00, a Time of 3600 and
		// now at 10:15 show 00, 45, 00.
		System.TimeSpan time = dt - System.DateTime.Now;
		
		if(time.TotalSeconds <= 0.0f)
		{
			FreeBoxBoxTimeLabel.text = string.Empty;
		}	
		else
		{
			// TimeSpan.Hours drops whole days, so a wait of 25 hours shows as 01.
			FreeBoxBoxTimeLabel.text =string.Format(YMDataManager.GetInstance().GetString(4957, "무료 보스 소탕권 획득까지 남은 시간 : {0:D2}시 {1:D2}분 {2:D2}초", YMLanguageType.Language), time.Hours, time.Minutes, time.Seconds);
		}	
	}

	public void StaminaClick()
	{
		YMUICashShopPopupInfo popup = new YMUICashShopPopupInfo();
		popup.SelectTab = YMCashShopTab.STAMINA;

		YMUIPopupManager.GetInstance().Popup(popup);
	}
}
