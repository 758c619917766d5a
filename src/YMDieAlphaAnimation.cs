/*
 * Fades a tk2d sprite's alpha from StartAlpha to EndAlpha over Duration seconds of game delta
 * time, then disables itself and calls FinishDelegate once.
 */
using UnityEngine;

/// <summary>
/// 사망시 알파 에니메이션
/// </summary>
public class YMDieAlphaAnimation : MonoBehaviour 
{
    public float Duration= 1.0f;
    public float EndAlpha;
    public float StartAlpha = 1.0f;
    public tk2dSpriteAnimator SpriteAnimation;
    public delegate void DelegateMethod();
    public DelegateMethod FinishDelegate;
    float _CurrentTime;
    Color _Color;
    void Start()
    {
        _Color = SpriteAnimation.Sprite.color;
    }
    void Update()
    {
        if (SpriteAnimation == null)
        {
            enabled = false;
        }
        _CurrentTime += YMManagerOfManager.DeltaTime;
        float Factor = _CurrentTime / Duration;

        // Lerp clamps Factor to 1, so an overshoot on the last frame still lands exactly on
        // EndAlpha. For example, Duration 1 with 0.5 seconds elapsed gives the halfway alpha.
        float Alpha = Mathf.Lerp(StartAlpha, EndAlpha, Factor);

        _Color.a = Alpha;
        SpriteAnimation.Sprite.color = _Color;

        if ( _CurrentTime > Duration)
        {
            enabled = false;
            if (FinishDelegate != null)
            {
                FinishDelegate();
            }
        }
    }
}
