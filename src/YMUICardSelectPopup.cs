/*
 * Popup that lists either character cards or item cards, chosen by the info's IsCharacter flag.
 * For each entry, Initialize creates a slot from the prefab under the table and passes it the
 * entry and one of this class's click handlers. The slot calls back when tapped. The handler
 * forwards the choice to the info's callback and then closes the popup. The empty-list label is
 * shown only when the chosen list has no entries.
 */
using UnityEngine;

public class YMUICardSelectPopup : YMUIPopup
{
    private YMUICardSelectPopupInfo _UICardSelectPopupInfo = null;
    public GameObject CardItemObjectPrefab = null;
    public UITable ParentObject = null;
    public UILabel NoneCardLabel = null;

    // Use this for initialization
    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
        // Later code reads the info through this cast result, so the info passed in is expected to
        // be a YMUICardSelectPopupInfo.
        _UICardSelectPopupInfo = UIPopupInfo as YMUICardSelectPopupInfo;

        if (_UICardSelectPopupInfo.IsCharacter == true)
        {
            if (_UICardSelectPopupInfo.CharacterCardList.Count <= 0)
            {
                NoneCardLabel.gameObject.SetActive(true);
            }
            else
            {
                NoneCardLabel.gameObject.SetActive(false);
            }
            
            for (int ItemIndex = 0; ItemIndex < _UICardSelectPopupInfo.CharacterCardList.Count; ItemIndex++)
            {
                GameObject ItemObject = NGUITools.AddChild(ParentObject.gameObject, CardItemObjectPrefab);
                YMUISelectItemCardObject CardObject = ItemObject.GetComponent<YMUISelectItemCardObject>();
                // A prefab without the slot component stops the loop. Slots already created stay,
                // and the Reposition call at the end is skipped.
                if (CardObject == null)
                {
                    Debug.Log("Create Object Error!! [YMUICardSelectPopup::Initialize]");
                    return;
                }
                CardObject.InitializeCharacter(_UICardSelectPopupInfo.CharacterCardList[ItemIndex], CharacterClick);
            }
        }
        else
        {
            if (_UICardSelectPopupInfo.ItmeCardList.Count <= 0)
            {
                NoneCardLabel.gameObject.SetActive(true);
            }
            else
            {
                NoneCardLabel.gameObject.SetActive(false);
            }

            for (int ItemIndex = 0; ItemIndex < _UICardSelectPopupInfo.ItmeCardList.Count; ItemIndex++)
            {
                GameObject ItemObject = NGUITools.AddChild(ParentObject.gameObject, CardItemObjectPrefab);
                YMUISelectItemCardObject CardObject = ItemObject.GetComponent<YMUISelectItemCardObject>();
                if (CardObject == null)
                {
                    Debug.Log("Create Object Error!! [YMUICardSelectPopup::Initialize]");
                    return;
                }
                CardObject.Initialize(_UICardSelectPopupInfo.ItmeCardList[ItemIndex], ItemClick);
            }
        }

        // Lays out all the added children in the table once, after every slot exists.
        ParentObject.Reposition();
    }


    public void ItemClick(YMBagItemObject Object)
    {
        if (_UICardSelectPopupInfo.ItemSelect != null)
        {
            _UICardSelectPopupInfo.ItemSelect(Object);
        }
        // The popup closes after a pick even when no callback was supplied.
        ClosePopup();
    }


    public void CharacterClick(YMPacket.YMPacketCharacterInfo Object)
    {
        if (_UICardSelectPopupInfo.CharacterSelect != null)
        {
            _UICardSelectPopupInfo.CharacterSelect(Object);
        }
        ClosePopup();
    }
}
