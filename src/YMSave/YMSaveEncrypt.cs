namespace YMSave
{
    /// <summary>
    /// Transform of a map file's bytes. Each byte is XORed with a key byte chosen by its position,
    /// so applying it a second time gives back the original; YMSaveManager uses the same call to
    /// save and to load.
    /// </summary>
    public class YMSaveEncrypt
    {
        private static readonly byte[] _Key = { 0x3A, 0xC5, 0x17, 0x8E, 0x61, 0xF2, 0x09, 0xB4 };

        public static void Encrypt(ref byte[] Buffer, long Length)
        {
            for (long i = 0; i < Length; ++i)
            {
                Buffer[i] ^= _Key[i % _Key.Length];
            }
        }
    }
}
