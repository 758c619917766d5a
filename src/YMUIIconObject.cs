/*
 * Draws one inventory item as a small icon. SetItem looks the item ID up in the item table and
 * sets the background, icon sprite, grade stars, count badge, ability icon, piece marker and
 * enchant label, then lets UpdateParticle reuse, replace or hide a particle effect. The bag-item
 * overload calls SetItem and then SetItemGrade, SetItemLevel or SetItemLevelExp, and SetEquip,
 * choosing by item type. SetItem, SetItemLevel and SetItemLevelExp remember their last inputs in
 * the _Before fields and return early when nothing changed. A UIPanel is added to PanelObject the
 * first time UpdateParticle or SetSortingOrder needs one.
 */
using System.Text;
using UnityEngine;
using Shared;
using YMDebugDLL;
using YMPacket;
using YMPacket.RequestPacket;
using YMPacket.ResponsePacket;

public class YMUIIconObject : MonoBehaviour
{
    public delegate void DelegateMethod(YMUIIconObject IconObject);

    public UISprite		ItemBG; // 아이템 백그라운드 이미지
    public UISprite		ItemSprite; // 아이템 이미지
    public UISprite		ItemCountBG; // 아이템 갯수 백그라운드 이미지
    public UILabel		ItemCountLabel; // 아이템 갯수 라벨
    /// <summary>
    /// Hidden in Awake and shown only by SetItemLevel or SetItemLevelExp.
    /// </summary>
    public UILabel		LevelLabel;

    public UISprite		AbilityIconSprite; // 기본 능력치 아이콘
    public GameObject	EquipItemObjects; // 장착된 아이템 표시
    public UILabel		EquipTextLabel; // 장착 문구
    public UISprite		ItemPieceSprite; // 수중 광물조각
    public UISprite		CheckSprite; // 체크 눈금
    public UILabel		EnchantLabel; // 인챈 라벨

    public UISprite[]	GradeStarSprite; // 광물 등급 별

    /// <summary>
    /// Gets a UIPanel component at runtime the first time one is needed, so it must be assigned
    /// before an effect is created or SetSortingOrder is called.
    /// </summary>
    public GameObject	PanelObject;
    /// <summary>
    /// When false, SetItem never calls UpdateParticle, so any existing effect stays exactly as it
    /// was.
    /// </summary>
    public bool			UseParticle = true;

    public object		UserData;

    /// <summary>
    /// Last drawn values, with -1 meaning nothing drawn yet. They are public, so setting one back
    /// to -1 from outside forces the matching setter to redraw on its next call.
    /// </summary>
    public int			_BeforeItemID = -1;
	public int			_BeforeItemCount = -1;
	public int 			_BeforeItemExp = -1;
    public int			_BeforeLevel = -1;
    public int          _BeforeEnchantCount = -1;

    private ParticleSystem _ParticleObject;
    /// <summary>
    /// Name of the effect now held in _ParticleObject. UpdateParticle compares it with the table's
    /// particle name to choose between reusing the effect and replacing it.
    /// </summary>
    private string CreatedParticle;

    private UIPanel ItemPanel;
    /// <summary>
    /// Last scale given to SetParticleScale. It is reset to 1 whenever a new effect is created.
    /// </summary>
    private float BeforeParticleSize = 1.0f;

    void Awake()
    {
        // Every icon sprite comes from this one shared atlas, assigned once here; SetItem only
        // changes sprite names within it.
        UIAtlas atlas = YMResourceManager.GetInstance().GetIconAtlas();
        ItemSprite.atlas = atlas;

		LevelLabel.gameObject.SetActive( false );

        if (null != EquipItemObjects)
        {
            EquipItemObjects.SetActive(false);
        }

        if(null != EquipTextLabel)
        {
            // The equip caption is set once here; SetEquip only toggles the container around it.
            EquipTextLabel.text = YMDataManager.GetInstance().GetString(705, "장착중", YMLanguageType.Language);
        }
    }

    public void SetItem(int ItemID, int ItemCount, int EnchantCount, bool IsVisibleCount, bool IsDisable = false)
    {
        // Only ID, count and enchant are compared. A repeat call with the same three values
        // returns before anything is touched, even if IsVisibleCount or IsDisable differ from the
        // last call.
        if (_BeforeItemID == ItemID && _BeforeItemCount == ItemCount && _BeforeEnchantCount == EnchantCount)
        {
            return;
        }

        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
        // With no item table loaded, nothing is drawn and the cache stays as it was, so the next
        // call tries again.
        if(null == ItemTable)
        {
            return;
        }

        YMItemTable.ItemTableData ItemTableData = null;
        // An ID missing from the table leaves ItemTableData null, which selects the empty-slot
        // branch below. The null-bag-item path of the other overload calls this with ID 0.
        if (ItemTable.TableData.ContainsKey(ItemID) == true)
        {
            ItemTableData = ItemTableData = ItemTable.TableData[ItemID];
        }

        // Stars are cleared first because the grade loop below only turns stars on; a lower grade
        // than the previous one would otherwise keep the old stars lit.
        for (int i = 0; i < GradeStarSprite.Length; ++i)
        {
            GradeStarSprite[i].gameObject.SetActive(false);
        }

        if (null != ItemTableData)
        {
            ItemSprite.gameObject.SetActive(true);

            StringBuilder MakeSprite = new StringBuilder();
            MakeSprite.Append("Icon_");
            MakeSprite.Append(ItemTableData.ItemIcon);

            // For the disabled look, the icon name gets a suffix (icon 12 becomes Icon_12_Disable)
            // and the background switches to the neutral one whatever the grade.
            if (true == IsDisable)
            {
                MakeSprite.Append("_Disable");
                ItemBG.spriteName = "IconBG_None";
            }
            else
            {
                ItemBG.spriteName = GetGradeBGIconName(ItemTableData.Grade);
            }
            ItemSprite.spriteName = MakeSprite.ToString();

            // The grade enum's numeric value is the star count: a grade whose value is 3 lights
            // stars 0 to 2. The loop stops early at the end of the array or at the first
            // unassigned slot.
            int GradeCount = (int)ItemTableData.Grade;
            for (int i = 0; i < GradeCount; ++i)
            {
                if (i >= GradeStarSprite.Length)
                {
                    break;
                }

                if (null == GradeStarSprite[i])
                {
                    break;
                }

                GradeStarSprite[i].gameObject.SetActive(true);
            }

            // The count shows only when it is requested and positive, so a count of 0 hides the
            // badge even when IsVisibleCount is true.
            if (true == IsVisibleCount && 0 < ItemCount)
            {
                ItemCountBG.gameObject.SetActive(true);
                ItemCountLabel.gameObject.SetActive(true);

                ItemCountLabel.text = ItemCount.ToString();
            }
            else
            {
                ItemCountBG.gameObject.SetActive(false);
                ItemCountLabel.gameObject.SetActive(false);
            }

            if (YMAbilityIconType.YMAIT_NONE != ItemTableData.AbilityIconType)
            {
                AbilityIconSprite.gameObject.SetActive(true);
                AbilityIconSprite.spriteName = GetAbilityIconName(ItemTableData.AbilityIconType);
            }
            else
            {
                AbilityIconSprite.gameObject.SetActive(false);
            }

            // Mineral pieces and character pieces share the same piece marker.
            if (YMItemType.YMIT_MINERAL_PIECE == ItemTableData.ItemType || YMItemType.YMIT_CHARACTER_PIECE == ItemTableData.ItemType)
            {
                if(null != ItemPieceSprite)
                {
                    ItemPieceSprite.gameObject.SetActive(true);
                }
            }
            else
            {
                if(null != ItemPieceSprite)
                {
                    ItemPieceSprite.gameObject.SetActive(false);
                }
            }

            // EnchantLabel may be left unassigned on this object. Enchant 3 shows "+3"; 0 or less
            // hides the label.
            if(null != EnchantLabel)
            {
                if (EnchantCount > 0)
                {
                    EnchantLabel.text = string.Format("+{0}", EnchantCount);

                    EnchantLabel.gameObject.SetActive(true);
                }
                else
                {
                    EnchantLabel.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Empty slot: the grade C background is shown and everything else is hidden; the stars
            // were already cleared above.
            ItemBG.spriteName = GetGradeBGIconName(YMItemGrade.GRADE_C);
            ItemSprite.gameObject.SetActive(false);
            ItemCountBG.gameObject.SetActive(false);
            ItemCountLabel.gameObject.SetActive(false);
            AbilityIconSprite.gameObject.SetActive(false);
            if(null != EnchantLabel) EnchantLabel.gameObject.SetActive(false);
            
            if(null != ItemPieceSprite)
            {
                ItemPieceSprite.gameObject.SetActive(false);
            }
        }

        // A null table entry is passed on too, so UpdateParticle can hide a leftover effect.
        if(true == UseParticle)
        {
            UpdateParticle(ItemTableData);
        }

        // The cache is stored only after a full draw, so the early returns above never record a
        // value.
        _BeforeItemID = ItemID;
        _BeforeItemCount = ItemCount;
        _BeforeEnchantCount = EnchantCount;
    }

    /// <summary>
    /// Keeps at most one effect per icon. The same particle name reactivates the held effect, and a
    /// different name destroys it and spawns the new one. An empty name or an unknown item only
    /// hides the effect, so it is reused if the same name comes back later.
    /// </summary>
    private void UpdateParticle(YMItemTable.ItemTableData ItemTableData)
    {
        if(null == ItemTableData)
        {
            if(null != _ParticleObject)
            {
                _ParticleObject.gameObject.SetActive(false);
            }

            return;
        }

        if(null != ItemTableData.ItemIconParticle && 0 < ItemTableData.ItemIconParticle.Length)
        {
            if(null != _ParticleObject)
            {
                if(ItemTableData.ItemIconParticle == CreatedParticle)
                {
                    _ParticleObject.gameObject.SetActive(true);
                }
                else
                {
                    // Clearing both fields lets the creation block just below run in this same
                    // call.
                    Destroy(_ParticleObject.gameObject);
                    _ParticleObject = null;
                    CreatedParticle = string.Empty;
                }
            } 

            if(null == _ParticleObject)
            {
                GameObject ParticleObject = YMParticleManager.GetInstance().PlayEffect(ItemTableData.ItemIconParticle, gameObject);
                if(null != ParticleObject)
                {
                    // Same panel setup as SetSortingOrder; whichever runs first creates the panel,
                    // and the other then reuses it.
                    if(null == ItemPanel)
                    {
                        ItemPanel = PanelObject.AddComponent<UIPanel>();
                        ItemPanel.depth = 1001;
                        ItemPanel.sortingOrder = 2;

                        PanelObject.SetActive(false);
                        PanelObject.SetActive(true);
                    }
                    
                    _ParticleObject = ParticleObject.GetComponent<ParticleSystem>();
                    CreatedParticle = ItemTableData.ItemIconParticle;
                    // The new effect is scaled to the camera below, not by SetParticleScale, so
                    // the scale cache starts again at 1.
                    BeforeParticleSize = 1.0f;

                    if(null != ItemPanel)
                    {
                        // With the panel still at its default order of 2, every renderer in the
                        // effect gets sorting order 1.
                        SetParticleSortingOrder(ItemPanel.sortingOrder - 1);
                    }

                    YMGlobalFunc.SetLayerRecursively(_ParticleObject.gameObject, gameObject.layer);
                    // Scale follows the main camera's orthographic size, so Camera.main must exist
                    // when an effect is spawned.
                    YMGlobalFunc.SetParticleScale(_ParticleObject, Camera.main.orthographicSize);
                }
            }
        }
        else
        {
            // The table has no particle name for this item, so the current effect is hidden but
            // kept.
            if(null != _ParticleObject)
            {
                _ParticleObject.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Any grade without a case here, such as GRADE_NONE, falls back to the C background.
    /// </summary>
    protected string GetGradeBGIconName(YMItemGrade ItemGrade)
    {
        switch (ItemGrade)
        {
            case YMItemGrade.GRADE_C: return "IconBG_C";
            case YMItemGrade.GRADE_B: return "IconBG_B";
            case YMItemGrade.GRADE_A: return "IconBG_A";
            case YMItemGrade.GRADE_S: return "IconBG_S";
            case YMItemGrade.GRADE_SS: return "IconBG_SS";
            case YMItemGrade.GRADE_SSS: return "IconBG_SSS";
        }

        return "IconBG_C";
    }

    /// <summary>
    /// Types without a case, including YMAIT_NONE, map to an empty sprite name.
    /// </summary>
    private string GetAbilityIconName(YMAbilityIconType AbilityIconType)
    {
        switch (AbilityIconType)
        {
            case YMAbilityIconType.YMAIT_STRONG: return "IconStrong";
            case YMAbilityIconType.YMAIT_O2: return "IconO2";
            case YMAbilityIconType.YMAIT_DEFENSE: return "IconDefense";
            case YMAbilityIconType.YMAIT_RANDOM: return "IconRandom";
        }

        return string.Empty;
    }

    /// <summary>
    /// Virtual, so a derived class can replace this logging-only handler.
    /// </summary>
    public virtual void ItemClick()
    {
        YMDebug.Log(YMLogType.YMLog_Debug, "ItemClick");
    }

    /// <summary>
    /// With IsActive true this only turns stars on. Clearing stars is left to SetItem or to a call
    /// with IsActive false.
    /// </summary>
    public void SetItemGrade(YMItemGrade ItemGrade, bool IsActive = true)
    {
        if (false == IsActive)
        {
            for (int i = 0; i < GradeStarSprite.Length; ++i)
            {
                GradeStarSprite[i].gameObject.SetActive(false);
            }

            return;
        }

        // Star count equals the grade's numeric value, capped by the array length and by the first
        // empty slot.
        int GradeCount = (int)ItemGrade;
        for (int i = 0; i < GradeCount; ++i)
        {
            if (i >= GradeStarSprite.Length)
            {
                break;
            }

            if (null == GradeStarSprite[i])
            {
                break;
            }

            GradeStarSprite[i].gameObject.SetActive(true);
        }
    }

    public void SetItemLevel(int Level, bool IsActive = true)
    {
        if (false == IsActive)
        {
            LevelLabel.gameObject.SetActive(false);

            return;
        }

        // The activeSelf check makes a redraw happen after the label was hidden, even when the
        // level is the same.
        if (_BeforeLevel == Level && LevelLabel.gameObject.activeSelf)
        {
            return;
        }

        LevelLabel.gameObject.SetActive(true);

        LevelLabel.text = "Lv. " + Level;

        _BeforeLevel = Level;
        // Clearing the exp cache makes the next SetItemLevelExp compute the level again instead of
        // matching an exp value that no longer describes the label.
        _BeforeItemExp = -1;
    }

    public void SetItemLevelExp(YMItemGrade ItemGrade, int Exp, bool IsActive = true)
    {
        // GRADE_NONE hides the label and clears the exp cache; a call with IsActive false only
        // hides it.
        if (YMItemGrade.GRADE_NONE == ItemGrade)
        {
            LevelLabel.gameObject.SetActive(false);
            _BeforeItemExp = -1;

            return;
        }
        
        if (false == IsActive)
        {
            LevelLabel.gameObject.SetActive(false);

            return;
        }

        // A hidden label is always redrawn, even for the same exp value.
        if (_BeforeItemExp == Exp && LevelLabel.gameObject.activeSelf)
        {
            return;
        }

        // The exp table is used without a null check, so it must be loaded before this runs. The
        // level depends on both grade and exp.
        YMItemExpTable ItemExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;

        int Level = ItemExpTable.GetLevel(ItemGrade, Exp);

        LevelLabel.gameObject.SetActive(true);

        LevelLabel.text = "Lv. " + Level;

        _BeforeItemExp = Exp;
        // Both caches now describe the shown label, so SetItemLevel with this level is skipped
        // while the label stays visible.
        _BeforeLevel = Level;
    }

    public void SetEquip(bool IsEquip)
    {
        // EquipItemObjects may be left unassigned on this object, and then this call does nothing.
        if(null == EquipItemObjects)
        {
            return;
        }

        if (true == IsEquip)
        {
            EquipItemObjects.SetActive(true);
        }
        else
        {
            EquipItemObjects.SetActive(false);
        }
    }

    /// <summary>
    /// Any grade without a case here falls back to the C grade icon.
    /// </summary>
    protected string GetGradeIconName(YMItemGrade ItemGrade)
    {
        switch (ItemGrade)
        {
            case YMItemGrade.GRADE_C: return "IconGrade_C";
            case YMItemGrade.GRADE_B: return "IconGrade_B";
            case YMItemGrade.GRADE_A: return "IconGrade_A";
            case YMItemGrade.GRADE_S: return "IconGrade_S";
            case YMItemGrade.GRADE_SS: return "IconGrade_SS";
            case YMItemGrade.GRADE_SSS: return "IconGrade_SSS";
        }

        return "IconGrade_C";
    }

    /// <summary>
    /// Minerals show grade, a level derived from exp and the equipped state, but no count. Use
    /// items show count, grade and the table's level. Any other item shows only its count. A null
    /// bag item clears the whole slot.
    /// </summary>
    public void SetItem( YMBagItemObject BagItemObject )
    {
        if(null == BagItemObject)
        {
            SetItem(0, 0, 0, false);

            SetItemGrade(YMItemGrade.GRADE_NONE, false);
            SetItemLevelExp(YMItemGrade.GRADE_NONE, 0, false);
            SetEquip(false);
            return;
        }

        if (BagItemObject.ItemTableData.ItemType == YMItemType.YMIT_MINERAL)
        {
            SetItem(BagItemObject.ItemID, (int)BagItemObject.ItemCount, (int)BagItemObject.EnchantCount, false);
            SetItemGrade(BagItemObject.ItemTableData.Grade);
            SetItemLevelExp(BagItemObject.ItemTableData.Grade, BagItemObject.Exp);

            // The equipped state is looked up by the item's unique ID, not by its table ID.
            if (true == YMUserDataManager.GetInstance().IsEquipItem(BagItemObject.ItemUniqueID))
            {
                SetEquip(true);
            }
            else
            {
                SetEquip(false);
            }
        }
        else if (BagItemObject.ItemTableData.ItemType == YMItemType.YMIT_USE_ITEM)
        {
            SetItem(BagItemObject.ItemID, (int)BagItemObject.ItemCount, (int)BagItemObject.EnchantCount, true);
            SetItemGrade(BagItemObject.ItemTableData.Grade);
			// Use items take their level straight from the item table, not from exp.
			SetItemLevel(BagItemObject.ItemTableData.ItemLevel);

            SetEquip(false);
        }
        else
        {
            SetItem(BagItemObject.ItemID, (int)BagItemObject.ItemCount, (int)BagItemObject.EnchantCount, true);
            SetItemGrade(YMItemGrade.GRADE_NONE, false);
            SetItemLevelExp(YMItemGrade.GRADE_NONE, 0, false);
            SetEquip(false);
        }
    }

    public void SetCheckSprite(bool Visible)
    {
        if(true == Visible)
        {
            CheckSprite.gameObject.SetActive(true);
        }
        else
        {
            CheckSprite.gameObject.SetActive(false);
        }
    }

    public void Setting(int Order, int Layer)
    {
        // The panel's order is Order plus 2, so Order 5 gives 7. Particle renderers keep the order
        // they were given when created.
        SetSortingOrder(Order + 2);
        YMGlobalFunc.SetLayerRecursively(gameObject, Layer);
    }

    public void SetParticleScale(float Scale)
    {
        if(null == _ParticleObject)
        {
            return;
        }

        // Skips when there is no effect or the scale has not changed since the last call.
        if(BeforeParticleSize == Scale)
        {
            return;
        }

        BeforeParticleSize = Scale;
        YMGlobalFunc.SetParticleScale(_ParticleObject, Scale);
    }

    public void SetParticleSortingOrder(int SortingOrder)
    {
        if(null == _ParticleObject)
        {
            return;
        }

        // Applies the order to the renderer of every ParticleSystem under the effect, so all parts
        // of a multi-part effect sort together.
        ParticleSystem[] ParticleObjects = _ParticleObject.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem ParticleObject in ParticleObjects)
        {
            Renderer ParticleRenderer = ParticleObject.GetComponent<Renderer>();
            if(null != ParticleRenderer)
            {
                ParticleRenderer.sortingOrder = SortingOrder;
            }
        }
    }

    public void SetSortingOrder(int SortingOrder)
    {
        // Creates the panel lazily with the same defaults as UpdateParticle, then overrides its
        // order.
        if(null == ItemPanel)
        {
            ItemPanel = PanelObject.AddComponent<UIPanel>();
            ItemPanel.depth = 1001;
            ItemPanel.sortingOrder = 2;

            PanelObject.SetActive(false);
            PanelObject.SetActive(true);
        }

        ItemPanel.sortingOrder = SortingOrder;
    }

    public void SetAbilityIcon(YMAbilityIconType AbilityIconType)
    {
        // Only the sprite name changes; visibility stays as SetItem last left it.
        AbilityIconSprite.spriteName = GetAbilityIconName(AbilityIconType);
    }
}
