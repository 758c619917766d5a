// Stand-in for the Kakao Game SDK's local user (KakaoLocalUser): no Kakao service here.
// Instance is an empty user (empty id, nickname and profile image URL, not message-blocked): nobody is
// signed in, and the game shows its default profile picture.
public class KakaoLocalUser
{
	private static KakaoLocalUser _instance;

	public static KakaoLocalUser Instance
	{
		get
		{
			if (_instance == null)
				_instance = new KakaoLocalUser();
			return _instance;
		}
	}

	public string userId { get { return string.Empty; } }
	public string nickName { get { return string.Empty; } }
	public string profileImageUrl { get { return string.Empty; } }
	public string hashedTalkUserId { get { return string.Empty; } }
	public string countryIso { get { return string.Empty; } }
	public bool messageBlocked { get { return false; } }
}
