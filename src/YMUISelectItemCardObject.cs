/*
 * A selectable slot in the card popup that shows either a user item or a character. Initialize or
 * InitializeCharacter stores the data and click callback, and creates the matching card under
 * CardParentObject from the global prefabs. Update then refreshes the card every frame from the
 * stored data. ItemClick hands that data back through the stored callback.
 */
using UnityEngine;

public class YMUISelectItemCardObject : MonoBehaviour
{
    public GameObject CardParentObject = null;                          // 부모
    /// <summary>
    /// Read only when a card is created, so it must be set before Initialize or
    /// InitializeCharacter.
    /// </summary>
    public int SortingOrder = 0;                                        // 카드 보여지는 순서     
    // Item
    private YMBagItemObject     _UserItemInfo = null;
    public delegate void DelegateMethod(YMBagItemObject Object);
    private DelegateMethod _ItemClickMethod = null;
    private YMUIItemCardObject _UIItemCardObject = null;
    // Character
    private bool    _IsCharacter = false;
    private YMPacket.YMPacketCharacterInfo _UICharacterInfo   = null;
    public delegate void CharacterDelegateMethod(YMPacket.YMPacketCharacterInfo Object);
    private CharacterDelegateMethod _CharacterClickMethod = null;
    private YMUICharacterCardObject _UICharacterCardObject = null;



    // Use this for initialization
    public void Initialize(YMBagItemObject UserItemInfo, DelegateMethod ItemClickMethod)
    {
        _UserItemInfo = UserItemInfo;
        _ItemClickMethod = ItemClickMethod;

        // The card is created once per slot. Calling Initialize again swaps the data and callback
        // but reuses the card.
        if (_UIItemCardObject == null)
        {
            GameObject CardObject = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
            _UIItemCardObject = CardObject.GetComponent<YMUIItemCardObject>();
            _UIItemCardObject.Setting(SortingOrder, gameObject.layer);
            // A fixed panel depth of 2001 so the card draws in front of the popup's other panels.
            _UIItemCardObject.ItemPanel.depth = 2001;
        }
    }


    public void InitializeCharacter(YMPacket.YMPacketCharacterInfo PacketCharacterInfo, CharacterDelegateMethod CharacterClickMethod)
    {
        // The flag is never reset, because Initialize does not clear it, so a slot used for a
        // character stays in character mode.
        _IsCharacter = true;
        _UICharacterInfo = PacketCharacterInfo;
        _CharacterClickMethod = CharacterClickMethod;

        if (_UICharacterCardObject == null)
        {
            GameObject CardObject = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CharacterCardObjectPrefab);
            _UICharacterCardObject = CardObject.GetComponent<YMUICharacterCardObject>();
            _UICharacterCardObject.Setting(SortingOrder, gameObject.layer);
            _UICharacterCardObject.Panel.depth = 2001;
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Runs every frame, but the card setters skip repeated values, so only changes cause
        // redraws.
        if (_IsCharacter == true)
        {
            UpdateCharacter();
        }
        else
        {
            UpdateItem();
        }

    }

    void UpdateCharacter()
    {
        if (_UICharacterInfo == null)
        {
            return;
        }

        YMCharacterExpTable ExpTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
        // Looks up the level from the character's EXP, and uses level 1 when no row matches.
        YMCharacterExpTable.CharacterExpTableData ExpTableData = ExpTable.GetExpTableDataExp(_UICharacterInfo.EXP);

        int Level = 1;
        if (ExpTableData != null)
        {
            Level = ExpTableData.Level;
        }
        _UICharacterCardObject.SetCardItem(_UICharacterInfo.ItemID);
        _UICharacterCardObject.SetCardLevel(Level);
    }

    void UpdateItem()
    {
        if (_UserItemInfo == null)
        {
            return;
        }

        Shared.YMItemGrade Grade = _UserItemInfo.ItemTableData.Grade;

        YMItemExpTable ExpTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
        // Item levels depend on grade, so the grade picks the row set before the EXP lookup.
        YMItemExpTable.ItemExpTableData ExpTableData = ExpTable.GetExpTableDataExp(Grade, _UserItemInfo.Exp);

        int Level = 1;
        bool LevelMax = false;
        YMItemExpTable.ItemExpTableData MaxItemExpTableData = ExpTable.GetMaxLevel(Grade);
        // The item counts as maxed once its EXP reaches the highest level's threshold. For
        // example, with a threshold of 5000, EXP 5000 sets LevelMax.
        if (MaxItemExpTableData != null && _UserItemInfo.Exp >= MaxItemExpTableData.Exp)
        {
            LevelMax = true;
        }
        if (ExpTableData != null)
        {
            Level = ExpTableData.Level;
        }

        // The enchant count is narrowed to a byte for the card API.
        _UIItemCardObject.SetCardItem(_UserItemInfo.ItemID, Level, (byte)_UserItemInfo.EnchantCount, true);
        _UIItemCardObject.SetCardLevel(Level, LevelMax);
        _UIItemCardObject.SetItemCount((int)_UserItemInfo.ItemCount, false);
    }

    // Item Click
    public void ItemClick()
    {
        // Routes the tap by the slot's mode and passes back the stored data, which is null if that
        // mode was never initialized.
        if (_IsCharacter == true)
        {
            if (_CharacterClickMethod != null)
            {
                _CharacterClickMethod(_UICharacterInfo);
            }
        }
        else
        {
            if (_ItemClickMethod != null)
            {
                _ItemClickMethod(_UserItemInfo);
            }
        }
    }
}
