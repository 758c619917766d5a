/*
 * Defines the free-cash popup's info, which points at the global prefab, and the popup itself. On
 * open the first entry is always shown and the second only when the language is Korean, and each
 * handler opens an offerwall through its singleton.
 */
using UnityEngine;

public class YMUIFreeCashPopupInfo : YMUIPopupInfo
{
    public YMUIFreeCashPopupInfo()
        : base(Shared.YMPopupType.YMPT_FREE_CASH, YMUIPopupLayer.DEFAULT)
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupFreeCashPrefab;
    }
}

public class YMUIFreeCashPopup : YMUIPopup
{
    private YMUIFreeCashPopupInfo _UIPopupInfo;
    public GameObject FreeCashItemObject1;
    public GameObject FreeCashItemObject2;
    public GameObject FreeCashItemObject3;
    
    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = (UIPopupInfo as YMUIFreeCashPopupInfo);
        FreeCashItemObject1.gameObject.SetActive(true);
        // The second entry is only ever switched on here, so for other languages it keeps whatever
        // active state the prefab has.
        if (YMManagerOfManager.GetInstance().Language == YMLanguage.YML_KOREAN)
        {
            FreeCashItemObject2.gameObject.SetActive(true);
        }
    }

    public void FreeAmountOfCharge1()
    {
        YMAdPopcon.GetInstance().OpenOfferwall();
    }

    public void FreeAmountOfCharge2()
    {
        YMNextApps.GetInstance().OpenOfferwall();
    }

    public void FreeAmountOfCharge3()
    {
       
    }
}
