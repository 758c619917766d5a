/*
 * Pairs a bag item with how many of it sit in one level-up material slot.
 */
using UnityEngine;

public class YMUIMineralEnchantMaterialItemInfo
{
	public YMBagItemObject BagItemObject;
	public int MaterialItemCount;
}
