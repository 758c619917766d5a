/*
 * Steps through a scripted dialogue. Start and each Click show the next MessageList entry's
 * localized text and the speaker's name. Only the character object whose list index equals the
 * entry's CharacterType value is shown. The call after the last entry destroys the scene object.
 */
using System.Collections.Generic;

using UnityEngine;

public class YMCharacterMessageScene : MonoBehaviour
{
    public UILabel NameLabel;

    public UILabel MessageLabel;

    public List<YMCharacterMessageInfo> MessageList;

    public List<GameObject> CharacterList;
    
    private int _CurrentIndex;

	void Start ()
    {
        MessageLabel.gameObject.SetActive(false);

        for (int i = 0; i < CharacterList.Count; ++i)
        {
            CharacterList[i].SetActive(false);
        }

        MessageLabel.gameObject.SetActive(true);

        UpdateMessage();
	}

    public void Click()
    {
        UpdateMessage();
    }

    void UpdateMessage()
    {
        // _CurrentIndex counts the entries already shown. With three entries, the fourth call
        // finds 3 >= 3 and ends the scene. An empty list ends it during Start.
        if (_CurrentIndex >= MessageList.Count)
        {
            Destroy(gameObject);
            return;
        }

        MessageLabel.text = YMDataManager.GetInstance().GetString(MessageList[_CurrentIndex].LanguageID, "Character Message", YMLanguageType.Language);

        for (int i = 0; i < CharacterList.Count; ++i )
        {
            CharacterList[i].SetActive(false);
        }

        NameLabel.text = GetName(MessageList[_CurrentIndex].CharacterType);

        int CharacterListIndex = (int)MessageList[_CurrentIndex].CharacterType;

        // An enum value past the end of CharacterList leaves every character hidden instead of
        // indexing out of range.
        if (CharacterListIndex < CharacterList.Count)
        {
            CharacterList[CharacterListIndex].SetActive(true);
        }

        _CurrentIndex++;
    }

    private string GetName(YMCharacterMessageType CharacterMessageType)
    {
        if (CharacterMessageType == YMCharacterMessageType.YMS_PLAYER )
        {
            return YMUserDataManager.GetInstance().UserInfo.NickName;
        }
        else if(CharacterMessageType == YMCharacterMessageType.YMCMT_COWBOY)
        {
            return YMDataManager.GetInstance().GetString(8000, "수상한 카우보이", YMLanguageType.Language);
        }

        return "None";
    }
}
