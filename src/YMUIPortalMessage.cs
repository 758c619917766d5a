/*
 * Holds the portal message label and a click callback, which UsePortalClick calls only when one
 * has been assigned.
 */
using UnityEngine;

/// <summary>
/// 포탈 메시지
/// </summary>
public class YMUIPortalMessage : MonoBehaviour
{
    public UILabel MessageLabel;
    public delegate void DelegateMethod();
    public DelegateMethod ClickMessage;
    public void UsePortalClick()
    {
        if (ClickMessage != null)
        {
            ClickMessage();
        }
    }
}
