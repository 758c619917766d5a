// Stand-in for NGUI (UITweener): moves a value from `from` to `to` over `duration` seconds while enabled.
// tweenFactor runs 0..1 (forward) or 1..0 (reverse); a Once tween stops at the end, disables itself and runs
// onFinished; Loop starts over; PingPong turns back.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float m_Factor = 0f;
	float m_Direction = 1f;   // 1 forward, -1 reverse

	public float tweenFactor
	{
		get { return m_Factor; }
		set { m_Factor = Mathf.Clamp01(value); }
	}

	void Update()
	{
		float speed = duration > 0f ? 1f / duration : 1000f;
		m_Factor += m_Direction * speed * Time.deltaTime;

		if (style == Style.Loop)
		{
			if (m_Factor > 1f || m_Factor < 0f)
				m_Factor -= Mathf.Floor(m_Factor);
		}
		else if (style == Style.PingPong)
		{
			if (m_Factor > 1f)
			{
				m_Factor = 1f - (m_Factor - Mathf.Floor(m_Factor));
				m_Direction = -m_Direction;
			}
			else if (m_Factor < 0f)
			{
				m_Factor = -m_Factor;
				m_Factor -= Mathf.Floor(m_Factor);
				m_Direction = -m_Direction;
			}
		}

		if (style == Style.Once && (duration == 0f || m_Factor > 1f || m_Factor < 0f))
		{
			m_Factor = Mathf.Clamp01(m_Factor);
			OnUpdate(m_Factor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			OnUpdate(m_Factor);
		}
	}

	// Applies the value at factor f (0 = from, 1 = to) to the target.
	protected abstract void OnUpdate(float f);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Runs the tween toward `to` (forward) or toward `from` from where it is now.
	public void Play(bool forward)
	{
		m_Direction = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction (from when forward, to when reverse), without playing.
	public void ResetToBeginning()
	{
		m_Factor = m_Direction < 0f ? 1f : 0f;
		OnUpdate(m_Factor);
	}

	// onFinished becomes this one callback.
	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	// The tween of type T on go (added when missing), set to run once from its start over duration.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.m_Factor = 0f;
		comp.m_Direction = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
