/*
 * Hosts the mineral enchant popup with its level-up, compose and upgrade tabs, all working on the
 * bag item held in the popup info. Initialize sets the title and tab labels, passes itself to each
 * tab and selects the first tab. The tabs read and replace the selected item through
 * GetSelectItemObject and SetSelectItemObject. Each frame, Update lights the upgrade or compose
 * tab particle while the level-up tab is open, the selected item is at level 10 or more, and it is
 * an ingredient in a matching recipe. TabClick only records the current tab, which HelpButtonClick
 * uses to pick the help page.
 */
using UnityEngine;
using Shared;
using YMPacket;

public class YMUIMineralEnchantPopup : YMUIPopup
{
	YMUIMineralEnchantPopupInfo _UIPopupInfo = null;

	public UILabel TitleLabel = null;
	public YMUITabObject[] TabObjects = null;
	public YMUIMineralEnchantTabLevelUp UITabLevelUp = null;
	public YMUIMineralEnchantTabCompose UITabCompose = null;
	public YMUIMineralEnchantTabUpgrade UITabUpgrade = null;
	public ParticleSystem ComposTabParticle = null;
	public ParticleSystem UpgradeTabParticle = null;

	public UIButton CloseButton = null;

	/// <summary>
	/// Starts on MINERAL_LEVEL_UP and is changed only by Initialize, SetInitializeTab and TabClick.
	/// </summary>
	public YMUIMineralEnchantTabType CurrentTabType { get; private set; }

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		_UIPopupInfo = UIPopupInfo as YMUIMineralEnchantPopupInfo;

		CurrentTabType = YMUIMineralEnchantTabType.MINERAL_LEVEL_UP;

		TitleLabel.text = YMDataManager.GetInstance().GetString(1400, "광물강화 (진화)", YMLanguageType.Language);
		InitializeTabName();
		UITabLevelUp.Initialize(this);
		UITabCompose.Initialize(this);
		UITabUpgrade.Initialize(this);

		SetInitializeTab();

		YMGlobalFunc.SetParticleScale(ComposTabParticle, Camera.main.orthographicSize);
		YMGlobalFunc.SetParticleScale(UpgradeTabParticle, Camera.main.orthographicSize);
	}

	public void Reset()
	{
		UITabLevelUp.Reset();
		UITabCompose.Reset();
		UITabUpgrade.Reset();
	}

	private void InitializeTabName()
	{
		string UIText = "NONE";
		for(int i=0; i<TabObjects.Length; ++i)
		{
			// The tab index is cast straight to the tab type, so TabObjects must follow the enum's
			// numeric order; an index with no matching case keeps the previous label.
			YMUIMineralEnchantTabType MineralEnchantTabType = (YMUIMineralEnchantTabType)i;
			switch(MineralEnchantTabType)
			{
			case YMUIMineralEnchantTabType.MINERAL_LEVEL_UP:
				UIText = YMDataManager.GetInstance().GetString(1402, "레벨업", YMLanguageType.Language);
				break;
			case YMUIMineralEnchantTabType.MINERAL_COMPOSE:
				UIText = YMDataManager.GetInstance().GetString(1404, "합성", YMLanguageType.Language);
				break;
			case YMUIMineralEnchantTabType.MINERAL_UPGRADE:
				UIText = YMDataManager.GetInstance().GetString(1403, "진화", YMLanguageType.Language);
				break;
			}

			TabObjects[i].TabNameLabel.text = UIText;
		}
	}

	public void SetInitializeTab()
	{
		// Tab 0 is the level-up tab, matching the type stored below.
		UIToggle tempToggle = TabObjects[0].TabToggle;
		if(tempToggle != null)
		{
			tempToggle.Set(true);
		}

		CurrentTabType = YMUIMineralEnchantTabType.MINERAL_LEVEL_UP;
	}

	public void Update()
	{
		if(YMDataManager.GetInstance() == null)
		{
			return;
		}

		bool IsUse = false;
		// Particles show only on the level-up tab. The upgrade check runs first, so an item used
		// in both recipe kinds lights only the upgrade particle; every other case turns both off
		// below.
		if(CurrentTabType == YMUIMineralEnchantTabType.MINERAL_LEVEL_UP)
		{
			if(IsUpgradeLevel())
			{
				if(IsUpgrade())
				{
					IsUse = true;

					UpgradeTabParticle.gameObject.SetActive(true);
					ComposTabParticle.gameObject.SetActive(false);
				}
				else if(IsCompose())
				{
					IsUse = true;

					ComposTabParticle.gameObject.SetActive(true);
					UpgradeTabParticle.gameObject.SetActive(false);
				}
			}
		}

		if(IsUse == false)
		{
			ComposTabParticle.gameObject.SetActive(false);
			UpgradeTabParticle.gameObject.SetActive(false);
		}
	}

	public void TabClick(YMUIMineralEnchantTabType TabType)
	{
		// Clicking the tab that is already current returns before logging.
		if(CurrentTabType == TabType)
		{
			return;
		}

		CurrentTabType = TabType;

		YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_UI, "TabClick: " + TabType);
	}

	public bool IsUpgradeLevel()
	{
		YMBagItemObject BagItemObject = GetSelectItemObject();
		if(BagItemObject == null)
		{
			return false;
		}

		YMItemGrade ItemGrade = BagItemObject.ItemTableData.Grade;
		YMItemExpTable ItemGradeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		// The level comes from the item's grade and accumulated exp through the exp table; 10 is
		// the threshold Update needs before it shows either particle.
		int CurLevel = ItemGradeTable.GetLevel(ItemGrade, BagItemObject.Exp);

		if(CurLevel >= 10)
		{
			return true;
		}

		return false;
	}

	public bool IsUpgrade()
	{
		YMBagItemObject BagItemObject = GetSelectItemObject();
		if(BagItemObject == null)
		{
			return false;
		}

		YMComposeTable ComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
		if(ComposeTable == null)
		{
			return false;
		}

		// Scans every upgrade-type compose recipe and returns true on the first whose first six
		// NeedItemID entries hold this item's ID; IsCompose below does the same for mineral
		// compose recipes.
		foreach(var pair in ComposeTable.TableData)
		{
			if(pair.Value.ComposeType != YMComposeType.YMCOT_UPGRADE)
			{
				continue;
			}

			for(int i=0; i<6; ++i)
			{
				if(pair.Value.NeedItemID[i] == BagItemObject.ItemID)
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool IsCompose()
	{
		YMBagItemObject BagItemObject = GetSelectItemObject();
		if(BagItemObject == null)
		{
			return false;
		}

		YMComposeTable ComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
		if(ComposeTable == null)
		{
			return false;
		}

		foreach(var pair in ComposeTable.TableData)
		{
			if(pair.Value.ComposeType != YMComposeType.YMCOM_MINERAL)
			{
				continue;
			}

			for(int i=0; i<6; ++i)
			{
				if(pair.Value.NeedItemID[i] == BagItemObject.ItemID)
				{
					return true;
				}
			}
		}

		return false;
	}

	public void HelpButtonClick()
	{
		YMUIHelpPopupInfo Info = new YMUIHelpPopupInfo();
		// A tab type outside these three leaves HelpType at its default before the popup opens.
		if(CurrentTabType == YMUIMineralEnchantTabType.MINERAL_LEVEL_UP)
		{
			Info.HelpType = YMUIHelpType.EnchantLevelUp;
		}
		else if(CurrentTabType == YMUIMineralEnchantTabType.MINERAL_COMPOSE)
		{
			Info.HelpType = YMUIHelpType.EnchantCompose;
		}
		else if(CurrentTabType == YMUIMineralEnchantTabType.MINERAL_UPGRADE)
		{
			Info.HelpType = YMUIHelpType.EnchantUpgrade;
		}

		YMUIPopupManager.GetInstance().Popup(Info);
	}

	public YMBagItemObject GetSelectItemObject()
	{
		// The selection lives in the popup info, so a tab that calls SetSelectItemObject changes
		// what every other tab and Update see.
		return _UIPopupInfo.SelectBagItemObject;
	}

	public void SetSelectItemObject(YMBagItemObject BagObject)
	{
		_UIPopupInfo.SelectBagItemObject = BagObject;
	}
}
