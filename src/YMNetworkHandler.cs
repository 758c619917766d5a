using System;
using System.Collections;
using Shared;

//-------------------------------------------------------------------------------
/// <summary>
/// Base of the login and MM handlers. YMNetworkBase calls it on the main thread: the connection
/// callbacks, and for each packet that no Send is waiting for, OnNetworkMsg first, then the NetEvent
/// subscribers, then the current scene.
/// </summary>
//-------------------------------------------------------------------------------
public class YMNetworkHandler
{
	/// <summary>
	/// Subscribers get the packets that OnNetworkMsg left unprocessed, in order of subscription,
	/// until one of them gives a result other than YMR_NOT_PROCESSED.
	/// </summary>
	public event Func<int, byte[], YMResult> NetEvent;

	public YMNetworkHandler()
	{
	}

	public virtual void OnConnection()
	{
	}

	public virtual void OnDisconnection()
	{
	}

	public virtual void OnConnectFailed()
	{
	}

	/// <summary>
	/// Run by YMNetworkBase as a coroutine once a connection lost after a login is back.
	/// </summary>
	public virtual IEnumerator CoRelogin()
	{
		yield break;
	}

	/// <summary>
	/// Nothing is common to both servers here: each subclass handles the time-out packet (2002)
	/// itself, disconnecting its own server, so the base leaves every packet unprocessed.
	/// </summary>
	public virtual YMResult OnNetworkMsg(int InPacketType, byte[] InBuffer)
	{
		return YMResult.YMR_NOT_PROCESSED;
	}

	/// <summary>
	/// Hands a packet to the NetEvent subscribers.
	/// </summary>
	public YMResult ProcessNetEvent(int InPacketType, byte[] InBuffer)
	{
		if (NetEvent == null)
		{
			return YMResult.YMR_NOT_PROCESSED;
		}

		foreach (Func<int, byte[], YMResult> Subscriber in NetEvent.GetInvocationList())
		{
			YMResult Result = Subscriber(InPacketType, InBuffer);
			if (Result != YMResult.YMR_NOT_PROCESSED)
			{
				return Result;
			}
		}

		return YMResult.YMR_NOT_PROCESSED;
	}
}
