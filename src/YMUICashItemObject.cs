/*
 * Fills one cash-shop row from its item-table row and the matching change-item row, and starts a
 * purchase request when tapped. The shop popup creates each row and calls Initialize once;
 * ItemClick does nothing until then.
 */
using UnityEngine;
using System.Text;

public class YMUICashItemObject : MonoBehaviour {

    public UILabel DescLabel;
    public UISprite ItemIcon;
    public UISprite BGSprite;
    public Color DefaultBGColor;
    public Color EventBGColor;
    public UISprite EventSprite;
    public UILabel EventSaleLabel;
    public UILabel TotoalCountLabel;

    private YMUICashShopPopup _UICashShopPopup;
    private YMItemTable.ItemTableData _ItemTableData;
    private YMChangeBuyItemTable.ChangeBuyItemTableData _ChangeBuyItemTableData;

    public void Initialize(int index, YMUICashShopPopup UICashShopPopup, YMItemTable.ItemTableData ItemTableData) {
        _UICashShopPopup = UICashShopPopup;
        _ItemTableData = ItemTableData;

        StringBuilder SB = new StringBuilder();
        SB.Append(YMDataManager.GetInstance().GetItemName(ItemTableData.ItemID, YMLanguageType.Language));
        SB.Append("\n");
        SB.Append(YMDataManager.GetInstance().GetItemName(ItemTableData.ItemID, YMLanguageType.Desc));
        // GetPrice returns an empty string when no localized price is stored, and the description
        // then ends after the item's description text.
        string Price = UICashShopPopup.GetPrice(ItemTableData.ItemID);
        if (Price != string.Empty) {
            SB.Append(" ");
            SB.Append(Price);
        }
        DescLabel.text = SB.ToString();

        ItemIcon.spriteName = "Icon_" + ItemTableData.ItemIcon;
        ItemIcon.MakePixelPerfect();

        YMChangeBuyItemTable ChangeBuyTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_CHANGE_ITEM) as YMChangeBuyItemTable;
        // The row is looked up by ItemID with no presence check, so every cash item shown here is
        // expected to have a change-item row.
        _ChangeBuyItemTableData = ChangeBuyTable.TableData[ItemTableData.ItemID];

        if (_ChangeBuyItemTableData.IsEvent) {
            BGSprite.color = EventBGColor;
            EventSaleLabel.gameObject.SetActive(true);
            EventSprite.gameObject.SetActive(true);
            EventSaleLabel.text = string.Format(YMDataManager.GetInstance().GetString(4861, "[Event] + {0}% 추가 지급", YMLanguageType.Language), _ChangeBuyItemTableData.EventSalePersnet);
        }
        else {
            BGSprite.color = DefaultBGColor;
            EventSaleLabel.gameObject.SetActive(false);
            EventSprite.gameObject.SetActive(false);
        }

        // Setting Length to zero reuses the builder. For a ChangeValue of 500 the label reads "+
        // 500".
        SB.Length = 0;
        SB.Append("+ ");
        SB.Append(_ChangeBuyItemTableData.ChangeValue);
        TotoalCountLabel.text = SB.ToString();
    }

    public void ItemClick() {
        if (null == _ItemTableData) {
            return;
        }
        // Only the ItemID is passed to the plugin manager's payload request.
        YMPluginsManager.GetInstance().DeveloperPayloadReq(_ItemTableData.ItemID);
    }
}
