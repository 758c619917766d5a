/*
 * Passes an animation event on to the enchant grade popup, if one is assigned.
 */
using UnityEngine;

public class YMUIEnchantAniEvent : MonoBehaviour
{
	public YMUIEnchantGradePopup UIEnchantGradePopup;

	public void ShowResultEvent()
	{
		if (UIEnchantGradePopup != null)
		{
			UIEnchantGradePopup.ShowResultEvent();
		}
	}
}
