/*
 * Shows a popup that lists what a purchasable box can contain and lets the user buy it.
 * YMUIItemListPopupInfo carries the title, one YMUIItemListInfo per row, the box's item ID and its
 * purchase restrictions. Initialize sets the price widget from the item table and creates one
 * YMUIItemListObject per row under the grid. BuyItemClick checks money, then the boss-capture
 * restriction, then the level restriction, and finally asks for confirmation. A yes answer calls
 * BuyRandomBox to send a buy request for one box, and BuyItemResult hands the reply to the shop
 * handler and logs a retention event on success.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the list: the item IDs it stands for, the count shown in parentheses and the chance
/// in percent.
/// </summary>
public struct YMUIItemListInfo
{
    public List<int> ItemIDs;
    public int ItemCount;
    public float Perset;

    public YMUIItemListInfo( List<int> InItemIDs, int InItemCount, float InPercent )
    {
        ItemIDs     = InItemIDs;
        ItemCount   = InItemCount;
        Perset      = InPercent;
    }
}

public class YMUIItemListPopupInfo : YMUIPopupInfo 
{
    public string Title;
    public List<YMUIItemListInfo> ItemIDList = new List<YMUIItemListInfo>();
    
    /// <summary>
    /// Any value of zero or below means nothing can be bought: no price is set, and BuyItemClick
    /// returns at once.
    /// </summary>
    public int BuyItemID = -1;
    /// <summary>
    /// IsBuyLimit gates both restriction checks in BuyItemClick; IsBossBox then selects the capture
    /// message, and a LevelLimit above zero selects the level message.
    /// </summary>
    public bool IsBuyLimit = false;  // 구매 가능 보스 포획
    public bool IsBossBox = false;
    public int LevelLimit = 0;
    public string MonsterName;

    public YMUIItemListPopupInfo() : base( Shared.YMPopupType.YMPT_ITEM_LIST, YMUIPopupLayer.DEFAULT )
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupItemListPrefab;
    }
    
}

public class YMUIItemListPopup : YMUIPopup
{
	private YMUIItemListPopupInfo					_UIPopupInfo			= null;
    private List<YMBagItemObject>					_Items					= new List<YMBagItemObject>();

    public UILabel                                  TitleLabel              = null;
    public GameObject                               ItemObjectPrefab        = null;
    public UIGrid                                   ItemParentObject        = null;
    public YMUIBuyTypeObject                        UIBuyTypeObject         = null;
    public UIPanel                                  Panel                   = null;
	
    public override void Initialize( YMUIPopupInfo UIPopupInfo )
	{        
        base.Initialize( UIPopupInfo );
		// Initialize expects a YMUIItemListPopupInfo, and every field read below comes from it.
		_UIPopupInfo = UIPopupInfo as YMUIItemListPopupInfo;
        
        TitleLabel.text = _UIPopupInfo.Title;
        
        if(0 < _UIPopupInfo.BuyItemID)
        {
            YMItemTable itemTable = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;
            // Without the item table the method returns before UpdateItems, so no rows are built.
            if ( null == itemTable ) { return; }
            if ( itemTable.TableData.ContainsKey(_UIPopupInfo.BuyItemID) )
            {
                YMItemTable.ItemTableData itemTableData = itemTable.TableData[_UIPopupInfo.BuyItemID];
                // This buy type and value are what BuyItemClick later reads back from
                // UIBuyTypeObject for the money check.
                UIBuyTypeObject.SetBuyType( (YMPacket.YMStoreBuyType)itemTableData.StoreBuyType, itemTableData.StoreBuyValue );
            }
        }
        
        UpdateItems();        
	}

    private void UpdateItems()
    {
        // Rows are only ever added here; it is called only from Initialize, so no earlier rows
        // need clearing.
        for ( int i = 0; i < _UIPopupInfo.ItemIDList.Count; ++i )
        {          
            GameObject newItemObject = NGUITools.AddChild( ItemParentObject.gameObject, ItemObjectPrefab );
            YMUIItemListObject itemListObject = newItemObject.GetComponent<YMUIItemListObject>();
            itemListObject.Initialize( Panel, _UIPopupInfo.ItemIDList[i].ItemIDs, _UIPopupInfo.ItemIDList[i].ItemCount, _UIPopupInfo.ItemIDList[i].Perset );            
        }
    }

    public void BuyItemClick()
    {
        if ( 0 >= _UIPopupInfo.BuyItemID )
            return;       

        //골드, 루비체크.
        
        if ( false == YMUserDataManager.GetInstance().CheckMoney(UIBuyTypeObject.GetBuyType(),UIBuyTypeObject.GetBuyValue() ))
        {
            YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString( 9019, "금액이 부족합니다.", YMLanguageType.Language ), false );
            return;            
        }

        // Money is checked before these restrictions, so a user short of funds sees only the money
        // message. A restricted boss box stops here before the level check is reached.
        if ( true == _UIPopupInfo.IsBuyLimit && _UIPopupInfo.IsBossBox )
        {
            // <몬스터 이름>  포획 후 구매 가능합니다.
           
            StringBuilder isCaptureBuyString = new StringBuilder();
            isCaptureBuyString.Append(_UIPopupInfo.MonsterName);
            isCaptureBuyString.Append( " " );
            isCaptureBuyString.Append(YMDataManager.GetInstance().GetString( 4863, "포획 후 구매 가능합니다.", YMLanguageType.Language)); 
            YMUIPopupManager.GetInstance().MiniMessageBox( isCaptureBuyString.ToString(), false );
            return;
        }

        // 유저 레벨 제한..
        if ( true == _UIPopupInfo.IsBuyLimit && 0 < _UIPopupInfo.LevelLimit )
        {
            // String 9033 is a format string whose {0} receives LevelLimit; a limit of 20, for
            // example, puts 20 in the message.
            YMUIPopupManager.GetInstance().MiniMessageBox( string.Format( YMDataManager.GetInstance().GetString( 9033, "유저 레벨 {0} 이상 구매 가능합니다.", YMLanguageType.Language ), _UIPopupInfo.LevelLimit), false);           
            return;
        }
        

        // BuyRandomBox runs only as the confirmation's yes callback, and no callback is passed for
        // the other answer.
        YMUIPopupManager.GetInstance().MessageBoxYesOrNo( YMDataManager.GetInstance().GetString( 34, "알림", YMLanguageType.Language ),
                                                          YMDataManager.GetInstance().GetString( 9031, "정말로 구입하시겠습니까?", YMLanguageType.Language ),
                                                          BuyRandomBox, null,
                                                          false);
    }

    private void BuyRandomBox(UnityEngine.GameObject Object)
    {
        // The waiting indicator stays visible until BuyItemResult hides it.
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);

        YMPacket.YMMMPacketBuyItem request = new YMPacket.YMMMPacketBuyItem();
        // BuyItemID was already checked to be positive in BuyItemClick before the confirmation.
        request.m_ItemID         = _UIPopupInfo.BuyItemID;
        request.m_ItemCount      = 1; // 랜덤 박스는 항상 1개..
        
        YMPacket.YMMMPacketBuyItemAck ack = new YMPacket.YMMMPacketBuyItemAck();
        // The server's reply, or a timeout, is delivered to BuyItemResult.
        MonoSingleton<YMMMServer>.Instance.Send(request, ack, BuyItemResult);       
    }

	public void BuyItemResult(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
		if (TimeOut)
		{
            YMMMTimeOut.AddScheduleUserItemList();
			return;
		}
		
		YMPacket.YMMMPacketBuyItemAck packet = PacketBase as YMPacket.YMMMPacketBuyItemAck;
        // The shop handler receives every non-timeout reply, whatever its result; only a
        // successful reply also adds a retention log below.
        YMNetworkShop.BuyItemResult(packet);

		if (packet.m_Result == YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS)
		{
            YMItemTable itemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
            // The reply's item ID is used directly as a table key. A boss-box store type logs the
            // boss event, and every other store type logs the random-box event.
            if (itemTable.TableData[packet.m_ItemID].StoreType == Shared.YMStoreType.STORE_BOSS_BOX)
            {
                YMIgawManager.Retention(YMIGADefine.BuyBossBox, packet.m_ItemID.ToString());
            }
            else
            {
				YMIgawManager.Retention(YMIGADefine.BuyRandomBox, packet.m_ItemID.ToString());
            }
		}
	}
}
