/*
 * Turns on the shield-break, reverse or shield animation object for the given effect type; other
 * types are ignored, and nothing here turns them off.
 */
using UnityEngine;

public class YMUIEffectObjects : MonoBehaviour {
public YMUIAnimation				ShieldBreak;
public YMUIAnimation				Reverse;
public YMUIAnimation				Shield;

	/**
	 * UI 효과 재생
	 */ 
	public void StartEffect(YMUIEffectType UIEffectType) {
		switch (UIEffectType)
		{
		case YMUIEffectType.SHIELD_BREAK:
			ShieldBreak.gameObject.SetActive(true);
			break;
		case YMUIEffectType.REVERSE:
			Reverse.gameObject.SetActive(true);
			break;
		case YMUIEffectType.SHIELD:
			Shield.gameObject.SetActive(true);
			break;
		}
	}
	
}
