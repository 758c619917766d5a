// Stand-in for NGUI (TweenPosition): tweens the object's local position.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = from * (1f - f) + to * f;
	}

	// Tweens go from where it is now to pos over duration (at once when duration is 0).
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.OnUpdate(1f);
			comp.tweenFactor = 1f;
			comp.enabled = false;
		}
		return comp;
	}
}
