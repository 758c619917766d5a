/*
 * Base scene type whose virtual hooks do nothing: Initialize and OnEnter report success,
 * ReceivePacket returns 0, and subclasses override only the hooks they need.
 */
using UnityEngine;
using Shared;
using YMDataType;

public class YMBaseScene
{
	public YMBaseScene()
	{
	}

	public virtual bool Initialize()
	{
		return true;
	}

	public virtual void Terminate()
	{
	}

	public virtual bool OnEnter(YMScenes BeforeScene)
	{
		return true;
	}

	public virtual void OnExit()
	{
	}

	public virtual void Tick(float fDeltaTime)
	{
	}

	public virtual void OnGUI()
	{
	}

	public virtual int ReceivePacket(int PacketType, byte[] RecvBuffer)
	{
		return 0;
	}
}
