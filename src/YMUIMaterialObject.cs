/*
 * Shows one material entry: an item icon, the item name and a count line that starts with text set
 * earlier. The icon is made from the global prefab under IconParentObject on the first SetItem and
 * reused after that. Both SetItem overloads skip all work when their inputs match the last call.
 * The four-argument form shows count and total; the two-argument form shows only the count.
 * ButtonEnable switches the collider on or off.
 */
using System.Text;
using UnityEngine;

public class YMUIMaterialObject : MonoBehaviour
{
	public BoxCollider		ButtonCollider;
	public GameObject		IconParentObject;
	public UILabel			ItemNameLabel;
	public UILabel			ItemCountLabel;

	string					_Text;
	public bool					EnableButton;

	public YMUIIconObject	UIIconObject { get; private set; }

	int						_BeforeItemID		= -1;
	int						_BeforeItemCount	= -1;
	int						_BeforeItemTotalCount= -1;


	/// <summary>
	/// The prefix is read only when SetItem rebuilds the label, so call this first. Changing the
	/// text alone shows nothing while SetItem keeps getting the same item and counts.
	/// </summary>
	public void SetText( string Text )
	{
		_Text = Text;
	}


	public void SetItem( int ItemID, int ItemCount, int ItemTotalCount, byte EnchantCount )
	{

		// EnchantCount is not compared, so a change in enchant count alone does not refresh the
		// icon.
		if( _BeforeItemID			== ItemID &&
			_BeforeItemCount		== ItemCount &&
			_BeforeItemTotalCount	== ItemTotalCount )
		{
			return;
		}


		_BeforeItemID			= ItemID;
		_BeforeItemCount		= ItemCount;
		_BeforeItemTotalCount	= ItemTotalCount;

		if( UIIconObject == null  )
		{
			GameObject IconObject		= NGUITools.AddChild( IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab );
			UIIconObject				= IconObject.GetComponent<YMUIIconObject>();
		}


		UIIconObject.SetItem( ItemID, 0, EnchantCount, true, false );
		UIIconObject.SetItemGrade( Shared.YMItemGrade.GRADE_NONE, false );
		UIIconObject.SetParticleScale( IconParentObject.transform.localScale.x );


		YMItemTable itemTable		= YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;

		// The name is written only when the item table is loaded; otherwise the label keeps its
		// old text.
		if( itemTable != null )
		{
			ItemNameLabel.text		= YMDataManager.GetInstance().GetItemName( ItemID, YMLanguageType.Language );
		}
		
		StringBuilder Builder	= new StringBuilder();
		Builder.Append( _Text );
		// With _Text "Owned", count 3 and total 10, the label reads "Owned (3 / 10)".
		Builder.Append( " ({0:D} / {1:D})" );
		ItemCountLabel.text		= string.Format( Builder.ToString(), ItemCount, ItemTotalCount );
	}


	public void SetItem( int ItemID, int ItemCount )
	{

		// This form leaves _BeforeItemTotalCount as it was.
		if( _BeforeItemID			== ItemID &&
			_BeforeItemCount		== ItemCount )
		{
			return;
		}


		_BeforeItemID			= ItemID;
		_BeforeItemCount		= ItemCount;

		if( UIIconObject == null  )
		{
			GameObject IconObject		= NGUITools.AddChild( IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab );
			UIIconObject				= IconObject.GetComponent<YMUIIconObject>();
		}


		UIIconObject.SetItem( ItemID, 0, 0, true, false );
		UIIconObject.SetItemGrade( Shared.YMItemGrade.GRADE_NONE, false );
		UIIconObject.SetParticleScale( IconParentObject.transform.localScale.x );


		YMItemTable itemTable		= YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;

		if( itemTable != null )
		{
			ItemNameLabel.text		= YMDataManager.GetInstance().GetItemName( ItemID, YMLanguageType.Language );
		}
		
		StringBuilder Builder	= new StringBuilder();
		Builder.Append( _Text );
		// With _Text "Owned" and count 3, the label reads "Owned ( 3 )".
		Builder.Append( " ( {0:D} )" );
		ItemCountLabel.text		= string.Format( Builder.ToString(), ItemCount );
	}


	public void ButtonEnable( bool Enable )
	{
		ButtonCollider.enabled = Enable;
	}
}
