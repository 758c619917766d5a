/*
 * Connects to the selected game server and sends a relocation request while a waiting indicator is
 * shown. Connect sets IsConnecting, then either starts ServerConnect or, when already connected,
 * sends the request at once through MMLogin. ServerConnect polls each frame for success, a failure
 * flag or a seven-second timeout. Failure or timeout goes through ProcessFailed, which offers a
 * retry or an exit. An error result in the acknowledgement disconnects and shows the message
 * chosen by RelocationError. IsConnecting is set back to false only by SetFailed.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System;

public class YMMMNetworkConnect : MonoBehaviour
{
    private long 		_ConnectingTime;

	// Properties ----------------------------------------------------------

	public bool IsConnecting { get; private set; }

	// Method -------------------------------------------------------------

	private void Quit(GameObject objTemp)
	{
		YMSceneManager.GetInstance().ChangeScene( Shared.YMScenes.YMS_EXIT );
	}

    private void ReconnectServer(GameObject Object)
    {
       Connect();
    }

	public void Connect()
	{
        // Repeat calls are ignored while an attempt is running, for example a second button press,
        // so Connect starts no second coroutine or request.
        if (IsConnecting)
        {
            return;
        }

		SetConnect();
		
		if(! MonoSingleton<YMMMServer>.Instance.IsConnected())
		{
            StartCoroutine( ServerConnect(.0f) );
		}
		else
		{
			MMLogin();
		}
	}

	
	private void SetConnect()
	{
		IsConnecting = true;
		YMWaitingManager.GetInstance().VisibleWaitingObject(true, .0f);
	}
	
	private void SetFailed()
	{		
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
		IsConnecting = false;
	}

    IEnumerator ServerConnect(float DelayTime)
    {
        yield return new WaitForSeconds(DelayTime);

		// The index selected on YMLoginServer must be a key of ServerList, otherwise the
		// Dictionary indexer throws.
		Dictionary<int, YMPacket.YMPacketServerListInfo> ServerList = YMUserDataManager.GetInstance().GetServerInfo();
        int SelectServerIndex = MonoSingleton<YMLoginServer>.Instance.SelectServerIndex;
		
        string IP = ServerList[SelectServerIndex].m_IP;
        int Port = ServerList[SelectServerIndex].m_Port;

		MonoSingleton<YMMMServer>.Instance.Initialize();
		MonoSingleton<YMMMServer>.Instance.ChangeServer(IP, Port);
        MonoSingleton<YMMMServer>.Instance.Connect();

        _ConnectingTime = DateTime.Now.Ticks;

        while( ! MonoSingleton<YMMMServer>.Instance.IsConnected() )
        {
            if (MonoSingleton<YMMMServer>.Instance.IsConnectFailed)
            {
                ProcessFailed();

                yield break;
            }

            long NowTicks = DateTime.Now.Ticks;
            // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds: a gap of
            // 75,000,000 ticks is 7500 ms, which exceeds the 7000 ms limit.
            double TimeGap = (NowTicks - _ConnectingTime) / 10000.0f;

            if (TimeGap > 7000.0f)
            {
                ProcessFailed();

                yield break;
            }

            yield return null;
        }

		MMLogin();
    }

	void ProcessFailed( )
	{
		// The failure flag is cleared so a retry started from the popup does not read the flag
		// left by this attempt.
		MonoSingleton<YMMMServer>.Instance.IsConnectFailed = false;
		// Yes calls ReconnectServer, which runs Connect again; No calls Quit, which changes to the
		// exit scene.
		YMUIPopupManager.GetInstance().MessageBoxYesOrNo(
			YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
			YMDataManager.GetInstance().GetString(99, "게임서버에 접속할 수 없습니다.\n 다시 시도 하시겠습니까?", YMLanguageType.Language),
			ReconnectServer, 
			Quit, 
			true );
		
		// IsConnecting is cleared so the retry's Connect call is not rejected by its guard.
		SetFailed();
	}
	
	void MMLogin()
	{
        MonoSingleton<YMMMServer>.Instance.IncreaseLoginCount();
		YMPacket.YMMMPacketRelocationServerReq PacketReq = new YMPacket.YMMMPacketRelocationServerReq();
		YMMMNetworkHandler.SetRelocationServerData(PacketReq);
			
		YMPacket.YMMMPacketRelocationServerAck PacketAck = new YMPacket.YMMMPacketRelocationServerAck();
		// RelocationServerAck receives either a timeout flag or the filled acknowledgement object.
		MonoSingleton<YMMMServer>.Instance.Send( PacketReq, PacketAck, RelocationServerAck );
	}

	/// <summary>
	/// On timeout the retry popup is shown and IsConnecting is reset, so a later Connect can run.
	/// </summary>
	private void RelocationServerAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		if(TimeOut == true)
		{
			ProcessFailed();
			return;
		}
		
		YMPacket.YMMMPacketRelocationServerAck PacketAck = PacketBase as YMPacket.YMMMPacketRelocationServerAck ;
		
		// A result of 0 is taken as success, and nothing more is done here. Any other value
		// disconnects, clears IsConnecting and shows a popup.
		if( (byte)PacketAck.m_Result != 0 )
		{
			MonoSingleton<YMMMServer>.Instance.Disconnect();
			SetFailed();
			
            RelocationError(PacketAck.m_Result);
		
			return;
		}
	}

    void RelocationError(YMPacket.YMMMPacketRelocationServerAck.YMLSPacketResultType Result)
    {
        // Each listed error shows a localized message whose callback is Quit. A result without a
        // case shows no popup, though the connection has already been closed.
        switch (Result)
        {
            case YMPacket.YMMMPacketRelocationServerAck.YMLSPacketResultType.ERROR_INVALED_TOCKEN:
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), YMDataManager.GetInstance().GetString(38, "유효 하지 않는 값입니다.", YMLanguageType.Language), Quit, false );
                break;

            case YMPacket.YMMMPacketRelocationServerAck.YMLSPacketResultType.ERROR_TOCKEN_EXPIRATION:
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), YMDataManager.GetInstance().GetString(39, "만료된 값입니다.", YMLanguageType.Language), Quit, false );
                break;

            case YMPacket.YMMMPacketRelocationServerAck.YMLSPacketResultType.ERROR_SETTING_USER:
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), YMDataManager.GetInstance().GetString(40, "유저 정보를 가지고 올 수 없습니다.", YMLanguageType.Language), Quit, false );
                break;

            case YMPacket.YMMMPacketRelocationServerAck.YMLSPacketResultType.ERROR_CONNECT_LIMIT:
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), YMDataManager.GetInstance().GetString(138, "접속이 제한 되었습니다.", YMLanguageType.Language), Quit, false );
                break;

            case YMPacket.YMMMPacketRelocationServerAck.YMLSPacketResultType.ERROR_VERSION:

                // The version error adds the client's version on a new line. Its callback,
                // VersionErrorExit, opens the market before changing to the exit scene.
                StringBuilder Message = new StringBuilder();
                Message.Append(YMDataManager.GetInstance().GetString(98, "게임서버와 버전이 일치하지 않습니다.\n 새로운 버전을 받으세요.", YMLanguageType.Language));
                Message.Append("\n");
                Message.Append("Version: ");
                Message.Append(YMPluginsManager.GetInstance().Version); 
			    YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), Message.ToString(), VersionErrorExit, true );
                break;
        }
    }

    void VersionErrorExit(GameObject Object)
    {
        YMGlobalFunc.GetInstance().OpenMarket();
			
        YMSceneManager.GetInstance().ChangeScene( Shared.YMScenes.YMS_EXIT );
	}
}
