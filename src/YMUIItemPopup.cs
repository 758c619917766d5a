/*
 * Lists the item-table entries chosen by the popup info's EquipType, sorted by StoreOrder, with
 * one YMUIItemItemCardObject per entry. Cards are created lazily, reused by position, and
 * re-initialized with the matching bag entry on every bag change. The BagChange subscription taken
 * in Initialize is removed in DestoryPopup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using YMPacket;

public class YMUIItemPopup : YMUIPopup
{
    private YMUIItemPopupInfo                     _UIPopupInfo              = null;

    // Item 
    private List<YMItemTable.ItemTableData>       _TypeItems                = new List<YMItemTable.ItemTableData>();
    /// <summary>
    /// Parallel to _TypeItems by position. It only grows, and surplus cards are hidden instead of
    /// destroyed.
    /// </summary>
    private List<YMUIItemItemCardObject>          _CreatedItemCardObject    = new List<YMUIItemItemCardObject>();
    
    public UILabel                                TitleLabel                = null;
    public GameObject                             CardItemObjetPrefab       = null;
    public GameObject                             EtcCardItemObjetPrefab    = null;    
    public UIGrid                                 ParentObject              = null;
    public UIButton                               CloseButton               = null;

    /// <summary>
    /// Reassigned to the first card's buy button after each refresh.
    /// </summary>
    public UIButton                               DefultBuyItemButton       = null;
 


    /// <summary>
    /// Raised by a card when a purchase reply arrives, and cleared again on Initialize.
    /// </summary>
    public bool                                   IsBuyCompletion     = false;


    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = UIPopupInfo as YMUIItemPopupInfo;

        //타이틀
        TitleLabel.text = YMDataManager.GetInstance().GetString(1250, "아이템", YMLanguageType.Language);

        // Item Type으로 담아 놓는다...
        InitializeItemType();

        UpdateBagItem();
        // The initial fill runs first, then later bag changes redraw the cards. Without the
        // matching Remove in DestoryPopup, the bag manager would keep calling into this popup
        // after it closes.
        EventDelegate.Add(YMBagManager.GetInstance().BagChange, UpdateBagItem);
        
        IsBuyCompletion = false;
    }

    protected override void DestoryPopup()
    {
        EventDelegate.Remove(YMBagManager.GetInstance().BagChange,  UpdateBagItem);
        base.DestoryPopup();
    }

    /// <summary>
    /// Filters the whole item table into _TypeItems. With NONE selected, both the usable-item type
    /// and an empty equip type are required. Otherwise only the equip type is compared, whatever
    /// the item type is.
    /// </summary>
    private void InitializeItemType()
    {
        YMItemTable itemTable = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;

        foreach ( var index in itemTable.TableData )
        {
            if ( _UIPopupInfo.EquipType == YMEquipType.YMUET_EQUIP_NONE )
            {
                if ( index.Value.ItemType      == YMPacket.YMItemType.YMIT_USE_ITEM &&
                     index.Value.EquipType     == YMEquipType.YMUET_EQUIP_NONE ) 
                {
                    _TypeItems.Add( index.Value );
                }
            }
            else
            {
                if ( index.Value.EquipType == _UIPopupInfo.EquipType )
                {
                    _TypeItems.Add( index.Value );
                }            
            }
        }

        // Ascending StoreOrder, so orders 3, 1, 2 are listed as 1, 2, 3.
        _TypeItems.Sort( delegate( YMItemTable.ItemTableData x, YMItemTable.ItemTableData y)
                                 {
                                     return x.StoreOrder.CompareTo(y.StoreOrder);
                                 } );
    }

    /// <summary>
    /// Walks _TypeItems and, for each one, uses the existing card at that position or creates one.
    /// The etc prefab is used for the NONE listing and the card prefab for equipment, and each card
    /// gets the bag's matching entry for that item ID.
    /// </summary>
    private void UpdateBagItem()
    {        
        int index = 0;
        for( int i = 0; i < _TypeItems.Count; ++i )
        {
            var sameItem = YMBagManager.GetInstance().GetSameItem(_TypeItems[i].ItemID);    

            if ( index >= _CreatedItemCardObject.Count )
            {
                GameObject newItemObject = null;

                if ( _UIPopupInfo.EquipType == YMEquipType.YMUET_EQUIP_NONE )
                {
                    newItemObject = NGUITools.AddChild( ParentObject.gameObject, EtcCardItemObjetPrefab );   
                }
                else
                {
                    newItemObject = NGUITools.AddChild( ParentObject.gameObject, CardItemObjetPrefab );
                }
                YMUIItemItemCardObject itemItemCardObject = newItemObject.GetComponent<YMUIItemItemCardObject>();
                if ( itemItemCardObject != null )
                {
                    itemItemCardObject.Initialize(this,  _TypeItems[i].ItemID, sameItem );
                    _CreatedItemCardObject.Add(itemItemCardObject);
                }
                else
                {                      
                    YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLT_Error, "Create Card Item Error!! [YMUIItemPopup::UpdateItems]"); 
                }
            }
            else
            {
                // Reactivated in case an earlier refresh hid it as surplus.
                _CreatedItemCardObject[index].gameObject.SetActive(true);
                _CreatedItemCardObject[index].Initialize( this, _TypeItems[i].ItemID, sameItem );    
            }
            
            index++;
        }

        // 기본 구입 버튼..
        if( 0 < _CreatedItemCardObject.Count )
        {
            DefultBuyItemButton = _CreatedItemCardObject[0].BuyButton;
        }
        
        // Cards beyond the current item count are hidden so they can be reused later.
        for( int i = index; i < _CreatedItemCardObject.Count; ++i )
        {
            _CreatedItemCardObject[i].gameObject.SetActive(false);    
        }

        // Makes the grid lay out again after cards were added, shown or hidden.
        ParentObject.Reposition();        
    }
}
