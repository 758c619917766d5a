using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Base of every binary table record. Each Write call writes its field at m_WriteCount when
/// _SerializableInfo.m_IsWrite is true and reads it back into the field otherwise, so one Serialize
/// method is both the save and the load, and its call order is the file layout.
/// Layout: little-endian; bool and byte 1 byte; enums 4 bytes; strings an int byte count (-1 for
/// null) and UTF-8 bytes; lists an int count and the elements; arrays exactly the given count of
/// elements.
/// </summary>
public class YMSerializable {
    protected YMSerializableInfo        _SerializableInfo;

    public YMSerializable() {
    }

    public virtual void Serialize(YMSerializableInfo SerializableInfo) {
        this._SerializableInfo          = SerializableInfo;
    }

    #region Values
    public void Write(ref bool Value) {
        Span<byte> Bytes = NextBytes(1);
        if (_SerializableInfo.m_IsWrite) {
            Bytes[0]        = (byte)(Value ? 1 : 0);
        } else {
            Value           = Bytes[0] != 0;
        }
    }

    public void Write(ref byte Value) {
        Span<byte> Bytes = NextBytes(1);
        if (_SerializableInfo.m_IsWrite) {
            Bytes[0]        = Value;
        } else {
            Value           = Bytes[0];
        }
    }

    public void Write(ref short Value) {
        Span<byte> Bytes = NextBytes(2);
        if (_SerializableInfo.m_IsWrite) {
            BinaryPrimitives.WriteInt16LittleEndian(Bytes, Value);
        } else {
            Value           = BinaryPrimitives.ReadInt16LittleEndian(Bytes);
        }
    }

    public void Write(ref ushort Value) {
        Span<byte> Bytes = NextBytes(2);
        if (_SerializableInfo.m_IsWrite) {
            BinaryPrimitives.WriteUInt16LittleEndian(Bytes, Value);
        } else {
            Value           = BinaryPrimitives.ReadUInt16LittleEndian(Bytes);
        }
    }

    public void Write(ref int Value) {
        Span<byte> Bytes = NextBytes(4);
        if (_SerializableInfo.m_IsWrite) {
            BinaryPrimitives.WriteInt32LittleEndian(Bytes, Value);
        } else {
            Value           = BinaryPrimitives.ReadInt32LittleEndian(Bytes);
        }
    }

    public void Write(ref uint Value) {
        Span<byte> Bytes = NextBytes(4);
        if (_SerializableInfo.m_IsWrite) {
            BinaryPrimitives.WriteUInt32LittleEndian(Bytes, Value);
        } else {
            Value           = BinaryPrimitives.ReadUInt32LittleEndian(Bytes);
        }
    }

    public void Write(ref long Value) {
        Span<byte> Bytes = NextBytes(8);
        if (_SerializableInfo.m_IsWrite) {
            BinaryPrimitives.WriteInt64LittleEndian(Bytes, Value);
        } else {
            Value           = BinaryPrimitives.ReadInt64LittleEndian(Bytes);
        }
    }

    public void Write(ref ulong Value) {
        Span<byte> Bytes = NextBytes(8);
        if (_SerializableInfo.m_IsWrite) {
            BinaryPrimitives.WriteUInt64LittleEndian(Bytes, Value);
        } else {
            Value           = BinaryPrimitives.ReadUInt64LittleEndian(Bytes);
        }
    }

    public void Write(ref float Value) {
        Span<byte> Bytes = NextBytes(4);
        if (_SerializableInfo.m_IsWrite) {
            BinaryPrimitives.WriteSingleLittleEndian(Bytes, Value);
        } else {
            Value           = BinaryPrimitives.ReadSingleLittleEndian(Bytes);
        }
    }

    public void Write(ref string Value) {
        if (_SerializableInfo.m_IsWrite) {
            int Length      = (Value == null) ? -1 : Encoding.UTF8.GetByteCount(Value);
            Write(ref Length);
            if (Length > 0) {
                Encoding.UTF8.GetBytes(Value, NextBytes(Length));
            }
        } else {
            int Length      = 0;
            Write(ref Length);
            Value           = (Length < 0) ? null : Encoding.UTF8.GetString(NextBytes(Length));
        }
    }

    /// <summary>
    /// The plain value is written; on reading, the field gets a new YMEncryptVar of the value read.
    /// </summary>
    public void Write<T>(ref YMEncryptVar<T> Value) where T : unmanaged {
        T Plain = Value;
        WriteValue(ref Plain);
        if (_SerializableInfo.m_IsWrite == false) {
            Value           = Plain;
        }
    }

    public void WriteEnum<TEnum>(ref TEnum Value) where TEnum : struct, Enum {
        int Plain = (int)Convert.ToInt64(Value);
        Write(ref Plain);
        if (_SerializableInfo.m_IsWrite == false) {
            Value           = (TEnum)Enum.ToObject(typeof(TEnum), Plain);
        }
    }
    #endregion // Values

    #region Collections
    /// <summary>
    /// Always exactly Count elements, with no count stored; the array is sized to Count first.
    /// </summary>
    public void WriteArray<T>(ref T[] Values, int Count) {
        if (Values == null || Values.Length != Count) {
            Array.Resize(ref Values, Count);
        }

        for (int Index = 0; Index < Count; Index++) {
            WriteValue(ref Values[Index]);
        }
    }

    public void WriteIntList(ref List<int> Values) {
        int Count = (Values == null) ? 0 : Values.Count;
        Write(ref Count);

        if (_SerializableInfo.m_IsWrite) {
            for (int Index = 0; Index < Count; Index++) {
                int Value = Values[Index];
                Write(ref Value);
            }
        } else {
            Values          = new List<int>(Count);
            for (int Index = 0; Index < Count; Index++) {
                int Value = 0;
                Write(ref Value);
                Values.Add(Value);
            }
        }
    }

    public void WriteStringList(ref List<string> Values) {
        int Count = (Values == null) ? 0 : Values.Count;
        Write(ref Count);

        if (_SerializableInfo.m_IsWrite) {
            for (int Index = 0; Index < Count; Index++) {
                string Value = Values[Index];
                Write(ref Value);
            }
        } else {
            Values          = new List<string>(Count);
            for (int Index = 0; Index < Count; Index++) {
                string Value = null;
                Write(ref Value);
                Values.Add(Value);
            }
        }
    }

    /// <summary>
    /// A list of row elements: classes with <c>public void Serialize(YMSerializable)</c>, which
    /// write their fields through this record. On reading, each element is made with new T().
    /// </summary>
    public void Write<T>(ref List<T> Values) where T : class, new() {
        int Count = (Values == null) ? 0 : Values.Count;
        Write(ref Count);

        if (_SerializableInfo.m_IsWrite) {
            for (int Index = 0; Index < Count; Index++) {
                ElementSerializer<T>.Serialize(Values[Index], this);
            }
        } else {
            Values          = new List<T>(Count);
            for (int Index = 0; Index < Count; Index++) {
                T Element = new T();
                ElementSerializer<T>.Serialize(Element, this);
                Values.Add(Element);
            }
        }
    }
    #endregion // Collections

    #region Private Methods
    /// <summary>
    /// The next Size bytes of the stream. A write that does not fit marks the buffer full
    /// (m_WriteCount = its length, which PostSaveBinaryData rejects) and goes nowhere; a read past
    /// the end throws.
    /// </summary>
    private Span<byte> NextBytes(int Size) {
        YMSerializableInfo Info = _SerializableInfo;
        if (Info.m_IsWrite && Info.m_WriteCount + Size > Info.m_Data.Length) {
            Info.m_WriteCount   = Info.m_Data.Length;
            return new byte[Size];
        }

        Span<byte> Bytes    = new Span<byte>(Info.m_Data, Info.m_WriteCount, Size);
        Info.m_WriteCount   += Size;
        return Bytes;
    }

    /// <summary>
    /// Write for a value whose type is a type argument (array elements, YMEncryptVar values).
    /// </summary>
    private void WriteValue<T>(ref T Value) {
        if (typeof(T) == typeof(bool))          Write(ref Unsafe.As<T, bool>(ref Value));
        else if (typeof(T) == typeof(byte))     Write(ref Unsafe.As<T, byte>(ref Value));
        else if (typeof(T) == typeof(short))    Write(ref Unsafe.As<T, short>(ref Value));
        else if (typeof(T) == typeof(ushort))   Write(ref Unsafe.As<T, ushort>(ref Value));
        else if (typeof(T) == typeof(int))      Write(ref Unsafe.As<T, int>(ref Value));
        else if (typeof(T) == typeof(uint))     Write(ref Unsafe.As<T, uint>(ref Value));
        else if (typeof(T) == typeof(long))     Write(ref Unsafe.As<T, long>(ref Value));
        else if (typeof(T) == typeof(ulong))    Write(ref Unsafe.As<T, ulong>(ref Value));
        else if (typeof(T) == typeof(float))    Write(ref Unsafe.As<T, float>(ref Value));
        else if (typeof(T) == typeof(string))   Write(ref Unsafe.As<T, string>(ref Value));
        else throw new NotSupportedException("YMSerializable cannot write " + typeof(T).Name);
    }

    /// <summary>
    /// The element type's own <c>Serialize(YMSerializable)</c>, bound once per type.
    /// </summary>
    private static class ElementSerializer<T> {
        public static readonly Action<T, YMSerializable> Serialize = (Action<T, YMSerializable>)Delegate.CreateDelegate(
            typeof(Action<T, YMSerializable>), typeof(T).GetMethod("Serialize", new Type[] { typeof(YMSerializable) }));
    }
    #endregion // Private Methods
}
