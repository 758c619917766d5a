/*
 * Forwards an animation end event to the monster slot that owns this animation.
 */
using UnityEngine;

public class YMUIMonsterAnimation : MonoBehaviour
{
    public YMUIMonsterSlotObject UIMonsterSlotObject;

    public void ClickEndEvent()
    {
        UIMonsterSlotObject.ClickEndAnimation();
    }
}
