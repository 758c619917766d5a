/*
 * These tests write packets with GetSendBuffer and read them back with ReadPacket, checking that
 * each field survives. The fields cover non-ASCII strings, an empty string, 64-bit values,
 * negative numbers, empty and filled lists, and a nested record type. Receive imitates a socket:
 * it appends each chunk to a pending buffer and lets TakeFrames cut out the whole frames. Retype
 * rewrites the type field of a frame, so one frame layout can be tried as another packet type. The
 * last test checks that ReadPacket refuses buffers shorter than the frame or the packet's layout.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using Xunit;
using YMPacket;

namespace Game.Tests
{
    /// <summary>
    /// Packets written with GetSendBuffer and read back with ReadPacket, and frames cut out of a
    /// received byte stream with TakeFrames.
    /// </summary>
    public class PacketTests
    {
        /// <summary>
        /// Reads the frame into a fresh T and asserts success. T must be the sent packet's own
        /// type, or the layout will not match.
        /// </summary>
        private static T RoundTrip<T>(YMPacketBase Sent) where T : YMPacketBase, new()
        {
            byte[] Frame = Sent.GetSendBuffer();
            Assert.NotNull(Frame);
            T Received = new T();
            Assert.True(Received.ReadPacket(Frame));
            return Received;
        }

        /// <summary>
        /// Adds bytes as a socket hands them over and returns each whole frame that TakeFrames cuts
        /// out, read into a new packet of its type.
        /// </summary>
        private static List<YMPacketBase> Receive(byte[] Pending, ref int Count, byte[] Chunk)
        {
            // The chunk lands after the Count bytes still pending. Callers size Pending at
            // MAX_PACKET_SIZE, so the chunks must fit in that.
            Chunk.CopyTo(Pending, Count);
            Count += Chunk.Length;
            List<YMPacketBase> Packets = new List<YMPacketBase>();
            // TakeFrames calls the callback once per whole frame, in stream order. It updates
            // Count through ref to the bytes left over, such as the first part of a split frame.
            Assert.True(YMPacketBase.TakeFrames(Pending, ref Count, (PacketType, Frame) =>
            {
                YMPacketBase Packet;
                // Only the two types these tests send are mapped; any other type throws, which
                // fails the test.
                if (PacketType == YMLSPacketLoginAck.PACKET_TYPE) Packet = new YMLSPacketLoginAck();
                else if (PacketType == (int)YMMMPacketType.YMMMPT_SC_RANK_DETAIL_INFO_ACK) Packet = new YMMMPacketRankDetailInfoAck();
                else throw new InvalidOperationException("unexpected packet " + PacketType);
                Assert.True(Packet.ReadPacket(Frame));
                Packets.Add(Packet);
            }));
            return Packets;
        }

        /// <summary>
        /// Byte 0 holds the start marker and bytes 1–4 the packet type as a little-endian Int32, as
        /// the short-buffer test also writes it. Clone leaves the caller's frame untouched.
        /// </summary>
        private static byte[] Retype(byte[] Frame, int PacketType)
        {
            byte[] Copy = (byte[])Frame.Clone();
            BinaryPrimitives.WriteInt32LittleEndian(Copy.AsSpan(1), PacketType);
            return Copy;
        }

        private static YMLSPacketLoginAck MakeLoginAck(long USN)
        {
            YMLSPacketLoginAck Ack = new YMLSPacketLoginAck();
            Ack.m_Result = YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_MAINTAINANCE;
            Ack.m_USN = USN;
            // Korean text here and in MakeRankDetailAck checks that non-ASCII strings survive the
            // encoding.
            Ack.m_Message = "점검중입니다";
            Ack.m_Url = "http://127.0.0.1/notice";
            Ack.m_UrlButtonMessage = "공지";
            return Ack;
        }

        private static YMMMPacketRankDetailInfoAck MakeRankDetailAck()
        {
            YMMMPacketRankDetailInfoAck Ack = new YMMMPacketRankDetailInfoAck();
            Ack.m_Result = YMMMPacketRankDetailInfoAck.YMMMPacketResultType.SUCCESS;
            Ack.m_RankDetailInfo = new YMPacketRankDetail();
            // 9000000001 is above Int32.MaxValue (2147483647), so a USN cut to 32 bits would not
            // read back equal.
            Ack.m_RankDetailInfo.USN = 9000000001L;
            Ack.m_RankDetailInfo.NickName = "광부킹";
            Ack.m_RankDetailInfo.Cash = 77;
            // The -1 entry checks that signed values in a list keep their sign.
            Ack.m_RankDetailInfo.EquipItems = new List<long> { 11, 12, -1 };
            Ack.m_RankDetailInfo.UserItemInfos = new List<YMPacketUserItemInfo>
            {
                new YMPacketUserItemInfo { ItemUniqueID = 501, ItemID = 3, BagIndex = 2, ItemCount = 40, EnchantCount = 5 },
                new YMPacketUserItemInfo { ItemUniqueID = 502, ItemID = 1001, RechargeStartTime = 638000000000000000L },
            };
            Ack.m_RankDetailInfo.TotalRank = 4;
            Ack.m_RankDetailInfo.WeekRank = -2;
            return Ack;
        }

        [Fact]
        public void LoginRequestReadsBackEveryField()
        {
            YMLSPacketLoginReq Req = new YMLSPacketLoginReq();
            Req.m_ID = "guest-0001";
            // An empty string must come back as "", not null.
            Req.m_PW = "";
            // 16777217 is 0x01000001, so its highest and lowest bytes are both nonzero, and a
            // byte-order mistake would change the value read back.
            Req.m_Version = 16777217;
            Req.m_MagerVersion = 1;
            Req.m_MinorVersion = 6;
            Req.m_ApkHash = new string('a', 64);
            Req.m_LoginType = 3;
            Req.m_DeviceUniqueID = "device";

            YMLSPacketLoginReq Got = RoundTrip<YMLSPacketLoginReq>(Req);

            Assert.Equal("guest-0001", Got.m_ID);
            Assert.Equal("", Got.m_PW);
            Assert.Equal(16777217, Got.m_Version);
            Assert.Equal(1, Got.m_MagerVersion);
            Assert.Equal(6, Got.m_MinorVersion);
            Assert.Equal(new string('a', 64), Got.m_ApkHash);
            Assert.Equal(3, Got.m_LoginType);
            Assert.Equal("device", Got.m_DeviceUniqueID);
        }

        [Fact]
        public void LoginAckReadsBackEveryField()
        {
            YMLSPacketLoginAck Got = RoundTrip<YMLSPacketLoginAck>(MakeLoginAck(123456789012L));

            Assert.Equal(YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_MAINTAINANCE, Got.m_Result);
            Assert.Equal(123456789012L, (long)Got.m_USN);
            Assert.Equal("점검중입니다", Got.m_Message);
            Assert.Equal("http://127.0.0.1/notice", Got.m_Url);
            Assert.Equal("공지", Got.m_UrlButtonMessage);
        }

        [Fact]
        public void MMRequestReadsBackListsAndFixedString()
        {
            YMMMPacketSaveMapReq Req = new YMMMPacketSaveMapReq();
            Req.m_SaveIndex = 7;
            // 5000000000 needs more than 32 bits.
            Req.m_AddScore = 5000000000L;
            Req.m_IsDie = true;
            Req.m_FileHash = "0123456789abcdef";
            Req.m_UseItemInfos = new List<YMPacketUseItemInfo> { new YMPacketUseItemInfo { ItemUniqueID = 99, ItemCount = 2 } };
            // An empty list must come back as an empty list. Assert.Empty below fails on null.
            Req.m_MineralInfos = new List<YMPacketMineralInfo>();
            Req.m_CounterInfos = new List<YMPacketCounterInfo>
            {
                new YMPacketCounterInfo { CounterType = 1, TypeID = 10, TypeCount = 100 },
                new YMPacketCounterInfo { CounterType = 2, TypeID = 20, TypeCount = 200 },
            };

            YMMMPacketSaveMapReq Got = RoundTrip<YMMMPacketSaveMapReq>(Req);

            Assert.Equal(7, Got.m_SaveIndex);
            Assert.Equal(5000000000L, Got.m_AddScore);
            Assert.True(Got.m_IsDie);
            Assert.Equal("0123456789abcdef", Got.m_FileHash);
            Assert.Single(Got.m_UseItemInfos);
            Assert.Equal(99, Got.m_UseItemInfos[0].ItemUniqueID);
            Assert.Equal(2, Got.m_UseItemInfos[0].ItemCount);
            Assert.Empty(Got.m_MineralInfos);
            Assert.Equal(2, Got.m_CounterInfos.Count);
            Assert.Equal(2, Got.m_CounterInfos[1].CounterType);
            Assert.Equal(20, Got.m_CounterInfos[1].TypeID);
            Assert.Equal(200, Got.m_CounterInfos[1].TypeCount);
        }

        [Fact]
        public void MMAckReadsBackUserTypeWithListsAndWideString()
        {
            YMMMPacketRankDetailInfoAck Got = RoundTrip<YMMMPacketRankDetailInfoAck>(MakeRankDetailAck());

            Assert.Equal(YMMMPacketRankDetailInfoAck.YMMMPacketResultType.SUCCESS, Got.m_Result);
            YMPacketRankDetail Detail = Got.m_RankDetailInfo;
            Assert.Equal(9000000001L, (long)Detail.USN);
            Assert.Equal("광부킹", Detail.NickName);
            Assert.Equal(77, Detail.Cash);
            // Compares the list element by element, in order.
            Assert.Equal(new List<long> { 11, 12, -1 }, Detail.EquipItems);
            Assert.Equal(2, Detail.UserItemInfos.Count);
            Assert.Equal(501, Detail.UserItemInfos[0].ItemUniqueID);
            Assert.Equal(2, Detail.UserItemInfos[0].BagIndex);
            Assert.Equal(40, Detail.UserItemInfos[0].ItemCount);
            Assert.Equal(5, Detail.UserItemInfos[0].EnchantCount);
            Assert.Equal(638000000000000000L, Detail.UserItemInfos[1].RechargeStartTime);
            Assert.Equal(4, Detail.TotalRank);
            Assert.Equal(-2, Detail.WeekRank);
        }

        [Fact]
        public void FrameSplitAcrossTwoReadsComesOutOnce()
        {
            byte[] Frame = MakeRankDetailAck().GetSendBuffer();
            byte[] Pending = new byte[YMPacketDefine.MAX_PACKET_SIZE];
            int Count = 0;

            // Five bytes hold only the start marker and the type, so no frame comes out. The bytes
            // stay pending and Count stays at 5.
            Assert.Empty(Receive(Pending, ref Count, Frame.AsSpan(0, 5).ToArray()));
            List<YMPacketBase> Packets = Receive(Pending, ref Count, Frame.AsSpan(5).ToArray());

            YMMMPacketRankDetailInfoAck Ack = Assert.IsType<YMMMPacketRankDetailInfoAck>(Assert.Single(Packets));
            Assert.Equal("광부킹", Ack.m_RankDetailInfo.NickName);
            // Count 0 means the second chunk completed the frame and left nothing over.
            Assert.Equal(0, Count);
        }

        [Fact]
        public void TwoFramesInOneReadComeOutInOrder()
        {
            // Two different packet types in one chunk check both the order of the frames and the
            // dispatch on each frame's type.
            byte[] First = MakeLoginAck(1).GetSendBuffer();
            byte[] Second = MakeRankDetailAck().GetSendBuffer();
            byte[] Chunk = new byte[First.Length + Second.Length];
            First.CopyTo(Chunk, 0);
            Second.CopyTo(Chunk, First.Length);
            byte[] Pending = new byte[YMPacketDefine.MAX_PACKET_SIZE];
            int Count = 0;

            List<YMPacketBase> Packets = Receive(Pending, ref Count, Chunk);

            Assert.Equal(2, Packets.Count);
            Assert.Equal(1L, (long)Assert.IsType<YMLSPacketLoginAck>(Packets[0]).m_USN);
            Assert.Equal(-2, Assert.IsType<YMMMPacketRankDetailInfoAck>(Packets[1]).m_RankDetailInfo.WeekRank);
            Assert.Equal(0, Count);
        }

        [Fact]
        public void ReadPacketOfShortBufferFails()
        {
            byte[] Frame = MakeLoginAck(5).GetSendBuffer();

            // Dropping only the last byte of the frame is enough to make ReadPacket fail, as is a
            // buffer of 8 bytes.
            Assert.False(new YMLSPacketLoginAck().ReadPacket(Frame.AsSpan(0, Frame.Length - 1).ToArray()));
            Assert.False(new YMLSPacketLoginAck().ReadPacket(Frame.AsSpan(0, 8).ToArray()));
            // A whole frame of the right type whose body is shorter than the packet's layout.
            byte[] EmptyBody = new byte[YMPacketDefine.PACKET_DEFAULT_SIZE];
            // Builds a minimal frame of PACKET_DEFAULT_SIZE bytes: start marker, login-ack type,
            // end marker, and zero bytes between.
            EmptyBody[0] = YMPacketDefine.PACKET_START_VALID;
            BinaryPrimitives.WriteInt32LittleEndian(EmptyBody.AsSpan(1), YMLSPacketLoginAck.PACKET_TYPE);
            EmptyBody[EmptyBody.Length - 1] = YMPacketDefine.PACKET_END_VALID;
            Assert.False(new YMLSPacketLoginAck().ReadPacket(EmptyBody));
            // The same bytes retyped as a time-out packet read fine. So the failure above comes
            // from the login ack's body being too short, not from the framing.
            Assert.True(new YMPacketTimeOut().ReadPacket(Retype(EmptyBody, (int)YMPacketType.YMPT_TIME_OUT)));
        }
    }
}
