/*
 * Fills one row of a drop-chance list with an item icon, a name label with a count in parentheses,
 * and a percentage label. Initialize builds the icon child from the global icon prefab only once
 * and reuses it on later calls. It also places the icon's particles one sorting order below the
 * owning panel. When several item IDs are given, only the first is shown, and the localized text
 * of string 5601 is stripped from its name. In that case the icon also gets the random ability
 * badge.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class YMUIItemListObject : UnityEngine.MonoBehaviour 
{
    public UILabel                  ItemNameLabel;
    public GameObject               IconParentObject;
    public UILabel                  PersnetLabel;

    private UIPanel                 _Panel              = null;
    private YMUIIconObject          _UIIconObject       = null;

    public void Initialize( UIPanel InPanel, List<int> ItemIDs, int Count, float Percent )
    {
        _Panel = InPanel;

        // An empty list returns at once, so the labels keep their prefab text and no icon is
        // created.
        if ( 0 >= ItemIDs.Count )
        {
            return;
        }

        int chanceItemID        = 0;
        bool isSameAllRandomItem = false;
        // More than one ID marks the row as a group, but the row still shows only ItemIDs[0].
        if ( 1 < ItemIDs.Count )
        {
            chanceItemID = System.Convert.ToInt32(ItemIDs[0]);
            isSameAllRandomItem = true;
        } 
        else
        {
            chanceItemID = System.Convert.ToInt32(ItemIDs[0]);
        }

        YMItemTable itemTable = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;
        // An ID missing from the item table also returns before any label or icon is set.
        if ( false == itemTable.TableData.ContainsKey(chanceItemID) )
            return;

        if ( null == _UIIconObject )
        {
            GameObject newObject    = NGUITools.AddChild( IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab );
            _UIIconObject           = newObject.GetComponent<YMUIIconObject>();
            _UIIconObject.Setting(_Panel.sortingOrder, this.gameObject.layer);
            // Particles sit one order below the panel; for example, a panel order of 10 gives the
            // particles order 9.
            _UIIconObject.SetParticleSortingOrder(_Panel.sortingOrder-1);
        }

        StringBuilder tmpStringBuilder = new StringBuilder();
        if ( isSameAllRandomItem ) // 똑같은 아이템 다량 구매
        {
            string allRandomItemName    = YMDataManager.GetInstance().GetItemName(chanceItemID, YMLanguageType.Language);
            string extraString          = YMDataManager.GetInstance().GetString(5601, "굴착 증가", YMLanguageType.Language);            
            if ( false == string.IsNullOrEmpty(extraString))
            {
                // The group name is the item name with the localized text removed wherever it
                // occurs; an empty string 5601 leaves the name whole.
                string itemName = allRandomItemName.Replace( extraString, string.Empty );
                 tmpStringBuilder.Append(itemName);
            }
            else
            {
               tmpStringBuilder.Append(allRandomItemName); 
            }
        }
        else
        {
            tmpStringBuilder.Append(YMDataManager.GetInstance().GetItemName(chanceItemID, YMLanguageType.Language)); 
        }
        tmpStringBuilder.Append("(");   tmpStringBuilder.Append(Count); tmpStringBuilder.Append(")");
        ItemNameLabel.text       = tmpStringBuilder.ToString();
        // Setting Length to zero empties the same builder so it can be reused for the percentage
        // text.
        tmpStringBuilder.Length  = 0;

        //확률
        tmpStringBuilder.Append(YMDataManager.GetInstance().GetString(5600, "뽑기 확률:", YMLanguageType.Language));
        // The percentage is written with three decimals, so 1.5f becomes "1.500%" after the
        // localized prefix and a space.
        tmpStringBuilder.Append(" ");   tmpStringBuilder.Append(Percent.ToString("F3")); tmpStringBuilder.Append("%");
        PersnetLabel.text = tmpStringBuilder.ToString();

        YMBagItemObject itemInfoTemp    = new YMBagItemObject();
        itemInfoTemp.ItemID             = chanceItemID;
        // The icon is given a count of zero because the row's count is already shown in the name
        // label.
        itemInfoTemp.ItemCount          = 0;
        itemInfoTemp.ItemTableData      = itemTable.TableData[chanceItemID];
        _UIIconObject.SetItem( itemInfoTemp );        
        _UIIconObject.SetParticleScale(IconParentObject.transform.localScale.x);

        // 모든 장비 아이템
        if (isSameAllRandomItem)
        {
            _UIIconObject.SetAbilityIcon(Shared.YMAbilityIconType.YMAIT_RANDOM);
        }
    }
        
}
