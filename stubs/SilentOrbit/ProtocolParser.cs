// Working replacement of the protobuf runtime that the generated message files use
// (SilentOrbit.ProtocolBuffers): the real wire format, only the members that src/ and the stand-ins call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SilentOrbit.ProtocolBuffers
{
    public enum Wire
    {
        Varint = 0,
        Fixed64 = 1,
        LengthDelimited = 2,
        Fixed32 = 5,
    }

    public class Key
    {
        public uint Field { get; set; }
        public Wire WireType { get; set; }

        public Key(uint field, Wire wireType)
        {
            Field = field;
            WireType = wireType;
        }
    }

    public class ProtocolBufferException : Exception
    {
        public ProtocolBufferException(string message) : base(message)
        {
        }
    }

    public static class ProtocolParser
    {
        /// <summary>
        /// Pool of scratch streams for writing sub-messages; GetBuffer() of a popped stream is usable.
        /// </summary>
        public static class Stack
        {
            [ThreadStatic] private static Stack<MemoryStream> s_pool;

            public static MemoryStream Pop()
            {
                if (s_pool == null || s_pool.Count == 0)
                    return new MemoryStream();
                return s_pool.Pop();
            }

            public static void Push(MemoryStream stream)
            {
                stream.SetLength(0);
                (s_pool ?? (s_pool = new Stack<MemoryStream>())).Push(stream);
            }
        }

        /// <summary>
        /// Reads the rest of a key whose first byte is already read.
        /// </summary>
        public static Key ReadKey(byte firstByte, Stream stream)
        {
            ulong value = firstByte & 0x7Fu;
            if (firstByte >= 0x80)
                value |= ReadUInt64(stream) << 7;
            return new Key((uint)(value >> 3), (Wire)(value & 7));
        }

        public static void SkipKey(Stream stream, Key key)
        {
            switch (key.WireType)
            {
                case Wire.Varint:
                    ReadUInt64(stream);
                    return;
                case Wire.Fixed64:
                    Skip(stream, 8);
                    return;
                case Wire.LengthDelimited:
                    Skip(stream, ReadUInt32(stream));
                    return;
                case Wire.Fixed32:
                    Skip(stream, 4);
                    return;
                default:
                    throw new ProtocolBufferException("Unknown wire type: " + key.WireType);
            }
        }

        private static void Skip(Stream stream, long count)
        {
            // A skip that would go past the end of the stream throws EndOfStreamException in this
            // stub; the library's SkipKey seeks the stream forward without this check.
            if (stream.Position + count > stream.Length)
                throw new EndOfStreamException();
            stream.Seek(count, SeekOrigin.Current);
        }

        public static ulong ReadUInt64(Stream stream)
        {
            ulong value = 0;
            for (int shift = 0; shift < 70; shift += 7)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException();
                value |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                    return value;
            }
            throw new ProtocolBufferException("Got larger VarInt than 64 bit unsigned");
        }

        public static uint ReadUInt32(Stream stream)
        {
            return (uint)ReadUInt64(stream);
        }

        public static bool ReadBool(Stream stream)
        {
            return ReadUInt64(stream) != 0;
        }

        public static byte[] ReadBytes(Stream stream)
        {
            int length = (int)ReadUInt32(stream);
            byte[] buffer = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(buffer, read, length - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        public static string ReadString(Stream stream)
        {
            return Encoding.UTF8.GetString(ReadBytes(stream));
        }

        public static void WriteUInt64(Stream stream, ulong value)
        {
            while (value >= 0x80)
            {
                stream.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream.WriteByte((byte)value);
        }

        public static void WriteUInt32(Stream stream, uint value)
        {
            WriteUInt64(stream, value);
        }

        public static void WriteBool(Stream stream, bool value)
        {
            stream.WriteByte(value ? (byte)1 : (byte)0);
        }

        public static void WriteBytes(Stream stream, byte[] value)
        {
            WriteUInt32(stream, (uint)value.Length);
            stream.Write(value, 0, value.Length);
        }
    }
}
