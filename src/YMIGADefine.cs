/*
 * Holds named string constants used as event labels. Entries ending in an underscore, such as
 * Stage, UserLevel and Depth, are prefixes that other code must join with a value, for example
 * "Stage_" plus a stage number. The Buy entries name purchase events.
 */
using YMDebugDLL;
using UnityEngine;

public class YMIGADefine
{
       public static readonly string LoginCompletion	= "Login Completion";

	public static readonly string MMCompletion	= "MM Completion";
	
	public static readonly string EnterGame	= "Enter Game";
	
	public static readonly string BuffStrong	= "Buff_Strong";
	public static readonly string BuffO2	= "Buff_O2";
	public static readonly string BuffDefence	= "Buff_Defence";
	public static readonly string BuffStamina	= "Buff_Stamina";
	
	/// <summary>
	/// Prefix only: for stage 3, joining it with the number gives "Stage_3".
	/// </summary>
	public static readonly string Stage	        = "Stage_";
	public static readonly string UserLevel     = "UserLevel_";
	public static readonly string Depth		= "Depth_";
	
	public static readonly string BuyStamina	= "BuyStamina";
	public static readonly string BuyBossBox	= "BuyBossBox";
	public static readonly string BuyRandomBox	= "BuyRandomBox";
	public static readonly string BuyCoin		= "BuyCoin";
	public static readonly string BuyChat		= "BuyChat";
}
