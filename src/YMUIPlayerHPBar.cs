/*
 * Drives the local player's O2 bar and depth readout each frame from the local player object. The
 * fill is O2 divided by max O2, floored at zero. The O2 and depth labels are rebuilt only when
 * their integer values differ from _beforeHP and _beforeDepth. _MaxDepth tracks the deepest depth
 * shown, and the scale tween restarts whenever a new maximum lands on a multiple of 50.
 */
using UnityEngine;
using System.Text;

public class YMUIPlayerHPBar : MonoBehaviour {

    public	UILabel						Depth;
	public  UISprite					HPProgress;
	public  UILabel						HP;
    public  TweenScale                  TweenDepth;

	int									_beforeHP = -1;
    int                                 _beforeDepth = -1;

	int									_MaxDepth = -1;

	void Start () 
	{
	}

    void Update()
    {
        YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (null == localPlayer)
            return ;

		Shared.YMPlayerInfo playerInfo = localPlayer.GetPlayerInfo();
        if (playerInfo == null)
            return;

		#region HP Bar
		int MaxO2 = localPlayer.GetMaxO2();
		float o2Progress = 0f;
		// When O2 is zero or less, the division is skipped and progress stays 0. For example, O2
		// 45 of 60 gives 0.75.
		if( 0 < (float)playerInfo.O2 )
		{
			o2Progress = (float)playerInfo.O2 / (float)MaxO2;
		}

		if( o2Progress < 0 )
			o2Progress = 0;
		HPProgress.fillAmount = o2Progress;

		if( null != HP )
		{
			// Rounded up, so 0.2 O2 left still shows as 1.
			int currentO2 = (int)Mathf.Ceil( (float)playerInfo.O2 );
			if( _beforeHP != currentO2 )
			{
				_beforeHP = currentO2;

                StringBuilder strO2 = new StringBuilder();
                strO2.Append(currentO2);
                strO2.Append(" / ");
                strO2.Append(MaxO2);
                HP.text = strO2.ToString();
			}
		}
		#endregion

        if (null != Depth)
        {
			int depth = localPlayer.GetDepth() + (int)localPlayer.AddDepth;

            // While the base depth is zero or less, _MaxDepth resets to 0, so a later descent
            // replays the tween at 50, 100 and so on.
            if (0 >= localPlayer.GetDepth())
            {
				_MaxDepth = 0;
            }
			if( _beforeDepth != depth )
			{
				_beforeDepth = depth;

				//포맷토스트링은 부하가 크므로 변경
                StringBuilder strDepth = new StringBuilder();
                strDepth.Append(depth.ToString("#,##0"));
                strDepth.Append("M");
                Depth.text = strDepth.ToString();
                if (depth > _MaxDepth)
                {
                    _MaxDepth = depth;
                    if (_MaxDepth % 50 == 0 && null != TweenDepth)
                    {
                        TweenDepth.ResetToBeginning();
                        TweenDepth.PlayForward();
                    }
                }
			}
        }
    }
}
