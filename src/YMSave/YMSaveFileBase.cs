using System.IO;

namespace YMSave
{
    /// <summary>
    /// Base of every section of a map file. A section is laid out as
    ///   Int32 type, Int32 version, Int32 size (bytes after this field), then the section's data.
    /// ReadType reads the type, Load reads the version and size, and IsRead reports whether the
    /// section still has data, so a field added in a later version is skipped in older files.
    /// Save writes a placeholder size that SaveEnd fills in once the data is written.
    /// </summary>
    public class YMSaveFileBase
    {
        /********************************************************************/
        /* Member Variables                                                 */
        /********************************************************************/
        private YMSaveType  _SaveType;
        private int         _Version;

        private long        _SizePosition;      // Save: where the size placeholder was written
        private long        _EndPosition;       // Load: where this section's data ends

        /********************************************************************/
        /* Member Functions                                                 */
        /********************************************************************/
        public YMSaveFileBase(YMSaveType SaveType, int Version)
        {
            _SaveType = SaveType;
            _Version = Version;
        }

        public YMSaveType GetSaveType()
        {
            return _SaveType;
        }

        public static YMSaveType ReadType(BinaryReader br)
        {
            return (YMSaveType)br.ReadInt32();
        }

        public virtual void Reset()
        {
        }

        public virtual void Save(BinaryWriter bw)
        {
            bw.Write((int)_SaveType);
            bw.Write(_Version);

            _SizePosition = bw.BaseStream.Position;
            bw.Write((int)0);
        }

        /// <summary>
        /// Closes the section: writes the size of the data written since Save.
        /// </summary>
        public void SaveEnd(BinaryWriter bw)
        {
            long EndPosition = bw.BaseStream.Position;

            bw.Seek((int)_SizePosition, SeekOrigin.Begin);
            bw.Write((int)(EndPosition - _SizePosition - sizeof(int)));
            bw.Seek((int)EndPosition, SeekOrigin.Begin);
        }

        /// <summary>
        /// Reads what follows the type (already read by ReadType).
        /// </summary>
        public virtual void Load(BinaryReader br)
        {
            br.ReadInt32();     // version of the section as written
            int Size = br.ReadInt32();

            _EndPosition = br.BaseStream.Position + Size;
        }

        public bool IsRead(BinaryReader br)
        {
            return br.BaseStream.Position < _EndPosition;
        }

        public virtual bool SaveSetting()
        {
            return true;
        }

        public virtual bool LoadSetting(YMMapData MapData)
        {
            return true;
        }
    }
}
