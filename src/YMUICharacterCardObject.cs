/*
 * Draws a single character card: its background by grade, its artwork, name and ability text,
 * grade stars, level label and the level-max particle. The setters remember their last input and
 * return early when it repeats, so per-frame callers trigger no redraw. Setting fixes the panel's
 * sorting order and the layer of the whole hierarchy. CardClick forwards taps to ClickDelegate.
 */
using UnityEngine;
using System.Text;

public class YMUICharacterCardObject : MonoBehaviour
{
    public delegate void DelegateMethod();
    public UISprite     CardBG;     // 카드 배경
    public UISprite     CardSprite; // 카드 이미지
    public UISprite     AbilitySprite; // 능력치 텍스쳐
    public UILabel      AbilityLabel;    // 능력치 레이블    
    public UILabel      LevelLabel; // 레벨 레이블
    public UILabel      NameLabel;  // 이름 레이블
    public ParticleSystem LevelMaxParticle = null;
    public UISprite[]   GradeStarSprite = null;     // 별 등급
    public DelegateMethod ClickDelegate = null;
    public UIPanel      Panel;
    /// <summary>
    /// These start at -1 so the first SetCardItem or SetCardLevel call draws. They are public, so
    /// outside writes also affect that skip check.
    /// </summary>
    public int          _BeforeItemID = -1;
    public int          _BeforeLevel = -1;
    /// <summary>
    /// Starts at 1 because Awake already applied the camera's orthographic size with a factor of
    /// one.
    /// </summary>
    private float       _BeforeScale = 1.0f;

    void Awake()
    {
        // Sizes the particle to the main camera's orthographic size, then keeps it hidden until
        // something enables it.
        YMGlobalFunc.SetParticleScale(LevelMaxParticle, Camera.main.orthographicSize);
        if (LevelMaxParticle != null)
        {
            LevelMaxParticle.gameObject.SetActive(false);
        }
    }

    void Start ()
    {

    }


    public void SetCardItem(int ItemID)
    {
        if (_BeforeItemID == ItemID)
        {
            return;
        }
        // If the item table is missing, the method returns without caching the ID, so the next
        // call tries again.
        YMItemTable ItemData = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
        if (ItemData == null)
        {
            return;
        }

        // set GradeStar
        for (int StarIndex = 0; StarIndex < GradeStarSprite.Length; StarIndex++)
        {
            GradeStarSprite[StarIndex].gameObject.SetActive(false);
        }

        if (ItemData.TableData.ContainsKey(ItemID) == true)
        {
            CardSprite.atlas = YMResourceManager.GetInstance().GetCharacterCardAtlas(ItemID);
            CardSprite.gameObject.SetActive(true);
            CardBG.spriteName = GetGradeCardName(ItemData.TableData[ItemID].Grade);
            CardSprite.spriteName = "Card_" + ItemID;

            // The grade's enum value is the star count. For example, a value of 3 with five slots
            // lights slots 0 to 2. The loop stops early at the array end or at the first empty
            // slot.
            int StarCount = (int)ItemData.TableData[ItemID].Grade;
            for (int GradeIndex = 0; GradeIndex < StarCount; GradeIndex++)
            {
                if (GradeIndex >= GradeStarSprite.Length)
                {
                    break;
                }

                if (GradeStarSprite[GradeIndex] == null)
                {
                    break;
                }

                GradeStarSprite[GradeIndex].gameObject.SetActive(true);
            }
            NameLabel.text = YMDataManager.GetInstance().GetItemName(ItemID, YMLanguageType.Language);            
            // The same name lookup with a different language type supplies the ability text.
            AbilityLabel.text = YMDataManager.GetInstance().GetItemName(ItemID, YMLanguageType.DescEx);
            AbilitySprite.gameObject.SetActive(true);
        }
        else
        {
            // An ID not in the table gets the C-grade background with no artwork or ability
            // sprite.
            CardBG.spriteName = GetGradeCardName(Shared.YMItemGrade.GRADE_C);
            CardSprite.gameObject.SetActive(false);
            AbilitySprite.gameObject.SetActive(false);

            // set GradeStar
            for (int StarIndex = 0; StarIndex < GradeStarSprite.Length; StarIndex++)
            {
                GradeStarSprite[StarIndex].gameObject.SetActive(false);
            }
        }        
        // Cached only after drawing, so an early return above leaves the previous ID in place.
        _BeforeItemID = ItemID;
    }


    public void SetCardLevel(int Level)
    {
        if (_BeforeLevel == Level)
        {
            return;
        }

        StringBuilder Builder = new StringBuilder();
        // Prints without a space, so level 12 shows "Lv.12".
        Builder.Append("Lv.");
        Builder.Append(Level);

        _BeforeLevel = Level;
        LevelLabel.text = Builder.ToString();
    }

    public void SetParticleScale(float Scale)
    {
        if (_BeforeScale == Scale)
        {
            return;
        }
        _BeforeScale = Scale;

        // Scales relative to the camera. For example, Scale 0.5 with orthographic size 5 gives
        // 2.5.
        float NewScale = Scale * Camera.main.orthographicSize;
        YMGlobalFunc.SetParticleScale(LevelMaxParticle, NewScale);
    }

    protected string GetGradeCardName(Shared.YMItemGrade ItemGrade)
    {
        switch (ItemGrade)
        {
            case Shared.YMItemGrade.GRADE_C:    return "ItemCard_C";
            case Shared.YMItemGrade.GRADE_B:    return "ItemCard_B";
            case Shared.YMItemGrade.GRADE_A:    return "ItemCard_A";
            case Shared.YMItemGrade.GRADE_S:    return "ItemCard_S";
            case Shared.YMItemGrade.GRADE_SS:   return "ItemCard_SS";
            case Shared.YMItemGrade.GRADE_SSS:  return "ItemCard_SSS";
        }

        // Any grade not listed falls back to the C card background.
        return "ItemCard_C";
    }



    public void CardClick()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.Item, "CardClick");
        if (ClickDelegate != null)
        {
            ClickDelegate();
        }
    }

    /// <summary>
    /// 카드 레이어 세팅
    /// </summary>
    /// <param name="Layer"></param>
    public void Setting(int Order, int Layer)
    {
        // Item Card Setting
        SetSortingOrder(Order + 2);
        // The panel sits two orders above the given value, for example Order 0 gives 2. The layer
        // is applied to every child.
        YMGlobalFunc.SetLayerRecursively(this.gameObject, Layer);
    }


    /// <summary>
    /// 카드 Panel 소팅 설정 값으로 변경
    /// </summary>
    public void SetSortingOrder(int SortingOrder)
    {
        Panel.sortingOrder = SortingOrder;
    }
}
