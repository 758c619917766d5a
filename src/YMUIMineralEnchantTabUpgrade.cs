/*
 * The upgrade tab of the mineral enchant popup lists the compose-table upgrade recipes whose first
 * required item is the card selected in the popup. It shows the chosen recipe's result card and
 * materials, and sends a compose request to the server. Initialize must run first: it stores the
 * owning popup, creates the result preview card and builds the recipe list. SetUpgradeListItem is
 * reached either from the first matching recipe or from a row click, and stores the chosen recipe
 * in _ComposeTableData. The material rows, the price display and UpgradeItemClick all read that
 * field. On a successful reply, the popup's selection moves to the new item and the popup is
 * re-initialised and reset.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class YMUIMineralEnchantTabUpgrade : MonoBehaviour
{
    /// <summary>
    /// Owning popup, set by Initialize. It must be set before any other method runs, because
    /// CreateUpgradeItemList, SetUpgradeListItem and UpgradeItemClick all read the selected card
    /// through it.
    /// </summary>
    private YMUIMineralEnchantPopup             _UIMineralEnchantPopup;
    public GameObject                           UpgradeCardParentObject;
    public GameObject                           MaterialObjectPrefab;
    public UIGrid                               MaterialParentObject;
    public GameObject                           UpgradeItemObjectPrefab;
    public UIGrid                               UpgradeParentObject;
    public YMUIBuyTypeObject                    UIBuyTypeObject;
    public UIDraggableCamera                    ItemDraggableCamera;
    public UIViewport                           UIItemView;
    /// <summary>
    /// The recipe currently chosen, or null when none is chosen. It survives rebuilds of the list
    /// only while its first needed item still matches the selected card.
    /// </summary>
    private YMComposeTable.YMComposeTableData   _ComposeTableData = null;
    /// <summary>
    /// Captured when the request is sent. The reply handler needs it to put the resulting item into
    /// the equip slot the consumed card occupied.
    /// </summary>
    private bool                                _IsEquipItem = false;

	/// <summary>
	/// Preview of the chosen recipe's result item. It is created once under
	/// UpgradeCardParentObject, and later Initialize calls reuse it.
	/// </summary>
	private YMUIItemCardObject                  _UIItemCardObject = null;
    /// <summary>
    /// Material rows pooled by position. Each rebuild reuses rows and hides any left over.
    /// </summary>
    private List<YMUIMineralEnchantUpgradeMaterialObject>
                                                _CreatedMaterialObjects = new List<YMUIMineralEnchantUpgradeMaterialObject>();
    /// <summary>
    /// Recipe rows pooled by position, reused and hidden the same way as the material rows.
    /// </summary>
    private List<YMUIMineralEnchantUpgradeItemObject>
                                                _CreatedItemObjects = new List<YMUIMineralEnchantUpgradeItemObject>();

    public void Initialize(YMUIMineralEnchantPopup UIMineralEnchantPopup)
    {
        _UIMineralEnchantPopup = UIMineralEnchantPopup;

        UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1500, "진화", YMLanguageType.Language));
        // A recipe can only be set here if it was chosen on an earlier visit. Otherwise the price
        // is applied when the list auto-selects a recipe in SetUpgradeListItem.
        if (_ComposeTableData != null)
        {
            UIBuyTypeObject.SetBuyType(_ComposeTableData.BuyType, _ComposeTableData.BuyValue);
        }

        if (UIItemView != null)
        {
            // Matches the viewport size to the main camera's orthographic size, so the scrolling
            // item view lines up with the screen.
            UIItemView.fullSize = Camera.main.orthographicSize;
        }

        if (_UIItemCardObject == null)
        {
            GameObject cardObject = NGUITools.AddChild(this.UpgradeCardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
            _UIItemCardObject = cardObject.GetComponent<YMUIItemCardObject>();
        }

        CreateUpgradeItemList();
    }

    /// <summary>
    /// Lists every upgrade recipe whose first required item is the selected card. Row objects are
    /// pooled by position and reused, and rows past the new count are hidden.
    /// </summary>
    private void CreateUpgradeItemList()
    {
        YMComposeTable composeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
        if (composeTable == null)
        {
            return;
        }

        YMItemTable itemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (itemTable == null)
        {
            return;
        }

        YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
        if (bagItemObject == null)
        {
            return;
        }

        int index = 0;
        YMUIMineralEnchantUpgradeItemObject itemObject = null;
        // If the selected card has changed since the recipe was chosen, the recipe is dropped so
        // the loop below picks a fresh one. Example: a recipe needing item 100 was chosen, then
        // card 200 is selected, so _ComposeTableData becomes null.
        if (_ComposeTableData != null && _ComposeTableData.NeedItemID[0] != bagItemObject.ItemID)
        {
            _ComposeTableData = null;
        }
        foreach (KeyValuePair<int, YMComposeTable.YMComposeTableData> kvp in composeTable.TableData)
        {
            if (kvp.Value.ComposeType != YMPacket.YMComposeType.YMCOT_UPGRADE)
            {
                continue;
            }

            if (kvp.Value.NeedItemID[0] != bagItemObject.ItemID)
            {
                continue;
            }

            // Only the first matching recipe is auto-selected. SetUpgradeListItem sets
            // _ComposeTableData, which makes this test false for every later match.
            if (_ComposeTableData == null)
            {
                SetUpgradeListItem(kvp.Value);
            }

            // index counts the matching recipes found so far. When it reaches the pool size a new
            // row is instantiated; otherwise the row at that position is reactivated.
            if (_CreatedItemObjects.Count <= index)
            {
                GameObject itemGameObject = NGUITools.AddChild(UpgradeParentObject.gameObject, UpgradeItemObjectPrefab);
                itemObject = itemGameObject.GetComponent<YMUIMineralEnchantUpgradeItemObject>();

                if (itemObject == null)
                {
                    YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Create Object Error!! [YMUIMineralEnchantTabUpgrade::CreateUpgradeItemList]");
                    return;
                }

                _CreatedItemObjects.Add(itemObject);
            }
            else
            {
                itemObject = _CreatedItemObjects[index];
                itemObject.gameObject.SetActive(true);
            }

            // The row receives only the ComposeID and looks the recipe up itself.
            itemObject.Initialize(this, kvp.Value.ComposeID);

            index++;
        }

        // Hides pooled rows beyond the number of matches. Example: with 5 pooled rows and 3
        // matches, rows 3 and 4 are hidden.
        for (int i = index; i < _CreatedItemObjects.Count; i++)
        {
            _CreatedItemObjects[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds one material row for each of the six NeedItemID slots of the chosen recipe that holds
    /// a positive id. Slot 0 is the selected card itself, so it appears as well.
    /// </summary>
    private void CreateMaterialObjectList()
    {
        if (_ComposeTableData == null)
        {
            return;
        }

        int index = 0;
        YMUIMineralEnchantUpgradeMaterialObject materialObject = null;
        for (int i = 0; i < 6; i++)
        {
            // Ids of zero or below mark empty slots and get no row. The row still receives slot
            // position i, so it reads the matching NeedItemCount. Example: ids {100,0,300,0,0,0}
            // give rows for slots 0 and 2, at pool positions 0 and 1.
            if (_ComposeTableData.NeedItemID[i] <= 0)
            {
                continue;
            }

            // Pooled material rows are reused by position. Extra rows from an earlier recipe that
            // needed more materials are hidden.
            if (_CreatedMaterialObjects.Count <= index)
            {
                GameObject materialGameObject = NGUITools.AddChild(MaterialParentObject.gameObject, MaterialObjectPrefab);
                materialObject = materialGameObject.GetComponent<YMUIMineralEnchantUpgradeMaterialObject>();

                if (materialObject == null)
                {
                    YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ERROR, "Create Object Error!! [YMUIMineralEnchantTabUpgrade::CreateMaterialObjectList]");
                    return;
                }

                _CreatedMaterialObjects.Add(materialObject);
            }
            else
            {
                materialObject = _CreatedMaterialObjects[index];
                materialObject.gameObject.SetActive(true);
            }

            materialObject.Initialize(this, _ComposeTableData.ComposeID, i);

            index++;
        }

        for (int i = index; i < _CreatedMaterialObjects.Count; i++)
        {
            _CreatedMaterialObjects[i].gameObject.SetActive(false);
        }

        // Runs after rows have been activated or hidden, so the grid lays out only the visible
        // rows.
        MaterialParentObject.Reposition();
    }

    /// <summary>
    /// Rebuilds the recipe list for the current selection. The chosen recipe is kept only when it
    /// still matches the selected card.
    /// </summary>
    public void Reset()
    {
        CreateUpgradeItemList();
    }

    /// <summary>
    /// Makes the given recipe the chosen one. Then it rebuilds the material rows, refreshes the
    /// result preview and refreshes the price. It does nothing when no card is selected.
    /// </summary>
    public void SetUpgradeListItem(YMComposeTable.YMComposeTableData ComposeTableData)
    {
        YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
        if (bagItemObject == null)
        {
            return;
        }

        _ComposeTableData = ComposeTableData;

        CreateMaterialObjectList();

        // The selected card's enchant is carried into the preview only when the result item has
        // the same grade. Example: a card with enchant 3 at grade 2 previews enchant 3 for a
        // grade-2 result, and 0 for a grade-3 result.
        byte composeEnchant = 0;
        if (bagItemObject.EnchantCount > 0)
        {
            YMItemTable itemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
            if (itemTable.TableData.ContainsKey(_ComposeTableData.ItemID) == true &&
                bagItemObject.ItemTableData.Grade == itemTable.TableData[_ComposeTableData.ItemID].Grade)
            {
                composeEnchant = bagItemObject.EnchantCount;
            }
        }
        _UIItemCardObject.SetCardItem(_ComposeTableData.ItemID, 1, composeEnchant, true);
        _UIItemCardObject.SetCardLevel(1, false);
        _UIItemCardObject.SetItemCount(0, false);

        if (_ComposeTableData != null)
        {
            UIBuyTypeObject.SetBuyType(_ComposeTableData.BuyType, _ComposeTableData.BuyValue);
        }
    }

    public void UpgradeItemClick()
    {
        if (_ComposeTableData == null)
        {
            return;
        }

        // Money is checked against the price the buy object displays, which SetUpgradeListItem set
        // from the recipe.
        if (YMUserDataManager.GetInstance().CheckMoney(UIBuyTypeObject.GetBuyType(), UIBuyTypeObject.GetBuyValue()) == false)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
            return;
        }

        YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
        if (bagItemObject == null)
        {
            return;
        }

        // Reset on every request, so the flag from an earlier upgrade cannot carry over.
        _IsEquipItem = false;
        if (YMUserDataManager.GetInstance().IsEquipItem(bagItemObject.ItemUniqueID) == true)
        {
            _IsEquipItem = true;
        }

        // The waiting overlay stays up until ComposeItemAck hides it.
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);

        YMPacket.YMMMPacketComposeReq req = new YMPacket.YMMMPacketComposeReq();
        req.m_ComposeID = _ComposeTableData.ComposeID;
        req.m_TargetItemUniqueID = bagItemObject.ItemUniqueID;

        YMPacket.YMMMPacketComposeAck ack = new YMPacket.YMMMPacketComposeAck();
        // Send later calls ComposeItemAck, either with the timeout flag or with the filled reply.
        MonoSingleton<YMMMServer>.Instance.Send(req, ack, ComposeItemAck);
    }

    private void ComposeItemAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        // The overlay is hidden before any other step, so it is cleared on the timeout path too.
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);

        if (TimeOut == true)
        {
            // On timeout, an item-list refresh is scheduled and the UI is left untouched.
            YMMMTimeOut.AddScheduleUserItemList();
            return;
        }

        YMPacket.YMMMPacketComposeAck ack = PacketBase as YMPacket.YMMMPacketComposeAck;

        // The shared network handler processes the reply before the bag is searched below for
        // m_ComposeItemUniqueID.
        YMNetworkCompose.ComposeItemAck(ack);
        
        if (ack.m_Result == YMPacket.YMMMPacketComposeAck.YMMMPacketResultType.SUCCESS)
        {
            YMBagItemObject bagItemObject = YMBagManager.GetInstance().GetBagItem(ack.m_ComposeItemUniqueID);
            if (bagItemObject != null)
            {
                _UIMineralEnchantPopup.SetSelectItemObject(bagItemObject);
            }

            _UIMineralEnchantPopup.SetInitializeTab();
            _UIMineralEnchantPopup.Reset();

            // If the consumed card was equipped, the new item's unique id is written into the
            // local equip slot for its equip type. YMUET_ITEM_MAX means there is no matching slot,
            // so nothing is written.
            if (_IsEquipItem == true && bagItemObject != null)
            {
                YMPacket.YMUserEquipType userEquipType = YMGlobalFunc.GetEquipTypeToUserEquipType(bagItemObject.ItemTableData.EquipType);
                if (userEquipType != YMPacket.YMUserEquipType.YMUET_ITEM_MAX)
                {
                    Shared.YMUserInfo userInfo = YMUserDataManager.GetInstance().UserInfo;
                    userInfo.EquipItem[(byte)userEquipType] = bagItemObject.ItemUniqueID;
                }
            }
        }
    }
}
