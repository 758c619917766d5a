/*
 * Keeps the loaded map's player start and end positions in a save record. SaveSetting copies them
 * from the map manager's loaded map, and Save writes the four coordinates after the base data.
 * Load reads them back in the same order, and LoadSetting writes them into a YMMapData.
 */
using System.IO;

namespace YMSave
{
    //YMSaveType.YMST_MAP_INFO
    public class YMSaveMapInfo : YMSaveFileBase
    {
        public enum YMVersion
        {
            DEFAULT = 0,
        }
        
        public int MapIndex;
        public YMPoint PlayerStartPos;
        public YMPoint PlayerEndPos;

        public YMSaveMapInfo() : base( YMSaveType.YMST_MAP_INFO, 0)
        {
        }

        public override void Reset()
        {
            PlayerStartPos.x = 0;
            PlayerStartPos.y = 0;
            PlayerEndPos.x = 0;
            PlayerEndPos.y = 0;
        }
        
        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);

            // Load reads these back as four Int32 values in this same order, so order and width
            // must stay in step.
            bw.Write(PlayerStartPos.x);
            bw.Write(PlayerStartPos.y);
            bw.Write(PlayerEndPos.x);
            bw.Write(PlayerEndPos.y);

            SaveEnd(bw);
        }

        public override void Load(BinaryReader br)
        {
            base.Load(br);

            // A value is read only when IsRead allows it; otherwise the field keeps whatever it
            // held before.
            if (IsRead(br))
            {
                PlayerStartPos.x = br.ReadInt32();
            }
            if (IsRead(br))
            {
                PlayerStartPos.y = br.ReadInt32();
            }
            if (IsRead(br))
            {
                PlayerEndPos.x = br.ReadInt32();
            }
            if (IsRead(br))
            {
                PlayerEndPos.y = br.ReadInt32();
            }
        }

        public override bool SaveSetting()
        {
            if (YMMapManager.GetInstance().LoadedMap == null)
            {
                // Without a loaded map, nothing is copied and false is returned.
                return false;
            }

            MapIndex = YMMapManager.GetInstance().LoadedMap.MapIndex;
            PlayerStartPos.x = YMMapManager.GetInstance().LoadedMap.StartPosX;
            PlayerStartPos.y = YMMapManager.GetInstance().LoadedMap.StartPosY;
            PlayerEndPos.x = YMMapManager.GetInstance().LoadedMap.EndPosX;
            PlayerEndPos.y = YMMapManager.GetInstance().LoadedMap.EndPosY;
            return true;
        }

        public override bool LoadSetting(YMMapData MapData)
        {
            // The casts keep only the low 16 bits, so a stored 40000 becomes -25536.
            MapData.StartPosX = (short)PlayerStartPos.x;
            MapData.StartPosY = (short)PlayerStartPos.y;
            MapData.EndPosX = (short)PlayerEndPos.x;
            MapData.EndPosY = (short)PlayerEndPos.y;
            return true;
        }
    }
}
