/*
 * Shows a short-lived item icon box. ShowItemBox instantiates the box prefab under the popup root
 * and stores the item id and count, and Start then builds the icon from them. Minerals are drawn
 * without a background but with their grade; other items get a background and no grade.
 */
using UnityEngine;
using YMPacket;
using Shared;

public class YMUIItemBox : MonoBehaviour
{
    public UIPanel Panel;
    public GameObject ParentObject;

    private YMUIIconObject _UIIconObject;

    private int _ItemID;
    private int _ItemCount;

	void Start()
    {
        GameObject objTemp = NGUITools.AddChild(ParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);

        _UIIconObject = objTemp.GetComponent<YMUIIconObject>();
        _UIIconObject.Setting(Panel.sortingOrder, this.gameObject.layer);

        YMItemTable itemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        // Without an item table the icon stays unset and its particle scale is left untouched.
        if (itemTable == null)
        {
            return;
        }



        if (itemTable.TableData.ContainsKey(_ItemID))
        {
            YMItemTable.ItemTableData itemData = itemTable.TableData[_ItemID];
            //장착아이템 이펙트 표현안함.
            if (itemData.ItemType == YMPacket.YMItemType.YMIT_MINERAL ) {
                _UIIconObject.SetItem(_ItemID, _ItemCount, 0, false);  //현제 미네랄 타입은 배경이 안나오도록.
                _UIIconObject.SetItemGrade(itemTable.TableData[_ItemID].Grade, true);
            }
            else
            {
                _UIIconObject.SetItem(_ItemID, _ItemCount, 0, true);
                _UIIconObject.SetItemGrade( Shared.YMItemGrade.GRADE_NONE, false);
            }
        }

        // Particle effects take the parent object's x scale; an id missing from the table still
        // reaches this line with an unset icon.
        _UIIconObject.SetParticleScale(ParentObject.transform.localScale.x);
    }
	
	public void EndAnimation()
    {
        Destroy(this.gameObject);	
	}

    public static void ShowItemBox(int ItemID, int ItemCount)
    {
        // Nothing is shown when the popup root isn't in the scene.
        GameObject rootObject = GameObject.Find(YMUIPopup.PopupRootName);
        if (rootObject == null)
        {
            return;
        }
        Transform tfParent = rootObject.transform;


        GameObject objTemp = (GameObject)GameObject.Instantiate(YMGlobalUI.GetInstance().UIItemBoxPrefab);
        objTemp.transform.parent = tfParent;
        objTemp.transform.localScale = new Vector3(1,1,1);
        objTemp.transform.position = new Vector3(0, 0, 0 - 999);

        // These fields are set right after instantiation and before Start runs, so Start sees the
        // item id and count.
        YMUIItemBox uiItemBox = objTemp.GetComponent<YMUIItemBox>();
        uiItemBox._ItemID = ItemID;
        uiItemBox._ItemCount = ItemCount;
    }

}
