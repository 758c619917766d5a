using UnityEngine;

/// <summary>
/// One help page of the help popup and the help type it belongs to.
/// </summary>
[System.Serializable]
public class YMUIHelpInfo
{
    public YMUIHelpType     HelpType;
    public GameObject       HelpObject;
}
