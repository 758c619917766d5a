/*
 * Fills one draggable row of an item result list from a table entry and a count, and keeps the
 * chosen icon name in _SpriteItemName.
 */
using UnityEngine;

public class YMUIResultItemObject : YMUIDraggableObject
{
	public UILabel NumberLabel;
	public UISprite ItemSprite;
	public UILabel ItemNameLabel;
	public UILabel ItemPriceLabel;
	public UILabel ItemCountLabel;
	public UILabel TotalPriceLabel;
	public GameObject BagOverItemObject;//가방오버 아이템 이미지

	YMItemTable.ItemTableData _ItemData;
	int _ItemCount;

	string _SpriteItemName;

	public void SetData( int Index, YMItemTable.ItemTableData ItemInfo, int ItemCount, bool IsBagOverItem )
	{
		_ItemData = ItemInfo;
		_ItemCount = ItemCount;

		// Index is zero-based, so row 0 shows 1.
		NumberLabel.text = (Index+1).ToString();
		ItemNameLabel.text = _ItemData.Name;

		//sprite를 붙이는 동작을 캐싱하여 최적화함.
		_SpriteItemName = "Icon_" + _ItemData.ItemIcon.ToString();

		// An icon missing from the atlas falls back to Icon_0.
		if (null == ItemSprite.atlas.GetSprite(_SpriteItemName))
		{
			_SpriteItemName = "Icon_0";
		}
		ItemSprite.spriteName = _SpriteItemName;
		ItemSprite.MakePixelPerfect();

		//포맷토스트링은 부하가 크므로 변경
		ItemCountLabel.text = _ItemCount.ToString();
		ItemPriceLabel.text = ItemInfo.StoreSellPrice.ToString( "#,##0" );

		//가방오버 아이템이면 가격변경
		if ( IsBagOverItem )
		{						
			BagOverItemObject.SetActive( true );
			TotalPriceLabel.text = "0";
		}
		else
		{
			BagOverItemObject.SetActive( false );
			TotalPriceLabel.text = (ItemInfo.StoreSellPrice * _ItemCount).ToString( "#,##0" );
		}
	}
}
