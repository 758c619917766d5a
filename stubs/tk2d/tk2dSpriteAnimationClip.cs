// Stand-in for 2D Toolkit (tk2dSpriteAnimationClip, tk2dSpriteAnimationFrame): a named clip of frames played
// at fps frames a second, once or looping. A frame here holds only its event: triggerEvent marks a frame
// that raises AnimationEventTriggered, with eventInt as its value.
using UnityEngine;

[System.Serializable]
public class tk2dSpriteAnimationFrame
{
	public bool triggerEvent;
	public int eventInt;
}

[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once,
	}

	public string name = "";
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}
