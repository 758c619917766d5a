/*
 * A portal entry trigger: entering it shows the shared portal message with a localized prompt and
 * UsePortal as the action, and leaving it hides the message. Initialize must be called first,
 * because every handler here uses _PortalEffect.
 */
using UnityEngine;
using Shared;

/// <summary>
/// 포탈 시작위치 오브젝트
/// </summary>
public class YMPortalStartObject : YMGameObject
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
        Debug.Log("PotalStart In");
        _PortalEffect.ShowUsePortalMessage(UsePortal, YMDataManager.GetInstance().GetString(1900, "포탈을 사용하시겠습니까?\n클릭시 사용", YMLanguageType.Language));
    }

    void OnTriggerExit(Collider other)
    {
        Debug.Log("PotalStart Out");
        _PortalEffect.UIPortalMessage().gameObject.SetActive(false);
    }
    void UsePortal()
    {
        // The portal sequence runs as a coroutine owned by this object, and the message is hidden
        // at once.
        StartCoroutine(_PortalEffect.UseTartPortal());
        _PortalEffect.UIPortalMessage().gameObject.SetActive(false);
    }
}
