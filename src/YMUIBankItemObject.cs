/*
 * One item cell of the bank popup, placed on the bag side or the bank side according to the flag
 * given to Initialize. Initialize stores the popup and the item and creates the icon once per
 * cell; every call then refreshes the icon and the "name (count)" label. Clicks move items through
 * the popup: TotalItemClick moves the whole stack, while ItemClick moves a single item directly or
 * opens a count-selection popup whose OK handler, SelectItem, moves the chosen count. Moves from
 * the bag side are limited by the bank's free weight through GetMaxItemCount.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using YMDebugDLL;
using YMPacket;

public class YMUIBankItemObject : MonoBehaviour
{
    public GameObject IconParentObject; // 아이템 아이콘 폼(UIPartical 객체)
    public List<UIDragCamera> DragCameraObjects; // 드래그 카메라 객체 

    public UILabel ItemNameLabel; // 아이템의 이름 UILabel 객체
   
    private YMUIBankPopup _UIBankPopup = null; // YMUIBankPopup 만들어진 팝업
    
    private YMUIBankItemInfo _ItemInfo = null;
    private YMUIIconObject _UIIconObject = null; // 아이콘 오브젝트(UIPartical 객체의 instance)
    /// <summary>
    /// When true, clicks move items into the bank with AddBankItem; otherwise they move into the
    /// bag with AddBagItem.
    /// </summary>
    private bool _IsBagItem = false; // 가방에 들어 가는지, 인벤토리로 나오는지 체크
    
    /// <summary>
    /// Selection popup info kept while that popup is open, so SelectItem can read SelectedCount. It
    /// is cleared after use.
    /// </summary>
    private YMUISelectPopupInfo _UISelectPopupInfo = null;

    // 처음 초기화(full)
    public void Initialize(bool IsBagItem, YMUIBankPopup UIBankPopup, YMUIBankItemInfo UIBankItemInfo)
    {
        _IsBagItem = IsBagItem;
        _UIBankPopup = UIBankPopup;
        _ItemInfo = UIBankItemInfo;

        // 초기화하지 않을 경우, Instance 객체를 생성한다.
        if (_UIIconObject == null)
        {
            GameObject IconParent = NGUITools.AddChild(IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
            _UIIconObject = IconParent.GetComponent<YMUIIconObject>();

            // 드래그 카메라 세팅
            for (int i = 0; i < DragCameraObjects.Count; ++i)
            {
                // 가방(좌측) 인지, 인벤토리 창(우측)인지
                if (_IsBagItem)
                {
                    DragCameraObjects[i].draggableCamera = UIBankPopup.BagItemDraggableCamera;
                }
                else
                {
                    DragCameraObjects[i].draggableCamera = UIBankPopup.BankItemDraggableCamera;
                }
            }
        }

        // Minerals, use items and all other types set the icon with different flags. Use items
        // show ItemLevel, while the others show a level derived from grade and Exp.
        if (_ItemInfo.ItemTableData.ItemType == YMItemType.YMIT_MINERAL)
        {
            _UIIconObject.SetItem(_ItemInfo.ItemID, _ItemInfo.ItemCount, _ItemInfo.EnchantCount, false);
            _UIIconObject.SetItemGrade(_ItemInfo.ItemTableData.Grade);
            _UIIconObject.SetItemLevelExp(_ItemInfo.ItemTableData.Grade, _ItemInfo.Exp);
        }
        else if (_ItemInfo.ItemTableData.ItemType == YMItemType.YMIT_USE_ITEM)
        {
            _UIIconObject.SetItem(_ItemInfo.ItemID, _ItemInfo.ItemCount, _ItemInfo.EnchantCount, true);
            _UIIconObject.SetItemGrade(_ItemInfo.ItemTableData.Grade, true);
            _UIIconObject.SetItemLevel(_ItemInfo.ItemTableData.ItemLevel, true);
        }
        else
        {
            _UIIconObject.SetItem(_ItemInfo.ItemID, _ItemInfo.ItemCount, _ItemInfo.EnchantCount, true);
            _UIIconObject.SetItemGrade(_ItemInfo.ItemTableData.Grade, false);
            _UIIconObject.SetItemLevelExp(_ItemInfo.ItemTableData.Grade, _ItemInfo.Exp, false);
        }

        // 아이템 이름 레이블에 입력
        StringBuilder Builder = new StringBuilder();
        Builder.Append(YMDataManager.GetInstance().GetItemName(_ItemInfo.ItemID, YMLanguageType.Language));
        Builder.Append(" (");
        Builder.Append(_ItemInfo.ItemCount);
        Builder.Append(")");
        ItemNameLabel.text = Builder.ToString();

        // Matches the icon's sorting to the popup panel's sortingOrder and this cell's layer, and
        // scales its particles by the icon parent's x scale.
        _UIIconObject.Setting(_UIBankPopup.Panel.sortingOrder, gameObject.layer);
        _UIIconObject.SetParticleScale(IconParentObject.transform.localScale.x);
    }

    /// <summary>
    /// 전체 수량 아이템 클릭 했을 때
    /// </summary>
    public void TotalItemClick()
    {
        // On the bag side, weighted items are capped by free bank weight. For example, 10 free
        // weight with AddWeight 3 allows 3, so a stack of 5 moves 3. Weightless items move the
        // whole stack. On the bank side the whole stack moves into the bag with no capacity check.
        int iCanCount = 0;
        if (_IsBagItem)
        {
            if (_ItemInfo.ItemTableData.AddWeight > 0)
            {
                iCanCount = GetMaxItemCount();
                if (iCanCount <= 0)
                {
                    YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString((int)YMStr.P9028, "더 이상 창고에 넣을 수 없습니다."));
                    return;
                }

                int iCount = Mathf.Min(iCanCount, _ItemInfo.ItemCount);
                _UIBankPopup.AddBankItem(_ItemInfo, iCount);
            }
            else
            {
                _UIBankPopup.AddBankItem(_ItemInfo, _ItemInfo.ItemCount);
            }
        }
        else
        {
            _UIBankPopup.AddBagItem(_ItemInfo, _ItemInfo.ItemCount);
        }
        return;
    }

    public void ItemClick()
    {
        // iCanCount stays 0 for weightless bag items and for all bank-side items. That value is
        // passed to the selection popup as its limit.
        int iCanCount = 0;
        bool bSelPop = false;

        if (_IsBagItem)
        {
            if (_ItemInfo.ItemTableData.AddWeight > 0)
            {
                iCanCount = GetMaxItemCount();
                if (iCanCount <= 0)
                {
                    YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString((int)YMStr.P9028, "더 이상 창고에 넣을 수 없습니다."));
                    return;
                }
            }

            // Only a count of exactly 1 moves immediately; any other count opens the selection
            // popup.
            if (_ItemInfo.ItemCount == 1)
            {
                _UIBankPopup.AddBankItem(_ItemInfo, 1);
            }
            else
            {
                bSelPop = true;
            }
        }
        else
        {
            if (_ItemInfo.ItemCount == 1)
            {
                _UIBankPopup.AddBagItem(_ItemInfo, 1);
            }
            else
            {
                bSelPop = true;
            }
        }


        if (bSelPop)
        {
            // Builds a temporary bag item for the selection popup, copying the item's ID, count,
            // enchant, exp, effect and table row.
            YMBagItemObject ItemObject = new YMBagItemObject();
            ItemObject.ItemID = _ItemInfo.ItemID;
            ItemObject.ItemCount = _ItemInfo.ItemCount;
            ItemObject.EnchantCount = _ItemInfo.EnchantCount;
            ItemObject.Exp = _ItemInfo.Exp;
            ItemObject.ItemEffectID = _ItemInfo.ItemEffectID;
            ItemObject.ItemTableData = _ItemInfo.ItemTableData;

            _UISelectPopupInfo = new YMUISelectPopupInfo();
            _UISelectPopupInfo.SelectItemInfo = ItemObject;
            _UISelectPopupInfo.LimitMaxCount = iCanCount;
            _UISelectPopupInfo.OkMethod = SelectItem;

            YMUIPopupManager.GetInstance().Popup(_UISelectPopupInfo);
        }
    }
    /// <summary>
    /// OK handler of the selection popup. It does nothing once the pending info has been cleared,
    /// and moves SelectedCount in the direction set by the side flag. The GameObject argument is
    /// not read.
    /// </summary>
    private void SelectItem(GameObject Object)
    {
        if (_UISelectPopupInfo == null)
            return;

        if (_IsBagItem)
        {
            _UIBankPopup.AddBankItem(_ItemInfo, _UISelectPopupInfo.SelectedCount);
        }
        else
        {
            _UIBankPopup.AddBagItem(_ItemInfo, _UISelectPopupInfo.SelectedCount);
        }

        _UISelectPopupInfo = null;

    }
    /// <summary>
    /// Free weight is the popup's GetMaxBankSize minus GetBagSize, and the result is free weight
    /// divided by AddWeight with integer truncation, so 10 divided by 3 gives 3. It returns 0 when
    /// there is no free weight or the item is weightless.
    /// </summary>
    private int GetMaxItemCount()
    {
        int iLeftCount = _UIBankPopup.GetMaxBankSize() - _UIBankPopup.GetBagSize();
        if (iLeftCount <= 0)
            return 0;

        if (_ItemInfo.ItemTableData.AddWeight <= 0)
            return 0;

        int iResultCount = iLeftCount    / _ItemInfo.ItemTableData.AddWeight;
        return iResultCount;
    }

}
