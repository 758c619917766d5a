/*
 * A round-trip test table for the binary serializer. LoadXmlData builds one record in code that
 * covers each field kind a record can hold, and SaveBinaryData writes TableData through the base
 * header-and-records path. LoadBinaryData reads the asset TestTableData back into the separate
 * list LoadTableData. Each record's Serialize lists its fields in one fixed order that serves for
 * both writing and reading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class YMTestTable : YMTableData {
    public enum YMEnumTest {
        YM_TEST1,
        YM_TEST2,
        YM_TEST3,
    }

    /// <summary>
    /// Length for every fixed array in a record. WriteArray is passed this same count, and the
    /// field initializers in YMTestTableData use the literal 10, which has to stay equal to it.
    /// </summary>
    private const int YMTEST_ARRAY_SIZE = 10;

    /// <summary>
    /// Source rows, filled by LoadXmlData and written by SaveBinaryData.
    /// </summary>
    public List<YMTestTableData>                TableData           = new List<YMTestTable.YMTestTableData>();
    /// <summary>
    /// Rows read back by LoadBinaryData; kept apart from TableData so a load does not overwrite the
    /// rows built in code.
    /// </summary>
    public List<YMTestTableData>                LoadTableData       = new List<YMTestTable.YMTestTableData>();

    public YMTestTable() {
        this._AssetName     = "TestTableData";
    }

    public override bool SaveBinaryData(string FilePath) {
        YMSerializableInfo          TempSerializableInfo        = new YMSerializableInfo();

        // The header's ItemCount is TableData.Count, and the load loop later relies on it to know
        // how many records follow.
        if(PreSaveBinaryData(TempSerializableInfo, (int)TableData.Count) == false) {
            return false;
        }

        foreach(YMTestTableData OneData in TableData) {
            OneData.Serialize(TempSerializableInfo);
        }

        if(PostSaveBinaryData(TempSerializableInfo, FilePath) == false) {
            return false;
        }

        TempSerializableInfo        = null;

        return true;
    }

    public override bool LoadBinaryData() {
        // Only LoadTableData is cleared and refilled. The loop runs ItemCount times, and each new
        // record reads its fields in Serialize order from the shared info.
        this.LoadTableData.Clear();

        YMSerializableInfo          TempSerializableInfo        = new YMSerializableInfo();

        YMFileInfos                 TempFileInfos               = new YMFileInfos();

        if(PreLoadBinaryData(TempSerializableInfo, TempFileInfos) == false) {
            return false;
        }

        for(int Index = 0; Index < TempFileInfos.ItemCount; Index ++) {
            YMTestTableData         NewTestData         = new YMTestTableData();
            NewTestData.Serialize(TempSerializableInfo);

            LoadTableData.Add(NewTestData);
        }

        TempSerializableInfo        = null;

        return true;
    }

    /// <summary>
    /// Reads no XML: it clears TableData and fills it with fixed sample values, one for each field
    /// kind the record serializes.
    /// </summary>
    public override bool LoadXmlData() {
        TableData.Clear();

        YMTestTableData     TestTableData           = new YMTestTableData();

        TestTableData.m_Byte                        = YMTEST_ARRAY_SIZE;
        TestTableData.m_String                      = "가나다라1234＠가나다라";
        TestTableData.m_Bool                        = true;
        TestTableData.m_Short                       = 1234;
        TestTableData.m_Ushort                      = 12345;
        TestTableData.m_Int                         = 123456;
        TestTableData.m_Uint                        = 1234567;
        TestTableData.m_Int64                       = 12345678;
        TestTableData.m_Uint64                      = 123456789;
        // A float keeps about seven significant digits, so this literal is stored as roughly
        // 0.1234568, and that rounded value is what round-trips.
        TestTableData.m_Float                       = 0.12345678912345f;
        TestTableData.m_List                        = new List<YMTestTableData2>();

        YMTestTableData2        TestTableData2      = new YMTestTableData2();
        TestTableData2.ID                           = 1;
        TestTableData2.Count                        = 2;
        TestTableData.m_List.Add(TestTableData2);

        TestTableData2                              = new YMTestTableData2();
        TestTableData2.ID                           = 3;
        TestTableData2.Count                        = 4;
        TestTableData.m_List.Add(TestTableData2);

        TestTableData.m_Enum                        = YMEnumTest.YM_TEST3;

        // The arrays are replaced with fresh ones of YMTEST_ARRAY_SIZE before filling, so their
        // length matches the count WriteArray is given.
        TestTableData.m_StringArray                 = new string[YMTEST_ARRAY_SIZE];
        TestTableData.m_ByteArray                   = new byte[YMTEST_ARRAY_SIZE];
        TestTableData.m_BoolArray                   = new bool[YMTEST_ARRAY_SIZE];
        TestTableData.m_ShortArray                  = new short[YMTEST_ARRAY_SIZE];
        TestTableData.m_IntArray                    = new int[YMTEST_ARRAY_SIZE];
        TestTableData.m_Uint32Array                 = new uint[YMTEST_ARRAY_SIZE];
        TestTableData.m_Int64Array                  = new long[YMTEST_ARRAY_SIZE];
        TestTableData.m_Uint64Array                 = new UInt64[YMTEST_ARRAY_SIZE];
        TestTableData.m_FloatArray                  = new float[YMTEST_ARRAY_SIZE];

        // Each slot gets a value derived from its index. For Index 3 that is byte 4, short and int
        // 13, uint 23, long and ulong 33, float 13.0001, bool true, and the string prefix followed
        // by 3.
        for(int Index = 0; Index < YMTEST_ARRAY_SIZE; Index ++) {
            TestTableData.m_StringArray[Index]      = "가나다라" + Index;
            TestTableData.m_ByteArray[Index]        = (byte)(Index+1);
            TestTableData.m_BoolArray[Index]        = true;
            TestTableData.m_ShortArray[Index]       = (short)(YMTEST_ARRAY_SIZE+Index);
            TestTableData.m_IntArray[Index]         = (int)(YMTEST_ARRAY_SIZE+Index);
            TestTableData.m_Uint32Array[Index]      = (uint)(20 + Index);
            TestTableData.m_Int64Array[Index]       = (Int64)(30 + Index);
            TestTableData.m_Uint64Array[Index]      = (UInt64)(30 + Index);
            TestTableData.m_FloatArray[Index]       = 10.0001f + Index;
        }


        TestTableData.m_IntList                     = new List<int>();
        TestTableData.m_IntList.Add(YMTEST_ARRAY_SIZE);
        TestTableData.m_IntList.Add(20);
        TestTableData.m_IntList.Add(30);

        TestTableData.m_StringList                 = new List<string>();
        TestTableData.m_StringList.Add("가나다라");
        TestTableData.m_StringList.Add("마바사아");
        TestTableData.m_StringList.Add("자차카타");


        // Each YMEncryptVar is assigned through an explicit conversion from its plain value type,
        // for example 12 as byte and 3000.123f as float.
        TestTableData.m_EncryptByte = (YMEncryptVar<byte>)((byte)12);
        TestTableData.m_EncryptInt = (YMEncryptVar<int>)((int)1000);
        TestTableData.m_EncryptShort = (YMEncryptVar<short>)((short)2000);
        TestTableData.m_EncryptFloat = (YMEncryptVar<float>)((float)3000.123f);
        TestTableData.m_EncryptInt64 = (YMEncryptVar<Int64>)((Int64)4000);



        // The same instance is added twice, so ItemCount becomes 2 and both saved records carry
        // identical values; LoadBinaryData then produces two separate objects from them.
        TableData.Add(TestTableData);
        TableData.Add(TestTableData);

        return true;
    }

    /// <summary>
    /// Not a YMSerializable itself. Its Serialize writes ID then Count through the owning record's
    /// Write methods, so its values go into the owner's stream at the owner's current place.
    /// </summary>
    public class YMTestTableData2 {
        public int          ID;
        public int          Count;

        public YMTestTableData2() {
        }

        public void Serialize(YMSerializable Serializable) {
            Serializable.Write(ref ID);
            Serializable.Write(ref Count);
        }
    }

    /// <summary>
    /// Serialize both saves and loads, depending on the mode of the info it is given, so the call
    /// order below is the binary layout. Reordering, inserting or removing a call makes files saved
    /// earlier read into the wrong fields.
    /// </summary>
    public class YMTestTableData : YMSerializable {
        public byte                     m_Byte;
        public string                   m_String;
        public bool                     m_Bool;
        public short                    m_Short;
        public ushort                   m_Ushort;
        public int                      m_Int;
        public uint                     m_Uint;
        public Int64                    m_Int64;
        public UInt64                   m_Uint64;

        public float                    m_Float;
        public List<YMTestTableData2>   m_List;
        public YMEnumTest               m_Enum;

        public string[]                 m_StringArray           = new string[10];
        public byte[]                   m_ByteArray             = new byte[10];
        public bool[]                   m_BoolArray             = new bool[10];
        public short[]                  m_ShortArray            = new short[10];
        public int[]                    m_IntArray              = new int[10];
        public uint[]                   m_Uint32Array           = new uint[10];
        public Int64[]                  m_Int64Array            = new Int64[10];
        public UInt64[]                 m_Uint64Array           = new UInt64[10];
        public float[]                  m_FloatArray            = new float[10];

        public List<int>                m_IntList               = new List<int>();
        public List<string>             m_StringList            = new List<string>();

        public YMEncryptVar<byte>               m_EncryptByte;
        public YMEncryptVar<int>                m_EncryptInt;
        public YMEncryptVar<short>              m_EncryptShort;
        public YMEncryptVar<float>              m_EncryptFloat;
        public YMEncryptVar<Int64>              m_EncryptInt64;

        public YMTestTableData() {
        }

        public override void Serialize(YMSerializableInfo SerializableInfo) {
            this._SerializableInfo          = SerializableInfo;

            Write(ref this.m_Byte);
            Write(ref this.m_String);
            Write(ref this.m_Bool);
            Write(ref this.m_Short);
            Write(ref this.m_Ushort);
            Write(ref this.m_Int);
            Write(ref this.m_Uint);
            Write(ref this.m_Int64);
            Write(ref this.m_Uint64);
            Write(ref this.m_Float);
            Write<YMTestTableData2>(ref this.m_List);
            WriteEnum<YMEnumTest>(ref this.m_Enum);

            // Each array is written with the fixed count YMTEST_ARRAY_SIZE, that is 10, rather
            // than its own Length.
            WriteArray(ref this.m_StringArray, YMTEST_ARRAY_SIZE);
            WriteArray(ref this.m_ByteArray, YMTEST_ARRAY_SIZE);
            WriteArray(ref this.m_BoolArray, YMTEST_ARRAY_SIZE);
            WriteArray(ref this.m_ShortArray, YMTEST_ARRAY_SIZE);
            WriteArray(ref this.m_IntArray, YMTEST_ARRAY_SIZE);
            WriteArray(ref this.m_Uint32Array, YMTEST_ARRAY_SIZE);
            WriteArray(ref this.m_Int64Array, YMTEST_ARRAY_SIZE);
            WriteArray(ref this.m_Uint64Array, YMTEST_ARRAY_SIZE);
            WriteArray(ref this.m_FloatArray, YMTEST_ARRAY_SIZE);

            WriteIntList(ref this.m_IntList);
            WriteStringList(ref this.m_StringList);

            Write(ref m_EncryptByte);
            Write(ref m_EncryptInt);
            Write(ref m_EncryptShort);
            Write(ref m_EncryptFloat);
            Write(ref m_EncryptInt64);
        }
    }

}
