/// <summary>
/// The signed-in Kakao user's profile. A value type, so YMKakaoManager fills its field in place.
/// </summary>
public struct YMKakaoUserInfo
{
    public string   userId;
    public string   nickName;
    public string   hashedTalkUserId;
    public string   profileImageUrl;
    public string   countryIso;
    public bool     messageBlocked;
    public string   AccessToken;
}
