namespace YMPacket
{
	// 공통 (common to every server)

	/// <summary>
	/// The server closes an idle connection; no payload.
	/// </summary>
	public class YMPacketTimeOut : YMPacketBase
	{
		public YMPacketTimeOut() : base((int)YMPacketType.YMPT_TIME_OUT) { }
	}

	/// <summary>
	/// Sent on leaving the game, without waiting for an answer; no payload.
	/// </summary>
	public class YMPacketTerminateClient : YMPacketBase
	{
		public YMPacketTerminateClient() : base((int)YMPacketType.YMPT_CS_TERMINATE_CLIENT) { }
	}
}
