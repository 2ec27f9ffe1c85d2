/*
 * Holds one deck slot (Num, Owned, an embedded CardInfo and GoldNum) and converts it to and from
 * the protocol buffer wire format. Like the other messages it has three read loops that share one
 * field switch and differ only in how the end is found. The embedded card is read with
 * CardInfo.DeserializeLengthDelimited. It is written through a pooled scratch stream behind a
 * length prefix. DeckInfo reads and writes each of its slots through this class.
 */
using System;

namespace Elrevex
{
    /// <summary>
    /// Wire layout: Num is field 1 (varint), Owned field 2 (varint bool), Card field 3
    /// (length-delimited message) and GoldNum field 4 (varint).
    /// </summary>
    [SerializableAttribute()]
    public class SlotInfo
    {
        private int _Num;
        public int Num
        {
            get { return _Num; }
            set { _Num = value; }
        }
        private bool _Owned;
        public bool Owned
        {
            get { return _Owned; }
            set { _Owned = value; }
        }
        /// <summary>
        /// Null on a new instance. A read fills it when field 3 appears, and Serialize refuses to
        /// write a slot without it.
        /// </summary>
        private global::Elrevex.CardInfo _Card;
        public global::Elrevex.CardInfo Card
        {
            get { return _Card; }
            set { _Card = value; }
        }
        private int _GoldNum;
        public int GoldNum
        {
            get { return _GoldNum; }
            set { _GoldNum = value; }
        }

        /// <summary>
        /// Reads to the end of the stream into a new instance; Card stays null if field 3 never
        /// appears.
        /// </summary>
        public static SlotInfo Deserialize(global::System.IO.Stream stream)
        {
            SlotInfo instance = new SlotInfo();
            Deserialize(stream, instance);
            return instance;
        }

        public static SlotInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            SlotInfo instance = new SlotInfo();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static SlotInfo DeserializeLength(global::System.IO.Stream stream, int length)
        {
            SlotInfo instance = new SlotInfo();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static SlotInfo Deserialize(byte[] buffer)
        {
            SlotInfo instance = new SlotInfo();
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Merges into the given instance and returns that same object.
        /// </summary>
        public static SlotInfo Deserialize(byte[] buffer, SlotInfo instance)
        {
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Unbounded reader; for scalar fields a repeated field ends with its later value.
        /// </summary>
        public static SlotInfo Deserialize(global::System.IO.Stream stream, SlotInfo instance)
        {
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;

                switch (keyByte)
                {
                    case 8:
                        instance.Num = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 16 is field 2 with wire type 0 (2 << 3 | 0); the bool is a varint on the
                    // wire.
                    case 16:
                        instance.Owned = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                        continue;
                    // 26 is field 3 with wire type 2 (3 << 3 | 2), an embedded CardInfo with its
                    // own length prefix.
                    case 26:
                        // A second field 3, or a read into an instance that already has a Card,
                        // merges into the existing CardInfo instead of replacing it. Card fields
                        // missing from the later copy keep their earlier values.
                        if (instance.Card == null)
                            instance.Card = global::Elrevex.CardInfo.DeserializeLengthDelimited(stream);
                        else
                            global::Elrevex.CardInfo.DeserializeLengthDelimited(stream, instance.Card);
                        continue;
                    case 32:
                        instance.GoldNum = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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

        public static SlotInfo DeserializeLengthDelimited(global::System.IO.Stream stream, SlotInfo instance)
        {
            // The nested card read advances this same stream and checks its own, smaller limit;
            // this loop then resumes against the outer limit.
            long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    // Reached when a value, including the nested card, ran past the declared
                    // length.
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }

                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();

                switch (keyByte)
                {
                    case 8:
                        instance.Num = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Owned = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                        continue;
                    case 26:
                        if (instance.Card == null)
                            instance.Card = global::Elrevex.CardInfo.DeserializeLengthDelimited(stream);
                        else
                            global::Elrevex.CardInfo.DeserializeLengthDelimited(stream, instance.Card);
                        continue;
                    case 32:
                        instance.GoldNum = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
        /// The caller gives the byte count instead of a prefix; otherwise the same as the
        /// length-delimited reader.
        /// </summary>
        public static SlotInfo DeserializeLength(global::System.IO.Stream stream, int length, SlotInfo instance)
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
                    case 8:
                        instance.Num = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Owned = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(stream);
                        continue;
                    case 26:
                        if (instance.Card == null)
                            instance.Card = global::Elrevex.CardInfo.DeserializeLengthDelimited(stream);
                        else
                            global::Elrevex.CardInfo.DeserializeLengthDelimited(stream, instance.Card);
                        continue;
                    case 32:
                        instance.GoldNum = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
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
        /// Writes fields 1 to 4 in order. Num, Owned and GoldNum are always written, even when zero
        /// or false.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, SlotInfo instance)
        {
            // Borrows a scratch stream from the shared pool for measuring the card; it is pushed
            // back at the end.
            var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            stream.WriteByte(8);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.Num);
            stream.WriteByte(16);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBool(stream, instance.Owned);
            // Card is required; this check runs after Num and Owned are already on the stream.
            if (instance.Card == null)
                throw new global::System.ArgumentNullException("Card", "Required by proto specification.");

            stream.WriteByte(26);
            // Cleared first so leftover bytes from an earlier use of the pooled stream are not
            // counted.
            msField.SetLength(0);
            global::Elrevex.CardInfo.Serialize(msField, instance.Card);
            // The card's byte count must be known before its bytes are written. For example, a
            // 30-byte card is written as 26, the varint byte 30, then the 30 bytes.
            uint cardLength = (uint) msField.Length;
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, cardLength);
            // GetBuffer exposes the whole backing array, so the copy is limited to cardLength
            // bytes.
            stream.Write(msField.GetBuffer(), 0, (int) cardLength);
            stream.WriteByte(32);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.GoldNum);
            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        /// <summary>
        /// Serializes into a fresh MemoryStream and returns only the bytes written.
        /// </summary>
        public static byte[] SerializeToBytes(SlotInfo instance)
        {
            using (var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Writes the varint byte count followed by the message bytes, the layout
        /// DeserializeLengthDelimited expects.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, SlotInfo instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
}
