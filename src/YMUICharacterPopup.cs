/*
 * Builds the character list popup with one card per character type, each showing the item the
 * player owns for that type or else the lowest-grade item. UpdateItems maps owned characters by
 * item ID, picks one item row per type from the item table's character rows, then fills the cards
 * in order, creating new ones only when the pool runs short. Initialize draws the list and
 * subscribes UpdateItems to the user data's CharacterChange event, and DestoryPopup removes that
 * subscription before the base teardown.
 */
using UnityEngine;
using Shared;
using YMPacket;
using YMDebugDLL;
using System.Collections.Generic;


public class YMUICharacterPopupInfo : YMUIPopupInfo
{
    public YMUICharacterPopupInfo()
        : base(YMPopupType.YMPT_CHARACTER, YMUIPopupLayer.MIDDLE)
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupCharactersPrefab;
    }
}

public class YMUICharacterPopup : YMUIPopup
{
    YMUICharacterPopupInfo _UIPopupInfo = null;

    public GameObject CharacterCardObjetPrefab;
    public UIGrid      ParentObject;

    /// <summary>
    /// Card pool kept across redraws; the nth chosen type goes to the nth card.
    /// </summary>
    List<YMUICharacterCardPopupObject> _CreatedCharacterCardPopupObject = new List<YMUICharacterCardPopupObject>();
   
    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
            
        _UIPopupInfo = UIPopupInfo as YMUICharacterPopupInfo;

        UpdateItems();

        EventDelegate.Add(YMUserDataManager.GetInstance().CharacterChange, UpdateItems);
    }

    protected override void DestoryPopup()
    {
        // Removed before teardown so that CharacterChange no longer calls UpdateItems on this
        // popup.
        EventDelegate.Remove(YMUserDataManager.GetInstance().CharacterChange, UpdateItems);

        base.DestoryPopup();
    }

    void UpdateItems()
    {
        YMItemTable YMItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;

        // Owned characters keyed by item ID; a second character with the same item ID is logged
        // and skipped, so the first one enumerated wins.
        Dictionary<int, YMPacketCharacterInfo> HaveDictionary = new Dictionary<int, YMPacketCharacterInfo>();
        
        Dictionary<long, YMPacketCharacterInfo> CharacterList = YMUserDataManager.GetInstance().CharacterList;
        
        foreach (var CharacterData in CharacterList)
        {
            if (HaveDictionary.ContainsKey(CharacterData.Value.ItemID) == false)
            {
                HaveDictionary.Add(CharacterData.Value.ItemID, CharacterData.Value);
            }
            else
            {
                YMDebug.Log(YMLogType.YMLogType_Warning, "동일한 캐릭터가 두개?? ItemID: " + CharacterData.Value.ItemID);
            }
        }

        YMCharacterTable CharacterTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER) as YMCharacterTable;
        
        Dictionary<YMCharacterType, YMItemTable.ItemTableData> CharacterItemTableDatas = new Dictionary<YMCharacterType, YMItemTable.ItemTableData>();

        foreach (YMItemTable.ItemTableData TableData in YMItemTable.Characters)
        {
            // Item rows whose CharacterID has no character table row are skipped.
            if (CharacterTable.TableData.ContainsKey(TableData.CharacterID) == false)
            {
                continue;
            }
            
            YMCharacterTable.CharacterTableData CharacterData = CharacterTable.TableData[TableData.CharacterID];

            // Per character type an owned item always wins; otherwise the lowest grade is kept.
            if (CharacterItemTableDatas.ContainsKey(CharacterData.CharacterType))
            {
                if (HaveDictionary.ContainsKey(TableData.ItemID))
                {
                    CharacterItemTableDatas[CharacterData.CharacterType] = TableData;
                }
                else
                {
                    // Example: for one type with grade values 3, then 1, then 2 and none owned,
                    // the grade 1 row is kept; if the grade 2 row is owned it replaces it, and no
                    // later unowned row can displace it. If two rows of one type are owned, the
                    // later one wins.
                    if (HaveDictionary.ContainsKey(CharacterItemTableDatas[CharacterData.CharacterType].ItemID) == false &&
                        CharacterItemTableDatas[CharacterData.CharacterType].Grade > TableData.Grade)
                    {
                        CharacterItemTableDatas[CharacterData.CharacterType] = TableData;
                    }
                }
            }                
            else
            {
                CharacterItemTableDatas.Add(CharacterData.CharacterType, TableData);
            }
        }

        int Count = 0;
        foreach (var CharacterItemData in CharacterItemTableDatas)
        {
            YMItemTable.ItemTableData ItemTableData = CharacterItemData.Value;

            YMPacketCharacterInfo PacketCharacterInfo = null;
            // Unowned items pass null character info, which puts the card into summon mode.
            if(HaveDictionary.ContainsKey(ItemTableData.ItemID) == true)
            {
                PacketCharacterInfo = HaveDictionary[ItemTableData.ItemID];
            }
                     
                        
            if (Count >= _CreatedCharacterCardPopupObject.Count)    //인벤토리 오브젝트를 생성해준다.
            {
                GameObject BagItemObject = NGUITools.AddChild(ParentObject.gameObject, CharacterCardObjetPrefab);
                YMUICharacterCardPopupObject UICharacterCardObject = BagItemObject.GetComponent<YMUICharacterCardPopupObject>();
                
                if (UICharacterCardObject != null)
                {
                    UICharacterCardObject.Initialize(this, ItemTableData, PacketCharacterInfo);
                    _CreatedCharacterCardPopupObject.Add(UICharacterCardObject);
                }
                else
                {
                    // The object stays in the grid but is not added to the pool, and Count still
                    // advances.
                    YMDebug.Log(YMLogType.YMLogType_Error, "Create Card Item Error!! [YMUIMineralPopup::UpdateItems]");
                }
            }
            else
            {
                // Pooled cards are reactivated and re-initialized; pool entries past the final
                // Count are left as they are.
                _CreatedCharacterCardPopupObject[Count].gameObject.SetActive(true);
                _CreatedCharacterCardPopupObject[Count].Initialize(this, ItemTableData, PacketCharacterInfo);
            }            
            Count++;
        }
        // The grid is laid out again after cards are added or changed.
        ParentObject.Reposition();
    }
	
    public void CreateCardClick()
    {
    }    
}
