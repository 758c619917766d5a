/*
 * Draws one item as a card. SetCardItem looks the item up in the item table and sets card art from
 * a per-icon atlas, the background, grade stars, name, ability text and icon, and the enchant
 * label, then reuses, replaces or hides a particle effect. The level and count badges have their
 * own setters and caches, and SetLimitString toggles a limit message. When the item has no
 * localized extra description, GetCardStatString builds the ability text from the item, exp and
 * enchant tables. Sorting goes through the assigned ItemPanel; when an effect is created, its
 * renderers are set one order below the panel.
 */
using UnityEngine;
using System.Text;
using Shared;
using YMPacket;

public class YMUIItemCardObject : MonoBehaviour {
	
	/// <summary>
	/// Read only in Awake, so changing it later does not enable or disable the collider.
	/// </summary>
	public bool 		EnableButton = false;  // 클릭이 가능한 카드인가?
	public BoxCollider	ButtonCollider; // 터치 영역
	
	////////////////////////////////////////////////////////////////////////////
	// 클릭 가능한 카드의 경우만 다음 UI들은 보여진다.
	public UISprite CardBG;
	public UISprite CardSprite;

    public UILabel  LevelValueLabel;
	public UISprite CountBG;
	public UILabel  CountValueLabel;
	
	public UILabel  NameLabel;
	
	public UISprite AbilityBGSprite;
	public UILabel	AbilityLabel;
	public UISprite AbilityIconSprite;
	////////////////////////////////////////////////////////////////////////////
	
	public GameObject		EffectParentObject; // 이펙트를 붙일 부모 오브젝트
	public ParticleSystem	LevelMaxParticle; // 레벨 최대 이펙트
    public UILabel          LevelLimitLabel;
    public UISprite         LevelLimitBGSprite;
	public UILabel			EnchantLabel;

	public UISprite[]		GradeStarSprite; // 광물 등급 별
	
	public UIPanel ItemPanel;

	private bool _BeforeEnable = false;
	
	private ParticleSystem	_ParticleObject;
	private string			CreatedParticle;
	/// <summary>
	/// _BeforeItemID, _BeforeItemLevel and _BeforeEnchantCount belong to SetCardItem. _BeforeLevel
	/// and _BeforeCount belong to SetCardLevel and SetItemCount, and SetCardItem resets those two
	/// to -1 when the item is unknown.
	/// </summary>
	private int				_BeforeItemID = -1;
	private int				_BeforeLevel = -1;
	private int				_BeforeItemLevel = -1;
	private int				_BeforeCount = -1;
    private int             _BeforeEnchantCount = -1;

	void Awake()
	{
		// The max-level effect is scaled to the main camera and hidden, so Camera.main must exist
		// when this object wakes.
		YMGlobalFunc.SetParticleScale(LevelMaxParticle, Camera.main.orthographicSize);
		LevelMaxParticle.gameObject.SetActive(false);
		
		// The collider may be left unassigned on this object; without it the button flag is
		// ignored.
		if(null == ButtonCollider)
		{
			return;
		}
		
		if(true == EnableButton)
		{
			ButtonCollider.enabled = true;
		}
		else
		{
			ButtonCollider.enabled = false;
		}
	}
	
	/// <summary>
	/// Level is only used for the stat text. The level label is set by SetCardLevel, which owns the
	/// level cache; SetCardItem keeps its own, so a level change alone still passes the early return.
	/// </summary>
	public void SetCardItem(int ItemID, int Level, int EnchantCount = 0, bool Enable = true )
	{
		// Returns only when all four inputs match the last full draw.
		if(_BeforeItemID == ItemID && _BeforeEnable == Enable && _BeforeItemLevel == Level && _BeforeEnchantCount == EnchantCount)
		{
			return;
		}

		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if(null == ItemTable)
		{
			return;
		}

		YMItemTable.ItemTableData ItemTableData = null;
		if(true == ItemTable.TableData.ContainsKey(ItemID))
		{
			ItemTableData = ItemTableData = ItemTable.TableData[ItemID];
		}

		for(int i = 0; i < GradeStarSprite.Length; ++i)
		{
			GradeStarSprite[i].gameObject.SetActive(false);
		}
		
		if (null != ItemTableData)
		{
			// Card art is set only for a positive icon number. Otherwise CardSprite and CardBG
			// keep whatever a previous call left. Each icon may use a different atlas, so the
			// atlas is fetched per icon before the sprite name is set.
			if(ItemTableData.ItemIcon > 0)
			{
				CardSprite.atlas = YMResourceManager.GetInstance().GetItemCardAtlas(ItemTableData.ItemIcon);

				CardSprite.gameObject.SetActive(true);

				StringBuilder MakeSprite = new StringBuilder();
				MakeSprite.Append("Card_");
				MakeSprite.Append(ItemTableData.ItemIcon);

				// A disabled card gets the suffix (icon 12 becomes Card_12_Disable) and the
				// neutral background.
				if (false == Enable)
				{
					MakeSprite.Append("_Disable");
					CardBG.spriteName = "ItemCard_None";
				}
				else
				{
					CardBG.spriteName = GetGradeCardName(ItemTableData.Grade);
				}

				CardSprite.spriteName = MakeSprite.ToString();

			}

			// Star count equals the grade's numeric value, capped by the array length and by the
			// first empty slot.
			int GradeCount = (int)ItemTableData.Grade;
			for(int i = 0; i < GradeCount; ++i)
			{
				if(i >= GradeStarSprite.Length)
				{
					break;
				}
				
				if(null == GradeStarSprite[i])
				{
					break;
				}

				GradeStarSprite[i].gameObject.SetActive(true);
			}

			NameLabel.gameObject.SetActive(true);
			
			NameLabel.text = YMDataManager.GetInstance().GetItemName(ItemID, YMLanguageType.Language);

			string ItemDescEx = YMDataManager.GetInstance().GetItemName( ItemID, YMLanguageType.DescEx );
			// An extra description, when present, replaces the computed stat line completely.
			if( null != ItemDescEx && ItemDescEx.Length > 0 )
			{
				AbilityBGSprite.gameObject.SetActive( true );
				AbilityLabel.gameObject.SetActive( true );
				AbilityLabel.text = ItemDescEx;
			}
			else
			{
				AbilityLabel.text = GetCardStatString(ItemTableData, Level, EnchantCount);
				// An empty stat string, meaning no positive stat, hides the whole ability row.
				if (AbilityLabel.text.Length > 0)
				{
					AbilityBGSprite.gameObject.SetActive(true);
					AbilityLabel.gameObject.SetActive(true);
				}
				else
				{
					AbilityBGSprite.gameObject.SetActive(false);
					AbilityLabel.gameObject.SetActive(false);
				}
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

			// Enchant 2 shows "+2"; EnchantLabel is used without a null check here.
			if (EnchantCount > 0)
			{
				EnchantLabel.gameObject.SetActive(true);
				EnchantLabel.text = string.Format("+{0}", EnchantCount);
			}
			else
			{
				EnchantLabel.gameObject.SetActive(false);
			}
		}
		else
		{
			NameLabel.gameObject.SetActive(false);

			CardBG.spriteName = GetGradeCardName(YMItemGrade.GRADE_C);
			CardSprite.gameObject.SetActive(false);
            LevelValueLabel.gameObject.SetActive(false);
			CountBG.gameObject.SetActive(false);
			CountValueLabel.gameObject.SetActive(false);
			AbilityBGSprite.gameObject.SetActive(false);
			AbilityLabel.gameObject.SetActive(false);
			AbilityIconSprite.gameObject.SetActive(false);
			EnchantLabel.gameObject.SetActive(false);
			// Resetting the badge caches makes the next SetCardLevel or SetItemCount redraw even
			// with the same value.
			_BeforeLevel = -1;
			_BeforeCount = -1;
		}
		
		// Runs on every draw that gets past the early return, including unknown items, so a
		// leftover effect is hidden.
		UpdateParticle(ItemTableData);
		
		_BeforeItemID = ItemID;
		_BeforeItemLevel = Level;
		_BeforeEnable = Enable;
		_BeforeEnchantCount = EnchantCount;
	}
	
	/// <summary>
	/// Works like the icon version but reads ItemParticle. It never creates a panel; it sorts
	/// renderers only if ItemPanel is already assigned.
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
		
		if(null != ItemTableData.ItemParticle && 0 < ItemTableData.ItemParticle.Length)
		{
			if(null != _ParticleObject)
			{
				if(ItemTableData.ItemParticle == CreatedParticle)
				{
					_ParticleObject.gameObject.SetActive(true);
				}
				else
				{
					Destroy(_ParticleObject.gameObject);
					_ParticleObject = null;
					CreatedParticle = string.Empty;
				}
			} 
			
			if(null == _ParticleObject)
			{
				GameObject ParticleObject = YMParticleManager.GetInstance().PlayEffect(ItemTableData.ItemParticle, gameObject);
				if(null != ParticleObject)
				{
					_ParticleObject = ParticleObject.GetComponent<ParticleSystem>();
					CreatedParticle = ItemTableData.ItemParticle;
					
					if(null != ItemPanel)
					{
						SetParticleSortingOrder(ItemPanel.sortingOrder - 1);
					}
					
					YMGlobalFunc.SetLayerRecursively(_ParticleObject.gameObject, gameObject.layer);
					YMGlobalFunc.SetParticleScale(_ParticleObject, Camera.main.orthographicSize);
				}
			}
		}
		else
		{
			if(null != _ParticleObject)
			{
				_ParticleObject.gameObject.SetActive(false);
			}
		}
	}
	
	public void SetCardLevel(int Level, bool IsMax)
	{
		// Level 7 shows "Lv. 7". A repeat of the same level returns early unless SetCardItem reset
		// the cache.
		if(_BeforeLevel == Level)
		{
			return;
		}

        LevelValueLabel.gameObject.SetActive(true);
		
		StringBuilder MakeString = new StringBuilder();
		MakeString.Append("Lv. ");
		MakeString.Append(Level);
		
		_BeforeLevel = Level;
		LevelValueLabel.text = MakeString.ToString();
	}
	
	public void SetItemCount(int Count, bool IsActive = true)
	{
		// A hide always runs and resets the cache, so the next show redraws even with the same
		// count. Count 3 shows "x 3".
		if(_BeforeCount == Count && true == IsActive)
		{
			return;
		}

		if(true == IsActive)
		{
			StringBuilder MakeString = new StringBuilder();
			MakeString.Append("x ");
			MakeString.Append(Count);
			
			_BeforeCount = Count;
			
			CountBG.gameObject.SetActive(true);
			CountValueLabel.gameObject.SetActive(true);
			
			CountValueLabel.text = MakeString.ToString();
		}
		else
		{
			_BeforeCount = -1;
			CountBG.gameObject.SetActive(false);
			CountValueLabel.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Any grade without a case here falls back to the C card background.
	/// </summary>
	public string GetGradeCardName(YMItemGrade ItemGrade)
	{
		switch(ItemGrade)
		{
		   case YMItemGrade.GRADE_C: return "ItemCard_C";
		   case YMItemGrade.GRADE_B: return "ItemCard_B";
		   case YMItemGrade.GRADE_A: return "ItemCard_A";
		   case YMItemGrade.GRADE_S: return "ItemCard_S";
		   case YMItemGrade.GRADE_SS: return "ItemCard_SS";
		   case YMItemGrade.GRADE_SSS: return "ItemCard_SSS";
		}

		return "ItemCard_C";
	}

    /// <summary>
    /// Types without a case, including YMAIT_NONE, return an empty sprite name.
    /// </summary>
    private string GetAbilityIconName(YMAbilityIconType AbilityIconType)
	{
		switch(AbilityIconType)
		{
		case YMAbilityIconType.YMAIT_STRONG:  return "IconStrong";
		case YMAbilityIconType.YMAIT_O2: 		return "IconO2";
		case YMAbilityIconType.YMAIT_DEFENSE: return "IconDefense";
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Starts from the item's base stats and grows only the stat that matches its equip type.
	/// Growth and enchant apply only when the exp table has a row for this grade and level. Both
	/// the exp table and the enchant table are used without a null check.
	/// </summary>
	private string GetCardStatString(YMItemTable.ItemTableData ItemTableData, int CardLevel, int EnchantCount)
	{
		int AddStr = 0;
		int AddO2 = 0;
		int AddDefense = 0;

		AddStr += ItemTableData.AddStr;
		AddO2 += ItemTableData.AddO2;
		AddDefense += ItemTableData.AddDefense;

		YMItemExpTable ItemExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		YMItemExpTable.ItemExpTableData ExpTableData = ItemExpTable.GetExpTableDataLevel(ItemTableData.Grade, CardLevel);
		if(null != ExpTableData)
		{
			if(YMEquipType.YMUET_WEAPON == ItemTableData.EquipType)
			{
				// Weapon strength grows 3% of the base per level above 1, truncated. Base 20 at
				// level 5 gives 4 × 0.03 = 0.12, then 20 × 0.12 = 2.4, which becomes 2, for a
				// total of 22. Level 1 adds nothing.
				float AddStrValue = (CardLevel - 1) * 0.03f;
                int AbilityValue = (int)(ItemTableData.AddStr * AddStrValue);

                // From level 10 the growth is at least 1. Base 3 at level 10 gives 9 × 0.03 × 3 =
                // 0.81, which truncates to 0 and is raised to 1.
                if (CardLevel >= 10 && AbilityValue <= 0)
                    AbilityValue = 1;

				AddStr += AbilityValue;
			}
			
			if(YMEquipType.YMUET_O2 == ItemTableData.EquipType)
			{
				// O2 and defense add flat values from the exp table row instead of a percentage.
				AddO2 += ExpTableData.AddO2;
			}
			
			if(YMEquipType.YMUET_DEFENSE == ItemTableData.EquipType)
			{
				AddDefense += ExpTableData.AddDefense;
			}

			// 인챈 보정
			if (EnchantCount > 0)
			{
				YMEnchantGradeTable EnchantTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ENCHANT_GRADE) as YMEnchantGradeTable;
				YMEnchantGradeTable.EnchantGradeTableData EnchantData = EnchantTable.GetEnchantData(ItemTableData.Grade, EnchantCount);
				if (null != EnchantData)
				{
                    if (YMEquipType.YMUET_WEAPON == ItemTableData.EquipType)
                    {
                        // The enchant value is applied as a percent of the already grown stat,
                        // truncated. Strength 22 with 10 gives 22 × 10 × 0.01 = 2.2, which becomes
                        // 2, for a total of 24.
                        AddStr += (int)(AddStr * EnchantData.AddStr * 0.01d);
                    }
					else if (YMEquipType.YMUET_O2 == ItemTableData.EquipType)
					{
                        AddO2 += (int)(AddO2 * EnchantData.AddO2 * 0.01d);
					}
					else if (YMEquipType.YMUET_DEFENSE == ItemTableData.EquipType)
					{
                        AddDefense += (int)(AddDefense * EnchantData.AddDefense * 0.01d);
					}
				}
			}
		}

		// Each positive stat appends its localized name, value and a space; zero or negative stats
		// are left out. The closing word is added once, and only if some stat was written.
		StringBuilder MakeString = new StringBuilder();

		if(AddStr > 0)
		{
            MakeString.Append(YMDataManager.GetInstance().GetString(1010, "굴착력", YMLanguageType.Language));
            MakeString.Append(" ");
			MakeString.Append(AddStr);
			MakeString.Append(" ");
		}
		
		if(AddO2 > 0)
		{
            MakeString.Append(YMDataManager.GetInstance().GetString(1011, "산소량", YMLanguageType.Language));
            MakeString.Append(" ");
			MakeString.Append(AddO2);
			MakeString.Append(" ");
		}
		
		if(AddDefense > 0)
		{
            MakeString.Append(YMDataManager.GetInstance().GetString(1012, "압력 방어력", YMLanguageType.Language));
            MakeString.Append(" ");
			MakeString.Append(AddDefense);
			MakeString.Append(" ");
		}
		
		if(MakeString.Length > 0)
		{
            MakeString.Append(YMDataManager.GetInstance().GetString(1013, "증가", YMLanguageType.Language));
		}

		return MakeString.ToString();
	}
	
	public void Setting(int Order, int Layer)
	{
		// The panel's order is Order plus 2, so Order 5 gives 7. Particle renderers keep the order
		// they were given when created.
		SetSortingOrder(Order + 2);
		YMGlobalFunc.SetLayerRecursively(gameObject, Layer);
	}
	
	public void SetParticleSortingOrder(int SortingOrder)
	{
		if(null == _ParticleObject)
		{
			return;
		}
		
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
		// ItemPanel must be assigned on this object, since this card never creates one.
		ItemPanel.sortingOrder = SortingOrder;
	}
    
    public void SetLimitString(bool Visible, string Message)
    {
        // The label and its background are shown and hidden together; Message is applied only when
        // visible.
        if (Visible)
        {
            LevelLimitLabel.gameObject.SetActive(true);
            LevelLimitBGSprite.gameObject.SetActive(true);
            LevelLimitLabel.text = Message;
        }
        else
        {
            LevelLimitLabel.gameObject.SetActive(false);
            LevelLimitBGSprite.gameObject.SetActive(false);
        }
    }
}
