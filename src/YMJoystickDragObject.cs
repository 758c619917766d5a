/*
 * NGUI press and drag handler for the stick knob. A press records the touch ID and the knob's
 * screen position. Each drag from that same touch then moves the knob toward the finger, clamped
 * to Round, and publishes the direction fields. Release of that touch recentres the knob and
 * zeroes both directions.
 */
using UnityEngine;

public class YMJoystickDragObject : MonoBehaviour
{
	public Transform target;
	public float Round = 100.0f;
    public float MinRound = 30.0f;
    int mTouchID;
    bool mPressed;

    public Vector3 ConrollerDir;
    public Vector3 MinConrollerDir;
    private Vector3 _StartScreenPos;   

	void OnPress(bool pressed)
    {
        float ts = Time.timeScale;
        // Input is skipped while time runs at a positive scale below 0.01. A scale of exactly zero
        // still accepts input.
        if (ts < 0.01f && ts != 0f)
            return;

        if (enabled && NGUITools.GetActive(gameObject) && target != null)
        {
            if (pressed)
            {
                // A second finger pressing while the first is held is ignored; only the recorded
                // touch ID can drag or release.
                if (!mPressed)
                {
                    mTouchID = UICamera.currentTouchID;
                    mPressed = true;
                    
                    // The start point is the knob's position when pressed, so the gap is measured
                    // from the knob rather than from the touch-down point.
                    _StartScreenPos = UICamera.currentCamera.WorldToScreenPoint(target.transform.position);
                    UpdateController();
                }
            }
            else if (mPressed && mTouchID == UICamera.currentTouchID)
            {
                mPressed = false;                        
                target.transform.localPosition = Vector3.zero;
               	ConrollerDir = Vector3.zero;
               	MinConrollerDir = Vector3.zero;
            }
        }
    }

	void OnDrag(Vector2 delta)
	{
        if (mPressed && mTouchID == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject) && target != null)
        {
        	UpdateController();
        }
	}
    void UpdateController()
    {
        Vector3 TouchScreenPos = UICamera.currentTouch.pos;
        
        Vector3 Gap = TouchScreenPos - _StartScreenPos;
        
        Vector3 Dir = Gap;
		Dir.Normalize();

		// Example with Round 100: a gap of 150 puts the knob 100 units along the direction, while
		// a gap of 60 puts it at the gap itself.
		if(Gap.sqrMagnitude >= Round * Round)
		{
			target.transform.localPosition = Dir * Round;
		}
		else
		{
			target.transform.localPosition = Gap;
		}
        		
		// Example with MinRound 30: a gap of 20 leaves ConrollerDir unchanged, which stays zero
		// right after a press, but still sets MinConrollerDir.
		if(Gap.sqrMagnitude >= MinRound*MinRound)
		{
			ConrollerDir = Dir;
		}
   		MinConrollerDir = Dir;
    }

    public bool IsPressed()
    {
        return mPressed;
    }
}
