/*
 * Sets an HP sprite's fill to NewHP/MaxHP, clamped to 0–1; e.g. 30 of 120 fills 0.25. A call with
 * the same NewHP as the last is skipped, so a MaxHP change alone doesn't redraw, and the starting
 * -1 makes the first call draw.
 */
using UnityEngine;

public class YMUIHeadHPBar : MonoBehaviour {
public UISprite					HPProgress;
private int						_beforeHP					 = -1;	// 렌더링 여부 판단.
	public void UpdateHP(int NewHP, int MaxHP) {
		if (NewHP == _beforeHP)
		{
			return;
		}

		_beforeHP					 = NewHP;
		float Hp					 = 0.0f;
		if (NewHP >= MaxHP)
		{
			Hp						 = 1.0f;
			HPProgress.fillAmount	 = Hp;
			return;
		}

		if (NewHP <= 0)
		{
			Hp						 = 0.0f;
			HPProgress.fillAmount	 = Hp;
			return;
		}

		if (NewHP > 0)
		{
			Hp						 = (float)NewHP / (float)MaxHP;
		}

		if (Hp < 0.0f)
		{
			Hp						 = 0.0f;
		}

		HPProgress.fillAmount	 = Hp;
	}
}
