/*
 * At start, tweens the sprite's alpha to 0 or to 1 over m_fDuration seconds, chosen by IsFadeIn.
 */
using UnityEngine;
using System.Collections;

public class YMUIFadeEvent : MonoBehaviour {

	public UISprite FadeSprite;
	public float m_fDuration = 3.0f;
	public bool IsFadeIn = true;
	
	// Use this for initialization
	void Start () {
		if (IsFadeIn)
		{
			StartCoroutine(FadeIn());
		}
		else
		{
			StartCoroutine(FadeOut());
		}
	}
	
	IEnumerator FadeIn()
	{
		// Fading in drives the sprite to alpha 0, so the sprite works as a cover that clears away.
		TweenAlpha.Begin( FadeSprite.gameObject, m_fDuration, 0.0f );
		yield return new WaitForSeconds(m_fDuration);
		
	}
	
	IEnumerator FadeOut()
	{
		TweenAlpha.Begin( FadeSprite.gameObject, m_fDuration, 1.0f );
		yield return new WaitForSeconds(m_fDuration);
		
	}	
}
