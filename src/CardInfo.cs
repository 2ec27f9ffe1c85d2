/*
 * Holds one card's record and converts it to and from the protocol buffer wire format using the
 * SilentOrbit ProtocolParser helpers. All read paths go through one of three loops. Each loop
 * matches the key byte against the known fields and skips any other field. One loop reads until
 * the stream ends, one reads a varint length prefix first, and one takes the length from the
 * caller. Serialize writes every field in rising field-number order, and the byte-array and
 * length-delimited writers build on it. SlotInfo reads and writes its embedded card through this
 * class.
 */
using System;

namespace Elrevex
{
    /// <summary>
    /// The setters do no validation; only Serialize requires CardId and Name to be set. On the wire
    /// these properties are fields 1 to 7 and 9 to 10. The two strings are length-delimited and
    /// every number is a varint.
    /// </summary>
    [SerializableAttribute()]
    public class CardInfo
    {
        private string _CardId;
        public string CardId
        {
            get { return _CardId; }
            set { _CardId = value; }
        }
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private int _ManaCost;
        public int ManaCost
        {
            get { return _ManaCost; }
            set { _ManaCost = value; }
        }
        private int _Health;
        public int Health
        {
            get { return _Health; }
            set { _Health = value; }
        }
        private int _Attack;
        public int Attack
        {
            get { return _Attack; }
            set { _Attack = value; }
        }
        private int _SellCost;
        public int SellCost
        {
            get { return _SellCost; }
            set { _SellCost = value; }
        }
        private int _BuyCost;
        public int BuyCost
        {
            get { return _BuyCost; }
            set { _BuyCost = value; }
        }
        private int _Owned;
        public int Owned
        {
            get { return _Owned; }
            set { _Owned = value; }
        }
        private int _Dbid;
        public int Dbid
        {
            get { return _Dbid; }
            set { _Dbid = value; }
        }

        /// <summary>
        /// Reads into a new instance until the stream reports its end. The stream must therefore
        /// hold this one message and nothing after it, or trailing bytes are parsed as more fields.
        /// </summary>
        public static CardInfo Deserialize(global::System.IO.Stream stream)
        {
            CardInfo instance = new CardInfo();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Reads a varint byte count, then only that many bytes, so several messages can sit back
        /// to back in one stream.
        /// </summary>
        public static CardInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            CardInfo instance = new CardInfo();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        /// <summary>
        /// The bounded read of the length-delimited form, but the caller gives the byte count
        /// because no prefix is present.
        /// </summary>
        public static CardInfo DeserializeLength(global::System.IO.Stream stream, int length)
        {
            CardInfo instance = new CardInfo();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        /// <summary>
        /// Treats the whole array as one message; the MemoryStream ends where the array ends, and
        /// that end is what stops the read loop.
        /// </summary>
        public static CardInfo Deserialize(byte[] buffer)
        {
            CardInfo instance = new CardInfo();
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Merges the buffer into an existing instance. Fields present in the buffer overwrite, and
        /// fields absent from it keep their current values. Returns the same object it was given.
        /// </summary>
        public static CardInfo Deserialize(byte[] buffer, CardInfo instance)
        {
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Unbounded reader used by the overloads that have no length. If a field appears twice,
        /// the later value wins, since each case simply assigns.
        /// </summary>
        public static CardInfo Deserialize(global::System.IO.Stream stream, CardInfo instance)
        {
            while (true)
            {
                // A protobuf key is (field number << 3) | wire type. For field numbers up to 15
                // the key fits in one byte, so the raw byte can be matched without decoding it.
                int keyByte = stream.ReadByte();
                // Only here does end of stream count as a normal finish; the bounded readers below
                // throw on it.
                if (keyByte == -1)
                    break;

                switch (keyByte)
                {
                    // 10 is field 1 with wire type 2 (1 << 3 | 2), a length-delimited UTF-8
                    // string.
                    case 10:
                        instance.CardId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 18:
                        instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    // 24 is field 3 with wire type 0 (3 << 3 | 0), a varint.
                    case 24:
                        // The varint is read as 64 bits and cast to int, which keeps the low 32
                        // bits. For example, -1 written as 0xFFFFFFFFFFFFFFFF comes back as -1.
                        instance.ManaCost = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Health = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.Attack = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.SellCost = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.BuyCost = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 72 is field 9 with wire type 0 (9 << 3 | 0).
                    case 72:
                        instance.Owned = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.Dbid = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        // Any other first byte is decoded as a full key, which may span several
                        // bytes. Unknown or higher-numbered fields are therefore recognised and
                        // skipped rather than misread.
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte) keyByte, stream);
                        uint field = key.Field;
                        // Field number 0 is not valid in the protobuf format, so it means the
                        // reader is misaligned or the data is corrupt.
                        if (field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException(
                                "Invalid field id: 0, something went wrong in the stream");

                        // Skips the value according to its wire type, leaving the stream at the
                        // next key.
                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }


            return instance;
        }

        /// <summary>
        /// Bounded reader: the varint length prefix sets an absolute end position, and the loop
        /// must land on it exactly.
        /// </summary>
        public static CardInfo DeserializeLengthDelimited(global::System.IO.Stream stream, CardInfo instance)
        {
            long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            // Uses Stream.Position, so the stream must support it. For example, a prefix of 12
            // that leaves Position at 40 gives a limit of 52.
            long limit = stream.Position + length;
            while (true)
            {
                // Checked before each key, so a declared length of 0 returns at once with nothing
                // changed.
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    // Reached when the last value ran past the limit, meaning the length prefix
                    // and the field data disagree.
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }

                int keyByte = stream.ReadByte();
                // Running out of data inside a declared length is an error here, unlike in the
                // unbounded reader.
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();

                switch (keyByte)
                {
                    case 10:
                        instance.CardId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 18:
                        instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 24:
                        instance.ManaCost = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Health = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.Attack = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.SellCost = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.BuyCost = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 72:
                        instance.Owned = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.Dbid = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte) keyByte, stream);
                        uint field = key.Field;
                        if (field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException(
                                "Invalid field id: 0, something went wrong in the stream");

                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }


            return instance;
        }

        /// <summary>
        /// Same loop as DeserializeLengthDelimited, with the limit taken from the length argument;
        /// a length of 0 reads nothing.
        /// </summary>
        public static CardInfo DeserializeLength(global::System.IO.Stream stream, int length, CardInfo instance)
        {
            long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }

                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();

                switch (keyByte)
                {
                    case 10:
                        instance.CardId = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 18:
                        instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 24:
                        instance.ManaCost = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Health = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 40:
                        instance.Attack = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 48:
                        instance.SellCost = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 56:
                        instance.BuyCost = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 72:
                        instance.Owned = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 80:
                        instance.Dbid = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    default:
                        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte) keyByte, stream);
                        uint field = key.Field;
                        if (field == 0)
                            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException(
                                "Invalid field id: 0, something went wrong in the stream");

                        global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }


            return instance;
        }

        /// <summary>
        /// Writes fields 1 to 7, then 9 and 10, each as its one-byte key followed by the value.
        /// Every numeric field is always written, even when it is zero.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, CardInfo instance)
        {
            // Borrows a scratch MemoryStream from the parser's shared pool and hands it back at
            // the end of the method.
            var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            // CardId is required: a null string throws ArgumentNullException instead of being left
            // out.
            if (instance.CardId == null)
                throw new global::System.ArgumentNullException("CardId", "Required by proto specification.");

            stream.WriteByte(10);
            // The string goes out as UTF-8 bytes, which ReadString decodes on the read side.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream,
                global::System.Text.Encoding.UTF8.GetBytes(instance.CardId));
            // This check runs after CardId has already been written, so a null Name throws with
            // part of the message already on the stream.
            if (instance.Name == null)
                throw new global::System.ArgumentNullException("Name", "Required by proto specification.");

            stream.WriteByte(18);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream,
                global::System.Text.Encoding.UTF8.GetBytes(instance.Name));
            stream.WriteByte(24);
            // Casting a negative int to ulong sign-extends it, so -1 is written as ten varint
            // bytes.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.ManaCost);
            stream.WriteByte(32);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.Health);
            stream.WriteByte(40);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.Attack);
            stream.WriteByte(48);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.SellCost);
            stream.WriteByte(56);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.BuyCost);
            stream.WriteByte(72);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.Owned);
            stream.WriteByte(80);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.Dbid);
            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        /// <summary>
        /// Serializes into a fresh MemoryStream; ToArray returns only the bytes written, not the
        /// stream's spare capacity.
        /// </summary>
        public static byte[] SerializeToBytes(CardInfo instance)
        {
            using (var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Serializes to a separate array first, so the byte count is known before it is written as
        /// a varint prefix. DeserializeLengthDelimited reads this layout back.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, CardInfo instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
}
