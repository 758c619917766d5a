/*
 * A tab toggle for the mineral enchant popup that switches only when the popup's current card
 * allows that tab. When it doesn't, a short message is shown and the toggle keeps its state.
 */
using UnityEngine;

public class YMUIMineralEnchantToggle : UIToggle
{
    public YMUIMineralEnchantTabType   TabType;
    public YMUIMineralEnchantPopup     EnchantPopup;

    /// <summary>
    /// Replaces the base click handling. The toggle flips its own value and tells the popup which
    /// tab was chosen.
    /// </summary>
    protected override void OnClick() 
    {
        CheckActiveTab();

        // The value changes only when the component is enabled and the tab check passes.
        if (enabled && CheckActiveTab() == true)
        {
            value = !value;
            if (EnchantPopup != null)
            {
                EnchantPopup.TabClick(TabType);
            }
        }
    }

    /// <summary>
    /// Returns true when there is no popup, and for any tab type other than compose and upgrade.
    /// The compose tab needs IsCompose and IsUpgradeLevel. The upgrade tab needs IsUpgrade and
    /// IsUpgradeLevel. Each refusal shows a message that depends on which check failed.
    /// </summary>
    private bool CheckActiveTab()
    {
        if (EnchantPopup == null)
        {
            return true;
        }
        
        if (TabType == YMUIMineralEnchantTabType.MINERAL_COMPOSE)
        {
            if (EnchantPopup.IsCompose() == false)
            {
                // When compose is not possible, the message depends on whether an upgrade is
                // possible and whether the level check passes.
                if (EnchantPopup.IsUpgrade() == true)
                {
                    if(EnchantPopup.IsUpgradeLevel() == false)
                    {
                        YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1435, "선택중인 카드가 MAX 레벨이 아닙니다.", YMLanguageType.Language), false);
                        return false;
                    }

                    YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1436, "카드를 진화 할 수 있습니다.", YMLanguageType.Language), false);
                    return false;
                }

                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1437, "합성할 수 없습니다.", YMLanguageType.Language), false);
                return false;
            }

            if (EnchantPopup.IsUpgradeLevel() == false)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1438, "선택중인 카드가 10 레벨이 아닙니다.", YMLanguageType.Language), false);
                return false;
            }
        }
        else if (TabType == YMUIMineralEnchantTabType.MINERAL_UPGRADE)
        {
            if (EnchantPopup.IsUpgrade() == false)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1439, "카드를 진화 할 수 없습니다.", YMLanguageType.Language), false);
                return false;
            }

            if (EnchantPopup.IsUpgradeLevel() == false)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1438, "선택중인 카드가 10 레벨이 아닙니다.", YMLanguageType.Language), false);
                return false;
            }
        }

        return true;
    }

}
