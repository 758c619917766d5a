/*
 * Drives one bag slot. SetData binds a bag item and its table row and updates the icon, stack
 * count and enchant labels, and BagClick reacts to taps according to the current scene. Clicks do
 * nothing unless item data is set and IsActive is true.
 */
using UnityEngine;
using Shared;

public class YMUIBagItemObject : MonoBehaviour 
{
    public UISprite ItemSprite;
    public UIImageButton ItemBG;
    public UILabel ItemCountLabel;
    public UILabel ItemEnchantLabel;

    private YMItemTable.ItemTableData _ItemData;
    private YMBagItemObject _BagItemObject;

    private string _SpriteItemName;

    /// <summary>
    /// Must be true for BagClick, EquipButton and EnchantItemButton to act.
    /// </summary>
    public bool IsActive;

    public void SetData(YMBagItemObject BagItemObject, YMItemTable.ItemTableData ItemInfo)
    {
        _BagItemObject = BagItemObject;
        _ItemData = ItemInfo;

        // With no table data the slot is shown empty and the bag item is not read, so it may be
        // null here.
        if (_ItemData == null)
        {
            ItemSprite.enabled = false;
            ItemCountLabel.enabled = false;
            ItemEnchantLabel.enabled = false;
        }
        else
        {
            ItemSprite.enabled = true;

            // Only stackable items, those with MaxItemOverlap above 1, show a count.
            if (ItemInfo.MaxItemOverlap > 1)
            {
                ItemCountLabel.enabled = true;
                ItemCountLabel.text = _BagItemObject.ItemCount.ToString();
            }
            else
            {
                ItemCountLabel.enabled = false;
            }

            if (_BagItemObject.EnchantCount > 0)
            {
                ItemEnchantLabel.enabled = true;
                ItemEnchantLabel.text = "+" + _BagItemObject.EnchantCount.ToString();
            }
            else
            {
                ItemEnchantLabel.enabled = false;
            }

            // For ItemIcon 12 this looks up "Icon_12". If the atlas has no such sprite, Icon_0 is
            // used instead, so an unknown icon still draws.
            _SpriteItemName = "Icon_" + _ItemData.ItemIcon.ToString();

            if (ItemSprite.atlas.GetSprite(_SpriteItemName) == null)
            {
                _SpriteItemName = "Icon_0";
            }

            ItemSprite.spriteName = _SpriteItemName;
            // MakePixelPerfect sizes the sprite to its native atlas size.
            ItemSprite.MakePixelPerfect();
        }

        ChangeGradeBG(false);
    }


    public void BagClick()
    {
        if (null == _ItemData)
        {
            return;
        }

        if (false == IsActive)
        {
            return;
        }

        // A click calls ChangeGradeBG(true) in the single room and EnchantItemButton in the
        // enchant scene, and does nothing in the gacha scene.
        if (YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_SINGLE_ROOM)
        {
            ChangeGradeBG(true);
        }
        else if (YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_ENCHANT)
        {
            EnchantItemButton();
        }
        else if (YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_GACHA)
        {
        }
    }

    /// <summary>
    /// 판매 버튼
    /// </summary>
    private void SellButton(GameObject Object)
    {
    }


    /// <summary>
    /// 착용 버튼
    /// </summary>
    private void EquipButton(GameObject Object)
    {
        if (false == IsActive)
        {
            return;
        }
    }

    private void ButtonCancel(GameObject Object)
    {
        ChangeGradeBG(false);
    }
    private void EnchantItemButton()
    {
        if (false == IsActive)
        {
            return;
        }
        if (false == (YMSceneManager.GetInstance().GetCurrentSceneID() == Shared.YMScenes.YMS_ENCHANT))
        {
            return;
        }

    }

    private void ChangeGradeBG(bool IsDefualt)
    {}

    public void SetActiveSlot(bool UseSlot)
    {}
}
