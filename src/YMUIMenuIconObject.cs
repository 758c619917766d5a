/*
 * Shows a new-content badge on a menu icon and rechecks it every frame according to the icon's
 * type. Quest icons show it while IsGetItemComplateQuest is true and mail icons while any mail is
 * held. Character and bag icons keep the badge hidden from Start.
 */
using UnityEngine;

public class YMUIMenuIconObject : MonoBehaviour
{
    public UISprite NewSprite;
    public UIMenuIconType MenuIconType;

    // Use this for initialization
    void Start()
    {
        NewSprite.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        switch (MenuIconType)
        {
            case UIMenuIconType.Character: UpdateCharacter(); break;
            case UIMenuIconType.Bag: UpdateBag(); break;
            case UIMenuIconType.Quest: UpdateQuest(); break;
            case UIMenuIconType.Mail: UpdateMail(); break;
        }
    }

    void UpdateCharacter()
    {

    }

    void UpdateBag()
    {

    }

    void UpdateQuest()
    {
        if (YMQuestManager.GetInstance().IsGetItemComplateQuest())
        {
            NewSprite.gameObject.SetActive(true);
        }
        else
        {
            NewSprite.gameObject.SetActive(false);
        }
    }

    void UpdateMail()
    {
        // Any mail in the list is enough to show the badge.
        if (YMMailManager.GetInstance().GetMails().Count > 0)
        {
            NewSprite.gameObject.SetActive(true);
        }
        else
        {
            NewSprite.gameObject.SetActive(false);
        }
    }
}
