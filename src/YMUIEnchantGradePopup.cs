using UnityEngine;

/// <summary>
/// The enchant grade popup. Its enchant animation calls ShowResultEvent (through
/// YMUIEnchantAniEvent) when the result is to appear.
/// </summary>
public class YMUIEnchantGradePopup : YMUIPopup
{
    public GameObject ResultObject;

    public void ShowResultEvent()
    {
        if (ResultObject != null)
        {
            ResultObject.SetActive(true);
        }
    }
}
