/*
 * Plays a floating text: PlayText activates the object, restarts the optional position and scale
 * tweens from their start, picks the critical or default colour and sets the text. IsPlaying stays
 * true until EndAnimation hides the object.
 */
using UnityEngine;

public class YMUIDamageText : MonoBehaviour 
{
public TweenPosition Pos;
public TweenScale	Scale;
public TextMesh		TweenText;

public Color		DefaultColor;
public Color		CriticalColor;

public bool			IsPlaying = false;
	// Use this for initialization
	void Start () {
	
	}
	
	public void PlayText(string Text, bool IsCritical)
	{
		IsPlaying 		 = true;
		this.gameObject.SetActive(true);

		if (Pos != null)
		{
			Pos.ResetToBeginning();
			Pos.PlayForward();
		}

		if (Scale != null)
		{
			Scale.ResetToBeginning();
			Scale.PlayForward();
		}

		if (IsCritical)
		{
			TweenText.color	 = CriticalColor;
		}
		else
		{
			TweenText.color	 = DefaultColor;
		}

		TweenText.text		 = Text;
	}

	public void EndAnimation()
	{
		IsPlaying 		 = false;
		this.gameObject.SetActive(false);
	}

}
