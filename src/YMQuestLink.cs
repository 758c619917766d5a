/*
 * A node in a quest chain: one table entry linked to its neighbours.
 */
using UnityEngine;
using YMPacket;

public class YMQuestLink
{
	public int						QuestID;
	public YMQuestTable.YMQuestTableData	QuestInfo;
	public YMQuestLink				ParentQuest;
	public YMQuestLink				NextQuest;
}
