/*
 * Parses and writes a message type with no fields, through the SilentOrbit protocol buffer
 * helpers. Parsing comes in three forms: until the stream ends, up to a length read from a varint
 * prefix, or up to a length the caller gives. Whatever fields arrive are skipped, and field number
 * 0 is the only key refused. Serializing writes no body, leaving SerializeToBytes empty and
 * SerializeLengthDelimited with only a zero prefix.
 */
namespace Elrevex
{
    [System.Serializable]
    public class ReplayResumeRespon
    {

        /// <summary>
        /// Parses until the stream is exhausted, so it suits only a stream holding this message
        /// alone.
        /// </summary>
        public static ReplayResumeRespon Deserialize(System.IO.Stream stream)
        {
            var instance = new ReplayResumeRespon();
            Deserialize(stream, instance);
            return instance;
        }

        public static ReplayResumeRespon DeserializeLengthDelimited(System.IO.Stream stream)
        {
            var instance = new ReplayResumeRespon();
            DeserializeLengthDelimited(stream, instance);
            return instance;
        }

        public static ReplayResumeRespon DeserializeLength(System.IO.Stream stream, int length)
        {
            var instance = new ReplayResumeRespon();
            DeserializeLength(stream, length, instance);
            return instance;
        }

        public static ReplayResumeRespon Deserialize(byte[] buffer)
        {
            var instance = new ReplayResumeRespon();
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Reuses the caller's instance. Nothing on it changes, since every field read is skipped.
        /// </summary>
        public static ReplayResumeRespon Deserialize(byte[] buffer, ReplayResumeRespon instance)
        {
            using (var ms = new System.IO.MemoryStream(buffer))
                Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Exits only when ReadByte returns -1. Zero bytes of input produce a valid empty instance.
        /// </summary>
        public static ReplayResumeRespon Deserialize(System.IO.Stream stream, ReplayResumeRespon instance)
        {
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                {
                    break;
                }

                // ReadKey combines the already-read byte with any further varint bytes of the key.
                // SkipKey then consumes the value, since no field is kept.
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                // A zero field number never appears in valid data and indicates a corrupt or
                // misaligned stream.
                if (key.Field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }

            return instance;
        }

        public static ReplayResumeRespon DeserializeLengthDelimited(System.IO.Stream stream, ReplayResumeRespon instance)
        {
            // Converts the prefix into an absolute end offset from the Position after the prefix.
            // For example, a prefix of 8 ending at Position 2 means stop at 10.
            long length = (long)SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
            length += stream.Position;
            while (stream.Position < length)
            {
                int keyByte = stream.ReadByte();
                // Data ending inside the declared body is an error, unlike in the unbounded
                // reader.
                if (keyByte == -1)
                    throw new System.IO.EndOfStreamException();
                var key = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
                if (key.Field == 0)
                    throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            }
            // A field whose skipped value crosses the limit leaves Position past it. That is
            // reported rather than consuming bytes that belong to whatever follows.
            if (stream.Position != length)
                throw new SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static ReplayResumeRespon DeserializeLength(System.IO.Stream stream, int length, ReplayResumeRespon instance)
        {
            // The caller supplies the body length, having dealt with any prefix already.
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

        public static void Serialize(System.IO.Stream stream, ReplayResumeRespon instance)
        {
            // The scratch stream from ProtocolParser.Stack is popped and immediately returned, so
            // the shared pool stays balanced. No bytes go to the output.
            var msField = SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

            SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField);
        }

        public static byte[] SerializeToBytes(ReplayResumeRespon instance)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }

        public static void SerializeLengthDelimited(System.IO.Stream stream, ReplayResumeRespon instance)
        {
            // The body is serialized first so its byte count can be written as the varint prefix
            // ahead of it.
            byte[] data = SerializeToBytes(instance);
            SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, (uint)data.Length);
            stream.Write(data, 0, data.Length);
        }
    }
}
