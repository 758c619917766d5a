/*
 * Displays one random box in the cash shop and opens a list of its possible contents on click.
 * Initialize creates an icon under UIIconParentObject and shows the name and level-limit note.
 * When the row is a change-buy item whose entry has type YMCT_SHOW_ITEM_LIST, it also shows the
 * entry's count and finds the random-table index of the item named by Param0. ItemClick builds an
 * item-list popup from that random box table entry, carrying the box's id and level-limit state.
 */
using UnityEngine;
using Shared;

public class YMUIRandomBoxObject : MonoBehaviour
{
	public GameObject 			UIIconParentObject							= null;
	public UILabel 				ItemNameLabel								= null;
	public UILabel				LimitLabel 									= null;
	public UILabel				ItemCountLabel 								= null;
	public YMUIBuyTypeObject               UIBuyTypeObject                     = null;


	private YMUICashShopPopup _UICashShopPopup		= null;
	private YMItemTable.ItemTableData _ItemTableData			= null;
	private YMUIIconObject 		_UIIconObject 					= null;
	/// <summary>
	/// True only when Initialize found the player below BuyLevelLimit; forwarded to the list popup.
	/// </summary>
	private bool _IsBuyLimit=false;
	/// <summary>
	/// Stays 0 unless a show-list entry and its Param0 item are both found; if 0 is not a random
	/// box key, the popup opens with an empty list.
	/// </summary>
	private int _RandomTableIndex=0;

	public void Initialize(int index, YMUICashShopPopup UICashShopPopup,YMItemTable.ItemTableData ItemTableData)
	{
		_UICashShopPopup 		= UICashShopPopup;
		_ItemTableData			= ItemTableData;

		// Each call adds a new icon child, so calling Initialize twice leaves two icons.
		GameObject fObject 		= NGUITools.AddChild(UIIconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
		_UIIconObject 			= fObject.GetComponent<YMUIIconObject>();
		
		ItemNameLabel.text		= YMDataManager.GetInstance().GetItemName(_ItemTableData.ItemID, YMLanguageType.Language);	
		
		// The builder is reused for the count label and cleared there with Length = 0.
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		int playerLevel = YMUserDataManager.GetInstance().UserInfo.Level;
		if(playerLevel < _ItemTableData.BuyLevelLimit)
		{
			_IsBuyLimit=true;
			builder.Append(YMDataManager.GetInstance().GetString(4871,"구매 레벨 제한: ",YMLanguageType.Language));
			builder.Append(_ItemTableData.BuyLevelLimit);
			LimitLabel.text = builder.ToString();
		}
		else
			LimitLabel.text = string.Empty;

		// Shown on the icon; stays 0 when the row is not a show-list change-buy item.
		int buyCount=0;
		if(_ItemTableData.IsChangeBuyItem)
		{
			YMChangeBuyItemTable t = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHANGE_ITEM) as YMChangeBuyItemTable;
			if(t.TableData.ContainsKey(ItemTableData.ItemID) && (int)t.TableData[ItemTableData.ItemID].ChangeType ==(int)YMPacket.YMChangeType.YMCT_SHOW_ITEM_LIST)
			{
				// Param0 names another item whose RandomTableIndex supplies the contents, and
				// ChangeValue is shown as "+N"; e.g. 5 gives "+5".
				int showItemID=t.TableData[ItemTableData.ItemID].Param0;
				buyCount=t.TableData[ItemTableData.ItemID].ChangeValue;
				builder.Length=0;
				builder.Append("+");
				builder.Append(buyCount);
				ItemCountLabel.text=builder.ToString();
				YMItemTable it = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
				if(it.TableData.ContainsKey(showItemID))
				{
					_RandomTableIndex=it.TableData[showItemID].RandomTableIndex;
				}
			}
		}
		// The icon shows the box's own ItemID, not the Param0 item.
		_UIIconObject.SetItem(ItemTableData.ItemID, buyCount, 0, true, false );
		_UIIconObject.SetItemGrade(YMItemGrade.GRADE_NONE, false );
		_UIIconObject.SetItemLevel( 0,false );
		
		UIBuyTypeObject.SetBuyType((YMPacket.YMStoreBuyType) _ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue );
	}
	
	public void ItemClick()
	{
		if(_ItemTableData == null)
			return;

		YMUIItemListPopupInfo popup = new YMUIItemListPopupInfo();
		popup.Title=YMDataManager.GetInstance().GetItemName(_ItemTableData.ItemID, YMLanguageType.Language);
		popup.BuyItemID=_ItemTableData.ItemID;
		popup.IsBossBox=false;
		popup.IsBuyLimit=_IsBuyLimit;
		popup.LevelLimit=_ItemTableData.BuyLevelLimit;

		YMRandomBoxTable t = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_RANDOM_BOX) as YMRandomBoxTable;
		// When the index has no entry, the popup is still opened, with no items listed.
		if(t.TableData.ContainsKey(_RandomTableIndex))
		{
			YMRandomBoxTable.YMRandomBoxTableData rb = t.TableData[_RandomTableIndex];
			for(int i=0;i<rb.RandomBoxInfos.Count;++i)
			{
				// One list entry per RandomBoxInfos element, carrying its item ids, count and
				// percent in table order.
				popup.ItemIDList.Add(new YMUIItemListInfo(rb.RandomBoxInfos[i].ItemIDs,rb.RandomBoxInfos[i].ItemCount,rb.RandomBoxInfos[i].ItemPercent));
			}
		}
		YMUIPopupManager.GetInstance().Popup(popup);

	}
}
