using Shared;
using UnityEngine;
using System.Collections;
using YMDebugDLL;

//-------------------------------------------------------------------------------
/// <summary>
/// 네트워크 (로그인 서버)
/// </summary>
//-------------------------------------------------------------------------------
public class YMLoginNetworkHandler : YMNetworkHandler
{
	//-------------------------------------------------------------------------------
	/// <summary>
	/// YMLoginNetworkHandler
	/// </summary>
	//-------------------------------------------------------------------------------
	public YMLoginNetworkHandler()
	{
	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// OnConnection
	/// </summary>
	//-------------------------------------------------------------------------------
	public override void OnConnection()
	{
		YMDebug.Log(YMLogType.YMLOG_LOG, "LS OnConnection()");
	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// OnDisconnection
	/// </summary>
	//-------------------------------------------------------------------------------
	public override void OnDisconnection()
	{
		YMDebug.Log(YMLogType.YMLOG_LOG, "LS OnDisconnection()");
	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// OnConnectFailed
	/// </summary>
	//-------------------------------------------------------------------------------
	public override void OnConnectFailed()
	{
		YMDebug.Log(YMLogType.YMLOG_LOG, "Login Server OnConnectFailed");

		// Network 실패 플래그 On
		YMLoginServer.Instance.IsConnectFailed = true;
	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// CoRelogin
	/// </summary>
	//-------------------------------------------------------------------------------
	public override IEnumerator CoRelogin()
	{
		YMDebug.Log(YMLogType.YMLOG_LOG, "CoRelogin");
		yield break;
	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// OnNetworkMsg
	/// </summary>
	//-------------------------------------------------------------------------------
	public override YMResult OnNetworkMsg(int InPacketType, byte[] InBuffer)
	{
		// The base handler gets the packet first; only packets it leaves unprocessed reach the
		// switch below.
		YMResult ymResult = base.OnNetworkMsg(InPacketType, InBuffer);

		//"XQ"(81) - WQ_PING 에서 YMR_SUCCEEDED를 받아도 NOT_PROCESSED 가 넘어가서 에러가 발생한다.
		//기존에는 ERROR만 걸렀었기에 SUCCEEDED 경우에 에러지점에 도달하지 않았던것이다.
		if(ymResult == YMResult.YMR_SUCCEEDED || ymResult == YMResult.YMR_ERROR)
			return ymResult;

		switch (InPacketType)
		{
			// 장시간 유지 중 서버에 패킷 전송이 없은 경우 서버에서 전송 (접속유지) 클라에서도 일정시간 마다 서버에 패킷을 전송해야 됨.
			case 2002:
				// Packet type 2002 is the server's idle-session timeout notice.
				return MMTimeOut(InBuffer);
    	}

		return YMResult.YMR_NOT_PROCESSED;
	}

	//-------------------------------------------------------------------------------
	/// <summary>
	/// 매칭서버 타임 아웃 메시지
	/// </summary>
	//-------------------------------------------------------------------------------
	YMResult MMTimeOut(byte[] RecvBuffer)
    {
		YMPacket.YMPacketTimeOut packetTemp = new YMPacket.YMPacketTimeOut();
		// A buffer that cannot be read as a timeout packet is reported as an error and the session
		// is left connected.
		if (packetTemp.ReadPacket(RecvBuffer) == false)
			return YMResult.YMR_ERROR;

		// Disconnects before showing the message, so the dropped session is not used while the box
		// is open.
		YMLoginServer.Instance.Disconnect();
		YMUIPopupManager.GetInstance().MessageBox(	YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
													YMDataManager.GetInstance().GetString(84, "장시간 입력이 없어서\n 서버와의 연결이 끊어졌습니다.", YMLanguageType.Language),
                                                     delegate (GameObject objTemp)
													 {
														 // Closing the message box exits the game rather than
														 // returning to a screen.
														 YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_EXIT);
													 }, true);

		// Reports the packet as handled so the caller does not treat it as unknown.
		return YMResult.YMR_SUCCEEDED;
    }
}
