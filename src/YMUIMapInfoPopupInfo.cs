/// <summary>
/// Opens the map information popup on the default layer, with MapIndex as its only added field.
/// </summary>
public class YMUIMapInfoPopupInfo : YMUIPopupInfo 
{
    public int      MapIndex            = 0;

    public YMUIMapInfoPopupInfo() : base( Shared.YMPopupType.YMPT_MAP_INFO, YMUIPopupLayer.DEFAULT )
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupMapInfoPrefab;
    }
}
