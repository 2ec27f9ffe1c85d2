/*
 * Reads and writes a recorded match as a Protocol Buffers message using SilentOrbit's
 * ProtocolParser helpers, with a nested AccountId message holding two unsigned 64-bit varints.
 * Both classes follow the same path: the public Deserialize overloads create or take an instance
 * and pass each key byte to ReadField. They stop either at end of stream or, through ReadUntil, at
 * a byte limit taken from a length prefix or a caller's length. Serialize writes fields in
 * field-number order, and SerializeToBytes and SerializeLengthDelimited wrap it. RecordFile embeds
 * its two AccountId values as length-delimited submessages, serializing each first into a scratch
 * MemoryStream borrowed from ProtocolParser.Stack so its length is known.
 */
using System;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
    [Serializable]
    public class RecordFile
    {
        /// <summary>
        /// Submessage with Hi as field 1 and Lo as field 2, both unsigned varints; RecordFile
        /// carries it length-delimited as fields 14 and 15.
        /// </summary>
        [Serializable]
        public class AccountId
        {
            public ulong Hi { get; set; }
            public ulong Lo { get; set; }

            public AccountId()
            {
            }

            /// <summary>
            /// Reads until the stream ends, so the stream must hold this one message and nothing
            /// after it.
            /// </summary>
            public static RecordFile.AccountId Deserialize(Stream stream)
            {
                RecordFile.AccountId result = new RecordFile.AccountId();
                Deserialize(stream, result);
                return result;
            }

            /// <summary>
            /// Expects a varint byte count before the body, as SerializeLengthDelimited writes it.
            /// </summary>
            public static RecordFile.AccountId DeserializeLengthDelimited(Stream stream)
            {
                RecordFile.AccountId result = new RecordFile.AccountId();
                DeserializeLengthDelimited(stream, result);
                return result;
            }

            /// <summary>
            /// The caller supplies the body length, so no prefix is read; the stream must report
            /// Position.
            /// </summary>
            public static RecordFile.AccountId DeserializeLength(Stream stream, int length)
            {
                RecordFile.AccountId result = new RecordFile.AccountId();
                DeserializeLength(stream, length, result);
                return result;
            }

            public static RecordFile.AccountId Deserialize(byte[] buffer)
            {
                RecordFile.AccountId result = new RecordFile.AccountId();
                using (MemoryStream memory = new MemoryStream(buffer))
                {
                    Deserialize(memory, result);
                }
                return result;
            }

            /// <summary>
            /// Merges into the given instance: fields present in the buffer overwrite, and absent
            /// ones keep their current values.
            /// </summary>
            public static RecordFile.AccountId Deserialize(byte[] buffer, RecordFile.AccountId instance)
            {
                using (MemoryStream memory = new MemoryStream(buffer))
                {
                    Deserialize(memory, instance);
                }
                return instance;
            }

            public static RecordFile.AccountId Deserialize(Stream stream, RecordFile.AccountId instance)
            {
                // A -1 from ReadByte between fields is the normal end of the message, not an
                // error.
                while (true)
                {
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                    {
                        break;
                    }
                    ReadField(stream, keyByte, instance);
                }
                return instance;
            }

            public static RecordFile.AccountId DeserializeLengthDelimited(Stream stream, RecordFile.AccountId instance)
            {
                // The limit is absolute; for example a prefix of 4 read leaving Position at 10
                // gives limit 14.
                long limit = ProtocolParser.ReadUInt32(stream);
                limit += stream.Position;
                ReadUntil(stream, limit, instance);
                return instance;
            }

            public static RecordFile.AccountId DeserializeLength(Stream stream, int length, RecordFile.AccountId instance)
            {
                long limit = stream.Position + length;
                ReadUntil(stream, limit, instance);
                return instance;
            }

            /// <summary>
            /// Stops only when Position lands exactly on the limit. If a field's value runs past
            /// it, the overshoot throws, and a stream ending before the limit throws
            /// EndOfStreamException.
            /// </summary>
            private static void ReadUntil(Stream stream, long limit, RecordFile.AccountId instance)
            {
                while (true)
                {
                    if (stream.Position >= limit)
                    {
                        if (stream.Position == limit)
                        {
                            break;
                        }
                        throw new ProtocolBufferException("Read past max limit");
                    }
                    int keyByte = stream.ReadByte();
                    if (keyByte == -1)
                    {
                        throw new EndOfStreamException();
                    }
                    ReadField(stream, keyByte, instance);
                }
            }

            /// <summary>
            /// Keys 8 (field 1, varint) and 16 (field 2, varint) take the fast path. Any other byte
            /// is rebuilt into a full key and its value skipped, so fields this class does not know
            /// are passed over; field 0 is rejected because no valid message uses it.
            /// </summary>
            private static void ReadField(Stream stream, int keyByte, RecordFile.AccountId instance)
            {
                switch (keyByte)
                {
                    case 8:
                        instance.Hi = ProtocolParser.ReadUInt64(stream);
                        return;
                    case 16:
                        instance.Lo = ProtocolParser.ReadUInt64(stream);
                        return;
                }
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0u)
                {
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                }
                ProtocolParser.SkipKey(stream, key);
            }

            /// <summary>
            /// Both fields are written even when zero; Hi=1, Lo=2 gives the bytes 8 1 16 2.
            /// </summary>
            public static void Serialize(Stream stream, RecordFile.AccountId instance)
            {
                MemoryStream scratch = ProtocolParser.Stack.Pop();
                stream.WriteByte(8);
                ProtocolParser.WriteUInt64(stream, instance.Hi);
                stream.WriteByte(16);
                ProtocolParser.WriteUInt64(stream, instance.Lo);
                ProtocolParser.Stack.Push(scratch);
            }

            /// <summary>
            /// ToArray returns only the bytes written, not the stream's spare capacity.
            /// </summary>
            public static byte[] SerializeToBytes(RecordFile.AccountId instance)
            {
                using (MemoryStream memory = new MemoryStream())
                {
                    Serialize(memory, instance);
                    return memory.ToArray();
                }
            }

            /// <summary>
            /// Varint length then body, the layout DeserializeLengthDelimited reads back.
            /// </summary>
            public static void SerializeLengthDelimited(Stream stream, RecordFile.AccountId instance)
            {
                byte[] data = SerializeToBytes(instance);
                ProtocolParser.WriteUInt32(stream, (uint)data.Length);
                stream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Properties map to field numbers 1 to 23 in declaration order, from FriendName as 1 to
        /// StartRound as 23. Reading leaves any absent field at its default; writing throws on null
        /// FriendName, OppName, Version, FriendAcid, OppAcid and GameData.
        /// </summary>
        public string FriendName { get; set; }
        public string OppName { get; set; }
        public int FriendHero { get; set; }
        public int OppHero { get; set; }
        public int BeginTime { get; set; }
        public int EndTime { get; set; }
        public int Round { get; set; }
        public int Result { get; set; }
        public int GameType { get; set; }
        public int Mission { get; set; }
        public int FormatType { get; set; }
        public string Version { get; set; }
        public int Board { get; set; }
        /// <summary>
        /// If an account field appears more than once while reading, later occurrences merge into
        /// the same object rather than replacing it.
        /// </summary>
        public RecordFile.AccountId FriendAcid { get; set; }
        public RecordFile.AccountId OppAcid { get; set; }
        /// <summary>
        /// These byte arrays are stored and written as raw length-delimited payloads, with no
        /// interpretation here.
        /// </summary>
        public byte[] GameData { get; set; }
        public byte[] FriendRank { get; set; }
        public byte[] OppRank { get; set; }
        public byte[] SessionInfo { get; set; }
        public byte[] Cards { get; set; }
        public string DeckName { get; set; }
        public bool IsSpectator { get; set; }
        public int StartRound { get; set; }

        public RecordFile()
        {
        }

        /// <summary>
        /// Consumes the stream to its end as a single message.
        /// </summary>
        public static RecordFile Deserialize(Stream stream)
        {
            RecordFile result = new RecordFile();
            Deserialize(stream, result);
            return result;
        }

        public static RecordFile DeserializeLengthDelimited(Stream stream)
        {
            RecordFile result = new RecordFile();
            DeserializeLengthDelimited(stream, result);
            return result;
        }

        public static RecordFile DeserializeLength(Stream stream, int length)
        {
            RecordFile result = new RecordFile();
            DeserializeLength(stream, length, result);
            return result;
        }

        public static RecordFile Deserialize(byte[] buffer)
        {
            RecordFile result = new RecordFile();
            using (MemoryStream memory = new MemoryStream(buffer))
            {
                Deserialize(memory, result);
            }
            return result;
        }

        /// <summary>
        /// Fills an existing instance, so values not present in the buffer survive from before.
        /// </summary>
        public static RecordFile Deserialize(byte[] buffer, RecordFile instance)
        {
            using (MemoryStream memory = new MemoryStream(buffer))
            {
                Deserialize(memory, instance);
            }
            return instance;
        }

        public static RecordFile Deserialize(Stream stream, RecordFile instance)
        {
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                {
                    break;
                }
                ReadField(stream, keyByte, instance);
            }
            return instance;
        }

        public static RecordFile DeserializeLengthDelimited(Stream stream, RecordFile instance)
        {
            // Same absolute-limit computation as in AccountId: prefix value plus the Position
            // after the prefix.
            long limit = ProtocolParser.ReadUInt32(stream);
            limit += stream.Position;
            ReadUntil(stream, limit, instance);
            return instance;
        }

        public static RecordFile DeserializeLength(Stream stream, int length, RecordFile instance)
        {
            long limit = stream.Position + length;
            ReadUntil(stream, limit, instance);
            return instance;
        }

        /// <summary>
        /// Same bounding rules as AccountId.ReadUntil: exact stop at the limit, an error on
        /// overshoot or early end of stream.
        /// </summary>
        private static void ReadUntil(Stream stream, long limit, RecordFile instance)
        {
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                    {
                        break;
                    }
                    throw new ProtocolBufferException("Read past max limit");
                }
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                {
                    throw new EndOfStreamException();
                }
                ReadField(stream, keyByte, instance);
            }
        }

        private static void ReadField(Stream stream, int keyByte, RecordFile instance)
        {
            // Cases here are one-byte keys, field number times 8 plus wire type, for fields 1 to
            // 15. For example, 98 = 12*8+2 is Version as a length-delimited string, and 104 =
            // 13*8+0 is Board as a varint.
            switch (keyByte)
            {
                case 10:
                    instance.FriendName = ProtocolParser.ReadString(stream);
                    return;
                case 18:
                    instance.OppName = ProtocolParser.ReadString(stream);
                    return;
                case 24:
                    // Int fields are read as 64-bit varints and cast down, keeping the low 32
                    // bits, so a negative value written sign-extended comes back as the same
                    // number.
                    instance.FriendHero = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 32:
                    instance.OppHero = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 40:
                    instance.BeginTime = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 48:
                    instance.EndTime = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 56:
                    instance.Round = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 64:
                    instance.Result = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 72:
                    instance.GameType = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 80:
                    instance.Mission = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 88:
                    instance.FormatType = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 98:
                    instance.Version = ProtocolParser.ReadString(stream);
                    return;
                case 104:
                    instance.Board = (int)ProtocolParser.ReadUInt64(stream);
                    return;
                case 114:
                    // The first occurrence creates the account object; a later one merges into it.
                    if (instance.FriendAcid == null)
                    {
                        instance.FriendAcid = RecordFile.AccountId.DeserializeLengthDelimited(stream);
                    }
                    else
                    {
                        RecordFile.AccountId.DeserializeLengthDelimited(stream, instance.FriendAcid);
                    }
                    return;
                case 122:
                    if (instance.OppAcid == null)
                    {
                        instance.OppAcid = RecordFile.AccountId.DeserializeLengthDelimited(stream);
                    }
                    else
                    {
                        RecordFile.AccountId.DeserializeLengthDelimited(stream, instance.OppAcid);
                    }
                    return;
            }

            // Bytes not matched above are decoded as a full varint key, which covers fields 16 and
            // up. For example, the bytes 130 1 give 2 + 1*128 = 130, that is field 16 with wire
            // type 2.
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            switch (key.Field)
            {
                case 0:
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                case 16:
                    // The value is read only when the wire type matches the one this field is
                    // written with.
                    if (key.WireType == Wire.LengthDelimited)
                    {
                        instance.GameData = ProtocolParser.ReadBytes(stream);
                    }
                    return;
                case 17:
                    if (key.WireType == Wire.LengthDelimited)
                    {
                        instance.FriendRank = ProtocolParser.ReadBytes(stream);
                    }
                    return;
                case 18:
                    if (key.WireType == Wire.LengthDelimited)
                    {
                        instance.OppRank = ProtocolParser.ReadBytes(stream);
                    }
                    return;
                case 19:
                    if (key.WireType == Wire.LengthDelimited)
                    {
                        instance.SessionInfo = ProtocolParser.ReadBytes(stream);
                    }
                    return;
                case 20:
                    if (key.WireType == Wire.LengthDelimited)
                    {
                        instance.Cards = ProtocolParser.ReadBytes(stream);
                    }
                    return;
                case 21:
                    if (key.WireType == Wire.LengthDelimited)
                    {
                        instance.DeckName = ProtocolParser.ReadString(stream);
                    }
                    return;
                case 22:
                    if (key.WireType == Wire.Varint)
                    {
                        instance.IsSpectator = ProtocolParser.ReadBool(stream);
                    }
                    return;
                case 23:
                    if (key.WireType == Wire.Varint)
                    {
                        instance.StartRound = (int)ProtocolParser.ReadUInt64(stream);
                    }
                    return;
            }
            // Unknown fields, and fields 1 to 15 whose key byte matched no case above, are skipped
            // according to their wire type.
            ProtocolParser.SkipKey(stream, key);
        }

        /// <summary>
        /// Each required-field check runs just before that field is written, so an exception leaves
        /// the earlier fields already in the stream.
        /// </summary>
        public static void Serialize(Stream stream, RecordFile instance)
        {
            // One pooled buffer serves both nested accounts; it is cleared before each use.
            MemoryStream scratch = ProtocolParser.Stack.Pop();

            if (instance.FriendName == null)
            {
                throw new ArgumentNullException("FriendName", "Required by proto specification.");
            }
            stream.WriteByte(10);
            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.FriendName));

            if (instance.OppName == null)
            {
                throw new ArgumentNullException("OppName", "Required by proto specification.");
            }
            stream.WriteByte(18);
            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.OppName));

            // Casting a negative int to ulong sign-extends it to 64 bits, so it is written as a
            // ten-byte varint.
            stream.WriteByte(24);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.FriendHero);
            stream.WriteByte(32);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.OppHero);
            stream.WriteByte(40);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.BeginTime);
            stream.WriteByte(48);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.EndTime);
            stream.WriteByte(56);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Round);
            stream.WriteByte(64);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Result);
            stream.WriteByte(72);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.GameType);
            stream.WriteByte(80);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Mission);
            stream.WriteByte(88);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.FormatType);

            if (instance.Version == null)
            {
                throw new ArgumentNullException("Version", "Required by proto specification.");
            }
            stream.WriteByte(98);
            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Version));

            stream.WriteByte(104);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.Board);

            if (instance.FriendAcid == null)
            {
                throw new ArgumentNullException("FriendAcid", "Required by proto specification.");
            }
            stream.WriteByte(114);
            // Clearing matters because the same scratch stream held FriendAcid's bytes; without it
            // OppAcid's length and bytes would include them.
            scratch.SetLength(0L);
            RecordFile.AccountId.Serialize(scratch, instance.FriendAcid);
            // GetBuffer exposes the whole backing array, which can be longer than the data, so the
            // write is bounded by Length. Hi=1, Lo=2 yields length 4 and the output 114 4 8 1 16
            // 2.
            uint friendLength = (uint)scratch.Length;
            ProtocolParser.WriteUInt32(stream, friendLength);
            stream.Write(scratch.GetBuffer(), 0, (int)friendLength);

            if (instance.OppAcid == null)
            {
                throw new ArgumentNullException("OppAcid", "Required by proto specification.");
            }
            stream.WriteByte(122);
            scratch.SetLength(0L);
            RecordFile.AccountId.Serialize(scratch, instance.OppAcid);
            uint oppLength = (uint)scratch.Length;
            ProtocolParser.WriteUInt32(stream, oppLength);
            stream.Write(scratch.GetBuffer(), 0, (int)oppLength);

            if (instance.GameData == null)
            {
                throw new ArgumentNullException("GameData", "Required by proto specification.");
            }
            // Field 16 and above need two-byte keys: 130 1 encodes field 16 with wire type 2.
            stream.WriteByte(130);
            stream.WriteByte(1);
            ProtocolParser.WriteBytes(stream, instance.GameData);

            // Optional arrays and DeckName are left out when null, so a reader leaves them null.
            if (instance.FriendRank != null)
            {
                stream.WriteByte(138);
                stream.WriteByte(1);
                ProtocolParser.WriteBytes(stream, instance.FriendRank);
            }
            if (instance.OppRank != null)
            {
                stream.WriteByte(146);
                stream.WriteByte(1);
                ProtocolParser.WriteBytes(stream, instance.OppRank);
            }
            if (instance.SessionInfo != null)
            {
                stream.WriteByte(154);
                stream.WriteByte(1);
                ProtocolParser.WriteBytes(stream, instance.SessionInfo);
            }
            if (instance.Cards != null)
            {
                stream.WriteByte(162);
                stream.WriteByte(1);
                ProtocolParser.WriteBytes(stream, instance.Cards);
            }
            if (instance.DeckName != null)
            {
                stream.WriteByte(170);
                stream.WriteByte(1);
                ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.DeckName));
            }

            // 176 1 is field 22 as a varint and 184 1 is field 23 as a varint; both are always
            // written, even when false or zero.
            stream.WriteByte(176);
            stream.WriteByte(1);
            ProtocolParser.WriteBool(stream, instance.IsSpectator);
            stream.WriteByte(184);
            stream.WriteByte(1);
            ProtocolParser.WriteUInt64(stream, (ulong)instance.StartRound);

            // Returns the borrowed buffer to the shared pool for the next caller.
            ProtocolParser.Stack.Push(scratch);
        }

        /// <summary>
        /// Builds the full message in memory so its exact length is known.
        /// </summary>
        public static byte[] SerializeToBytes(RecordFile instance)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                Serialize(memory, instance);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Varint length prefix then body, matching DeserializeLengthDelimited.
        /// </summary>
        public static void SerializeLengthDelimited(Stream stream, RecordFile instance)
        {
            byte[] data = SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
