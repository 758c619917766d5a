/// <summary>
/// One row of the achievements popup list; OrderIndex is the sort key.
/// </summary>
public class YMAchivementInfo
{
    public bool         IsComplete;
    public int          OrderIndex;
    public YMQuestLink  QuestLink;
}
