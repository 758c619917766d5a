// Stand-in for the game's map tool: turns a default map written as text (Assets/Maps/<LoadAsset>.txt,
// described at the top of each file) into the binary sections YMSave.YMSaveDefaultMap.LoadTiles reads,
// written by the game's own section classes. The patch server puts the result in the maps bundle as
// "<LoadAsset>.bytes", the asset YMMapManager.GetMapMemoryStreamData asks for.
using System;
using System.Collections.Generic;
using System.IO;
using YMSave;

namespace YMStandIn
{
    public static class YMDefaultMapText
    {
        /// <summary>
        /// The map file's bytes: the map info (start, end), the tiles, the spawns and the map objects.
        /// </summary>
        public static byte[] ToBytes(string Text)
        {
            Dictionary<char, YMSaveMapData.CellInfo> Tiles = new Dictionary<char, YMSaveMapData.CellInfo>();
            YMSaveMapInfo MapInfo = new YMSaveMapInfo();
            YMSaveMapData MapData = new YMSaveMapData();
            YMSaveSpwnObjectInfo SpawnInfo = new YMSaveSpwnObjectInfo();
            List<YMObjectSpawnInfo> MapObjects = new List<YMObjectSpawnInfo>();

            string[] Lines = Text.Replace("\r", "").Split('\n');
            for (int Index = 0; Index < Lines.Length; ++Index)
            {
                string[] Tokens = Lines[Index].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (Tokens.Length == 0 || Tokens[0].StartsWith("#"))
                {
                    continue;
                }

                switch (Tokens[0])
                {
                    case "tile":
                        YMSaveMapData.CellInfo Cell = new YMSaveMapData.CellInfo();
                        Cell.BGTileID = byte.Parse(Tokens[2]);
                        Cell.ItemTileID = byte.Parse(Tokens[3]);
                        Tiles[Tokens[1][0]] = Cell;
                        break;

                    case "start":
                        MapInfo.PlayerStartPos = new YMPoint(int.Parse(Tokens[1]), int.Parse(Tokens[2]));
                        break;

                    case "end":
                        MapInfo.PlayerEndPos = new YMPoint(int.Parse(Tokens[1]), int.Parse(Tokens[2]));
                        break;

                    case "spawn":
                        SpawnInfo.SpawnObjectInfos.Add(ReadObject(Tokens));
                        break;

                    case "object":
                        MapObjects.Add(ReadObject(Tokens));
                        break;

                    case "tiles":
                        // The rows follow, one line each, one character per cell.
                        MapData.MapWidth = short.Parse(Tokens[1]);
                        MapData.MapHeight = short.Parse(Tokens[2]);
                        MapData.TileInfos = new YMSaveMapData.CellInfo[MapData.MapWidth * MapData.MapHeight];
                        for (int y = 0; y < MapData.MapHeight; ++y)
                        {
                            string Row = Lines[++Index];
                            for (int x = 0; x < MapData.MapWidth; ++x)
                            {
                                MapData.TileInfos[(y * MapData.MapWidth) + x] = Tiles[Row[x]];
                            }
                        }
                        break;

                    default:
                        throw new FormatException("Unknown map line: " + Lines[Index]);
                }
            }

            MemoryStream MapStream = new MemoryStream();
            BinaryWriter Writer = new BinaryWriter(MapStream);
            MapInfo.Save(Writer);
            MapData.Save(Writer);
            SpawnInfo.Save(Writer);

            // The map objects use the spawn record layout under their own section type.
            YMSaveFileBase MapObjectSection = new YMSaveFileBase(YMSaveType.YMST_MAP_OBJECT, 0);
            MapObjectSection.Save(Writer);
            Writer.Write(MapObjects.Count);
            for (int i = 0; i < MapObjects.Count; ++i)
            {
                Writer.Write(MapObjects[i].Type);
                Writer.Write(MapObjects[i].PosX);
                Writer.Write(MapObjects[i].PosY);
                Writer.Write(MapObjects[i].Value);
            }
            MapObjectSection.SaveEnd(Writer);

            Writer.Flush();
            return MapStream.ToArray();
        }

        // "<keyword> <type> <x> <y> <value>"
        private static YMObjectSpawnInfo ReadObject(string[] Tokens)
        {
            YMObjectSpawnInfo Info = new YMObjectSpawnInfo();
            Info.Type = byte.Parse(Tokens[1]);
            Info.PosX = short.Parse(Tokens[2]);
            Info.PosY = short.Parse(Tokens[3]);
            Info.Value = int.Parse(Tokens[4]);
            return Info;
        }
    }
}
