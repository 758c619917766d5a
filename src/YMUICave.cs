/*
 * Resizes the background sprite to the screen whenever the resolution changes, keeping it at least
 * 900 units tall.
 */
using UnityEngine;

public class YMUICave : MonoBehaviour
{
    public UISprite BGSprite;

    private int _LastWidth   = 0;
    private int _LastHeight  = 0;
    private float _MaxHeight = 900.0f;

    void Update()
    {
        // The size is cached only once the sprite exists, so an unassigned sprite gets sized as
        // soon as it is set.
        if (_LastWidth != Screen.width || _LastHeight != Screen.height)
        {
            if (BGSprite != null)
            {
                BGSprite.width = Screen.width;
                BGSprite.height = Screen.height;

				// Short screens get height 900 and a width scaled by the same ratio plus 6: a
				// 1280x720 screen gives ratio 1.25 and width 1606.
				if( Screen.height < _MaxHeight)
				{
					BGSprite.height = (int)_MaxHeight;

					float ratio = _MaxHeight / Screen.height;
					BGSprite.width = (int) (BGSprite.width * ratio + 6);
				}
				else if (Screen.height < 800)
				{
                	BGSprite.height = 800;

                	float ratio = 800.0f / Screen.height;
                	BGSprite.width = (int) (BGSprite.width * ratio + 6);
				}

                _LastWidth = Screen.width;
                _LastHeight = Screen.height;
            }
        }
    }
}
