/*
 * Shows one row in the map information popup: item name, icon, a sell price for sellable resource
 * pieces, and a buy button. Initialize creates the icon child once and moves it to this row's
 * layer. It also points any UIDragCamera on the row at the popup's draggable camera. BuyItemClick
 * closes the map popup and opens the cash shop, on the random-box tab for random boxes or on the
 * cash tab for item ID 2.
 */
using UnityEngine;

public class YMUIMapInfoItemObject : UnityEngine.MonoBehaviour
{    
    public UILabel                  ItemNameLabel       = null;
    public GameObject               IconParentObject    = null;
    public UILabel                  SellPriceLabel      = null;
    public GameObject               BuyButton           = null;

    private YMUIMapInfoPopup        _UIMapInfoPopup     = null;
    private YMUIIconObject          _UIIconObject       = null;
    private YMItemTable.ItemTableData _ItemTableData = null;
    public void Initialize( YMUIMapInfoPopup UIMapInfoPopup, int ItemID )
    {
        _UIMapInfoPopup = UIMapInfoPopup;
        
        YMItemTable itemTable = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;
        // An unknown ID returns before _ItemTableData, the labels or the icon are set by this
        // call.
        if ( false == itemTable.TableData.ContainsKey(ItemID) )
            return;
        _ItemTableData = itemTable.TableData[ ItemID ];

        if ( null == _UIIconObject )
        {
            GameObject newObject    = NGUITools.AddChild( IconParentObject.gameObject, YMGlobalUI.GetInstance().IconObjectPrefab );
            _UIIconObject           = newObject.GetComponent<YMUIIconObject>();

            // The new icon and all its children are moved to the row's layer.
            YMGlobalFunc.SetLayerRecursively( _UIIconObject.gameObject, this.gameObject.layer );

            UIDragCamera dragCamera = this.gameObject.GetComponent<UIDragCamera>();
            if( null != dragCamera )
                dragCamera.draggableCamera = _UIMapInfoPopup.ItemDraggableCamera;
        }
        

        ItemNameLabel.text = YMDataManager.GetInstance().GetItemName(ItemID, YMLanguageType.Language);
        _UIIconObject.SetItem( ItemID, 0, 0, true, false );
        _UIIconObject.SetItemGrade( _ItemTableData.Grade, false );
        _UIIconObject.SetItemLevelExp( _ItemTableData.Grade, 0, false);
        _UIIconObject.SetParticleScale(IconParentObject.transform.localScale.x);

        // A price is shown only for resource pieces flagged IsStoreSell. "#,##0" groups digits, so
        // 1500 shows as "1,500".
        if(_ItemTableData.ItemType == YMPacket.YMItemType.YMIT_RESOURCES_PIECE &&
           _ItemTableData.IsStoreSell)
        {
            SellPriceLabel.gameObject.SetActive(true);
            SellPriceLabel.text = string.Format(YMDataManager.GetInstance().GetString(5453, "판매가격: {0}", YMLanguageType.Language), _ItemTableData.StoreSellPrice.ToString("#,##0"));
        }
        else
        {
            SellPriceLabel.gameObject.SetActive(false);
        }

        // The button is shown for the same two cases BuyItemClick handles, so a visible button
        // always opens a shop tab.
        if( _ItemTableData.ItemType == YMPacket.YMItemType.YMIT_RANDOM_BOX ||
            _ItemTableData.ItemID == 2 )
        {
            BuyButton.SetActive(true);
        }
        else
        {
            BuyButton.SetActive(false);
        }
    }

    public void BuyItemClick()
    {
        // Random boxes are checked first, so item ID 2 reaches the cash tab only if it is not a
        // random box.
        if( _ItemTableData.ItemType == YMPacket.YMItemType.YMIT_RANDOM_BOX )
        {
            _UIMapInfoPopup.ClosePopup();
            YMUICashShopPopupInfo popupInfo = new YMUICashShopPopupInfo();
            popupInfo.SelectTab = YMCashShopTab.RANDOM_BOX;
            YMUIPopupManager.GetInstance().Popup(popupInfo);
        }
        else if( _ItemTableData.ItemID == 2 )
        {
            _UIMapInfoPopup.ClosePopup();
            YMUICashShopPopupInfo popupInfo = new YMUICashShopPopupInfo();
            popupInfo.SelectTab = YMCashShopTab.CASH;
            YMUIPopupManager.GetInstance().Popup(popupInfo);
        }
    }
}
