// Stand-in for NGUI (UITooltip): the one tooltip of the UI. Show sets its text and fades it in; Hide fades
// it out.
using UnityEngine;

public class UITooltip : MonoBehaviour
{
	protected static UITooltip mInstance;

	public UILabel text;
	const float AppearSpeed = 10f;   // alpha per second

	float m_Current = 0f;
	protected float mTarget = 0f;
	protected GameObject mHover;
	protected Vector3 mPos;

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
			mInstance = null;
	}

	// Starts hidden.
	void Start()
	{
		if (text != null)
			text.alpha = 0f;
	}

	// Fades toward the target alpha and stands at mPos.
	void Update()
	{
		if (m_Current != mTarget)
		{
			float step = Time.deltaTime * AppearSpeed;
			m_Current = m_Current < mTarget ? System.Math.Min(m_Current + step, mTarget) : System.Math.Max(m_Current - step, mTarget);
			if (text != null)
				text.alpha = m_Current;
		}
		if (mTarget > 0f)
			transform.localPosition = mPos;
	}

	// Shows the text at the pointer for the hovered object; an empty text hides the tooltip.
	protected virtual void SetText(string tooltipText)
	{
		if (text != null && !string.IsNullOrEmpty(tooltipText))
		{
			mTarget = 1f;
			mHover = UICamera.hoveredObject;
			text.text = tooltipText;
			mPos = Input.mousePosition;
		}
		else
		{
			mHover = null;
			mTarget = 0f;
		}
	}

	public static void Show(string tooltipText)
	{
		if (mInstance != null)
			mInstance.SetText(tooltipText);
	}

	public static void Hide()
	{
		if (mInstance != null)
		{
			mInstance.mHover = null;
			mInstance.mTarget = 0f;
		}
	}
}
