using UnityEngine;
using System.Collections.Generic;
using YMDebugDLL;
using YMPacket;
using Shared;

/// <summary>
/// Pairs a bag item with a numeric sort key. The key is grade times 1,000,000 plus inventory order,
/// so grade dominates as long as InvenOrder stays below 1,000,000.
/// </summary>
public class YMEnchantSortItem
{
	
	public int 					Index			= 0;
	/// <summary> 인벤토리 정보 </summary>	
	public YMBagItemObject		BagItemObject	= null;
}

/// <summary>
/// Level-up tab. The player moves mineral pieces from a local copy of the bag into a material list
/// of at most 10 entries. The predicted exp, level gauge and price are recomputed every frame, and
/// then the server is asked to apply the exp.
/// </summary>
public class YMUIMineralEnchantTabLevelUp : MonoBehaviour 
{
	/// <summary> 광물 인벤토리 리스트 제목</summary>
	public UILabel 									TitleLabel						= null;

	/// <summary> 광물 용품 아이템 객체 프리펩 객체 </summary>	
	public GameObject 								BagItemObjectPrefab				= null;
	
	/// <summary> 광물 용품 아이템 객체 생성 부모 객체 </summary>
	public UIGrid 									BagItemParentObject				= null;

	/// <summary> 재료 광물 아이템 객체 프리펩 객체 </summary>	
	public GameObject 								MaterialObjectPrefab			= null;
	
	/// <summary> 재료 광물 아이템 객체 생성 부모 객체 </summary>
	public UIGrid 									MaterialParentObject			= null;

	/// <summary> 현재경험치, 현재레벨, 다음레벨까지 남은 경험치 표시UI </summary>
	public YMUILevelGaugeObject UILevelGaugeObject									= null;

	/// <summary> 가격표시UI </summary>
	public YMUIBuyTypeObject 		UIBuyTypeObject									= null;

	/// <summary> 광물 용품 아이템 정렬 타입 팝업 리스트 </summary>	
	public UIPopupList 								UISortPopupList					= null;

	/// <summary> 카드 형태로 생성된 아이템 객체 </summary>
	public GameObject 								CardParentObject				= null;

	/// <summary> 광물 용품 메세지 </summary>
	public UILabel 									EmptyMessageLabel				= null;

	/// <summary> 광물 레벨업 버튼 </summary>
	public UIButton									LevelUpButton					= null;

	/// <summary> 첫번째 아이템 버튼 </summary>
	public UIButton									FristItemButton					= null;
	
	/// <summary> 선택화면에서 들어오는 아이템 </summary>
	public int 										SelectItemID					= 0;

	/// <summary> 광물 인벤토리 아이템 객체 리스트 </summary>
	private List<YMBagItemObject> 					_BagItems						= new List<YMBagItemObject>();
	
	/// <summary> 광물 인벤토리 아이템 생성된 리스트 </summary>
	private List<YMUIMineralEnchantItemObject> 		_CreatedBagItem					= new List<YMUIMineralEnchantItemObject>();
	
	/// <summary> 재료 아이템 표시 UI List </summary>	
	private List<YMUIMineralEnchantMaterialItemInfo> _MaterialItems					= new List<YMUIMineralEnchantMaterialItemInfo>();
	
	/// <summary> 생성된 재료 아이템 표시 UI List </summary>	
	private List<YMUIMineralEnchantMaterialObject>	_CreatedMaterialItemObjects		= new List<YMUIMineralEnchantMaterialObject>();
	
	/// <summary> 이전 아이템 갯수 </summary>
	private int 									_BeforeMaterialItemCount		= 0;
	
	/// <summary> 이전 경험치 </summary>
	private int 									_BeforeExp						= -1;
	
	/// <summary> 광물관리 객체 </summary>
	private YMUIMineralEnchantPopup 				_UIMineralEnchantPopup			= null;
	
	/// <summary> 카드 형태로 생성된 아이템 객체 </summary>
	private YMUIItemCardObject						_UIItemCardObject				= null;
	
	/// <summary> 광물 인벤토리 정렬 타입 </summary>
	private YMSortType								_SortType						= YMSortType.LOW_GRADE;
	
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize(YMUIMineralEnchantPopup UIMineralEnchantPopup)
	{
		// The popup must be set before CopyBagItems, which reads the selected item through it.
		_UIMineralEnchantPopup = UIMineralEnchantPopup;

		TitleLabel.text = YMDataManager.GetInstance().GetString(1401, "광물 조각 목록", YMLanguageType.Language);

		UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1402, "레벨업", YMLanguageType.Language));

		if(_UIItemCardObject == null)
		{
			GameObject obj = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
			_UIItemCardObject = obj.GetComponent<YMUIItemCardObject>();
		}
		// 광물 인벤토리 정렬 설정
		UISortPopupList.AddItem(YMDataManager.GetInstance().GetString(1426, "낮은 등급순", YMLanguageType.Language));
		// These labels must match the strings that SortButtonClick compares against, since the
		// sort type is chosen by comparing the displayed text.
		UISortPopupList.AddItem(YMDataManager.GetInstance().GetString(1427, "높은 등급순", YMLanguageType.Language));

		// 광물 인벤토리 리스트 복사
		CopyBagItems();

		// This subscription is removed in OnDestroy. Each bag change rebuilds the list and also
		// clears the pending materials.
		EventDelegate.Add(YMBagManager.GetInstance().BagChange, CopyBagItems);
	}

	/// <summary>
	/// 객체 파괴시 이벤트 처리.
	/// </summary>
	private void OnDestroy()
	{
		EventDelegate.Remove(YMBagManager.GetInstance().BagChange, CopyBagItems);
	}

	/// <summary>
	/// 내용 초기화.
	/// </summary>
	public void Reset()
	{
		UILevelGaugeObject.InitializeLevel(1, 0.0f, false);
	}

	/// <summary>
	/// 인벤토리 목록 갱신
	/// </summary>
	private void CopyBagItems()
	{
		// 인벤토리 목록
		_BagItems.Clear();
		
		// The selected item can be null when the bag changes while nothing is selected.
		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();

		Dictionary<long, YMBagItemObject> bagDic = YMBagManager.GetInstance().GetBagItems();
		foreach (KeyValuePair<long, YMBagItemObject> elem in bagDic)
		{
			YMBagItemObject item = elem.Value;

			// 갯수가 없는건 제외
			if(item.ItemCount <= 0)
				continue;
			
			// 강화하고자하는 아이템은 제외
			if(bagItemObject != null && bagItemObject.ItemUniqueID == item.ItemUniqueID)
				continue;
			
			// 광물 재료 조각인것만 표시해주자
			if(item.ItemTableData.ItemType != YMItemType.YMIT_RESOURCES_PIECE)
				continue;

			// Copies are used so that moving counts into the material list changes only this tab's
			// view and never the real bag counts.
			YMBagItemObject bagItem = new YMBagItemObject();
			bagItem.Initialize(item);
			_BagItems.Add(bagItem);
		}

		// 정렬타입에 따른 소팅
		UpdateSortBagItem();
		
		// 재료 아이템 리스트 초기화
		_MaterialItems.Clear();

		// The empty message is based on pieces that passed the filter. Items that UpdateBagItems
		// later hides as equipped or as not matching SelectItemID still count here.
		if(_BagItems.Count <= 0)
		{
			EmptyMessageLabel.gameObject.SetActive(true);
		}
		else
		{
			EmptyMessageLabel.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// 가방의 아이템을 정렬조건에 맞게 정렬한다.
	/// </summary>
	private void UpdateSortBagItem()
	{
		List<YMEnchantSortItem>	gemSortItem				= new List<YMEnchantSortItem>();
		List<YMEnchantSortItem>	piceSortItem			= new List<YMEnchantSortItem>();;
		for (int i = 0; i<_BagItems.Count; ++i)
		{
			YMEnchantSortItem item = new YMEnchantSortItem();

			// 조각
			if(_BagItems[i].ItemTableData.ItemType == YMItemType.YMIT_MINERAL_PIECE)
			{
				// Example: grade 3 with InvenOrder 42 gives a key of 3000042. Pieces and other
				// types are sorted separately, and pieces are always listed first.
				item.Index = ((int)_BagItems[i].ItemTableData.Grade * 1000000) + _BagItems[i].ItemTableData.InvenOrder;
				item.BagItemObject = _BagItems[i];
				piceSortItem.Add(item);
			}
			else
			{
				item.Index = ((int)_BagItems[i].ItemTableData.Grade * 1000000) + _BagItems[i].ItemTableData.InvenOrder;
				item.BagItemObject = _BagItems[i];
				gemSortItem.Add(item);
			}
		}
		
		if(_SortType == YMSortType.LOW_GRADE)
		{
			piceSortItem.Sort((x, y) => 
			                  {return x.Index.CompareTo(y.Index); }
			);

			gemSortItem.Sort((x, y) => 
			                  {return x.Index.CompareTo(y.Index); }
			);
		}
		else if(_SortType == YMSortType.HIGH_GRADE)
		{
			piceSortItem.Sort((x, y) => 
			                  {return y.Index.CompareTo(x.Index); }
			);

			gemSortItem.Sort((x, y) => 
			                 {return y.Index.CompareTo(x.Index); }
			 );
		}
		
		_BagItems.Clear();
		
		for (int j = 0; j < piceSortItem.Count; ++j)
		{
			_BagItems.Add(piceSortItem[j].BagItemObject);
		}
		for (int j = 0; j < gemSortItem.Count; ++j)
		{
			_BagItems.Add(gemSortItem[j].BagItemObject);
		}

		// Rebuilding right away makes a sort change visible in the same frame. Update also
		// rebuilds every frame.
		UpdateBagItems();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() 
    {
		UpdateCard();
		UpdateBagItems();
		UpdateMaterialItem();
		UpdateLevelGauge();
		UpdateLevelUpPrice();
	}

	private void UpdateCard()
	{
		if(_UIItemCardObject == null)
			return;

		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
		if(bagItemObject == null)
			return;

		// The card previews the level after the pending materials are applied, not the item's
		// stored level.
		int anticipationExp = GetAnticipationExp();

		YMItemGrade itemGrade = bagItemObject.ItemTableData.Grade;
		YMItemExpTable expTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		YMItemExpTable.ItemExpTableData expTableData = expTable.GetExpTableDataExp(itemGrade, anticipationExp);
		
		bool isMaxLevel = false;
		YMItemExpTable.ItemExpTableData maxExpTableData = expTable.GetMaxLevel(itemGrade);
		if(anticipationExp >= maxExpTableData.Exp)
		{
			isMaxLevel = true;
		}

		_UIItemCardObject.SetCardItem(bagItemObject.ItemID, expTableData.Level, (byte)bagItemObject.EnchantCount, true);
		_UIItemCardObject.SetCardLevel(expTableData.Level, isMaxLevel);
		_UIItemCardObject.SetItemCount(0, false);
		if(isMaxLevel)
			_UIItemCardObject.LevelMaxParticle.gameObject.SetActive(true);
		else
			_UIItemCardObject.LevelMaxParticle.gameObject.SetActive(false);
	}

	/// <summary>
	/// 인벤토리 목록에 변경된 사항이 면 필요하면 갱신 한다.
	/// </summary>
	private void UpdateBagItems()
	{
		int usedCount = 0;
		YMUIMineralEnchantItemObject bagItem = null;
		for(int i = 0; i < _BagItems.Count; ++i)
		{
			if(YMUserDataManager.GetInstance().IsEquipItem(_BagItems[i].ItemUniqueID) == true)
				continue;
			
			// A positive SelectItemID narrows the list to that one item ID. Zero shows every
			// piece.
			if(SelectItemID > 0 && SelectItemID != _BagItems[i].ItemID)
				continue;
			
			// UI rows are pooled and reused by position. New rows are created only when there are
			// more visible items than existing rows, and leftover rows are hidden below.
			if(_CreatedBagItem.Count <= usedCount)
			{
				GameObject obj = NGUITools.AddChild(BagItemParentObject.gameObject, BagItemObjectPrefab);
				YMUIMineralEnchantItemObject addItem =  obj.GetComponent<YMUIMineralEnchantItemObject>();
				if(null == addItem)
				{
					YMDebug.Log(YMLogType.YMLOG_ERROR, "Create Object Error!! [YMUIMineralEnchantMaterialObject::UpdateBagItems]");
					// A failed creation stops the rebuild, so later items and the hiding of unused
					// rows are skipped for this frame.
					return;
				}
				
				_CreatedBagItem.Add(addItem);
				bagItem		= addItem;
			}
			else
			{
				bagItem = _CreatedBagItem[usedCount];
			}

			// 첫번째 아이템에 ButtonClick 이 먹어야하기 때문에 첫번재  오브젝트를 참조해둔다.
			if(usedCount == 0)
				FristItemButton = _CreatedBagItem[0].ClickButton;

			bagItem.gameObject.SetActive(true);
			bagItem.Initialize(this, _BagItems[i]);
			++usedCount;
		}
		
		// 사용하지 않는 객체는 전부 비활성화 시킴.
		for(int i = usedCount; i < _CreatedBagItem.Count; ++i)
		{
			_CreatedBagItem[i].gameObject.SetActive(false);
		}
		
		BagItemParentObject.Reposition();
	}
	
	/// <summary>
	/// 재료 리스트 갯수 변경시 UI 갱신
	/// </summary>
	private void UpdateMaterialItem()
	{
		// Rows are rebuilt only when the number of material entries changes. Adding to an existing
		// entry's count does not refresh these rows.
		if(_BeforeMaterialItemCount == _MaterialItems.Count)
			return;
		
		_BeforeMaterialItemCount = _MaterialItems.Count;
		
		// 일단 전부 비활성화
		for(int i = 0; i<_CreatedMaterialItemObjects.Count; ++i)
		{
			_CreatedMaterialItemObjects[i].gameObject.SetActive(false);
		}
		
		int count = _MaterialItems.Count;
		YMUIMineralEnchantMaterialObject item = null;
		for(int i=0; i<count; ++i)
		{
			if(_CreatedMaterialItemObjects.Count <= i)
			{
				// 없다면 생성
				GameObject obj = NGUITools.AddChild(MaterialParentObject.gameObject, MaterialObjectPrefab);
				YMUIMineralEnchantMaterialObject material = obj.GetComponent<YMUIMineralEnchantMaterialObject>();
				
				if(null == material)
				{
					YMDebug.Log(YMLogType.YMLOG_ERROR, "Create Object Error!! [YMUIMineralEnchantMaterialObject::UpdateMaterialItem]");
					return;
				}
				
				_CreatedMaterialItemObjects.Add(material);
				item = material;
			}
			else
			{
				item = _CreatedMaterialItemObjects[i];
			}
			
			item.gameObject.SetActive(true);
			item.Initialize(this, _MaterialItems[i]);
		}
		
		MaterialParentObject.Reposition();
	}
	
	/// <summary>
	/// 선택된 광물의 레벨 정보 표시를 갱신 한다.
	/// </summary>
	private void UpdateLevelGauge()
	{
		if(_UIMineralEnchantPopup == null)
			return;

		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
		if(bagItemObject == null)
			return;

		int anticipationExp = GetAnticipationExp();
		// Exp is cached, so the gauge is recomputed only when the predicted exp changes.
		// _BeforeExp starts at -1, which forces the first draw.
		if(_BeforeExp == anticipationExp)
			return;
		
		YMItemGrade itemGrade = bagItemObject.ItemTableData.Grade;
		
		_BeforeExp = anticipationExp;
		
		YMItemExpTable expTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		
		YMItemExpTable.ItemExpTableData maxExpTableData = expTable.GetMaxLevel(itemGrade);
		if(anticipationExp >= maxExpTableData.Exp)
		{
			UILevelGaugeObject.SetMaxLevel(maxExpTableData.Level);
			return;
		}
		
		YMItemExpTable.ItemExpTableData currExpTableData = expTable.GetExpTableDataExp(itemGrade, anticipationExp);
		if(currExpTableData == null)
		{
			UILevelGaugeObject.SetLevle(0, 0.0f);
			return;
		}
		
		float percnet = 0.0f;
		YMItemExpTable.ItemExpTableData nextExpTableData = expTable.GetExpTableDataLevel(bagItemObject.ItemTableData.Grade, currExpTableData.Level + 1);
		if(nextExpTableData != null)
		{
			// Gauge fraction within the current level. Example: level start 100, next level 300,
			// predicted exp 150 gives 50 / 200 = 0.25. A zero or negative span shows 0.
			int divExp = anticipationExp - currExpTableData.Exp;
			int needExp = nextExpTableData.Exp - currExpTableData.Exp;
			if(divExp > 0 && needExp > 0)
			{
				percnet = (float)divExp / (float)needExp;
			}
		}
		
		UILevelGaugeObject.SetLevle(currExpTableData.Level, percnet);
	}
	
	/// <summary>
	/// 레벨업 가격 갱신
	/// </summary>
	public void UpdateLevelUpPrice()
	{
		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
		if(bagItemObject == null)
			return;
		
		YMItemGrade itemGrade = bagItemObject.ItemTableData.Grade;

		int anticipationExp			= GetAnticipationExp();
		
		YMItemExpTable expTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		
		YMItemExpTable.ItemExpTableData currExpTableData = expTable.GetExpTableDataExp(itemGrade, anticipationExp);
		
		// The currency type always comes from the level 1 row, whatever level is being bought.
		YMItemExpTable.ItemExpTableData beforeExpTableData = expTable.GetExpTableDataLevel(itemGrade, 1);
		
		YMStoreBuyType buyType = beforeExpTableData.BuyType;
		
		// Cost is charged level by level from the predicted level downward, using each level's
		// ExpPrice. Example: exp goes from 80 to 150 with level 2 starting at 100; 50 exp costs
		// level 2's price, then 20 exp costs level 1's price.
		int addExp				= anticipationExp - bagItemObject.Exp;
		int priceValue			= 0;
		while(currExpTableData != null)
		{
			int expValue = anticipationExp - currExpTableData.Exp;
			if(expValue > 0)
			{
				if(addExp < expValue)
					expValue = addExp;
				
				anticipationExp		-= expValue;
				addExp				-= expValue;
				priceValue			+= currExpTableData.ExpPrice * expValue;
				if(addExp <= 0)
					break;
			}
			// 최고치 레벨에서 현재 레벨까지 역순으로 내려가며 필요한 경험치 만큼만을 빼준다.
			currExpTableData	= expTable.GetExpTableDataLevel(itemGrade, currExpTableData.Level - 1);
		}
		
		UIBuyTypeObject.SetBuyType(buyType, priceValue);
	}
	
	/// <summary>
	/// 총 경험치 양을 가지고 온다.
	/// </summary>
	/// <returns>The anticipation exp.</returns>
	public int GetAnticipationExp()
	{
		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
		if(bagItemObject == null)
			return 0;
		
		int materialExp = 0;
		for(int i=0; i<_MaterialItems.Count; ++i)
		{
			// Each unit of material adds both its own stored exp and the exp of its table row.
			// Example: 3 units with stored 5 and table 10 add 45.
			materialExp += _MaterialItems[i].BagItemObject.Exp * _MaterialItems[i].MaterialItemCount;
			materialExp += _MaterialItems[i].BagItemObject.ItemTableData.Exp * _MaterialItems[i].MaterialItemCount;
		}

		int anticipationExp = bagItemObject.Exp + materialExp;

		return anticipationExp;
	}

	/// <summary>
	/// 선택된된 광물 가지고옴
	/// </summary>
	/// <returns>The select item object.</returns>
	public YMBagItemObject GetSelectItemObject()
	{
		return _UIMineralEnchantPopup.GetSelectItemObject();
	}
	
	/// <summary>
	/// 최대 재료 수를 채웠는지 체크
	/// </summary>
	/// <returns>The max merial item.</returns>
	public bool IsMaxMaterItem()
	{
		// A limit of 10 distinct material entries. Stacking more of an existing entry does not add
		// to the count.
		if(_MaterialItems.Count >= 10)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 인벤토리에 있는 광물조각에서 재료 광물 리스트에 추가
	/// </summary>
	/// <param name="UserItemInfo">User item info.</param>
	/// <param name="ItemCount">Item count.</param>
	public void AddMerialItem(YMBagItemObject UserItemInfo, short ItemCount)
	{
		// Only the local copy's count drops. When it reaches zero the item leaves the list, and
		// RemoveMaterialItem can put it back.
		UserItemInfo.ItemCount -= (int)ItemCount;
		if(UserItemInfo.ItemCount <= 0)
		{
			_BagItems.Remove(UserItemInfo);
		}
		
		for(int i=0; i<_MaterialItems.Count; ++i)
		{
			if(_MaterialItems[i].BagItemObject.ItemUniqueID == UserItemInfo.ItemUniqueID)
			{
				// Adding the same piece again raises the existing entry's count instead of
				// creating a duplicate.
				_MaterialItems[i].MaterialItemCount += ItemCount;
				return;
			}
		}
		
		YMUIMineralEnchantMaterialItemInfo matType = new YMUIMineralEnchantMaterialItemInfo();
		matType.BagItemObject		= UserItemInfo;
		matType.MaterialItemCount	= ItemCount;
		_MaterialItems.Add(matType);
	}

	/// <summary>
	/// 광물 재료 리스트에서 삭제
	/// </summary>
	/// <param name="MaterialItemInfo">Material item info.</param>
	public void RemoveMaterialItem(YMUIMineralEnchantMaterialItemInfo MaterialItemInfo)
	{
		if(MaterialItemInfo == null)
			return;

		YMBagItemObject userItemInfo = MaterialItemInfo.BagItemObject;
		// The full pending count goes back to the copy. The item is re-added only when it had left
		// the list, so sort order is not restored until the next sort.
		userItemInfo.ItemCount += MaterialItemInfo.MaterialItemCount;
		_MaterialItems.Remove(MaterialItemInfo);
		
		for(int i=0; i<_BagItems.Count; ++i)
		{
			if(_BagItems[i].ItemUniqueID == MaterialItemInfo.BagItemObject.ItemUniqueID)
			{
				return;
			}
		}
		
		_BagItems.Add(MaterialItemInfo.BagItemObject);
	}

	/// <summary>
	/// 아이템의 경험치 강화
	/// </summary>
	public void ComposeItemExpClick()
	{
		YMDebug.Log(YMLogType.YMLOG_COMBAT, "ComposeItemExpClick" );
		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
		if(bagItemObject == null)
			return;
		
		// Only more than 10 entries is rejected, so an empty material list can still be sent.
		if(_MaterialItems.Count > 10)
			return;
		
		// 재화량 체크
		if( YMUserDataManager.GetInstance().CheckMoney(UIBuyTypeObject.GetBuyType(), UIBuyTypeObject.GetBuyValue()) == false )
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
			return;
		}
		
		YMWaitingManager.GetInstance().VisibleWaitingObject( true, 1.0f );
		YMPacket.YMMMPacketComposeExpReq req = new YMPacket.YMMMPacketComposeExpReq();
		req.m_TargetItemUniqueID		= bagItemObject.ItemUniqueID;
		req.m_MaterialItemUniqueIDs	= new List<long>();
		req.m_MaterialItemCount		= new List<int>();
		
		for(int i=0; i<_MaterialItems.Count; ++i)
		{
			req.m_MaterialItemUniqueIDs.Add(_MaterialItems[i].BagItemObject.ItemUniqueID);
			req.m_MaterialItemCount.Add(_MaterialItems[i].MaterialItemCount);
		}
		
		YMPacket.YMMMPacketComposeExpAck ack = new YMPacket.YMMMPacketComposeExpAck();
		MonoSingleton<YMMMServer>.Instance.Send(req, ack, ComposeItemExpAck);
	}
	
	/// <summary>
	/// 아이템의 경험치 강화부
	/// </summary>
	/// <param name="TimeOut"></param>
	/// <param name="PacketBase"></param>
	public void ComposeItemExpAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
		
		if (TimeOut)
		{
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}
		
		YMPacket.YMMMPacketComposeExpAck ack = PacketBase as YMPacket.YMMMPacketComposeExpAck;
		YMNetworkCompose.ComposeItemExpAck(ack);
		
		if(ack.m_Result == YMPacket.YMMMPacketComposeExpAck.YMMMPacketResultType.SUCCESS)
		{
			// The tab is reset on every reply, even a failed one. Pending materials are cleared
			// and the bag is recopied so the counts match the handler's update.
			_UIMineralEnchantPopup.SetInitializeTab();
		}
		
		// 강화가 완료되어 광물조각 리스트를 초기화 해 준다.
		_MaterialItems.Clear();
		CopyBagItems();
	}

	/// <summary>
	/// 광물 용품 정렬 타입 변경 시
	/// </summary>
	public void SortButtonClick()
	{
		if (UIPopupList.current != null)
		{
			// The sort type is chosen by comparing display text, so it depends on the same strings
			// used in Initialize.
			string text = UIPopupList.current.value;
			
			if(text == YMDataManager.GetInstance().GetString(1426, "낮은 등급순", YMLanguageType.Language))
			{
				_SortType = YMSortType.LOW_GRADE;
			}
			else if(text == YMDataManager.GetInstance().GetString(1427, "높은 등급순", YMLanguageType.Language))
			{
				_SortType = YMSortType.HIGH_GRADE;
			}
		}
		
		UpdateSortBagItem();
	}
}
