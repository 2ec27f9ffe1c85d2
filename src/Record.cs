/*
 * Captures a game session as a time-ordered list of raw server packets plus match metadata, and
 * saves it to or loads it from a binary record file. Each packet passed to RecordServerPacket
 * becomes a RecordFrame stamped with its offset from the first packet. WriteRecordToFile packs all
 * frames into one length-prefixed blob and fills a RecordFile with that blob, the metadata, the
 * account ids and the deck. It then writes a fixed four-byte marker followed by the serialized
 * RecordFile. ParseFromFile checks the marker, restores the metadata and splits the blob back into
 * frames, appending them to the same list.
 */
using PegasusGame;
using PegasusShared;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;



namespace Elrevex
{
    /// <summary>
    /// 游戏对局记录
    /// </summary>
    class Record
    {
        /// <summary>
        /// Frames in arrival order; the record methods append to it and the read methods index it,
        /// so frame times never decrease.
        /// </summary>
        private List<RecordFrame> m_recordList = new List<RecordFrame>();


        /// <summary>
        /// 游戏开始时间
        /// </summary>
        public DateTime BeginTime { get; set; } = DateTime.MinValue;

        /// <summary>
        /// 游戏结束时间
        /// </summary>
        public DateTime EndTime { get; set; } = DateTime.MinValue;

        /// <summary>
        /// 是否是观战
        /// </summary>
        public bool IsSpectator = false;

        /// <summary>
        /// 地图
        /// </summary>
        public int Board { get; set; }

        /// <summary>
        /// MissionId
        /// </summary>
        public int MissionId { get; set; }

        /// <summary>
        /// 对局模式
        /// </summary>
        public int GameType { get; set; }

        /// <summary>
        /// 比赛类型
        /// </summary>
        public int FormatType { get; set; }

        /// <summary>
        /// 游戏结果
        /// </summary>
        public GameResult Result { get; set; }

        /// <summary>
        /// 对局发起方
        /// </summary>
        public HsAccountId FriendSideGameAccountId { get; set; }

        /// <summary>
        /// 发起方段位信息
        /// </summary>
        public byte[] FriendSideRankInfo { get; set; }

        /// <summary>
        /// 发起方昵称
        /// </summary>
        public string FriendSideName { get; set; } = "UnknowName";

        /// <summary>
        /// session
        /// </summary>
        public byte[] SessionRecord { get; set; }

        /// <summary>
        /// 对局被发起方
        /// </summary>
        public HsAccountId OpponentSideGameAccountId { get; set; }

        /// <summary>
        /// 被发起方段位信息
        /// </summary>
        public byte[] OpponentSideRankInfo { get; set; }

        /// <summary>
        /// 被发起方昵称
        /// </summary>
        public string OpponentSideName { get; set; } = "UnknowName";


        /// <summary>
        ///  枚举所有记录帧
        /// </summary>
        public IEnumerable<RecordFrame> GetRecordFrames()
        {
            // The count is re-read on every step and frames are fetched lazily, so frames appended
            // while a caller is still enumerating are also yielded.
            for (int i = 0; i < GetRecordCount(); ++i)
            {
                var frame = GetRecordAt(i);
                yield return frame;
            }
        }

        /// <summary>
        /// 记录游戏中接收到的协议包
        /// </summary>
        public void RecordServerPacket(byte[] data)
        {
            // The first recorded packet fixes BeginTime, so it gets time 0 unless BeginTime was
            // already set by the caller or a parse.
            if (BeginTime == DateTime.MinValue)
                BeginTime = DateTime.Now;
            // Time is in DateTime ticks of 100 ns; a packet arriving 1.5 s after the first is
            // stored with 15,000,000.
            m_recordList.Add(new RecordFrame((DateTime.Now.Ticks - BeginTime.Ticks), data));
        }

        /// <summary>
        /// 获取记录条数
        /// </summary>
        public int GetRecordCount()
        {
            return m_recordList.Count;
        }

        /// <summary>
        /// 获取特定位置的记录数据
        /// </summary>
        public RecordFrame GetRecordAt(int index)
        {
            // Out-of-range indexes, including negatives, give null instead of throwing.
            if (index >= 0 && index < m_recordList.Count)
            {
                return m_recordList[index];
            }
            return null;
        }

        /// <summary>
        /// 获取玩家段位信息
        /// </summary>
        public byte[] GetAccountRankInfo(HsAccountId id)
        {
            // The friend side is checked first, so if both sides carry the same Hi/Lo the friend's
            // rank data is returned. Both side ids must be set, because HsAccountId.Equals reads
            // its argument's fields.
            if (id.Equals(FriendSideGameAccountId))
            {
                return FriendSideRankInfo;
            }
            if (id.Equals(OpponentSideGameAccountId))
            {
                return OpponentSideRankInfo;
            }
            // A null result also comes back when the matching side has no rank data, so callers
            // can't tell "unknown account" from "no data".
            return null;
        }

        #region Private
        /// <summary>
        /// 编码HsAccountId
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private RecordFile.AccountId EncodeAccountId(HsAccountId id)
        {
            // Copies the two 64-bit halves into the file's own id type; DecodeBnetGameAccountId
            // performs the reverse, so Hi and Lo round-trip unchanged.
            RecordFile.AccountId accountId = new RecordFile.AccountId();
            accountId.Hi = id.Hi;
            accountId.Lo = id.Lo;
            return accountId;
        }

        /// <summary>
        /// 解码HsAccountId
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private HsAccountId DecodeBnetGameAccountId(RecordFile.AccountId id)
        {
            ulong hi = id.Hi;
            ulong lo = id.Lo;
            return new HsAccountId(hi, lo);
        }

        /// <summary>
        /// 编码字节流
        /// </summary>
        /// <param name="bw"></param>
        /// <param name="raw"></param>
        public static void EncodeBytes(BinaryWriter bw, byte[] raw)
        {
            // Layout is a 4-byte Int32 length followed by the bytes; a 3-byte array takes 7 bytes
            // on the stream.
            if (raw != null)
            {
                bw.Write(raw.Length);
                bw.Write(raw);
            }
            else
            {
                // Null and empty arrays are both written as length 0, so DecodeBytes returns null
                // for either and the difference is lost.
                bw.Write((int)0);
            }
        }
        /// <summary>
        /// 解码字节流
        /// </summary>
        /// <param name="br"></param>
        public static byte[] DecodeBytes(BinaryReader br)
        {
            int length = br.ReadInt32();
            // A zero or negative length reads no payload; only the 4 length bytes are consumed.
            if (length > 0)
            {
                return br.ReadBytes(length);
            }
            return null;
        }

        /// <summary>
        /// 存牌面
        /// </summary>
        /// <param name="rf">要写进的record file</param>
        private void WriteCards(RecordFile rf)
        {
            DeckInfo deckInfo = null;
            var type = (GameType)GameType;
            // Constructed-deck modes take the deck most recently reported by CardTracker; an id of
            // 0 or less leaves the record without cards and only logs an error.
            if (type == PegasusShared.GameType.GT_CASUAL 
                || type == PegasusShared.GameType.GT_RANKED
                || type == PegasusShared.GameType.GT_VS_AI
                || type == PegasusShared.GameType.GT_VS_FRIEND)
            {
                long deck_id = CardTracker.Get().GetLastDeckId();
                if (deck_id > 0)
                {
                    deckInfo = Decks.Get().GetDeckInfo(deck_id);
                } else
                {
                    Util.LogErr(string.Format("GameType: {0}, deck id is null", type));
                }
            }
            else if (type == PegasusShared.GameType.GT_ARENA)
            {
                // Arena looks up deck id 0 rather than a tracked id.
                deckInfo = Decks.Get().GetDeckInfo(0);
            }

            // For any other game type, or when the lookup finds nothing, DeckName and Cards stay
            // unset on the RecordFile.
            if (deckInfo != null)
            {
                rf.DeckName = deckInfo.Name;
                rf.Cards = DeckInfo.SerializeToBytes(deckInfo);
            }
        }
        #endregion

        /// <summary>
        /// 将record数据写入文件
        /// </summary>
        /// <param name="path">写入文件全路径</param>
        /// <returns>写入结果，成功时返回true，反之返回false</returns>
        public bool WriteRecordToFile(string path)
        {
            try
            {
                //序列化game data
                byte[] gameData = null;
                using (var ms = new MemoryStream())
                {
                    using (var bw = new BinaryWriter(ms))
                    {
                        // Each frame adds 8 bytes of time, 4 bytes of length and its payload, so a
                        // 10-byte packet contributes 22 bytes to gameData.
                        foreach (var frame in m_recordList)
                        {
                            frame.Encod(bw);
                        }
                        ms.Flush();
                        // ToArray copies the buffer, so gameData stays valid after the stream is
                        // disposed.
                        gameData = ms.ToArray();
                    }
                }
                //编码record file
                RecordFile recordFile = new RecordFile();
                recordFile.FriendName = FriendSideName;
                recordFile.OppName = OpponentSideName;
                // Hero types, round count and start round are derived here from the recorded
                // frames through RecordUtil. ParseFromFile does not restore them, so they exist
                // only in the file.
                recordFile.FriendHero = (int)RecordUtil.GetHeroType(this, FriendSideGameAccountId);
                recordFile.OppHero = (int)RecordUtil.GetHeroType(this, OpponentSideGameAccountId);
                recordFile.BeginTime = Util.ConvertDateTimeInt(BeginTime);
                // EndTime is not set anywhere in this class; the caller must set it before saving,
                // or it goes out as DateTime.MinValue.
                recordFile.EndTime = Util.ConvertDateTimeInt(EndTime);
                recordFile.Round = RecordUtil.GetRoundCount(this);
                recordFile.Result = (int)Result;
                recordFile.GameType = GameType;
                recordFile.Mission = MissionId;
                recordFile.FormatType = FormatType;
                recordFile.Version = Util.GetGameVersion();
                recordFile.Board = Board;
                recordFile.FriendAcid = EncodeAccountId(FriendSideGameAccountId);
                recordFile.OppAcid = EncodeAccountId(OpponentSideGameAccountId);
                recordFile.GameData = gameData;
                recordFile.FriendRank = FriendSideRankInfo;
                recordFile.OppRank = OpponentSideRankInfo;
                recordFile.SessionInfo = SessionRecord;
                recordFile.IsSpectator = IsSpectator;
                recordFile.StartRound = RecordUtil.GetStartRound(this);
                // Must come after GameType is known, because the deck lookup branches on it.
                WriteCards(recordFile);

                Util.LogInfo(string.Format("FriendSideRankInfo size :{0}", FriendSideRankInfo?.Length));
                Util.LogInfo(string.Format("OpponentSideRankInfo size :{0}", OpponentSideRankInfo?.Length));
                //写文件
                using (FileStream fileStream = new FileStream(path, FileMode.Create))
                {
                    using (BinaryWriter writer = new BinaryWriter(fileStream))
                    {
                        // The marker is written through the BinaryWriter onto the same stream
                        // before the RecordFile bytes. ParseFromFile reads these first four bytes
                        // as a UInt32 and compares them with the same constant, so the two must
                        // stay in this order.
                        writer.Write(1498173522);
                        // FileMode.Create above replaces any existing file at the path.
                        RecordFile.Serialize(fileStream, recordFile);
                        fileStream.Flush();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Every failure, from I/O through serialization, is logged and turned into false
                // rather than rethrown.
                Util.LogInfo("WriteRecordToFile Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 从文件中解析record数据
        /// </summary>
        /// <param name="path">解析文件全路径</param>
        /// <returns>解析结果，成功时返回true，反之返回false</returns>
        public bool ParseFromFile(string path)
        {
            try
            {
                // Disposing the reader also closes the FileStream it wraps.
                using (BinaryReader reader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
                {
                    uint flag = reader.ReadUInt32();
                    // A wrong marker returns false before any field of this instance is touched.
                    if (flag != 1498173522u)
                    {
                        return false;
                    }
                    RecordFile recordFile = RecordFile.Deserialize(reader.BaseStream);

                    // Header fields are assigned before the frame blob is read, so a failure in
                    // frame parsing returns false with these fields already overwritten.
                    this.BeginTime = Util.ConverTimestampToDateTime(recordFile.BeginTime);
                    this.EndTime = Util.ConverTimestampToDateTime(recordFile.EndTime);
                    this.Board = recordFile.Board;
                    this.MissionId = recordFile.Mission;
                    this.Result = (GameResult)recordFile.Result;
                    this.GameType = recordFile.GameType;
                    this.FormatType = recordFile.FormatType;
                    this.FriendSideGameAccountId = DecodeBnetGameAccountId(recordFile.FriendAcid);
                    this.FriendSideName = recordFile.FriendName;
                    this.FriendSideRankInfo = recordFile.FriendRank;
                    this.SessionRecord = recordFile.SessionInfo;
                    this.IsSpectator = recordFile.IsSpectator;

                    this.OpponentSideGameAccountId = DecodeBnetGameAccountId(recordFile.OppAcid);
                    this.OpponentSideName = recordFile.OppName;
                    this.OpponentSideRankInfo = recordFile.OppRank;

                    // Frames are appended without clearing the list, so parsing into an instance
                    // that already holds frames keeps the old ones ahead of the new.
                    using (var br = new BinaryReader(new MemoryStream(recordFile.GameData)))
                    {
                        // Frames are read back to back until the blob is used up, mirroring the
                        // time/length/payload layout written by Encod.
                        while (br.BaseStream.Position < br.BaseStream.Length)
                        {
                            RecordFrame frame = RecordFrame.Prase(br);
                            m_recordList.Add(frame);
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Util.LogInfo("Parse Record File Exception : " + ex.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// 录像帧
    /// </summary>
    class RecordFrame
    {
        /// <summary>
        /// 游戏开始到记录收到的时间
        /// </summary>
        public long Time { get; set; }

        /// <summary>
        /// 原始协议数据
        /// </summary>
        public byte[] RawData { get; set; }

        /// <summary>
        /// 私有，禁止用该构造方法
        /// </summary>
        private RecordFrame()
        {
        }
        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="time">记录相对时间戳</param>
        /// <param name="data">协议二进制数据</param>
        public RecordFrame(long time, byte[] data)
        {
            Time = time;
            RawData = data;
        }

        /// <summary>
        /// 编码
        /// </summary>
        public void Encod(BinaryWriter bw)
        {
            // RawData must be non-null here; unlike EncodeBytes there is no null case, and the
            // length is written as an Int32 before the payload.
            bw.Write(Time);
            bw.Write(RawData.Length);
            bw.Write(RawData);
        }

        /// <summary>
        /// 解码
        /// </summary>
        public static RecordFrame Prase(BinaryReader br)
        {
            RecordFrame frame = new RecordFrame();
            frame.Time = br.ReadInt64();
            // The length read here decides how many payload bytes to take; it must match what
            // Encod wrote, or every later frame in the blob is misaligned.
            int bufferLen = br.ReadInt32();
            frame.RawData = br.ReadBytes(bufferLen);
            return frame;
        }

    }

    /// <summary>
    /// Holds an account id as two 64-bit halves; records compare ids by these values, not by
    /// reference.
    /// </summary>
    class HsAccountId
    {
        public HsAccountId(ulong hi, ulong lo)
        {
            Hi = hi;
            Lo = lo;
        }


        /// <summary>
        /// Overloads Equals for this type only and does not override object.Equals or GetHashCode.
        /// The argument must be non-null, because its Hi and Lo are read directly.
        /// </summary>
        public bool Equals(HsAccountId id)
        {
            return id.Hi == Hi && id.Lo == Lo;
        }

        public ulong Hi { get; set; }
        public ulong Lo { get; set; }
    }
}
