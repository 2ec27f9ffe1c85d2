/*
 * Defines a request and response pair for card data, both read and written with the SilentOrbit
 * protocol buffer helpers. The request has no fields: its readers skip every field, and its
 * Serialize writes nothing. The response holds one repeated field, number 1, with each entry a
 * length-delimited CardInfo collected into Cards in wire order. Each response reader makes sure
 * Cards exists before reading, then appends one card per field 1 key and skips any other field.
 * Writing a response emits key 0x0a, a varint length and the card bytes for each card in turn. A
 * shared scratch stream from ProtocolParser.Stack is used to measure each card before it is
 * written.
 */
using System.Collections.Generic;

namespace Elrevex
{
    [System.Serializable]
    public class GetCardsRequest
    {

        /// <summary>
        /// Reads up to the end of the stream, so the request must be the last data in it.
        /// </summary>
        public static GetCardsRequest Deserialize(System.IO.Stream stream)
        {
            var instance = new GetCardsRequest();
            Deserialize(stream, instance);
            return instance;
        }

        public static GetCardsRequest DeserializeLengthDelimited(System.IO.Stream stream)
        {
            var instance = new GetCardsRequest();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static GetCardsRequest DeserializeLength(System.IO.Stream stream, int length)
        {
            var instance = new GetCardsRequest();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static GetCardsRequest Deserialize(byte[] buffer)
        {
            var instance = new GetCardsRequest();
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static GetCardsRequest Deserialize(byte[] buffer, GetCardsRequest instance)
        {
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// ReadByte returning -1 is the only exit, so empty input gives an empty request.
        /// </summary>
        public static GetCardsRequest Deserialize(System.IO.Stream stream, GetCardsRequest instance)
        {
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                {
                    break;
                }

                // ReadKey finishes the varint key from its first byte. The value is skipped
                // because the request keeps nothing, and field 0 is rejected as corrupt data.
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }

            return instance;
        }

        public static GetCardsRequest DeserializeLengthDelimited(System.IO.Stream stream, GetCardsRequest instance)
        {
            // The prefix counts the bytes after itself. For example, a prefix of 5 read up to
            // Position 4 ends the loop at 9.
            long length = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            length += stream.Position;
            while (stream.Position < length)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            // A skipped field that crosses the limit is reported here instead of eating into the
            // following data.
            if (stream.Position != length)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static GetCardsRequest DeserializeLength(System.IO.Stream stream, int length, GetCardsRequest instance)
        {
            // Bounded like the length-delimited reader, but the caller passes the body length
            // directly.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            if (stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static void Serialize(System.IO.Stream stream, GetCardsRequest instance)
        {
            // The pooled scratch stream is popped and pushed back unused, keeping
            // ProtocolParser.Stack balanced. The request writes no bytes.
            var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        public static byte[] SerializeToBytes(GetCardsRequest instance)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        public static void SerializeLengthDelimited(System.IO.Stream stream, GetCardsRequest instance)
        {
            // The body is built first so its length can prefix it.
            byte[] data = SerializeToBytes(instance);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }

    [System.Serializable]
    public class GetCardsRespon
    {
        /// <summary>
        /// Entries appear in the order their field 1 keys occur on the wire. Serialize treats null
        /// as no cards, and each reader replaces null with an empty list.
        /// </summary>
        public List<CardInfo> Cards { get; set; }

        public static GetCardsRespon Deserialize(System.IO.Stream stream)
        {
            var instance = new GetCardsRespon();
            Deserialize(stream, instance);
            return instance;
        }

        public static GetCardsRespon DeserializeLengthDelimited(System.IO.Stream stream)
        {
            var instance = new GetCardsRespon();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static GetCardsRespon DeserializeLength(System.IO.Stream stream, int length)
        {
            var instance = new GetCardsRespon();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static GetCardsRespon Deserialize(byte[] buffer)
        {
            var instance = new GetCardsRespon();
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static GetCardsRespon Deserialize(byte[] buffer, GetCardsRespon instance)
        {
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        public static GetCardsRespon Deserialize(System.IO.Stream stream, GetCardsRespon instance)
        {
            // A list is created only when Cards is null. Parsing into an instance that already
            // holds cards appends to them instead of replacing them.
            if (instance.Cards == null)
                instance.Cards = new List<CardInfo>();
            // Runs until ReadByte returns -1. An empty stream leaves Cards as an empty list rather
            // than null.
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                {
                    break;
                }

                // Switches on the raw first key byte. Field 1 with wire type 2 (length-delimited)
                // encodes as 1 << 3 | 2 = 10, the one key this type stores. Any other key, single
                // or multi-byte, goes to the default branch.
                switch (keyByte)
                {
                    case 10:
                        {
                            // The stream is positioned just past the key byte, where the card's
                            // length prefix starts, so CardInfo.DeserializeLengthDelimited
                            // receives it as-is.
                            instance.Cards.Add(CardInfo.DeserializeLengthDelimited(stream));
                        }
                        break;
                    default:
                        {
                            // For unknown fields, ReadKey completes the key from the byte already
                            // read and SkipKey discards the value. Field 0 is refused as a sign of
                            // a misaligned stream.
                            var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            if (key.Field == 0)
                                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        }
                        break;
                }
            }

            return instance;
        }

        public static GetCardsRespon DeserializeLengthDelimited(System.IO.Stream stream, GetCardsRespon instance)
        {
            if (instance.Cards == null)
                instance.Cards = new List<CardInfo>();
            // The end offset is the prefix plus the Position after it. For example, a prefix of 20
            // read up to Position 2 gives an end of 22, and the cards are parsed inside that
            // window.
            long length = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            length += stream.Position;
            while (stream.Position < length)
            {
                int keyByte = stream.ReadByte();
                // The stream ending inside the declared body is an error here, not a normal
                // finish.
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 10:
                        {
                            instance.Cards.Add(CardInfo.DeserializeLengthDelimited(stream));
                        }
                        break;
                    default:
                        {
                            var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            if (key.Field == 0)
                                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        }
                        break;
                }
            }
            // A card or skipped field that runs past the window leaves Position beyond the end.
            // That is raised here instead of silently accepting the overrun.
            if (stream.Position != length)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static GetCardsRespon DeserializeLength(System.IO.Stream stream, int length, GetCardsRespon instance)
        {
            if (instance.Cards == null)
                instance.Cards = new List<CardInfo>();
            // The window comes from the caller's length rather than a prefix. Otherwise the loop
            // matches the length-delimited reader, including how it appends cards.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                switch (keyByte)
                {
                    case 10:
                        {
                            instance.Cards.Add(CardInfo.DeserializeLengthDelimited(stream));
                        }
                        break;
                    default:
                        {
                            var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                            if (key.Field == 0)
                                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                            SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
                        }
                        break;
                }
            }
            if (stream.Position != limit)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static void Serialize(System.IO.Stream stream, GetCardsRespon instance)
        {
            // One scratch stream from the shared pool is reused for every card and pushed back at
            // the end. The cast below relies on it being a MemoryStream.
            var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

            if (instance.Cards != null)
            {
                foreach (var i in instance.Cards)
                {
                    // 0x0a is the same field 1, length-delimited key that the readers match as 10.
                    stream.WriteByte(0x0a);
                    // Resetting the length drops the previous card's bytes, so each card is
                    // measured on its own.
                    msField.SetLength(0);
                    CardInfo.Serialize(msField, i);
                    // The card is encoded into the scratch stream first, because its byte count
                    // has to be written before its bytes.
                    uint len8 = (uint)msField.Length;
                    SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, len8);
                    // GetBuffer returns the backing array, which can be longer than the data
                    // written. Only len8 bytes are copied for that reason.
                    stream.Write((msField as System.IO.MemoryStream).GetBuffer(), 0, (int)len8);
                }
            }

            // Returns the scratch stream so later Serialize calls can pop it again.
            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        public static byte[] SerializeToBytes(GetCardsRespon instance)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        public static void SerializeLengthDelimited(System.IO.Stream stream, GetCardsRespon instance)
        {
            // SerializeToBytes encodes the whole response into its own MemoryStream, which gives
            // the total length needed for the outer prefix.
            byte[] data = SerializeToBytes(instance);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
