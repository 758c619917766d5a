/*
 * A component holding per-run tallies: money, monsters, and per-type counts of minerals, random
 * boxes and boss keys. ResetCount zeroes every tally in place.
 */
using UnityEngine;

public class YMItemCounter : MonoBehaviour
{
	public const int	TotalRandomBoxSize	= 39;
	public const int	TotalBossKeySize	= 7;

	public int	TotalMoney;
	public int	MonsterCount;
	/// <summary>
	/// Array sizes are fixed here, and ResetCount loops over Length, so a size change is picked up
	/// automatically.
	/// </summary>
	public int[]	MineralCount		= new int[19];
	public int[]	RandomBoxCount		= new int[TotalRandomBoxSize];
	public int[]	BossKeyCount		= new int[TotalBossKeySize];
         
	public void ResetCount()
	{
             TotalMoney = 0;

             // Elements are cleared one by one, so the arrays keep their sizes and references.
             for(int i=0;i<MineralCount.Length;++i)
                  MineralCount[i] = 0;

             for(int i=0;i<RandomBoxCount.Length;++i)
                  RandomBoxCount[i] = 0;

             for(int i=0;i<BossKeyCount.Length;++i)
                  BossKeyCount[i] = 0;

             MonsterCount = 0;
        }

}
