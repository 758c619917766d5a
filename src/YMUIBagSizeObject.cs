/*
 * Shows the bag's fill state each frame. It reads the current and maximum bag size from the bag
 * manager, and rebuilds the labels and fill sprite only when either value changes.
 */
using UnityEngine;
using System.Text;

public class YMUIBagSizeObject : MonoBehaviour
{
    public UILabel BagSizeLabel = null;
    public UISprite BagSizeSprite = null;
    public UILabel BagLevelLabel = null;

    /// <summary>
    /// Both cache fields start at -1, so the first poll normally differs from them and draws the
    /// widgets.
    /// </summary>
    private int _BeforeBagSize = -1;
    private int _BeforeMaxBagSize = -1;
        
    // Update is called once per frame
    void Update()
    {
        // 변경되는지 체크하기 위함
        int CurBagSize = YMBagManager.GetInstance().GetBagSize();
        int CurMaxBagSize = YMBagManager.GetInstance().GetMaxBagSize();

        // The level label is rebuilt only inside this change check, so a level change alone is not
        // shown until the bag size or maximum also changes.
        if (CurBagSize == _BeforeBagSize &&
            CurMaxBagSize == _BeforeMaxBagSize)
        {
            return;
        }

        _BeforeBagSize      = CurBagSize;
        _BeforeMaxBagSize   = CurMaxBagSize;
        
        float Width     = 0.0f;
        float Value     = 0.0f;
        // Width stays 0 when the maximum or the current size is not positive. For 30 of 120, Width
        // is 0.25 and the label reads "30/120BW(25.00%)".
        if (_BeforeMaxBagSize > 0 && CurBagSize > 0)
        {
            Width = (float)_BeforeBagSize / (float)_BeforeMaxBagSize;
            Value = Width * 100.0f;
        }
        
        BagSizeLabel.text   = string.Format("{0:D}/{1:D}BW({2:N2}%)", _BeforeBagSize, _BeforeMaxBagSize, Value);
        BagSizeSprite.fillAmount = Width;

        if (BagLevelLabel != null)
        {
            StringBuilder Builder = new StringBuilder();
            Builder.Append("Lv. ");
            Builder.Append(YMUserDataManager.GetInstance().UserInfo.BagLevel);

            BagLevelLabel.text = Builder.ToString();
        }
    }
}
