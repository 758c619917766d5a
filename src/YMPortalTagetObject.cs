/*
 * A portal arrival trigger: entering it shows the shared portal message with UserPortal as the
 * click action, and leaving it hides the message. Initialize must supply the portal effect before
 * any trigger fires.
 */
using UnityEngine;
using Shared;

/// <summary>
/// 포탈 도착위치 오브젝트
/// </summary>
public class YMPortalTagetObject : YMGameObject
{
    YMPortalEffect _PortalEffect;
    YMCharacterObject _CharacterObject;
    // Use this for initialization
    public void Initialize(YMPortalEffect PortalEffect, YMCharacterObject CharacterObject)
    {
        _PortalEffect = PortalEffect;
        _CharacterObject = CharacterObject;
    }
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("PotalTaget In");
        // No prompt appears while the effect's UsedStartPortal is set.
        if (_PortalEffect.UsedStartPortal)
            return;

        _PortalEffect.UIPortalMessage().gameObject.SetActive(true);
        _PortalEffect.UIPortalMessage().ClickMessage = UserPortal;
    }

    void OnTriggerExit(Collider other)
    {
        Debug.Log("PotalTaget Out");
        _PortalEffect.UIPortalMessage().gameObject.SetActive(false);
    }
    void UserPortal()
    {
        _PortalEffect.UseStartPortal();
    }
}
