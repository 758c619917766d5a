/*
 * Plays this object's scale tween once on start, or its position tween when there is no scale
 * tween; StartAnimation re-enables the tween and shows the object again.
 */
using UnityEngine;

//UIAnimation
/// <summary>
/// 일정기간 애니메이션을 재생하고 원래의 자리로 가져다 놔줌.
/// </summary>
public class YMUIAnimation : MonoBehaviour
{
    private TweenScale _TweenScaleObject;
    private TweenPosition _TweenPositionObject;

    void Start()
    {
        _TweenScaleObject = GetComponent<TweenScale>();

        // TweenPosition is looked up only when there is no TweenScale, so an object with both
        // plays only the scale tween.
        if (_TweenScaleObject == null)
        {
            _TweenPositionObject = GetComponent<TweenPosition>();
        }

        if (_TweenScaleObject)
        {
            _TweenScaleObject.Play(true);
        }

        if (_TweenPositionObject)
        {
            _TweenPositionObject.Play(true);
        }
    }

    void Update()
    {

    }

    public void StartAnimation()
    {
        if (_TweenScaleObject)
        {
            _TweenScaleObject.enabled = true;
        }

        if (_TweenPositionObject)
        {
            _TweenPositionObject.enabled = true;
        }
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Both tweens come from this object's own components, so deactivating their GameObject hides
    /// this object itself.
    /// </summary>
    private void EndAnimation()
    {
        if (_TweenScaleObject)
        {
            _TweenScaleObject.gameObject.SetActive(false);
        }

        if (_TweenPositionObject)
        {
            _TweenPositionObject.gameObject.SetActive(false);
        }
    }
}
