/*
 * Gives scene-wide access to the game HUD's buttons and panels, which are assigned in the
 * inspector. Instance caches the active component found in the scene, and when none exists it logs
 * an error and returns null.
 */
using UnityEngine;
public class YMGameUIList : MonoBehaviour {
    private static YMGameUIList m_Instance = null;
    public static YMGameUIList Instance
    {
        get
        {
            // A destroyed cached instance tests false here, so it is looked up again.
            if (m_Instance)
                return m_Instance;

            m_Instance = FindObjectOfType(typeof(YMGameUIList)) as YMGameUIList;

            if (m_Instance == null)
                Debug.LogError("There needs to be one active YMGameUIList script on a GameObject in your scene.");

            return m_Instance;
        }
    }

    public UIButton UIMenuOpenButton;
    public UIButton UIUserInfoButton;
    public UIButton UIStaminaButton;
    public UIButton UICoinButton;

    public GameObject UIMenuObject;
    public GameObject UIUserInfoObject;
    public GameObject UIStaminaObject;
    public GameObject UIScoreObject;
    public GameObject UIMoneyObject;
    public GameObject UIChatObject;
}
