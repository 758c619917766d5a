/*
 * Checks the game's table and settings code by round trips. A table is saved to a temporary file
 * and read back through the same Serialize calls that wrote it. A map table parses XML handed to
 * it as a string. An ini is saved, reloaded into a new object and read with defaults. Temporary
 * files get unique names and are deleted in finally blocks.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// The game's base types: a table record through YMSerializable, a table's XML load through
/// YMTinyXmlReader, and the settings ini.
/// </summary>
public class BaseTypesTests
{
    /// <summary>
    /// YMMapTable reading its XML from a string instead of Assets/XmlTables.
    /// </summary>
    private class XmlStringMapTable : YMMapTable
    {
        /// <summary>
        /// LoadXml returns this for every asset name; set it before LoadXmlData, which the test
        /// relies on to fetch its text through this override.
        /// </summary>
        public string Xml;

        public override string LoadXml(string InAssetName)
        {
            return Xml;
        }
    }

    private static string TempFile()
    {
        // A GUID in N format (32 hex digits, no hyphens) gives each call a new name, so a file
        // left by an earlier run is not reused.
        return Path.Combine(Path.GetTempPath(), "ym-base-" + Guid.NewGuid().ToString("N") + ".tmp");
    }

    [Fact]
    public void TableSavedWithSaveBinaryDataReadsBackEqual()
    {
        // YMTestTable's row has every field kind a table writes: all numbers, string, bool, enum,
        // a list of row elements, fixed arrays, int and string lists and YMEncryptVar values.
        YMTestTable Table = new YMTestTable();
        // Every row read back below is compared with this first row, so the check holds only while
        // all of the table's rows equal it, as with a single row.
        Assert.True(Table.LoadXmlData());
        YMTestTable.YMTestTableData Source = Table.TableData[0];

        string FilePath = TempFile();
        try
        {
            // The table writes the header and then each row; from here on the file is read without
            // the table object.
            Assert.True(Table.SaveBinaryData(FilePath));

            // Read the file the way PreLoadBinaryData reads a table asset: header, then the rows.
            YMSerializableInfo Info = new YMSerializableInfo();
            Info.m_Data = File.ReadAllBytes(FilePath);
            // Serialize serves both directions: with m_IsWrite false it reads from m_Data at
            // m_WriteCount, which starts at 0 and moves past each value read.
            Info.m_WriteCount = 0;
            Info.m_IsWrite = false;

            YMTableData.YMFileInfos Header = new YMTableData.YMFileInfos();
            // The header comes first in the file, and its ItemCount sets how many rows the loop
            // reads, so it must be read before any row.
            Header.Serialize(Info);
            Assert.Equal(YMTableData.SAVE_BINARY_VERSION, Header.Version);
            Assert.Equal(Table.TableData.Count, Header.ItemCount);

            for (int Index = 0; Index < Header.ItemCount; Index++)
            {
                YMTestTable.YMTestTableData Loaded = new YMTestTable.YMTestTableData();
                Loaded.Serialize(Info);

                Assert.Equal(Source.m_Byte, Loaded.m_Byte);
                Assert.Equal(Source.m_String, Loaded.m_String);
                Assert.Equal(Source.m_Bool, Loaded.m_Bool);
                Assert.Equal(Source.m_Short, Loaded.m_Short);
                Assert.Equal(Source.m_Ushort, Loaded.m_Ushort);
                Assert.Equal(Source.m_Int, Loaded.m_Int);
                Assert.Equal(Source.m_Uint, Loaded.m_Uint);
                Assert.Equal(Source.m_Int64, Loaded.m_Int64);
                Assert.Equal(Source.m_Uint64, Loaded.m_Uint64);
                Assert.Equal(Source.m_Float, Loaded.m_Float);
                Assert.Equal(Source.m_Enum, Loaded.m_Enum);

                Assert.Equal(Source.m_List.Count, Loaded.m_List.Count);
                for (int Element = 0; Element < Source.m_List.Count; Element++)
                {
                    Assert.Equal(Source.m_List[Element].ID, Loaded.m_List[Element].ID);
                    Assert.Equal(Source.m_List[Element].Count, Loaded.m_List[Element].Count);
                }

                // xUnit compares arrays and lists item by item, so these assertions check contents
                // and lengths, not references.
                Assert.Equal(Source.m_StringArray, Loaded.m_StringArray);
                Assert.Equal(Source.m_ByteArray, Loaded.m_ByteArray);
                Assert.Equal(Source.m_BoolArray, Loaded.m_BoolArray);
                Assert.Equal(Source.m_ShortArray, Loaded.m_ShortArray);
                Assert.Equal(Source.m_IntArray, Loaded.m_IntArray);
                Assert.Equal(Source.m_Uint32Array, Loaded.m_Uint32Array);
                Assert.Equal(Source.m_Int64Array, Loaded.m_Int64Array);
                Assert.Equal(Source.m_Uint64Array, Loaded.m_Uint64Array);
                Assert.Equal(Source.m_FloatArray, Loaded.m_FloatArray);

                Assert.Equal(Source.m_IntList, Loaded.m_IntList);
                Assert.Equal(Source.m_StringList, Loaded.m_StringList);

                // Each encrypted value is cast to its plain type before comparing, so the stored
                // numbers are checked rather than the wrapper objects.
                Assert.Equal((byte)Source.m_EncryptByte, (byte)Loaded.m_EncryptByte);
                Assert.Equal((int)Source.m_EncryptInt, (int)Loaded.m_EncryptInt);
                Assert.Equal((short)Source.m_EncryptShort, (short)Loaded.m_EncryptShort);
                Assert.Equal((float)Source.m_EncryptFloat, (float)Loaded.m_EncryptFloat);
                Assert.Equal((long)Source.m_EncryptInt64, (long)Loaded.m_EncryptInt64);
            }

            // The rows end exactly where the file ends.
            Assert.Equal(Info.m_Data.Length, Info.m_WriteCount);
        }
        finally
        {
            // This runs even when an assertion throws, so a failing test still removes its
            // temporary file.
            File.Delete(FilePath);
        }
    }

    [Fact]
    public void MapTableLoadsRowsFromXml()
    {
        XmlStringMapTable Table = new XmlStringMapTable();
        // The XML holds what the reader must skip or decode: a comment, a nested element with an
        // attribute, a self-closing element and the &amp; entity.
        Table.Xml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<MapTable>\n" +
            "  <!-- the town -->\n" +
            "  <Map>\n" +
            "    <MapID>100</MapID>\n" +
            "    <MapName>Town</MapName>\n" +
            "    <Spawn kind=\"monster\"><Monster>3</Monster></Spawn>\n" +
            "    <NextMapID>5000</NextMapID>\n" +
            "  </Map>\n" +
            "  <Map>\n" +
            "    <MapID>5000</MapID>\n" +
            "    <MapName>Mine &amp; Cave</MapName>\n" +
            "    <Note/>\n" +
            "    <MapType>1</MapType>\n" +
            "    <IsTutorial>true</IsTutorial>\n" +
            "  </Map>\n" +
            "</MapTable>\n";

        Assert.True(Table.LoadXmlData());

        // Rows are keyed by MapID: below they are fetched as [100] and [5000], not by position.
        Assert.Equal(2, Table.TableData.Count);

        YMMapTable.MapTableData Town = Table.TableData[100];
        Assert.Equal("Town", Town.MapName);
        // Read after the ignored nested Spawn element, still inside the same Map.
        Assert.Equal(5000, Town.NextMapID);
        // The town row has no IsTutorial element, so the field keeps false.
        Assert.False(Town.IsTutorial);

        YMMapTable.MapTableData Mine = Table.TableData[5000];
        Assert.Equal("Mine & Cave", Mine.MapName);
        Assert.Equal(1, (int)Mine.MapType);
        Assert.True(Mine.IsTutorial);
        // The test expects the table to record the MapID of the row whose IsTutorial is true.
        Assert.Equal(5000, Table.TutorialMapIndex);
    }

    [Fact]
    public void IniReadsBackWhatItSavedAndDefaultsMissingKeys()
    {
        string FilePath = TempFile();
        try
        {
            YMCSharpIni Ini = new YMCSharpIni();
            Ini.Initialize(FilePath);
            // The file does not exist yet at this point, so the test also requires LoadIni to
            // accept a missing file.
            Ini.LoadIni();
            Ini.WriteValueInt("BGM", 0);
            Ini.WriteValueBool("IsPopupTutorial", false);
            Ini.WriteValueString("ResourceVersion", "1.0.3");
            Ini.SaveIni();

            YMCSharpIni Loaded = new YMCSharpIni();
            Loaded.Initialize(FilePath);
            Loaded.LoadIni();

            // Each default differs from the saved value (1 against 0, true against false, None
            // against 1.0.3), so a read that fell back to its default would fail.
            Assert.Equal(0, Loaded.ReadValueInt("BGM", 1));
            Assert.False(Loaded.ReadValueBool("IsPopupTutorial", true));
            Assert.Equal("1.0.3", Loaded.ReadValueString("ResourceVersion", "None"));

            // These keys were never written, so each read must return the default it is given.
            Assert.Equal(1, Loaded.ReadValueInt("Effect", 1));
            Assert.True(Loaded.ReadValueBool("Push", true));
            Assert.Equal("None", Loaded.ReadValueString("LoginType", "None"));
        }
        finally
        {
            File.Delete(FilePath);
        }
    }
}
