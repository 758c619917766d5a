/*
 * Applies server-sent changes to the client's item table. For each entry whose item ID is already
 * in the table, StoreBuyValue and IsStoreOpen are overwritten; IDs not in the table are ignored
 * and no entries are added.
 */
#region USING

using Shared;

#endregion

public class YMNetworkTable
{
    #region ## Table part ##
    public static void TableItemUpdateAck(YMPacket.YMMMTableItemUpdateAck MMTableItemUpdateAck)
    {
        YMItemTable kItemTalbe = (YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable);
        // A missing item table (the as cast gives null) returns without applying any update.
        if(kItemTalbe == null)
        {
            return;
        }
        
        for (int iPos = 0; iPos < MMTableItemUpdateAck.m_TableItemUpdateInfos.Count; iPos++ )
        {
            YMPacket.YMPacketTableItemUpdateInfo kInfo = MMTableItemUpdateAck.m_TableItemUpdateInfos[iPos];

            if(kItemTalbe.TableData.ContainsKey(kInfo.m_ItemID) == true)
            {
                kItemTalbe.TableData[kInfo.m_ItemID].StoreBuyValue = kInfo.StroeBuyValue;
                kItemTalbe.TableData[kInfo.m_ItemID].IsStoreOpen = kInfo.IsStoreOpen;
            }
        }
    }
    #endregion
}
