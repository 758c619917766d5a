/*
 * Stores the list of object spawn entries for a map in a save record. SaveSetting collects the
 * entries from the spawn manager, and Save writes a count followed by each entry. Load reads them
 * back, and LoadSetting replaces the loaded map's spawn list with copies of them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Shared;

namespace YMSave
{
    //YMSaveType.YMST_SPAWN_OBJECT
    public class YMSaveSpwnObjectInfo : YMSaveFileBase
    {
        public enum YMVersion
        {
            DEFAULT = 0,
        }
        
        public List<YMObjectSpawnInfo> SpawnObjectInfos = new List<YMObjectSpawnInfo>(); 

        public YMSaveSpwnObjectInfo() : base( YMSaveType.YMST_SPAWN_OBJECT, 0)
        {
        }

        public override void Reset()
        {
            SpawnObjectInfos.Clear();
        }
        
        public override void Save(BinaryWriter bw)
        {
            base.Save(bw);

            Int32 SpawnObjectInfoCount = SpawnObjectInfos.Count;
            // The count comes first so that Load knows how many entries follow.
            bw.Write(SpawnObjectInfoCount);
            for (Int32 i = 0; i < SpawnObjectInfoCount; ++i)
            {
                YMObjectSpawnInfo SpawnObjectInfo = SpawnObjectInfos[i];
                // Load reads each entry as one byte, two Int16 values and one Int32, so the
                // written field types must keep these widths, nine bytes per entry.
                bw.Write(SpawnObjectInfo.Type);
                bw.Write(SpawnObjectInfo.PosX);
                bw.Write(SpawnObjectInfo.PosY);
                bw.Write(SpawnObjectInfo.Value);
            }

            SaveEnd(bw);
        }

        public override void Load(BinaryReader br)
        {
            base.Load(br);

            int SpawnObjectInfoCount = 0;
            // When IsRead refuses, the count stays 0 and no entries are read.
            if (IsRead(br))
            {
                SpawnObjectInfoCount = br.ReadInt32();
            }
            
            for (Int32 i = 0; i < SpawnObjectInfoCount; ++i)
            {
                YMObjectSpawnInfo SpawnInfo = new YMObjectSpawnInfo();
                SpawnInfo.Type = br.ReadByte();
                SpawnInfo.PosX = br.ReadInt16();
                SpawnInfo.PosY = br.ReadInt16();
                SpawnInfo.Value = br.ReadInt32();

                // Entries are appended to whatever the list already holds; Reset clears it
                // beforehand.
                SpawnObjectInfos.Add(SpawnInfo);
            }
        }

        public override bool SaveSetting()
        {
            if (YMMapManager.GetInstance().LoadedMap == null)
            {
                return false;
            }

            List<YMSpawnInfo> SpawnInfos = YMSpawnManager.GetInstance().GetAllSpawnList();
            for (int i = 0; i < SpawnInfos.Count; ++i)
            {
                // Appended to the current list; the spawn manager's entries are added as they are.
                SpawnObjectInfos.Add(SpawnInfos[i].SpawnInfo);    
            }
            
            return true;
        }

        public override bool LoadSetting(YMMapData MapData)
        {
            YMMapData LoadMapData = YMMapManager.GetInstance().LoadedMap;
            // Clearing first makes the loaded map end up with exactly this record's entries.
            LoadMapData.SpawnObjectInfos.Clear();
            for (Int32 i = 0; i < SpawnObjectInfos.Count; ++i)
            {
                // Fresh entries are built field by field, so the map's list holds its own objects
                // rather than this record's.
                YMObjectSpawnInfo Info = new YMObjectSpawnInfo();
                Info.Type = SpawnObjectInfos[i].Type;
                Info.PosX = SpawnObjectInfos[i].PosX;
                Info.PosY = SpawnObjectInfos[i].PosY;
                Info.Value = SpawnObjectInfos[i].Value;
                LoadMapData.SpawnObjectInfos.Add(Info);
            }
                
            return true;
        }
    }
}
