/*
 * Displays one card read-only from the ItemID, ItemCount, ItemLevel and EnchantCount given in
 * YMUICardInfoPopupInfo. Initialize looks the item up in the item table, then adds a character
 * card for character items and an item card for all others. For store items, the level comes from
 * the table, and the cost-max flag is set when the item has no enchant table row. For other items,
 * the given level is used, and the flag is set when that level equals the grade's maximum in the
 * item exp table.
 */
using UnityEngine;
using YMDebugDLL;
using YMPacket;
using Shared;

public class YMUICardInfoPopupInfo : YMUIPopupInfo
{
    public int ItemID;
    public int ItemCount;
    public int ItemLevel;
    public int EnchantCount;
    
    public YMUICardInfoPopupInfo()
        : base(YMPopupType.YMPT_CARD_INFO, YMUIPopupLayer.DEFAULT)
    {
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupCardInfoPrefab;
    }

 
}

public class YMUICardInfoPopup : YMUIPopup
{
    YMUICardInfoPopupInfo _UIPopupInfo;

    public UIPanel Panel;
    public GameObject ParentObject;

    YMUIItemCardObject _UIItemCardObject;
    YMUICharacterCardObject _UICharacterCardObject;

    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);

        _UIPopupInfo = UIPopupInfo as YMUICardInfoPopupInfo;

        YMItemTable Table = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        // If the item table or the item row is missing, the popup stays open with no card added.
        if(Table == null)
        {
            return;
        }

        if(!Table.TableData.ContainsKey(_UIPopupInfo.ItemID))
        {
            return;
        }

        YMItemTable.ItemTableData TableData = Table.TableData[_UIPopupInfo.ItemID];

        if (TableData.ItemType == YMItemType.YMIT_CHARACTER)
        {
            GameObject CardObj = NGUITools.AddChild(ParentObject, YMGlobalUI.GetInstance().CharacterCardObjectPrefab);
            _UICharacterCardObject = CardObj.GetComponent<YMUICharacterCardObject>();
            _UICharacterCardObject.Setting(Panel.sortingOrder, this.gameObject.layer);
            _UICharacterCardObject.SetCardItem(_UIPopupInfo.ItemID);
            // Character cards use only the ID and level; count and enchant are not shown.
            _UICharacterCardObject.SetCardLevel(_UIPopupInfo.ItemLevel);
        }
        else
        {
            GameObject CardObj = NGUITools.AddChild(ParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
            _UIItemCardObject = CardObj.GetComponent<YMUIItemCardObject>();
            _UIItemCardObject.Setting(Panel.sortingOrder, this.gameObject.layer);

            // Defaults that only the store-item branch changes; the other branch uses the info's
            // level and a computed flag instead.
            int ItemLevel = 1;
            bool CostMaxOff = false;
            
            if(TableData.StoreType == YMStoreType.STORE_ITEM)
            {
                // Store items show the table's level, so the ItemLevel passed in the info is
                // ignored here.
                ItemLevel = TableData.ItemLevel;
                YMEnchantTable EnchantTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ENCHANT) as YMEnchantTable;
                if (!EnchantTable.TableData.ContainsKey(_UIPopupInfo.ItemID))
                {
                    CostMaxOff = true;
                }

                _UIItemCardObject.SetCardItem(_UIPopupInfo.ItemID, ItemLevel, _UIPopupInfo.EnchantCount, true);
                _UIItemCardObject.SetCardLevel(ItemLevel, CostMaxOff);
                _UIItemCardObject.SetItemCount(_UIPopupInfo.ItemCount, true);
            }
            else
            {
                YMItemExpTable ExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
                // Gets the max-level row for this grade. For example, with max level 5, a given
                // level of 5 calls SetCardLevel(5, true), and a given level of 3 calls it with
                // false.
                YMItemExpTable.ItemExpTableData ExpTableData = ExpTable.GetMaxLevel(TableData.Grade);

                _UIItemCardObject.SetCardItem(_UIPopupInfo.ItemID, _UIPopupInfo.ItemLevel, _UIPopupInfo.EnchantCount, true);

                if (ExpTableData.Level == _UIPopupInfo.ItemLevel)
                {
                    _UIItemCardObject.SetCardLevel(_UIPopupInfo.ItemLevel, true);
                }
                else
                {
                    _UIItemCardObject.SetCardLevel(_UIPopupInfo.ItemLevel, false);
                }
                _UIItemCardObject.SetItemCount(_UIPopupInfo.ItemCount, false);
            }
        }
    }
}
