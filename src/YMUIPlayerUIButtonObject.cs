/*
 * One button in the item row owned by YMUIPlayerUIButton, which links itself in through
 * SetUIPlayerUIButton. Each Play resets the slide tween, refreshes the shown count and icon, then
 * plays the tween. The button stays disabled until AnimationEnd enables it, and CloseUIButton
 * disables it again. The shown count is the bag stack minus uses already recorded by the save-item
 * manager. A click passes that count and the item's IDs to the owner.
 */
using UnityEngine;
using System.Text;

public class YMUIPlayerUIButtonObject : MonoBehaviour 
{
	public int TargetItemID;
	public UISprite ItemSprite;
    public UILabel ItemCountLabel;
	public TweenPosition ButtonTweenPosition;

	public UIButton Button;

	YMUIPlayerUIButton	_UIPlayerUIButton;
	YMBagItemObject _TargetBagItemObject;

	int _ItemCount = 0;

	bool _IsTutorial = false;

	void Start()
    {
		_IsTutorial = YMRoomManager.GetInstance().IsTutorial();

        UpdateBagItem();

		Button.isEnabled = false;
    }

	public void SetUIPlayerUIButton( YMUIPlayerUIButton UIPlayerUIButton )
	{
		_UIPlayerUIButton = UIPlayerUIButton;
	}

	public void Play()
	{
		ButtonTweenPosition.ResetToBeginning();

		UpdateBagItem();

		ButtonTweenPosition.PlayForward();
	}

	void UpdateTutorialBagItem()
	{
		ItemCountLabel.text = string.Empty;
		StringBuilder atlasName = new StringBuilder();
		atlasName.Append("Icon_");
		atlasName.Append(TargetItemID);
		ItemSprite.spriteName = atlasName.ToString();
	}

    void UpdateBagItem()
    {
		if( _IsTutorial )
		{
			UpdateTutorialBagItem();
			return;
		}

		_TargetBagItemObject = YMBagManager.GetInstance().GetSameItem( TargetItemID );

		_ItemCount = 0;
		if( null != _TargetBagItemObject )
		{
			int usedItemCount = YMSaveItemManager.GetInstance().GetUsedItem( _TargetBagItemObject.ItemUniqueID );			
			// Pending uses are subtracted so the row matches what remains. For example, a stack of
			// 5 with 2 recorded uses shows 3.
			_ItemCount = (int)_TargetBagItemObject.ItemCount - usedItemCount;
		}

		UpdateItemCount();
    }

    void UpdateItemCount()
    {
		//포맷토스트링은 부하가 크므로 변경
		ItemCountLabel.text = _ItemCount.ToString( "#,##0" );

		StringBuilder atlasName = new StringBuilder();
		atlasName.Append("Icon_");
		atlasName.Append(TargetItemID);
        if (_ItemCount <= 0)
        {
            // A count of zero or less switches to the _Disable icon and hides the count label.
            atlasName.Append("_Disable");
            ItemCountLabel.gameObject.SetActive(false);
			ItemSprite.spriteName = atlasName.ToString();
        }
        else
        {
            ItemCountLabel.gameObject.SetActive(true);
			ItemSprite.spriteName = atlasName.ToString();
        }
    }

	public void ItemClick()
	{
		if( _IsTutorial )
		{
			if( null != _UIPlayerUIButton )
				_UIPlayerUIButton.ItemClick( 1, TargetItemID, 0l );
			return;
		}

		if( null == _TargetBagItemObject )
			return;

		if( null != _UIPlayerUIButton )
			_UIPlayerUIButton.ItemClick( _ItemCount, _TargetBagItemObject.ItemID, _TargetBagItemObject.ItemUniqueID );
	}

	public void AnimationEnd()
	{
		Button.isEnabled = true;
	}

	public void CloseUIButton()
	{
		Button.isEnabled = false;
	}
}
