/*
 * Holds one friend's server user number, Kakao user ID, nickname, best score, level, character
 * item, win and loss counts, two message end times, and Kakao friend object.
 */
using System;
using YMPacketDLL;
using KakaoFriends;

public class YMFriendInfo
{
    public YMPacket.YMUSN USN;
    public long KakaoUserID;
    public string NickName;
    public long BestScore;
    public short Level;
    public int CharacterItemID;
    public int WinCount;
    public int LoseCount;

    public DateTime MessageEndHeartTime;
    public DateTime MessageEndInvitTime;

    public Friend KakaoFriend;
}
