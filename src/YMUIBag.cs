/*
 * A bag screen component with six NGUI grid rows, an item prefab and a bag type. On Start it runs
 * ResizeBag and then RefrashBag, each of which reads the bag size from YMBagManager.
 */
using UnityEngine;
using Shared;

public class YMUIBag : MonoBehaviour
{
    public UIGrid Row1Grid;
    public UIGrid Row2Grid;
    public UIGrid Row3Grid;
    public UIGrid Row4Grid;
    public UIGrid Row5Grid;
    public UIGrid Row6Grid;

    public GameObject BagItemPrefab;
    public YMUIBagType UIBagType;

    /// <summary>
    /// ResizeBag compares this with YMBagManager's bag size and returns at once when they are
    /// equal.
    /// </summary>
    public int CurrBagSize;

    // Use this for initialization

    #region
    void Start()
    {
        ResizeBag();
        RefrashBag();
    }
    #endregion 

    #region
    void Update()
    { }
    #endregion 

    void OnDestroy()
    { }

    private void ResizeBag()
    {
        int BagSize = YMBagManager.GetInstance().GetBagSize();
        if (CurrBagSize == BagSize)
        {
            return;
        }
    }

    public void RefrashBag()
    {
        YMTableData Table = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM);
        YMItemTable ItemTable = Table as YMItemTable;
        int BagSize = YMBagManager.GetInstance().GetBagSize();
        ResizeBag();
    }
}
