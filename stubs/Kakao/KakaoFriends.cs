// Stand-in for the Kakao Game SDK's friend lists (KakaoFriends): no Kakao service here.
// The game names KakaoFriends both in `using KakaoFriends;` and as KakaoFriends.Instance.appFriends, so it
// is a namespace holding Friend and a static class Instance with the two lists, which start empty.
using System.Collections.Generic;

namespace KakaoFriends
{
	public class Friend
	{
		public string nickname;
		public string userid;
		public string profileImageUrl;
		public bool messageBlocked;
		public bool supportedDevice;
	}

	public static class Instance
	{
		public static List<Friend> appFriends = new List<Friend>();
		public static List<Friend> friends = new List<Friend>();
	}
}
