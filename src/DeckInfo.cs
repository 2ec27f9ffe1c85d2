/*
 * Holds a deck record (Id, Name, HeroId, FormatType and a list of SlotInfo entries) and converts
 * it to and from the protocol buffer wire format. It has three read loops: unbounded,
 * varint-length-prefixed and caller-length. They share one field switch, and each makes sure Slots
 * is a list before reading so repeated slot entries can be appended. Each slot is read through
 * SlotInfo.DeserializeLengthDelimited, which reads its embedded CardInfo the same way. Serialize
 * writes the scalar fields and then each slot with a length prefix, measuring each slot first in a
 * scratch stream borrowed from the parser's shared pool.
 */
using System;
using System.Collections.Generic;

namespace Elrevex
{
    /// <summary>
    /// On the wire, Id is field 1, Name field 2, HeroId field 3 and FormatType field 4. Each Slots
    /// item is a separate occurrence of field 5.
    /// </summary>
    [SerializableAttribute()]
    public class DeckInfo
    {
        private long _Id;
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private int _HeroId;
        public int HeroId
        {
            get { return _HeroId; }
            set { _HeroId = value; }
        }
        private int _FormatType;
        public int FormatType
        {
            get { return _FormatType; }
            set { _FormatType = value; }
        }
        /// <summary>
        /// May be null on an instance built in code. The readers replace null with an empty list,
        /// and Serialize writes nothing for a null or empty list.
        /// </summary>
        private List<SlotInfo> _Slots;
        public List<SlotInfo> Slots
        {
            get { return _Slots; }
            set { _Slots = value; }
        }

        /// <summary>
        /// Reads to the end of the stream into a new instance; Slots is an empty list, not null,
        /// when no slot is present.
        /// </summary>
        public static DeckInfo Deserialize(global::System.IO.Stream stream)
        {
            DeckInfo instance = new DeckInfo();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Reads a varint length, then exactly that many bytes.
        /// </summary>
        public static DeckInfo DeserializeLengthDelimited(global::System.IO.Stream stream)
        {
            DeckInfo instance = new DeckInfo();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static DeckInfo DeserializeLength(global::System.IO.Stream stream, int length)
        {
            DeckInfo instance = new DeckInfo();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static DeckInfo Deserialize(byte[] buffer)
        {
            DeckInfo instance = new DeckInfo();
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Merging into an existing instance appends slots to whatever Slots already holds rather
        /// than replacing the list; scalar fields in the buffer overwrite.
        /// </summary>
        public static DeckInfo Deserialize(byte[] buffer, DeckInfo instance)
        {
            using (var ms = new global::System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static DeckInfo Deserialize(global::System.IO.Stream stream, DeckInfo instance)
        {
            // Slots must exist before the loop because case 42 adds to it directly.
            if (instance.Slots == null)
                instance.Slots = new List<SlotInfo>();

            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;

                switch (keyByte)
                {
                    // 8 is field 1 with wire type 0 (1 << 3 | 0). Id is the only 64-bit field, so
                    // the cast to long keeps all 64 bits.
                    case 8:
                        instance.Id = (long) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 24:
                        instance.HeroId = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.FormatType = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    // 42 is field 5 with wire type 2 (5 << 3 | 2). Each occurrence is one
                    // length-prefixed slot, appended in stream order.
                    case 42:
                        instance.Slots.Add(global::Elrevex.SlotInfo.DeserializeLengthDelimited(stream));
                        continue;
                    default:
                        // Unknown keys are decoded in full and skipped; field 0 means the stream
                        // is corrupt.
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

        public static DeckInfo DeserializeLengthDelimited(global::System.IO.Stream stream, DeckInfo instance)
        {
            if (instance.Slots == null)
                instance.Slots = new List<SlotInfo>();

            long length = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            // Needs a stream that exposes Position. Nested slot reads advance the same stream, and
            // the loop must stop exactly at this limit.
            long limit = stream.Position + length;
            while (true)
            {
                if (stream.Position >= limit)
                {
                    if (stream.Position == limit)
                        break;
                    // Also reached when a nested slot ran past this message's limit.
                    throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
                }

                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new global::System.IO.EndOfStreamException();

                switch (keyByte)
                {
                    case 8:
                        instance.Id = (long) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 24:
                        instance.HeroId = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.FormatType = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 42:
                        instance.Slots.Add(global::Elrevex.SlotInfo.DeserializeLengthDelimited(stream));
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
        /// The caller gives the byte count; the limit check and end-of-stream rule match the
        /// prefixed form.
        /// </summary>
        public static DeckInfo DeserializeLength(global::System.IO.Stream stream, int length, DeckInfo instance)
        {
            if (instance.Slots == null)
                instance.Slots = new List<SlotInfo>();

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
                        instance.Id = (long) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 18:
                        instance.Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(stream);
                        continue;
                    case 24:
                        instance.HeroId = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.FormatType = (int) SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 42:
                        instance.Slots.Add(global::Elrevex.SlotInfo.DeserializeLengthDelimited(stream));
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
        /// Writes fields 1 to 5 in order. Id, HeroId and FormatType are always written, even when
        /// zero.
        /// </summary>
        public static void Serialize(global::System.IO.Stream stream, DeckInfo instance)
        {
            // Scratch stream borrowed from the shared pool and pushed back after all slots are
            // written. SlotInfo.Serialize pops its own stream, so this one is not disturbed while
            // a slot is written into it.
            var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();
            stream.WriteByte(8);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.Id);
            // Name is required; this check runs after Id has already gone to the stream.
            if (instance.Name == null)
                throw new global::System.ArgumentNullException("Name", "Required by proto specification.");

            stream.WriteByte(18);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteBytes(stream,
                global::System.Text.Encoding.UTF8.GetBytes(instance.Name));
            stream.WriteByte(24);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.HeroId);
            stream.WriteByte(32);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt64(stream, (ulong) instance.FormatType);
            // A null list is allowed and writes no field 5 at all.
            if (instance.Slots != null)
                foreach (SlotInfo i in instance.Slots)
                {
                    stream.WriteByte(42);
                    // Reset before each slot so the previous slot's bytes are not counted again.
                    msField.SetLength(0);
                    global::Elrevex.SlotInfo.Serialize(msField, i);
                    // The slot is measured before any of its bytes reach the output, so the prefix
                    // can come first. For example, a 20-byte slot is written as 42, the single
                    // varint byte 20, then those 20 bytes.
                    uint slotLength = (uint) msField.Length;
                    global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, slotLength);
                    // GetBuffer returns the whole backing array, which may be longer than the
                    // data, so only slotLength bytes are copied.
                    stream.Write(msField.GetBuffer(), 0, (int) slotLength);
                }

            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        /// <summary>
        /// Serializes into a fresh MemoryStream and returns just the written bytes.
        /// </summary>
        public static byte[] SerializeToBytes(DeckInfo instance)
        {
            using (var ms = new global::System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Builds the full byte array first so its length can be written as the varint prefix ahead
        /// of it.
        /// </summary>
        public static void SerializeLengthDelimited(global::System.IO.Stream stream, DeckInfo instance)
        {
            byte[] buffer = SerializeToBytes(instance);
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
    }
}
