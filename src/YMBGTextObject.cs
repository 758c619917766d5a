/*
 * Fills a background TextMesh, and its optional shadow copy, with a localized string looked up
 * once at start by LocalizationID.
 */
using UnityEngine;

/// <summary>
/// 배경 텍스트
/// </summary>
public class YMBGTextObject : MonoBehaviour 
{
    public int LocalizationID;
    public TextMesh TextObject;
    public TextMesh ShadowTextObject;
    void Start()
    {
        string Text = YMDataManager.GetInstance().GetString(LocalizationID, "TextObject", YMLanguageType.Language);
        TextObject.text = Text;
        if (ShadowTextObject != null)
        {
            ShadowTextObject.text = Text;
        }
    }
}
