/*
 * Reports player milestones through YMIgawManager.FirstTimeExperience by polling user data every
 * frame. Initialize must run first to seed the cached level and depth. Otherwise both stay 0, and
 * the first Update reports the current level at once.
 */
using UnityEngine;

using YMDebugDLL;
using Shared;

public class YMAdBrix:MonoSingleton<YMAdBrix>
{
	private int _UserLevel = 0;

	private int _HighDepth = 0;
	
	public void Initialize()
	{
		_UserLevel = YMUserDataManager.GetInstance().UserInfo.Level;

		_HighDepth = YMUserDataManager.GetInstance().UserInfo.HighDepth;
	}
		
	void Update()
	{
		//! 레벨업 체크
		CheckUserLevelUp();

		//! 하이뎁스 갱신체크
		CheckHighDepth();
	}

	private void CheckUserLevelUp()
	{
		int current_level = YMUserDataManager.GetInstance().UserInfo.Level;
		// Any change in level is reported, including a drop, and the new value becomes the cached
		// one.
		if(_UserLevel != current_level)
		{
			_UserLevel = current_level;

			YMIgawManager.FirstTimeExperience(YMIGADefine.UserLevel + _UserLevel );
		}
	}

	private void CheckHighDepth()
	{
		YMLocalPlayerObject player = YMObjectManager.GetInstance().GetLocalPlayer();
		if(player == null) return ;

		int depth = player.GetDepth()+(int)player.AddDepth;
		if(depth <= _HighDepth)  return ;

		// Only multiples of 50 count. From a high of 100, depth 173 reports nothing, while depth
		// 150 reports Depth+150 and raises the high to 150.
		if(depth%50 == 0)
		{
			_HighDepth = depth ;
			YMIgawManager.FirstTimeExperience(YMIGADefine.Depth+depth);
		}
	}
}
