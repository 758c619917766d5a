/*
 * Thin wrapper that forwards text, visibility and the enabled state to its assigned NGUI parts.
 */
using UnityEngine;

public class YMUIButtonObject : MonoBehaviour
{
    public GameObject ButtonObjects = null;
    public UILabel ButtonTextLabel = null;
    public UIButton Button = null;

    public void SetText(string Text)
    {
        ButtonTextLabel.text = Text;
    }


    public void SetActive(bool Active)
    {
        ButtonObjects.SetActive(Active);
    }


    public void SetEnabled(bool Enabled)
    {
        // The button is optional here, unlike the label and root object used above.
        if (Button != null)
        {
            Button.isEnabled = Enabled;
        }
    }

}
