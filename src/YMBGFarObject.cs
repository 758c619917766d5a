/*
 * Moves a background layer along x in proportion to the local player's movement. SetLocalPlayer is
 * retried from Start and every Update until the object manager returns a player, then registers
 * this component as that player's BGObject. PlayerUpdate adds the player's x change since its
 * previous call, scaled by MoveOffsetX.
 */
using UnityEngine;

public class YMBGFarObject : MonoBehaviour
{
    private YMLocalPlayerObject _LocalPlayer;

    private float _LastPlayserPosX;

    private bool _IsSetLastPlayserPos;

    private Vector3 _OffsetPos;

    public float MoveOffsetX = 0.7f;

	void Start () 
    {
        SetLocalPlayer();
	}

    private void SetLocalPlayer()
    {
        if (_LocalPlayer != null)
        {
            return;
        }

        _LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();

        if (_LocalPlayer == null)
        {
            return;
        }

        _LocalPlayer.BGObject = this;
        _OffsetPos = transform.localPosition - _LocalPlayer.transform.localPosition;
    }

    void Update()
    {
        SetLocalPlayer();
    }

    public void PlayerUpdate()
    {
        if (_LocalPlayer == null)
        {
            return;
        }

        // The first call after a player is found only records a baseline x, so the layer does not
        // jump by the player's whole position.
        if (!_IsSetLastPlayserPos)
        {
            _IsSetLastPlayserPos = true;
            _LastPlayserPosX = _LocalPlayer.gameObject.transform.position.x;
            
            return;
        }

        Vector3 NewPos = transform.position;
        // With player x moving from 10 to 12 and MoveOffsetX 0.7, the layer moves by (12 - 10) * 0.7
        // = 1.4.
        float CurPlayerX = _LocalPlayer.gameObject.transform.position.x;
        NewPos.x += (CurPlayerX - _LastPlayserPosX) * MoveOffsetX;
        _LastPlayserPosX = CurPlayerX;

        transform.transform.position = NewPos;
    }
}
