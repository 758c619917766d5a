/*
 * A floating coin-gain effect. PlayAnimation marks the effect as in use, shows it, restarts the
 * tween from the beginning and sets the amount text. EndAnimation hides it and clears IsUsing.
 */
using UnityEngine;

public class YMUIMonsterCoinAniObject : MonoBehaviour
{
    public TweenPosition    TweenGetItem;
    public UILabel          ItemCountLabel;

    public bool IsUsing
    { get; private set; }

    public void PlayAnimation(float Coin)
    {
        IsUsing = true;
        gameObject.SetActive(true);
        TweenGetItem.ResetToBeginning();
        TweenGetItem.Play(true);
        // The N format adds group separators and the culture's default decimals. Example: 1234.5
        // shows as "+1,234.50" under en-US.
        ItemCountLabel.text = string.Format("+{0:N}", Coin);
    }

    public void EndAnimation()
    {
        IsUsing = false;
        gameObject.SetActive(false);
    }
}
