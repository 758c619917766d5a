// Stand-in for NGUI (TweenAlpha): tweens the alpha of the widget on the object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget widget
	{
		get { return GetComponent<UIWidget>(); }
	}

	protected override void OnUpdate(float f)
	{
		UIWidget w = widget;
		if (w != null)
			w.alpha = from * (1f - f) + to * f;
	}

	// Fades go's widget from its present alpha to alpha over duration (at once when duration is 0).
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		UIWidget w = comp.widget;
		comp.from = w != null ? w.alpha : 1f;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.OnUpdate(1f);
			comp.tweenFactor = 1f;
			comp.enabled = false;
		}
		return comp;
	}
}
