/*
 * Login scene state whose only work is initializing the YMLoginServer singleton in Initialize.
 * OnEnter returns true and the other overrides are empty.
 */
using UnityEngine;

using Shared;
using YMPacket;

public class YMLoginScene : YMBaseScene 
{
	public	YMLoginScene()
	{
	}
	
	public	override	bool		Initialize	()
	{
		
		MonoSingleton<YMLoginServer>.Instance.Initialize();
		
		return	true;
	}
	
	public	override	void		Terminate	()
	{
	}
	
	public	override	bool	OnEnter	( YMScenes BeforeScene )
	{
		return	true;
	}
	
	public	override	void	OnExit	()
	{
	}
	
	public	override	void	Tick	( float	fDeltaTime )
	{
	}
	
	public	override	void	OnGUI	()
	{
	}
	
	public void SetStateMessage( string message )
	{
	}
}
