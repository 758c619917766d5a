/*
 * Data holder for another player: a death flag, a Depth value and a YMPoint.
 */
using UnityEngine;
using Shared;

public class YMOtherPlayerInfo
{
	public bool IsDie = false;
	public int Depth;
	public YMPoint Point;

	public YMOtherPlayerInfo()
	{
	}
}
