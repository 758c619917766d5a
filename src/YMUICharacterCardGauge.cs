/*
 * Draws a labeled progress bar: SetGauge sets the title, fills the sprite with CurrentCount /
 * MaxCount clamped to 0..1 (3 of 4 gives 0.75, 6 of 4 gives 1), and shows the unclamped "current /
 * max" text.
 */
using UnityEngine;

public class YMUICharacterCardGauge : MonoBehaviour
{
    public UILabel GaugeTextLabel;
    public UISprite GaugeSprite;
    public UILabel GaugeLabel;


    public void SetGauge(string Text, int CurrentCount, int MaxCount)
    {
        GaugeTextLabel.text = Text;
        
        float FillAmount = (float)CurrentCount / (float)MaxCount;

        if (FillAmount > 1.0f)
            FillAmount = 1.0f;

        if (FillAmount < 0.0f)
            FillAmount = 0.0f;

        GaugeSprite.fillAmount = FillAmount;
        
        GaugeLabel.text = string.Format("{0} / {1}", CurrentCount, MaxCount);
    }    


    public void SetGaugeActive(bool IsActive)
    {
    }    
}
