/*
 * Plays a floating text popup. PlayText shows the object, restarts the optional position and scale
 * tweens, sets both text copies and tints only the main one. EndAnimation hides the object and
 * clears IsPlaying.
 */
using UnityEngine;

public class YMUIReceiveResourceText : MonoBehaviour 
{
	public TweenPosition Pos;
	public TweenScale Scale;

	public TextMesh TweenText;
	public TextMesh TweenShadowText;

	public bool IsPlaying;

	void Start()
	{
	}

	public void PlayText( string Text, Color InColor )
	{
		IsPlaying = true;

		gameObject.SetActive( true );

		if( null != Pos )
		{
			Pos.ResetToBeginning();
			Pos.PlayForward();
		}

		if( null != Scale )
		{
			Scale.ResetToBeginning();
			Scale.PlayForward();
		}

		TweenText.text = Text;
		TweenText.color = InColor;
		TweenShadowText.text = Text;
	}

	public void EndAnimation()
	{
		IsPlaying = false;

		gameObject.SetActive( false );
	}
}
