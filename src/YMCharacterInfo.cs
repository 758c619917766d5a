using System.Text;
using YMPacketDLL;
using YMDebugDLL;
using DB_Define;


public class YMCharacterInfo
{
    public int m_CharacterItemID;
    public int m_CharacterExp;

    //아이템 은 인덱스로 체크 슬롯에 맞게 배열을 잡아서...
    public YMEquipItem[] m_EquipItem = new YMEquipItem[7];

    public string GetLogString()
    {
        StringBuilder builder = new StringBuilder();

        return builder.ToString();
    }
}
