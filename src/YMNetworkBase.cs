using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Shared;
using YMPacket;
using YMDebugDLL;

//-------------------------------------------------------------------------------
/// <summary>
/// The TCP connection of one server. A background thread connects, then receives and cuts the
/// stream into whole frames; the owner (YMNetworkBase) reads its state and frames on the main
/// thread.
/// </summary>
//-------------------------------------------------------------------------------
public class YMUserSock
{
	public enum YMSockState
	{
		CONNECTING,
		CONNECTED,
		FAILED,                 // the connect did not succeed
		LOST,                   // the connection ended after it was made
	}

	private Socket _Socket;
	private volatile YMSockState _State = YMSockState.CONNECTING;
	private ConcurrentQueue<(int PacketType, byte[] Frame)> _Frames = new ConcurrentQueue<(int, byte[])>();

	public YMSockState State { get { return _State; } }

	public YMUserSock(string Host, int Port)
	{
		_Socket = new Socket(SocketType.Stream, ProtocolType.Tcp);

		Thread SockThread = new Thread(() => Run(Host, Port));
		SockThread.IsBackground = true;
		SockThread.Start();
	}

	public bool Send(byte[] Buffer)
	{
		try
		{
			_Socket.Send(Buffer);
			return true;
		}
		catch (Exception e)
		{
			YMDebug.Log(YMLogType.NETWORK, "Send failed: " + e.Message);
			return false;
		}
	}

	public bool TryGetFrame(out int PacketType, out byte[] Frame)
	{
		(int PacketType, byte[] Frame) Item;
		bool IsFrame = _Frames.TryDequeue(out Item);
		PacketType = Item.PacketType;
		Frame = Item.Frame;
		return IsFrame;
	}

	/// <summary>
	/// Closes the socket. The owner then sees the connection as lost, as when the server drops it.
	/// </summary>
	public void Disconnect()
	{
		_Socket.Close();
	}

	private void Run(string Host, int Port)
	{
		try
		{
			_Socket.Connect(Host, Port);
		}
		catch (Exception e)
		{
			YMDebug.Log(YMLogType.NETWORK, "Connect failed " + Host + ":" + Port + " " + e.Message);
			_State = YMSockState.FAILED;
			return;
		}
		_State = YMSockState.CONNECTED;

		// A partial frame is always shorter than MAX_PACKET_SIZE, so the buffer has room after it.
		byte[] Buffer = new byte[YMPacketDefine.MAX_PACKET_SIZE];
		int Count = 0;
		try
		{
			while (true)
			{
				int Read = _Socket.Receive(Buffer, Count, Buffer.Length - Count, SocketFlags.None);
				if (Read <= 0)
				{
					break;
				}
				Count += Read;

				// The stream cannot be realigned after bytes that are not a frame.
				if (YMPacketBase.TakeFrames(Buffer, ref Count, (PacketType, Frame) => _Frames.Enqueue((PacketType, Frame))) == false)
				{
					YMDebug.Log(YMLogType.NETWORK, "Broken frame from " + Host + ":" + Port);
					break;
				}
			}
		}
		catch (Exception e)
		{
			YMDebug.Log(YMLogType.NETWORK, "Receive ended: " + e.Message);
		}

		_Socket.Close();
		_State = YMSockState.LOST;
	}
}

//-------------------------------------------------------------------------------
/// <summary>
/// A server connection (YMLoginServer, YMMMServer). Connect does not block the frame; the
/// connection callbacks and every received packet run on the main thread in LateUpdate (the
/// subclasses keep Update for themselves). A packet a Send is waiting for (matched by packet type,
/// oldest first) is read into that Send's ack and given to its callback; any other packet goes to
/// the handler's OnNetworkMsg, then to the NetEvent subscribers, then to the current scene's
/// ReceivePacket. When a connection that has logged in is lost, it reconnects and runs the
/// handler's CoRelogin.
/// </summary>
//-------------------------------------------------------------------------------
public class YMNetworkBase<T> : MonoSingleton<T> where T : MonoSingleton<T>
{
	/// <summary>
	/// A Send's callback gets TimeOut true when its ack has not come within this many seconds, or
	/// at once when the connection is gone.
	/// </summary>
	private const float WAIT_ACK_TIME = 10.0f;

	/// <summary>
	/// Pause between reconnect attempts after a lost connection.
	/// </summary>
	private const float RECONNECT_DELAY_TIME = 3.0f;

	private class YMWaitPacketInfo : YMPacketEventInfo
	{
		public float WaitTime;
	}

	protected string _Host;
	protected int _Port;

	private YMNetworkHandler _Handler;
	private string _Name;
	private bool _IsConnected = false;
	private int _LoginCount = 0;
	private bool _IsReconnect = false;
	private float _ReconnectTime = 0.0f;
	private List<YMWaitPacketInfo> _WaitPackets = new List<YMWaitPacketInfo>();

	public YMUserSock UserSock { get; private set; }

	public void Initialize(YMNetworkHandler Handler, string Name, string Host, int Port)
	{
		_Handler = Handler;
		_Name = Name;
		_Host = Host;
		_Port = Port;
		_LoginCount = 0;
	}

	/// <summary>
	/// Starts connecting to _Host:_Port; IsConnected turns true, and the handler's OnConnection or
	/// OnConnectFailed runs, in a later frame.
	/// </summary>
	public void Connect()
	{
		if (UserSock != null)
		{
			return;
		}

		YMDebug.Log(YMLogType.NETWORK, _Name + " Connect " + _Host + ":" + _Port);
		UserSock = new YMUserSock(_Host, _Port);
	}

	public void Disconnect()
	{
		_IsReconnect = false;
		if (UserSock == null)
		{
			return;
		}

		UserSock.Disconnect();
		UserSock = null;
		if (_IsConnected)
		{
			SetDisconnected();
		}
	}

	public bool IsConnected()
	{
		return _IsConnected;
	}

	/// <summary>
	/// Counts the logins sent on this connection; once there is one, a lost connection is
	/// reconnected and logged in again.
	/// </summary>
	public void IncreaseLoginCount()
	{
		++_LoginCount;
	}

	/// <summary>
	/// Sends without waiting for an answer; false when not connected or the send fails.
	/// </summary>
	public bool Send(YMPacketBase Packet)
	{
		if (_IsConnected == false)
		{
			return false;
		}

		byte[] Buffer = Packet.GetSendBuffer();
		if (Buffer == null)
		{
			YMDebug.Log(YMLogType.NETWORK, _Name + " packet too big: " + Packet.GetPacketType());
			return false;
		}

		return UserSock.Send(Buffer);
	}

	/// <summary>
	/// Sends Req and waits for a packet of Ack's type: CallBack gets (false, Ack) with Ack read
	/// from it, or (true, Ack) when none comes within the wait. When the send fails, the
	/// callback gets the time-out in the next frame.
	/// </summary>
	public bool Send(YMPacketBase Req, YMPacketBase Ack, Action<bool, YMPacketBase> CallBack)
	{
		YMWaitPacketInfo WaitPacket = new YMWaitPacketInfo();
		WaitPacket.Packet = Ack;
		WaitPacket.CallBack = CallBack;
		WaitPacket.WaitTime = WAIT_ACK_TIME;
		_WaitPackets.Add(WaitPacket);

		if (Send(Req) == false)
		{
			WaitPacket.WaitTime = 0.0f;
			return false;
		}
		return true;
	}

	void LateUpdate()
	{
		UpdateSock();
		UpdateWaitPackets();

		if (_IsReconnect && UserSock == null)
		{
			_ReconnectTime -= Time.deltaTime;
			if (_ReconnectTime <= 0.0f)
			{
				Connect();
			}
		}
	}

	void OnDestroy()
	{
		if (UserSock != null)
		{
			UserSock.Disconnect();
			UserSock = null;
		}
	}

	private void UpdateSock()
	{
		YMUserSock Sock = UserSock;
		if (Sock == null)
		{
			return;
		}

		// The state is read before the frames, so every frame that came before a loss is handled
		// before the loss.
		YMUserSock.YMSockState State = Sock.State;
		if (State == YMUserSock.YMSockState.CONNECTING)
		{
			return;
		}

		if (State == YMUserSock.YMSockState.FAILED)
		{
			UserSock = null;
			_ReconnectTime = RECONNECT_DELAY_TIME;
			_Handler.OnConnectFailed();
			return;
		}

		if (_IsConnected == false)
		{
			_IsConnected = true;
			YMDebug.Log(YMLogType.NETWORK, _Name + " Connected");
			_Handler.OnConnection();
			if (_IsReconnect)
			{
				_IsReconnect = false;
				StartCoroutine(_Handler.CoRelogin());
			}
		}

		int PacketType;
		byte[] Frame;
		// A handler may disconnect; the frames of the closed connection are then dropped.
		while (UserSock == Sock && Sock.TryGetFrame(out PacketType, out Frame))
		{
			ReceivePacket(PacketType, Frame);
		}

		if (State == YMUserSock.YMSockState.LOST && UserSock == Sock)
		{
			YMDebug.Log(YMLogType.NETWORK, _Name + " connection lost");
			UserSock = null;
			SetDisconnected();
			if (_LoginCount > 0)
			{
				_IsReconnect = true;
				_ReconnectTime = 0.0f;
			}
		}
	}

	private void SetDisconnected()
	{
		_IsConnected = false;
		// No ack can come on a closed connection.
		for (int i = 0; i < _WaitPackets.Count; ++i)
		{
			_WaitPackets[i].WaitTime = 0.0f;
		}
		_Handler.OnDisconnection();
	}

	private void ReceivePacket(int PacketType, byte[] Frame)
	{
		for (int i = 0; i < _WaitPackets.Count; ++i)
		{
			YMWaitPacketInfo WaitPacket = _WaitPackets[i];
			if (WaitPacket.Packet.GetPacketType() != PacketType)
			{
				continue;
			}

			_WaitPackets.RemoveAt(i);
			WaitPacket.IsReceived = WaitPacket.Packet.ReadPacket(Frame);
			if (WaitPacket.IsReceived == false)
			{
				YMDebug.Log(YMLogType.NETWORK, _Name + " unreadable ack: " + NetClientDefine.GetTypeToString(PacketType));
			}
			WaitPacket.CallBack(WaitPacket.IsReceived == false, WaitPacket.Packet);
			return;
		}

		YMResult Result = _Handler.OnNetworkMsg(PacketType, Frame);
		if (Result == YMResult.YMR_NOT_PROCESSED)
		{
			Result = _Handler.ProcessNetEvent(PacketType, Frame);
		}
		if (Result != YMResult.YMR_NOT_PROCESSED)
		{
			return;
		}

		YMSceneManager SceneManager = YMSceneManager.GetInstance();
		if (SceneManager != null && SceneManager.GetCurrentScene() != null)
		{
			SceneManager.GetCurrentScene().ReceivePacket(PacketType, Frame);
		}
	}

	/// <summary>
	/// Gives the time-out to each wait that has run out. The callbacks run after the list is
	/// updated, since they may Send again.
	/// </summary>
	private void UpdateWaitPackets()
	{
		List<YMWaitPacketInfo> TimeOutPackets = null;
		for (int i = _WaitPackets.Count - 1; i >= 0; --i)
		{
			YMWaitPacketInfo WaitPacket = _WaitPackets[i];
			WaitPacket.WaitTime -= Time.deltaTime;
			if (WaitPacket.WaitTime > 0.0f)
			{
				continue;
			}

			if (TimeOutPackets == null)
			{
				TimeOutPackets = new List<YMWaitPacketInfo>();
			}
			TimeOutPackets.Insert(0, WaitPacket);
			_WaitPackets.RemoveAt(i);
		}

		if (TimeOutPackets == null)
		{
			return;
		}

		for (int i = 0; i < TimeOutPackets.Count; ++i)
		{
			YMDebug.Log(YMLogType.NETWORK, _Name + " ack time out: " + NetClientDefine.GetTypeToString(TimeOutPackets[i].Packet.GetPacketType()));
			TimeOutPackets[i].CallBack(true, TimeOutPackets[i].Packet);
		}
	}
}
