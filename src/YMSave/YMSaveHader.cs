using System.IO;

namespace YMSave
{
    //YMSaveType.YMST_HADER
    /// <summary>
    /// First section of a map file: the file version and the total file size. The size is only
    /// known after every section is written, so YMSaveManager calls SaveTotalFileSize at the end,
    /// which writes it back into this section.
    /// </summary>
    public class YMSaveHader : YMSaveFileBase
    {
        public enum YMVersion
        {
            DEFAULT = 0,
        }

        /// <summary>
        /// Above 1, so YMSaveManager.LoadMapData treats a section type it does not know as a
        /// broken file.
        /// </summary>
        public const int SAVE_FILE_VERSION = 2;

        public int FileVesion = SAVE_FILE_VERSION;
        public int TotalFileSize;

        private long _TotalFileSizePosition;

        public YMSaveHader() : base(YMSaveType.YMST_HADER, 0)
        {
        }

        public override void Reset()
        {
            FileVesion = SAVE_FILE_VERSION;
            TotalFileSize = 0;
        }

        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);

            bw.Write(FileVesion);
            _TotalFileSizePosition = bw.BaseStream.Position;
            bw.Write(TotalFileSize);

            SaveEnd(bw);
        }

        public override void Load(BinaryReader br)
        {
            base.Load(br);

            FileVesion = br.ReadInt32();
            TotalFileSize = br.ReadInt32();
        }

        public void SaveTotalFileSize(BinaryWriter bw, int FileSize)
        {
            TotalFileSize = FileSize;

            long EndPosition = bw.BaseStream.Position;
            bw.Seek((int)_TotalFileSizePosition, SeekOrigin.Begin);
            bw.Write(TotalFileSize);
            bw.Seek((int)EndPosition, SeekOrigin.Begin);
        }

        /// <summary>
        /// False when the file is longer or shorter than the size it was saved with.
        /// </summary>
        public bool CheckFileSize(long FileSize)
        {
            return TotalFileSize == FileSize;
        }
    }
}
