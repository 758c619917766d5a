/*
 * Scrolls its object left by Speed times YMManagerOfManager.DeltaTime each frame; once local x
 * reaches MinPosX or goes below it, x jumps back to MaxPosX, giving a looping scroll.
 */
using UnityEngine;


public class YMBGMoveObject : MonoBehaviour
{
    public float MinPosX;

    public float MaxPosX;

    public float Speed;
	void Update ()
    {
        float DT = YMManagerOfManager.DeltaTime;

        Vector3 NowIndexPos = gameObject.transform.localPosition;

        NowIndexPos.x -= Speed * DT;

        if (NowIndexPos.x <= MinPosX)
        {
            NowIndexPos.x = MaxPosX;
        }

        gameObject.transform.localPosition = NowIndexPos;

	}
}
