/// <summary>
/// The stream a YMSerializable works on: m_Data is the buffer, m_WriteCount the offset of the next
/// value (for reading as well as writing), and m_IsWrite the direction.
/// </summary>
public class YMSerializableInfo {
    public byte[]                   m_Data;
    public int                      m_WriteCount;
    public bool                     m_IsWrite;

    public YMSerializableInfo() {
    }
}
