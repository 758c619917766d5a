/*
 * Describes one popup: its type, UI layer and prefab, and creates or adopts the popup object for
 * it. CreatePopup instantiates the prefab on the layer, fetches its YMUIPopup component and
 * initializes it with this info; CopyPopup instead takes an existing popup. Instances sort by
 * popup type with null first, and YMUIPopupLayerInfo groups a layer's popup list with its current
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class YMUIPopupInfo : System.IComparable<YMUIPopupInfo>
{
    public Shared.YMPopupType PopupType;
    public YMUIPopupLayer PopupLayer = YMUIPopupLayer.DEFAULT;
    public bool IsTopmost = false;
    protected GameObject UIPoupPrefab;
    public YMUIPopupInfo(Shared.YMPopupType  Type, YMUIPopupLayer Layer) 
    {
        PopupType = Type;
        PopupLayer = Layer;
    }

    public YMUIPopup UIPopup { get; private set; }
    public bool IsCreateMultiPopup { get; protected set; }

    public int CompareTo(YMUIPopupInfo comparePart)
    {
        // A null value means that this object is greater.
        if (comparePart == null)
            return 1;

        else
            return this.PopupType.CompareTo(comparePart.PopupType);

    }

    public virtual YMUIPopup CreatePopup()
    {
        GameObject PopupObject = null;

        PopupObject = YMUIPopup.CreateUIObject(UIPoupPrefab, PopupLayer);
        UIPopup = PopupObject.GetComponent<YMUIPopup>();
        UIPopup.Initialize(this);
        return UIPopup;
    }

    public virtual void CopyPopup(YMUIPopup InUIPopup)
    {
        UIPopup = InUIPopup;
    }
}

public class YMUIPopupLayerInfo
{
    public YMUIPopup CurrentPopup = null;
    public List<YMUIPopupInfo> PopupList = new List<YMUIPopupInfo>();
}
