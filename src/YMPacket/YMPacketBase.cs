/*
 * Turns packet objects into binary frames and back, with a derived packet overriding Serialize to
 * call the Write* methods in body order. GetSendBuffer sets up a scratch buffer in write mode,
 * runs Serialize, then wraps the body in the header and end marker. ReadPacket checks a received
 * frame with PeekFrame and runs the same Serialize in read mode. TakeFrames uses PeekFrame to cut
 * a receive buffer into whole frames, each ready for ReadPacket of the packet that matches its
 * type. The direction flag, sticky error flag, buffer, offset and end are shared by all Write*
 * calls and are set only during one of those two calls.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;

namespace YMPacket
{
    /// <summary>
    /// Base of every packet. One Serialize call both writes and reads: GetSendBuffer runs it with
    /// every Write* putting its field into the body, ReadPacket runs it with every Write* taking
    /// its field back out of a received body, so the order of the calls is the layout.
    ///
    /// Frame (YMPacketDefine, little-endian): start marker 0x1F (1), packet type (int 4), write
    /// index (int 4), body size (short 2), body, end marker 0x2F (1); a whole frame is at most
    /// MAX_PACKET_SIZE (12 KB). The write index counts the frames built by this process.
    ///
    /// Fixed-width strings: WriteStringArray holds Length bytes of UTF-8, WriteWStringArray Length
    /// UTF-16 chars; the unused rest is zero and a shorter value ends at the first zero.
    /// Lists carry a short element count before the elements.
    /// </summary>
    public class YMPacketBase
    {
        #region Element serializer
        /// <summary>
        /// Takes the element by ref so that a struct element's own Serialize can fill the caller's
        /// variable when reading; with a plain parameter a read would change only a copy.
        /// </summary>
        private delegate void SerializeHandler<T>(ref T Value, YMPacketBase PacketBase);

        /// <summary>
        /// Element classes (YMPacketUserItemInfo, YMUSN, ...) share no base or interface; each has
        /// a public Serialize(YMPacketBase), found here once per type.
        /// </summary>
        private static class YMElementSerializer<T>
        {
            /// <summary>
            /// Built once per element type T on first use by the static initializer; if Create
            /// throws, the runtime wraps the exception in a TypeInitializationException and every
            /// later use of the same T throws again.
            /// </summary>
            public static readonly SerializeHandler<T> Serialize = Create();

            private static SerializeHandler<T> Create()
            {
                // Matches only a public instance method taking exactly one YMPacketBase; a static,
                // non-public or differently typed Serialize is not found and ends in the exception
                // below.
                MethodInfo Method = typeof(T).GetMethod("Serialize", BindingFlags.Public | BindingFlags.Instance, null, new Type[] { typeof(YMPacketBase) }, null);
                if (Method == null)
                {
                    throw new InvalidOperationException(typeof(T).Name + " has no Serialize(YMPacketBase)");
                }

                if (typeof(T).IsValueType)
                {
                    // For a struct, an open instance delegate receives the instance as a ref
                    // parameter, which fits SerializeHandler<T> directly, so the method works on
                    // the caller's variable.
                    return (SerializeHandler<T>)Delegate.CreateDelegate(typeof(SerializeHandler<T>), Method);
                }

                // For a class, the open delegate takes the object itself and the element is
                // changed in place, so the lambda only drops the ref to fit the shared delegate
                // type.
                Action<T, YMPacketBase> Call = (Action<T, YMPacketBase>)Delegate.CreateDelegate(typeof(Action<T, YMPacketBase>), Method);
                return (ref T Value, YMPacketBase PacketBase) => Call(Value, PacketBase);
            }
        }
        #endregion

        /// <summary>
        /// Shared by every packet instance in the process; Interlocked.Increment gives concurrent
        /// sends distinct numbers, the first frame gets 1, and past int.MaxValue it wraps to
        /// int.MinValue.
        /// </summary>
        private static int _SendWriteIndex = 0;

        /// <summary>
        /// Fixed for the instance: written into each built frame and required to match when
        /// reading.
        /// </summary>
        private int _PacketType;

        /// <summary>
        /// Selects the direction each Write* takes: true puts the field into _Buffer, false takes
        /// it out into the ref argument.
        /// </summary>
        private bool _IsWrite;
        /// <summary>
        /// Sticky: once set by Take or WriteListCount, every later Take fails, so the rest of
        /// Serialize moves nothing and the call reports failure.
        /// </summary>
        private bool _IsError;
        /// <summary>
        /// The scratch send buffer or the received frame, set only while GetSendBuffer or
        /// ReadPacket runs; because these fields carry state into Serialize, one instance can serve
        /// only one such call at a time.
        /// </summary>
        private byte[] _Buffer;
        private int _Offset;                    // next byte to write or read
        private int _End;                       // first byte past the body space

        /// <summary>
        /// InPacketType is the number written into built frames and compared with a received
        /// frame's type field; a PacketType member cast to int fits here.
        /// </summary>
        public YMPacketBase(int InPacketType)
        {
            _PacketType = InPacketType;
        }

        public int GetPacketType()
        {
            return _PacketType;
        }

        /// <summary>
        /// Packets without a body keep this empty one.
        /// </summary>
        public virtual void Serialize()
        {
        }

        #region Frame
        /// <summary>
        /// Builds the whole frame to send; null when the body does not fit in MAX_PACKET_SIZE.
        /// </summary>
        public byte[] GetSendBuffer()
        {
            _IsWrite = true;
            _IsError = false;
            _Buffer = new byte[YMPacketDefine.MAX_PACKET_SIZE];
            // The scratch buffer uses the frame's own offsets, so the body starts where it will
            // sit in the frame and _End stops it where only the end marker would still fit in
            // MAX_PACKET_SIZE.
            _Offset = YMPacketDefine.PACKET_DATA_START_SIZE;
            _End = YMPacketDefine.MAX_PACKET_SIZE - YMPacketDefine.PACKET_END_SIZE;

            Serialize();

            byte[] Body = _Buffer;
            // The bytes Serialize used; for example an int followed by a bool gives 5.
            int BodySize = _Offset - YMPacketDefine.PACKET_DATA_START_SIZE;
            // Released before the error check so that a failed build keeps no buffer either.
            _Buffer = null;
            // A failed build returns before the write index is taken, so index numbers go only to
            // frames actually built.
            if (_IsError)
            {
                return null;
            }

            // The frame is the fixed part plus the body, with the end marker in its last byte; a
            // 5-byte body gives PACKET_DEFAULT_SIZE + 5.
            byte[] Frame = new byte[YMPacketDefine.PACKET_DEFAULT_SIZE + BodySize];
            int Offset = 0;
            Frame[Offset] = YMPacketDefine.PACKET_START_VALID;
            Offset += YMPacketDefine.PACKET_START_SIZE;
            BinaryPrimitives.WriteInt32LittleEndian(Frame.AsSpan(Offset), _PacketType);
            Offset += YMPacketDefine.PACKET_TYPE_SIZE;
            BinaryPrimitives.WriteInt32LittleEndian(Frame.AsSpan(Offset), Interlocked.Increment(ref _SendWriteIndex));
            Offset += YMPacketDefine.PACKET_WRITE_INDEX_SIZE;
            // BodySize is bounded by _End inside the 12 KB limit, so the cast to short does not
            // change it.
            BinaryPrimitives.WriteInt16LittleEndian(Frame.AsSpan(Offset), (short)BodySize);
            Offset += YMPacketDefine.PACKET_DATA_SIZE;
            // Copies the body out of the scratch buffer from the same offset Serialize wrote it
            // at.
            Buffer.BlockCopy(Body, YMPacketDefine.PACKET_DATA_START_SIZE, Frame, Offset, BodySize);
            Frame[Frame.Length - YMPacketDefine.PACKET_END_SIZE] = YMPacketDefine.PACKET_END_VALID;
            return Frame;
        }

        /// <summary>
        /// Reads a whole frame as received (it may be followed by other bytes). False when the frame
        /// is short or malformed, is of another packet type, or its body is shorter than this
        /// packet's layout.
        /// </summary>
        public bool ReadPacket(byte[] Frame)
        {
            int FramePacketType;
            int FrameSize;
            // PeekFrame gets the whole array, so bytes after the frame are allowed and ignored.
            if (Frame == null || PeekFrame(Frame, 0, Frame.Length, out FramePacketType, out FrameSize) == false)
            {
                return false;
            }
            // A frame of another type is refused before any field is touched, so the packet keeps
            // its current values.
            if (FramePacketType != _PacketType)
            {
                return false;
            }

            _IsWrite = false;
            _IsError = false;
            _Buffer = Frame;
            _Offset = YMPacketDefine.PACKET_DATA_START_SIZE;
            // The body ends where the frame's end marker sits, so Serialize can read only this
            // frame's body.
            _End = FrameSize - YMPacketDefine.PACKET_END_SIZE;

            // Fields read before a shortfall keep their new values, so on false the packet may be
            // partly filled; a body longer than the layout leaves its extra bytes unread and still
            // succeeds.
            Serialize();

            _Buffer = null;
            return _IsError == false;
        }

        /// <summary>
        /// True when a whole frame starts at Offset within the Count bytes given; FrameSize is then
        /// its length. When false, FrameSize is 0 while the header is incomplete, the length of the
        /// frame still being received once the header is in, or -1 when the bytes at Offset cannot
        /// be a frame (wrong start or end marker, size over MAX_PACKET_SIZE).
        /// </summary>
        public static bool PeekFrame(byte[] Data, int Offset, int Count, out int FramePacketType, out int FrameSize)
        {
            FramePacketType = 0;
            FrameSize = 0;
            // The header reads below rely on PACKET_READ_CHECK_SIZE covering the start marker,
            // type, write index and body size; fewer bytes means wait, with FrameSize 0.
            if (Count < YMPacketDefine.PACKET_READ_CHECK_SIZE)
            {
                return false;
            }
            if (Data[Offset] != YMPacketDefine.PACKET_START_VALID)
            {
                FrameSize = -1;
                return false;
            }

            int Position = Offset + YMPacketDefine.PACKET_START_SIZE;
            FramePacketType = BinaryPrimitives.ReadInt32LittleEndian(Data.AsSpan(Position));
            // The write index is skipped: it is neither checked nor returned.
            Position += YMPacketDefine.PACKET_TYPE_SIZE + YMPacketDefine.PACKET_WRITE_INDEX_SIZE;
            // Read as a signed short, so a size field of 0x8000 or above comes out negative and is
            // rejected below.
            int BodySize = BinaryPrimitives.ReadInt16LittleEndian(Data.AsSpan(Position));

            // For example, a body size of 100 gives PACKET_DEFAULT_SIZE + 100, the byte count that
            // must be present before the frame can be taken.
            int Size = YMPacketDefine.PACKET_DEFAULT_SIZE + BodySize;
            if (BodySize < 0 || Size > YMPacketDefine.MAX_PACKET_SIZE)
            {
                FrameSize = -1;
                return false;
            }
            FrameSize = Size;
            // Header complete but body still arriving: FrameSize already tells the caller how many
            // bytes to wait for.
            if (Count < Size)
            {
                return false;
            }
            // The end marker is the only check on the frame's tail; the body's contents are not
            // otherwise validated here.
            if (Data[Offset + Size - YMPacketDefine.PACKET_END_SIZE] != YMPacketDefine.PACKET_END_VALID)
            {
                FrameSize = -1;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hands each whole frame at the start of the Count bytes of Data to OnFrame (its packet
        /// type and a copy of the frame), then moves the rest to the front; Count becomes what is
        /// kept. False when bytes there cannot be a frame, so the stream cannot be realigned.
        /// </summary>
        public static bool TakeFrames(byte[] Data, ref int Count, Action<int, byte[]> OnFrame)
        {
            // Offset walks through Data frame by frame; FrameSize keeps the result of the last
            // PeekFrame, which decides below what stopped the loop.
            int Offset = 0;
            int FramePacketType;
            int FrameSize;
            while (PeekFrame(Data, Offset, Count - Offset, out FramePacketType, out FrameSize))
            {
                // Each frame is copied so OnFrame may keep it while Data is shifted and refilled.
                byte[] Frame = new byte[FrameSize];
                Buffer.BlockCopy(Data, Offset, Frame, 0, FrameSize);
                Offset += FrameSize;
                OnFrame(FramePacketType, Frame);
            }
            // -1 means the bytes at Offset are not a frame: Data and Count are left as they were,
            // though frames before that point have already gone to OnFrame.
            if (FrameSize < 0)
            {
                return false;
            }

            // FrameSize 0 or positive means an incomplete header or frame, moved to the front for
            // the next receive; Count 30 holding a 20-byte frame and 10 bytes of the next gives
            // one OnFrame call and Count 10.
            Buffer.BlockCopy(Data, Offset, Data, 0, Count - Offset);
            Count -= Offset;
            return true;
        }
        #endregion

        #region Writers (write or read by direction)
        /// <summary>
        /// The span of the next Size bytes, or an empty span (and the packet marked failed) when they
        /// pass the end of the body.
        /// </summary>
        private Span<byte> Take(int Size)
        {
            // A null _Buffer means a Write* call outside GetSendBuffer or ReadPacket, which also
            // marks failure.
            if (_IsError || _Buffer == null || _Offset + Size > _End)
            {
                _IsError = true;
                // Callers treat an empty span as nothing to move; with Size 0 the span is empty
                // too, so a zero-length field is skipped without an error.
                return Span<byte>.Empty;
            }
            Span<byte> Field = _Buffer.AsSpan(_Offset, Size);
            _Offset += Size;
            return Field;
        }

        public void WriteBool(ref bool Value)
        {
            Span<byte> Field = Take(1);
            if (Field.IsEmpty) return;
            // Any nonzero byte reads back as true.
            if (_IsWrite) Field[0] = (byte)(Value ? 1 : 0);
            else Value = Field[0] != 0;
        }

        public void WriteByte(ref byte Value)
        {
            Span<byte> Field = Take(1);
            if (Field.IsEmpty) return;
            if (_IsWrite) Field[0] = Value;
            else Value = Field[0];
        }

        /// <summary>
        /// A result or type enum, one byte on the wire.
        /// </summary>
        public void WriteByte<TEnum>(ref TEnum Value) where TEnum : struct, Enum
        {
            // Convert.ToByte throws OverflowException for an enum value outside 0 to 255; on read
            // the byte starts at 0 and is filled by WriteByte.
            byte Byte = _IsWrite ? Convert.ToByte(Value) : (byte)0;
            WriteByte(ref Byte);
            if (_IsWrite == false)
            {
                // Enum.ToObject accepts any byte, so a value with no named member still comes back
                // as that number.
                Value = (TEnum)Enum.ToObject(typeof(TEnum), Byte);
            }
        }

        public void WriteShort(ref short Value)
        {
            Span<byte> Field = Take(YMPacketDefine.PACKET_SHORT_SIZE);
            if (Field.IsEmpty) return;
            if (_IsWrite) BinaryPrimitives.WriteInt16LittleEndian(Field, Value);
            else Value = BinaryPrimitives.ReadInt16LittleEndian(Field);
        }

        public void WriteInt(ref int Value)
        {
            Span<byte> Field = Take(YMPacketDefine.PACKET_INT_SIZE);
            if (Field.IsEmpty) return;
            if (_IsWrite) BinaryPrimitives.WriteInt32LittleEndian(Field, Value);
            else Value = BinaryPrimitives.ReadInt32LittleEndian(Field);
        }

        public void WriteUInt32(ref uint Value)
        {
            Span<byte> Field = Take(YMPacketDefine.PACKET_INT_SIZE);
            if (Field.IsEmpty) return;
            if (_IsWrite) BinaryPrimitives.WriteUInt32LittleEndian(Field, Value);
            else Value = BinaryPrimitives.ReadUInt32LittleEndian(Field);
        }

        public void WriteInt64(ref long Value)
        {
            Span<byte> Field = Take(YMPacketDefine.PACKET_INT64_SIZE);
            if (Field.IsEmpty) return;
            if (_IsWrite) BinaryPrimitives.WriteInt64LittleEndian(Field, Value);
            else Value = BinaryPrimitives.ReadInt64LittleEndian(Field);
        }

        public void WriteFloat(ref float Value)
        {
            Span<byte> Field = Take(YMPacketDefine.PACKET_FLOAT_SIZE);
            if (Field.IsEmpty) return;
            if (_IsWrite) BinaryPrimitives.WriteSingleLittleEndian(Field, Value);
            else Value = BinaryPrimitives.ReadSingleLittleEndian(Field);
        }

        /// <summary>
        /// Narrow string in a fixed field of Length bytes (UTF-8; only whole characters that fit are
        /// written).
        /// </summary>
        public void WriteStringArray(ref string Value, int Length)
        {
            Span<byte> Field = Take(Length);
            if (Field.IsEmpty) return;
            if (_IsWrite)
            {
                // Clearing first leaves zero bytes after the text, which is what the reader stops
                // at.
                Field.Clear();
                if (string.IsNullOrEmpty(Value) == false)
                {
                    int CharsUsed;
                    int BytesUsed;
                    bool Completed;
                    // With flush true the encoder writes only whole characters and stops when the
                    // next does not fit, leaving Completed false and the text cut; Length 4 and
                    // "héllo" stores h, é (two bytes) and l.
                    Encoding.UTF8.GetEncoder().Convert(Value.AsSpan(), Field, true, out CharsUsed, out BytesUsed, out Completed);
                }
            }
            else
            {
                // A field filled to the last byte has no zero and is decoded whole; a zero char
                // inside Value itself ends the read early.
                int Size = Field.IndexOf((byte)0);
                Value = Encoding.UTF8.GetString(Size < 0 ? Field : Field.Slice(0, Size));
            }
        }

        /// <summary>
        /// Wide string in a fixed field of Length UTF-16 chars.
        /// </summary>
        public void WriteWStringArray(ref string Value, int Length)
        {
            Span<byte> Field = Take(Length * 2);
            if (Field.IsEmpty) return;
            if (_IsWrite)
            {
                Field.Clear();
                if (string.IsNullOrEmpty(Value) == false)
                {
                    // Takes at most Length chars; Length 3 and "abcd" stores "abc" in all six
                    // bytes with no terminator.
                    Encoding.Unicode.GetBytes(Value.AsSpan(0, Math.Min(Value.Length, Length)), Field);
                }
            }
            else
            {
                int Chars = 0;
                // Scans two-byte units until one is all zero or Length units have been read.
                while (Chars < Length && (Field[Chars * 2] != 0 || Field[Chars * 2 + 1] != 0))
                {
                    Chars++;
                }
                Value = Encoding.Unicode.GetString(Field.Slice(0, Chars * 2));
            }
        }

        /// <summary>
        /// Count bytes; a shorter array is padded with zeros.
        /// </summary>
        public void WriteByteArray(ref byte[] Value, int Count)
        {
            Span<byte> Field = Take(Count);
            if (Field.IsEmpty) return;
            if (_IsWrite)
            {
                // Zeroing pads a short or null array; a longer one is cut to Count bytes.
                Field.Clear();
                if (Value != null)
                {
                    Value.AsSpan(0, Math.Min(Value.Length, Count)).CopyTo(Field);
                }
            }
            else
            {
                // Always a new array of exactly Count bytes.
                Value = Field.ToArray();
            }
        }

        /// <summary>
        /// Count ints; a shorter array is padded with zeros.
        /// </summary>
        public void WriteIntArray(ref int[] Value, int Count)
        {
            if (_IsWrite == false)
            {
                // Reading always yields Count ints; if the body runs out midway, WriteInt leaves
                // the remaining items 0 and marks failure.
                Value = new int[Count];
            }
            for (int i = 0; i < Count; i++)
            {
                // On write, a null or short array supplies 0 for the missing items.
                int Item = (Value != null && i < Value.Length) ? Value[i] : 0;
                WriteInt(ref Item);
                if (_IsWrite == false)
                {
                    Value[i] = Item;
                }
            }
        }

        /// <summary>
        /// The element count of a list as a short; -1 (and the packet marked failed) when a read
        /// count is negative or the list is too long to write.
        /// </summary>
        private int WriteListCount(int Count)
        {
            // Checked before the cast, which would otherwise turn a count such as 40000 into a
            // negative short.
            if (_IsWrite && Count > short.MaxValue)
            {
                _IsError = true;
                return -1;
            }
            short Value = (short)Count;
            WriteShort(ref Value);
            // On read a negative count such as -1 (bytes FF FF) fails; returning -1 keeps the
            // callers' loops from running.
            if (_IsError || Value < 0)
            {
                _IsError = true;
                return -1;
            }
            return Value;
        }

        public void WriteIntList(ref List<int> Value)
        {
            // A null list is written as count 0.
            int Count = WriteListCount(Value == null ? 0 : Value.Count);
            if (_IsWrite == false)
            {
                // Reading replaces Value with a new list even when the count fails, so a failed
                // read leaves an empty or partial list.
                Value = new List<int>();
            }
            // The loop stops at the first failure instead of calling the writer again.
            for (int i = 0; i < Count && _IsError == false; i++)
            {
                int Item = _IsWrite ? Value[i] : 0;
                WriteInt(ref Item);
                if (_IsWrite == false) Value.Add(Item);
            }
        }

        public void WriteInt64List(ref List<long> Value)
        {
            int Count = WriteListCount(Value == null ? 0 : Value.Count);
            if (_IsWrite == false)
            {
                Value = new List<long>();
            }
            for (int i = 0; i < Count && _IsError == false; i++)
            {
                long Item = _IsWrite ? Value[i] : 0;
                WriteInt64(ref Item);
                if (_IsWrite == false) Value.Add(Item);
            }
        }

        /// <summary>
        /// A list of element records, each through its Serialize(YMPacketBase).
        /// </summary>
        public void WriteList<T>(ref List<T> Value) where T : new()
        {
            int Count = WriteListCount(Value == null ? 0 : Value.Count);
            if (_IsWrite == false)
            {
                Value = new List<T>();
            }
            for (int i = 0; i < Count && _IsError == false; i++)
            {
                // On write, a null item in the list reaches WriteUserType as null and is sent with
                // default values.
                T Item = _IsWrite ? Value[i] : default(T);
                WriteUserType(ref Item);
                if (_IsWrite == false) Value.Add(Item);
            }
        }

        /// <summary>
        /// One element record through its Serialize(YMPacketBase); a missing record is written with
        /// its default values.
        /// </summary>
        public void WriteUserType<T>(ref T Value) where T : new()
        {
            // For a value type Value != null is always true, so structs always take this path on
            // write.
            if (_IsWrite && Value != null)
            {
                YMElementSerializer<T>.Serialize(ref Value, this);
                return;
            }

            // Reading always builds a fresh T and replaces Value, so fields the record does not
            // serialize come back at their defaults.
            T Item = new T();
            YMElementSerializer<T>.Serialize(ref Item, this);
            if (_IsWrite == false)
            {
                Value = Item;
            }
        }
        #endregion

        #region Packet numbers
        /// <summary>
        /// The lobby (MM) packet numbers under the names the packet classes use; each is the
        /// YMMMPacketType code of the same message.
        /// </summary>
        public enum PacketType
        {
            /// <summary>
            /// Casting a member to int gives the number a packet stores in _PacketType, which
            /// GetSendBuffer writes into the frame and ReadPacket compares against the type read by
            /// PeekFrame.
            /// </summary>
            YMMM_PKT_BUY_ITEM = (int)YMMMPacketType.YMMMPT_CS_BUY_ITEM,
            YMMM_PKT_BUY_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_BUY_ITEM_RESULT,
            YMMM_PKT_SELL_ITEM_REQ = (int)YMMMPacketType.YMMMPT_CS_SELL_ITEM_REQ,
            YMMM_PKT_SELL_ITEMS_REQ = (int)YMMMPacketType.YMMMPT_CS_SELL_ITEMS_REQ,
            YMMM_PKT_SELL_ITEMS_ACK = (int)YMMMPacketType.YMMMPT_SC_SELL_ITEMS_ACK,
            YMMM_PKT_SELECT_MAP = (int)YMMMPacketType.YMMMPT_CS_SELECT_MAP,
            YMMM_PKT_SELECT_MAP_RESULT = (int)YMMMPacketType.YMMMPT_SC_SELECT_MAP_RESULT,
            YMMM_PKT_START_GAME = (int)YMMMPacketType.YMMMPT_CS_GAME_START,
            YMMM_PKT_START_GAME_RESULT = (int)YMMMPacketType.YMMMPT_SC_GAME_START_RESULT,
            YMMM_PKT_GAME_END_REQ = (int)YMMMPacketType.YMMMPT_CS_GAME_END_REQ,
            YMMM_PKT_GAME_END_ACK = (int)YMMMPacketType.YMMMPT_SC_GAME_END_ACK,
            YMMM_PKT_USER_GAME_END = (int)YMMMPacketType.YMMMPT_SC_USER_GAME_END,
            YMMM_PKT_USER_FORCED_TO_LEAVE_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_FORCED_TO_LEAVE_ACK,
            YMMM_PKT_EQUIP_ITEM = (int)YMMMPacketType.YMMMPT_CS_EQUIP_ITEM,
            YMMM_PKT_EQUIP_ITEM_RESULT = (int)YMMMPacketType.YMMMPT_SC_EQUIP_ITEM_RESULT,
            YMMM_PKT_UNEQUIP_ITEM = (int)YMMMPacketType.YMMMPT_CS_UNEQUIP_ITEM,
            YMMM_PKT_UNEQUIP_ITEM_RESULT = (int)YMMMPacketType.YMMMPT_SC_UNEQUIP_ITEM_RESULT,
            YMMM_PKT_CHANGE_CHARACTER_REQ = (int)YMMMPacketType.YMMMPT_CS_CHANGE_CHARACTER_REQ,
            YMMM_PKT_CHANGE_CHARACTER_ACK = (int)YMMMPacketType.YMMMPT_SC_CHANGE_CHARACTER_ACK,
            YMMM_PKT_ENCHANT_ITEM_REQ = (int)YMMMPacketType.YMMMPT_CS_ENCHANT_ITEM_REQ,
            YMMM_PKT_ENCHANT_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_ENCHANT_ITEM_ACK,
            YMMM_PKT_QUICK_START = (int)YMMMPacketType.YMMMPT_CS_QUICK_START,
            YMMM_PKT_CHAT_REQ = (int)YMMMPacketType.YMMMPT_CS_CHAT_REQ,
            YMMM_PKT_CHAT_ACK = (int)YMMMPacketType.YMMMPT_SC_CHAT_ACK,
            YMMM_PKT_MAIL_GET_ITEM_REQ = (int)YMMMPacketType.YMMMPT_CS_MAIL_GET_ITEM_REQ,
            YMMM_PKT_MAIL_GET_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_MAIL_GET_ITEM_ACK,
            YMMM_PKT_MAIL_DELETE_REQ = (int)YMMMPacketType.YMMMPT_CS_MAIL_DELETE_REQ,
            YMMM_PKT_MAIL_DELETE_ACK = (int)YMMMPacketType.YMMMPT_SC_MAIL_DELETE_ACK,
            YMMM_PKT_GET_PRESENT_REQ = (int)YMMMPacketType.YMMMPT_CS_GET_PRESENT_REQ,
            YMMM_PKT_GET_PRESENT_ACK = (int)YMMMPacketType.YMMMPT_SC_GET_PRESENT_ACK,
            YMMM_PKT_BUY_GACHA_REQ = (int)YMMMPacketType.YMMMPT_CS_BUY_GACHA_REQ,
            YMMM_PKT_BUY_GACHA_ACK = (int)YMMMPacketType.YMMMPT_SC_BUY_GACHA_ACK,
            YMMM_PKT_DELETE_ACCOUNT_REQ = (int)YMMMPacketType.YMMMPT_CS_DELETE_ACCOUNT_REQ,
            YMMM_PKT_DELETE_ACCOUNT_ACK = (int)YMMMPacketType.YMMMPT_SC_DELETE_ACCOUNT_ACK,
            YMMM_PKT_KAKAO_FRIEND_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_KAKAO_FRIEND_LIST_REQ,
            YMMM_PKT_KAKAO_FRIEND_LIST_ACK = (int)YMMMPacketType.YMMMPT_SC_KAKAO_FRIEND_LIST_ACK,
            YMMM_PKT_KAKAO_FRIEND_INVITE_REQ = (int)YMMMPacketType.YMMMPT_CS_KAKAO_FRIEND_INVITE_REQ,
            YMMM_PKT_KAKAO_FRIEND_INVITE_ACK = (int)YMMMPacketType.YMMMPT_SC_KAKAO_FRIEND_INVITE_ACK,
            YMMM_PKT_KAKAO_INVITE_ACK = (int)YMMMPacketType.YMMMPT_SC_KAKAO_INVITE_ACK,
            YMMM_PKT_KAKAO_MESSAGE_REQ = (int)YMMMPacketType.YMMMPT_CS_KAKAO_MESSAGE_REQ,
            YMMM_PKT_KAKAO_MESSAGE_ACK = (int)YMMMPacketType.YMMMPT_SC_KAKAO_MESSAGE_ACK,
            YMMM_PKT_GOOGLE_DEVELOPER_PAYLOAD_REQ = (int)YMMMPacketType.YMMMPT_CS_GOOGLE_DEVELOPER_PAYLOAD_REQ,
            YMMM_PKT_GOOGLE_DEVELOPER_PAYLOAD_ACK = (int)YMMMPacketType.YMMMPT_SC_GOOGLE_DEVELOPER_PAYLOAD_ACK,
            YMMM_PKT_GOOGLE_FURCHASE_FINISHED_REQ = (int)YMMMPacketType.YMMMPT_CS_GOOGLE_FURCHASE_FINISHED_REQ,
            YMMM_PKT_GOOGLE_FURCHASE_FINISHED_ACK = (int)YMMMPacketType.YMMMPT_SC_GOOGLE_FURCHASE_FINISHED_ACK,
            YMMM_PKT_GOOGLE_CONSUME_REQ = (int)YMMMPacketType.YMMMPT_CS_GOOGLE_CONSUME_REQ,
            YMMM_PKT_GOOGLE_CONSUME_FINISHED_ACK = (int)YMMMPacketType.YMMMPT_SC_GOOGLE_CONSUME_ACK,
            YMMM_PKT_GOOGLE_BILLING_CANCEL = (int)YMMMPacketType.YMMMPT_CS_GOOGLE_BILLING_CANCEL,
            YMMM_PKT_GOOGLE_UNUSED_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_GOOGLE_UNUSED_ITEM_ACK,
            YMMM_PKT_RECEIVED_MAILS = (int)YMMMPacketType.YMMMPT_SC_RECEIVED_MAILS,
            YMMM_PKT_RECEIVED_MAIL_ERROR = (int)YMMMPacketType.YMMMPT_SC_RECEIVED_MAIL_ERROR,
            YMMM_PKT_SERVER_TERMINATE = (int)YMMMPacketType.YMMMPT_SC_TERMINATE_SERVER,
            YMMM_PKT_RECEIVED_QUEST_LIST_ACK = (int)YMMMPacketType.YMMMPT_SC_RECEIVED_QUEST_LIST_ACK,

            YMMM_RECEIVED_QUEST_UPDATE = (int)YMMMPacketType.YMMMPT_SC_RECEIVED_QUEST_UPDATE,
            YMMM_LOAD_USER_DATA_COMPLETION = (int)YMMMPacketType.YMMMPT_SC_LOAD_USER_DATA_COMPLETION,
            YMMM_SERVERTIME_REQ = (int)YMMMPacketType.YMMMPT_CS_SERVER_TIME_REQ,
            YMMM_USER_INFO_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_INFO_REQ,
            YMMM_CHARACTER_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_CHARACTER_LIST_REQ,
            YMMM_ITEM_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_ITEM_LIST_REQ,
            YMMM_MAIL_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_MAIL_LIST_REQ,
            YMMM_USER_MESSAGE_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_USRE_MESSAGE_LIST_REQ,
            YMMM_USER_MAP_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_MAP_LIST_REQ,
            YMMM_USER_RECEIVED_QUEST_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_RECEIVED_QUEST_LIST_REQ,
            YMMM_KAKAO_INVITE_REQ = (int)YMMMPacketType.YMMMPT_CS_KAKAO_INVITE_REQ,
            YMMM_UNUSED_ITEM_REQ = (int)YMMMPacketType.YMMMPT_CS_UNUSED_ITEM_REQ,
            YMMM_FORCE_DISCONNECT = (int)YMMMPacketType.YMMMPT_SC_FORCE_DISCONNECT,
            YMMM_SAVEMAP_REQ = (int)YMMMPacketType.YMMMPT_CS_SAVE_REQ,
            YMMM_SAVEMAP_ACK = (int)YMMMPacketType.YMMMPT_SC_SAVE_ACK,
            YMMM_USER_COUNTER_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_COUNTER_LIST_REQ,
            YMMM_USER_COUNTER_LIST_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_COUNTER_LIST_ACK,
            YMMM_USER_BUNK_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_BANK_LIST_REQ,
            YMMM_USER_BUNK_LIST_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_BANK_LIST_ACK,
            YMMM_USER_BUNK_UPDATE_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_BANK_UPDATE_REQ,
            YMMM_USER_BUNK_UPDATE_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_BANK_UPDATE_ACK,
            YMMM_COMPOSE_REQ = (int)YMMMPacketType.YMMMPT_CS_COMPOSE_REQ,
            YMMM_COMPOSE_ACK = (int)YMMMPacketType.YMMMPT_SC_COMPOSE_ACK,
            YMMM_COMPOSE_EXP_REQ = (int)YMMMPacketType.YMMMPT_CS_COMPOSE_EXP_REQ,
            YMMM_COMPOSE_EXP_ACK = (int)YMMMPacketType.YMMMPT_SC_COMPOSE_EXP_ACK,
            YMMM_USER_EQUIP_ITEM_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_EQUIP_ITEM_REQ,
            YMMM_USER_EQUIP_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_EQUIP_ITEM_ACK,
            YMMM_USER_UNEQUIP_ITEM_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_UNEQUIP_ITEM_REQ,
            YMMM_USER_UNEQUIP_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_UNEQUIP_ITEM_ACK,
            YMMM_USER_USE_ITEM_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_USE_ITEM_REQ,
            YMMM_USER_USE_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_USE_ITEM_ACK,
            YMMM_EXIT = (int)YMMMPacketType.YMMMPT_CS_EXIT_CLIENT,
            YMMM_QUEST_GET_ITEM_REQ = (int)YMMMPacketType.YMMMPT_CS_QUSET_GET_ITEM_REQ,
            YMMM_QUEST_GET_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_QUSET_GET_ITEM_ACK,
            YMMM_GET_BUFF_REQ = (int)YMMMPacketType.YMMMPT_CS_GET_BUFF_REQ,
            YMMM_GET_BUFF_ACK = (int)YMMMPacketType.YMMMPT_SC_GET_BUFF_ACK,
            YMMM_RANK_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_RANK_LIST_REQ,
            YMMM_RANK_LIST_ACK = (int)YMMMPacketType.YMMMPT_SC_RANK_LIST_ACK,
            YMMM_RANK_DETAIL_REQ = (int)YMMMPacketType.YMMMPT_CS_RANK_DETAIL_INFO_REQ,
            YMMM_RANK_DETAIL_ACK = (int)YMMMPacketType.YMMMPT_SC_RANK_DETAIL_INFO_ACK,
            YMMM_USE_MONSTER_GOLD_ITEM_REQ = (int)YMMMPacketType.YMMMPT_CS_USE_MONSTER_GOLD_ITEM_REQ,
            YMMM_USE_MONSTER_GOLD_ITEM_ACK = (int)YMMMPacketType.YMMMPT_SC_USE_MONSTER_GOLD_ITEM_ACK,
            YMMM_RESURRECTION_REQ = (int)YMMMPacketType.YMMMPT_CS_RESURRECTION_REQ,
            YMMM_RESURRECTION_ACK = (int)YMMMPacketType.YMMMPT_SC_RESURRECTION_ACK,
            YMMM_CHANGE_APPELLATION_REQ = (int)YMMMPacketType.YMMMPT_CS_CHANGE_APPELLATION_REQ,
            YMMM_CHANGE_APPELLATION_ACK = (int)YMMMPacketType.YMMMPT_SC_CHANGE_APPELLATION_ACK,
            YMMM_PING = (int)YMMMPacketType.YMMMPT_CS_PING,
            YMMM_WEB_REWARD_CASH = (int)YMMMPacketType.YMMMPT_SC_WEB_REWARD_CASH,
            YMMM_CHAT_ERROR = (int)YMMMPacketType.YMMMPT_SC_CHAT_ERROR,
            YMMM_MASTER_COMMAND_RESULT = (int)YMMMPacketType.YMMMPT_SC_MASTER_COMMAND_RESULT,
            YMM_SERVER_STATE_REQ = (int)YMMMPacketType.YMMMPT_CS_SERVER_STATE_REQ,
            YMM_SERVER_STATE_ACK = (int)YMMMPacketType.YMMMPT_SC_SERVER_STATE_ACK,
            YMM_USED_ITEM = (int)YMMMPacketType.YMMMPT_SC_USED_ITEM,
            YMMM_BUY_LIMIT_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_BUY_LIMIT_LIST_REQ,
            YMMM_BUY_LIMIT_LIST_ACK = (int)YMMMPacketType.YMMMPT_SC_BUY_LIMIT_LIST_ACK,
            YMMM_BUY_LIMIT_UPDATE = (int)YMMMPacketType.YMMMPT_SC_BUY_LIMIT_UPDATE,
            YMMM_TABLE_ITEM_UPDATE_REQ = (int)YMMMPacketType.YMMMPT_CS_TABLE_ITEM_UPDATE_REQ,
            YMMM_TABLE_ITEM_UPDATE_ACK = (int)YMMMPacketType.YMMMPT_SC_TABLE_ITEM_UPDATE_ACK,
            YMMM_CHANGE_NICKNAME_REQ = (int)YMMMPacketType.YMMMPT_CS_CHANGE_NICKNAME_REQ,
            YMMM_CHANGE_NICKNAME_ACK = (int)YMMMPacketType.YMMMPT_SC_CHANGE_NICKNAME_ACK,
            YMMM_RESET_WEEK_RANK = (int)YMMMPacketType.YMMMPT_SC_RESET_WEEK_RANK,
            YMMM_BUDDY_LIST_REQ = (int)YMMMPacketType.YMMMPT_CS_USER_BUDDY_LIST_REQ,
            YMMM_BUDDY_LIST_ACK = (int)YMMMPacketType.YMMMPT_SC_USER_BUDDY_LIST_ACK,
        }
        #endregion
    }
}
