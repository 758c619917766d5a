/*
 * Builds and drives the compose popup. Initialize fills a list of compose recipes, sorts it, pairs
 * each entry with a spawned list row and spawns the ingredient slots, then makes the first recipe
 * current. Each frame, Update redraws the result card and price, initializes the list rows once,
 * and re-initializes the ingredient slots only when the current recipe changes. Rows report a
 * choice through SetComposeListItem. ComposeItemClick sends a compose request, and ComposeItemAck
 * hides the waiting indicator and passes the reply on.
 */
using ConstContainer;
using Shared;
using System.Collections.Generic;
using UnityEngine;
using YMPacket;

public class YMComposeItemSort
{
	public YMUIComposeItemObject UIComposeItemObject;

	public YMComposeTable.YMComposeTableData ComposeTableData;

	/// <summary>
	/// Sort key: lower values come first, and -100 puts an entry ahead of the running counter
	/// values.
	/// </summary>
	public int Order;
}

public class YMUIComposePopup : YMUIPopup
{
	private YMUIComposePopupInfo _UIPopupInfo;

	public UILabel TitleLabel;

	public UILabel TabLabel;

	public UIButton CloseButton;

	public YMUIBuyTypeObject UIBuyTypeObject;

	public GameObject MaterialObjetPrefab;

	public UIGrid MaterialParentObject;

	public GameObject ComposeItemObjectPrefab;

	public UIGrid ComposeItemParentObject;

	public UILabel ComposeItemTitleLabel;

	public UIDraggableCamera ItemDraggableCamera;

	public UIViewport UIItemView;

	public GameObject CardParentObject;

	public UIButton ComposeButton;

	protected YMUIItemCardObject _UIItemCardObject;

	protected YMComposeTable.YMComposeTableData _CurrentComposeTableData;

	/// <summary>
	/// Recipe the ingredient slots were last set up for; it is compared by reference with the
	/// current recipe to detect a change.
	/// </summary>
	protected YMComposeTable.YMComposeTableData _BeforeComposeTableData;

	/// <summary>
	/// Cleared once the list rows have been initialized on the first Update.
	/// </summary>
	protected bool _IsFirstUpdate = true;

	protected List<YMComposeItemSort> _ComposeItemObjects = new List<YMComposeItemSort>();

	protected List<YMUIComposeMaterialObject> _ComposeMaterialObjects = new List<YMUIComposeMaterialObject>();

	/// <summary>
	/// Spawned rows in creation order; ComposeItemListSort hands them to entries by index, so it
	/// needs at least as many rows as entries.
	/// </summary>
	protected List<YMUIComposeItemObject> _UIComposeItemObjectList = new List<YMUIComposeItemObject>();

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		_UIPopupInfo = (UIPopupInfo as YMUIComposePopupInfo);
		TitleLabel.text = YMDataManager.GetInstance().GetString(1300, "조각 합성");
		TabLabel.text = YMDataManager.GetInstance().GetString(1301, "광물");
		ComposeItemTitleLabel.text = YMDataManager.GetInstance().GetString(1302, "광물 합성");
		if (UIItemView != null)
		{
			UIItemView.fullSize = Camera.main.orthographicSize;
		}
		// The card is created only once, so running Initialize again reuses it.
		if (_UIItemCardObject == null)
		{
			GameObject gameObject = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
			_UIItemCardObject = gameObject.GetComponent<YMUIItemCardObject>();
		}
		// The list must be filled before it is sorted, because sorting is also the step that hands
		// rows to entries.
		CreateComposeItemList();
		ComposeItemListSort();
		CreateMaterialObjectList();
		// With no matching recipes, the current recipe stays null and Update shows an empty card.
		if (_ComposeItemObjects.Count > 0)
		{
			_CurrentComposeTableData = _ComposeItemObjects[0].ComposeTableData;
		}
	}

	/// <summary>
	/// Runs only the base popup setup, so a subclass can skip this class's Initialize and still get
	/// the base behaviour.
	/// </summary>
	protected void InitializeBase(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
	}

	protected virtual void CreateComposeItemList()
	{
		YMComposeTable yMComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
		if (yMComposeTable == null)
		{
			return;
		}
		YMItemTable yMItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if (yMItemTable == null)
		{
			return;
		}
		// With a selected item, recipes are filtered by that item's mineral type; without one,
		// they are filtered by the equip type in the popup info.
		if (_UIPopupInfo.SelectItemID > 0)
		{
			YMMineralType mineralType = yMItemTable.TableData[_UIPopupInfo.SelectItemID].MineralType;
			int num = 0;
			foreach (KeyValuePair<int, YMComposeTable.YMComposeTableData> tableDatum in yMComposeTable.TableData)
			{
				if (tableDatum.Value.ComposeType != 0 || tableDatum.Value.MineralType != mineralType)
				{
					continue;
				}
				YMComposeItemSort yMComposeItemSort = new YMComposeItemSort();
				yMComposeItemSort.ComposeTableData = tableDatum.Value;
				// The recipe already passed the mineral check, so here the output item's own
				// mineral type decides the order. Outputs that share it get -100 and sort first;
				// the rest keep their enumeration position.
				if (yMItemTable.TableData[tableDatum.Value.ItemID].MineralType == mineralType)
				{
					yMComposeItemSort.Order = -100;
				}
				else
				{
					yMComposeItemSort.Order = num;
				}
				_ComposeItemObjects.Add(yMComposeItemSort);
				num++;
			}
		}
		else
		{
			int num2 = 0;
			foreach (KeyValuePair<int, YMComposeTable.YMComposeTableData> tableDatum2 in yMComposeTable.TableData)
			{
				if (tableDatum2.Value.ComposeType != 0)
				{
					continue;
				}
				YMEquipType equipType = yMItemTable.TableData[tableDatum2.Value.ItemID].EquipType;
				if (equipType == _UIPopupInfo.EquipType)
				{
					YMComposeItemSort yMComposeItemSort2 = new YMComposeItemSort();
					yMComposeItemSort2.ComposeTableData = tableDatum2.Value;
					yMComposeItemSort2.Order = num2;
					_ComposeItemObjects.Add(yMComposeItemSort2);
					num2++;
				}
			}
		}
		// A row is kept only when the prefab carries the row component; otherwise an error is
		// logged for that row.
		for (int i = 0; i < _ComposeItemObjects.Count; i++)
		{
			GameObject gameObject = NGUITools.AddChild(ComposeItemParentObject.gameObject, ComposeItemObjectPrefab);
			YMUIComposeItemObject component = gameObject.GetComponent<YMUIComposeItemObject>();
			if (component != null)
			{
				_UIComposeItemObjectList.Add(component);
			}
			else
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMDLT_ERROR, "Create Compose Item Error!! [YMUIComposePopup::Initialize]");
			}
		}
		ComposeItemParentObject.Reposition();
	}

	protected void ComposeItemListSort()
	{
		// Sorts ascending by Order; List.Sort is not stable, so entries with equal orders may
		// swap. Row i then goes to the i-th sorted recipe.
		_ComposeItemObjects.Sort((YMComposeItemSort x, YMComposeItemSort y) => x.Order.CompareTo(y.Order));
		for (int i = 0; i < _ComposeItemObjects.Count; i++)
		{
			_ComposeItemObjects[i].UIComposeItemObject = _UIComposeItemObjectList[i];
		}
	}

	protected void CreateMaterialObjectList()
	{
		// Six slot objects are spawned and hidden. UpdateComposeMaterial reads NeedItemID at the
		// same index, so it indexes a recipe's ingredient arrays from 0 to 5.
		for (int i = 0; i < 6; i++)
		{
			GameObject gameObject = NGUITools.AddChild(MaterialParentObject.gameObject, MaterialObjetPrefab);
			YMUIComposeMaterialObject component = gameObject.GetComponent<YMUIComposeMaterialObject>();
			if (component != null)
			{
				component.gameObject.SetActive(false);
				_ComposeMaterialObjects.Add(component);
			}
			else
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMDLT_ERROR, "Create Material Object Error!! [YMUIComposePopup::Initialize]");
			}
		}
		MaterialParentObject.Reposition();
	}

	public virtual void Update()
	{
		if (!(YMDataManager.GetInstance() == null))
		{
			if (_CurrentComposeTableData == null)
			{
				// With no recipe, the card and the price are reset to empty.
				_UIItemCardObject.SetCardItem(0, 0);
				UIBuyTypeObject.SetBuyType(YMStoreBuyType.YMSBT_NONE, 0);
			}
			else
			{
				_UIItemCardObject.SetCardItem(_CurrentComposeTableData.ItemID, 1);
				_UIItemCardObject.SetCardLevel(1, false);
				_UIItemCardObject.SetItemCount(0, false);
				UIBuyTypeObject.SetBuyType(_CurrentComposeTableData.BuyType, _CurrentComposeTableData.BuyValue);
			}
			UpdateComposeItems();
			UpdateComposeMaterial();
		}
	}

	protected void UpdateComposeItems()
	{
		if (_IsFirstUpdate)
		{
			_IsFirstUpdate = false;
			YMComposeTable yMComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
			if (yMComposeTable != null)
			{
				for (int i = 0; i < _ComposeItemObjects.Count; i++)
				{
					_ComposeItemObjects[i].UIComposeItemObject.Initialize(this, _ComposeItemObjects[i].ComposeTableData.ComposeID);
				}
			}
		}
	}

	protected void UpdateComposeMaterial()
	{
		// This is a reference comparison, so setting the same recipe object again does not re-run
		// slot setup. The first frame with a recipe always differs from the null starting value.
		if ((object)_BeforeComposeTableData != (object)_CurrentComposeTableData)
		{
			_BeforeComposeTableData = _CurrentComposeTableData;
			for (int i = 0; i < _ComposeMaterialObjects.Count; i++)
			{
				// Slots whose ID is 0 or less are hidden. For example, a recipe needing items 101
				// and 205 followed by zeros shows only slots 0 and 1.
				if (_CurrentComposeTableData.NeedItemID[i] > 0)
				{
					_ComposeMaterialObjects[i].gameObject.SetActive(true);
					_ComposeMaterialObjects[i].Initialize(this, _CurrentComposeTableData.ComposeID, i);
				}
				else
				{
					_ComposeMaterialObjects[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void SetComposeListItem(YMComposeTable.YMComposeTableData ComposeTableData)
	{
		_CurrentComposeTableData = ComposeTableData;
	}

	public void ComposeItemClick()
	{
		if (_CurrentComposeTableData == null)
		{
			return;
		}
		// The waiting indicator is hidden first thing in ComposeItemAck, on a timeout as well as
		// on a reply.
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);
		YMMMPacketComposeReq yMMMPacketComposeReq = new YMMMPacketComposeReq();
		yMMMPacketComposeReq.m_ComposeID = _CurrentComposeTableData.ComposeID;
		YMMMPacketComposeAck packetBase = new YMMMPacketComposeAck();
		MonoSingleton<YMMMServer>.Instance.Send(yMMMPacketComposeReq, packetBase, ComposeItemAck);
	}

	private void ComposeItemAck(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		if (TimeOut)
		{
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}
		YMMMPacketComposeAck composeAck = PacketBase as YMMMPacketComposeAck;
		YMNetworkCompose.ComposeItemAck(composeAck);
	}

	public void HelpButtonClick()
	{
	}
}
