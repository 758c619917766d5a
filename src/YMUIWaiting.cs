using UnityEngine;

/// <summary>
/// The waiting indicator (and the waiting message) of YMWaitingManager. When shown, the indicator
/// object stays hidden for EnableDelayTime seconds, so a short wait shows nothing.
/// </summary>
public class YMUIWaiting : MonoBehaviour
{
    public GameObject   WaitingObject;      // the visible indicator
    public UILabel      MessageLabel;
    public float        EnableDelayTime;

    float               _ShowTime;

    void OnEnable()
    {
        _ShowTime = 0f;
        if (WaitingObject != null)
        {
            WaitingObject.SetActive(false);
        }
    }

    void Update()
    {
        if (WaitingObject == null || WaitingObject.activeSelf)
        {
            return;
        }

        _ShowTime += Time.deltaTime;
        if (_ShowTime >= EnableDelayTime)
        {
            WaitingObject.SetActive(true);
        }
    }

    public void SetMessage(string Message)
    {
        if (MessageLabel != null)
        {
            MessageLabel.text = Message;
        }
    }

    public void SetDisable()
    {
        gameObject.SetActive(false);
    }
}
