/*
 * Popup for choosing a count, either of a bag item, shown with its icon and name, or of a plain
 * entry with a title and description. Initialize fills the labels and sets _MaxCount. Clicks step
 * _SelectItemCount by one inside 1.._MaxCount. Holding plus or minus speeds up a float counter in
 * Update, which is rounded into the count. Update also rewrites the count label when it changes
 * and refreshes the item icon each frame. OKClick stores the count, calls OkMethod and destroys
 * the popup.
 */
using UnityEngine;

public class YMUISelectPopup : YMUIPopup 
{
	YMUISelectPopupInfo		_UISelectPopupInfo;

	public UIPanel			Panel;

	public GameObject		ItemObjects;
	public GameObject		OtherObjects;
	public UILabel			ItemNameLabel;
	public UILabel			CountValueLabel;
	public GameObject		IconParentObject;

	public UILabel			TitleLabel;
	public UILabel			DescLabel;



	public UILabel			AllSelectButtonTextLabel;
	public UILabel			CancelButtonTextLabel;
	public UILabel			OKButtonTextLabel;

	public UIButton			AllSelectButton;
	public UIButton			OKButton;
	public UIButton			CancelButton;


	YMUIIconObject			_SelectItem;
	int						_SelectItemCount;
	


	/// <summary>
	/// Starting at -1 makes the first Update write the count label.
	/// </summary>
	int _BeforeItemCount = -1;
	public bool IsAllSelect		{ get; private set; }

	int _SellPrice;


	public override void Initialize( YMUIPopupInfo UIPopupInfo )
	{
		base.Initialize(UIPopupInfo);

		_UISelectPopupInfo		= UIPopupInfo as YMUISelectPopupInfo;
		AllSelectButtonTextLabel.text		= YMDataManager.GetInstance().GetString( (int)Shared.YMLanguageEnum.YMID_ALL_SELECT, "전부선택", YMLanguageType.Language );
		CancelButtonTextLabel.text			= YMDataManager.GetInstance().GetString( (int)Shared.YMLanguageEnum.YMID_CLOSE, "닫기", YMLanguageType.Language );
		OKButtonTextLabel.text				= YMDataManager.GetInstance().GetString( (int)Shared.YMLanguageEnum.YMID_CONFIRM, "확인", YMLanguageType.Language );

		YMItemTable itemTable				= YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;
		// Without the item table, neither mode's objects are switched and the counts keep their
		// earlier values.
		if( itemTable == null )
		{
			return;
		}



		if( _UISelectPopupInfo.SelectItemInfo != null )
		{
			ItemObjects.SetActive( true );
			OtherObjects.SetActive( false );

			ItemNameLabel.text			= YMDataManager.GetInstance().GetItemName( _UISelectPopupInfo.SelectItemInfo.ItemID, YMLanguageType.Language );
			_SellPrice					= itemTable.TableData[ _UISelectPopupInfo.SelectItemInfo.ItemID ].StoreSellPrice;
			_SelectItemCount			= 1;
			IsAllSelect					= false;



			if( _SelectItem == null )
			{
				GameObject IconObject		= NGUITools.AddChild( IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab );
				_SelectItem					= IconObject.GetComponent<YMUIIconObject>();

				// The icon takes the panel's sorting order and layer so it draws inside the popup.
				// It is created once and reused when the popup is opened again.
				_SelectItem.Setting( Panel.sortingOrder, gameObject.layer );
			}


			_MaxCount = (int)_UISelectPopupInfo.SelectItemInfo.ItemCount;
			// A LimitMaxCount of 0 adds no cap. With 50 items owned and a limit of 20, the maximum
			// is 20.
			if( _UISelectPopupInfo.LimitMaxCount != 0 )
			{
				_MaxCount = Mathf.Min( (int)_UISelectPopupInfo.SelectItemInfo.ItemCount, _UISelectPopupInfo.LimitMaxCount );
			}
		}
		else
		{
			ItemObjects.SetActive( false );
			OtherObjects.SetActive( true );

			TitleLabel.text				= _UISelectPopupInfo.Title;
			DescLabel.text				= _UISelectPopupInfo.Desc;

			// Here LimitMaxCount is the only cap, and plus clicks clamp the count to it.
			_MaxCount					= _UISelectPopupInfo.LimitMaxCount;
			_SelectItemCount			= 1;
		}
	}

	void Update()
	{
		if( _BeforeItemCount != _SelectItemCount )
		{
			_BeforeItemCount			= _SelectItemCount;
			CountValueLabel.text		= _SelectItemCount.ToString();
		}


		if( _UISelectPopupInfo.SelectItemInfo != null )
		{
			YMBagItemObject Item	= _UISelectPopupInfo.SelectItemInfo;
			// The icon is refreshed from the bag item every frame, so changes to that item show
			// while the popup is open.
			_SelectItem.SetItem( Item );
			_SelectItem.SetParticleScale( IconParentObject.transform.localScale.x );
		}



		if( _MinusButtonDown || _PlusButtonDown )
		{
			// The hold speed rises by 5 per second up to 20 counts per second, which it reaches
			// after 4 seconds of holding.
			_CountSpeed += 5.0f * Time.deltaTime;
			if( _CountSpeed > 20.0f )
			{
				_CountSpeed = 20.0f;
			}


			// Minus wins when both flags are set; each press handler clears the other flag so the
			// latest press decides.
			if( _MinusButtonDown == true )
			{
				_CurrentSelectCount -= _CountSpeed * Time.deltaTime;
                if( _CurrentSelectCount < 1 )
				{
					_CurrentSelectCount = 1;
				}
			}
			else
			{
				_CurrentSelectCount += _CountSpeed * Time.deltaTime;
				if( _CurrentSelectCount > _MaxCount )
				{
					_CurrentSelectCount = _MaxCount;
				}
			}

			// Rounding maps the float counter to the count, so 3.6 shows as 4.
			_SelectItemCount		= (int)Mathf.Round( _CurrentSelectCount );
			
		}
	}
	
	public void MinusCountClick()
	{
		_SelectItemCount --;
		// Stepping down clears the all-select flag; stepping up leaves it as it was.
		IsAllSelect = false;
		if( _SelectItemCount <= 1 )
		{
			_SelectItemCount = 1;
		}
	}
	
	
	public void PlusCountClick()
	{
		_SelectItemCount ++;
		if( _SelectItemCount >= _MaxCount )
		{
			_SelectItemCount = _MaxCount;
		}
	}



	public void MinusCountButtonDown()
	{
		_SelectItemCount --;
		IsAllSelect = false;
		if( _SelectItemCount <= 1 )
		{
			_SelectItemCount = 1;
		}



		// Each press restarts the speed at zero and starts the float counter from the count
		// already stepped by one, so the hold goes on from it.
		_CountSpeed				= 0.0f;
		_MinusButtonDown		= true;
        _CurrentSelectCount     = _SelectItemCount;


		if( _PlusButtonDown )
		{
			_PlusButtonDown = false;
		}
		
	}

	public void MinusCountButtonUp()
	{
		_MinusButtonDown = false;
	}


	public void PlusCountButtonDown()
	{
		_SelectItemCount ++;
		if( _SelectItemCount >= _MaxCount )
		{
			_SelectItemCount = _MaxCount;
		}



			// Same reset as the minus press, going the other way.
			_CountSpeed				= 0.0f;
			_PlusButtonDown			= true;
            _CurrentSelectCount     = _SelectItemCount;

		if( _MinusButtonDown )
		{
			_MinusButtonDown = false;
		}

	}

	public void PlusCountButtonUp()
	{
		_PlusButtonDown			= false;
	}
	
	bool	_PlusButtonDown;
	bool	_MinusButtonDown;

	float	_CountSpeed;
	float	_CurrentSelectCount;
	public void AllSelectCountClick()
	{
		// Selects the whole allowed amount and marks it, so callers can tell this apart from a
		// count reached by hand.
		_SelectItemCount	= _MaxCount;
		IsAllSelect			= true;
	}

	public void OKClick()
	{
		// The count is stored before the callback runs, so OkMethod can read SelectedCount from
		// the info.
		_UISelectPopupInfo.SelectedCount = _SelectItemCount;
		if( _UISelectPopupInfo.OkMethod != null )
		{
			_UISelectPopupInfo.OkMethod( gameObject );
		}

		DestoryPopup();
	}

	int _MaxCount;
}
