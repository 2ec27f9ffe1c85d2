/*
 * Holds a button-change request of four integers and two strings, and converts it to and from the
 * protocol buffer wire format through SilentOrbit's ProtocolParser. The readers stop in one of
 * three places: at the end of the stream, after a byte count given in a varint prefix they read
 * first, or after a byte count the caller passes. All three match single-byte keys for fields 1 to
 * 6 and pass any other key to ProtocolParser to be skipped. The overloads that take an instance
 * fill an existing object, so fields missing from the input keep their old values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Text;

namespace Elrevex
{
    [System.Serializable]
    public class ChangeButtonReq
    {
        #region Get/Set

        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public string Path { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A new instance has all four integers at 0 and both strings null, so Serialize throws
        /// until Path and Name are set.
        /// </summary>
        public ChangeButtonReq()
        {
        }

        #endregion
        #region Public Methods

        public static ChangeButtonReq Deserialize(Stream stream)
        {
            ChangeButtonReq instance = new ChangeButtonReq();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Reads a varint byte count before the message and stops after that many bytes, leaving
        /// any later bytes in the stream unread.
        /// </summary>
        public static ChangeButtonReq DeserializeLengthDelimited(Stream stream)
        {
            ChangeButtonReq instance = new ChangeButtonReq();
            ChangeButtonReq.DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static ChangeButtonReq DeserializeLength(Stream stream, int length)
        {
            ChangeButtonReq instance = new ChangeButtonReq();
            ChangeButtonReq.DeserializeLength(stream, length, instance);
            return instance;
        }
        
        public static ChangeButtonReq Deserialize(byte[] buffer)
        {
            ChangeButtonReq instance = new ChangeButtonReq();
            using (MemoryStream ms = new MemoryStream(buffer))
                ChangeButtonReq.Deserialize(ms, instance);
            return instance;
        }

        public static ChangeButtonReq Deserialize(byte[] buffer, ChangeButtonReq instance)
        {
            using (MemoryStream ms = new MemoryStream(buffer))
                ChangeButtonReq.Deserialize(ms, instance);
            return instance;
        }

        public static ChangeButtonReq Deserialize(Stream stream, ChangeButtonReq instance)
        {
            // Loops until ReadByte returns -1 at the end of the stream, so the message must fill
            // the rest of the stream. If a key appears twice, the later value overwrites the
            // earlier one.
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                switch (keyByte)
                {
                    // A key byte is the field number times 8 plus the wire type. So 8, 16, 24 and
                    // 32 are fields 1 to 4 sent as varints (type 0), and 42 and 50 are fields 5
                    // and 6 sent length-delimited (type 2). Field numbers up to 15 fit in one key
                    // byte, which is why a single ReadByte is enough.
                    case 8:
                        // The varint is read as 64 bits and cut to 32 bits in an unchecked cast. A
                        // negative int written by Serialize comes back unchanged: -1 travels as a
                        // ten-byte varint of all one bits and casts back to -1.
                        instance.X = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Y = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.Width = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Height = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 42:
                        instance.Path = ProtocolParser.ReadString(stream);
                        continue;
                    case 50:
                        instance.Name = ProtocolParser.ReadString(stream);
                        continue;
                    default:
                        // Every other key goes through ReadKey, which finishes decoding a key that
                        // may span several bytes. This includes a known field number sent with a
                        // different wire type. Field 0 throws, and any other field has its value
                        // skipped according to its wire type.
                        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                        uint field = key.Field;
                        if (field == 0U)
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        ProtocolParser.SkipKey(stream, key);
                        continue;
                }
            }
            return instance;
        }
        
        public static ChangeButtonReq DeserializeLengthDelimited(Stream stream, ChangeButtonReq instance)
        {
            // The prefix counts only the bytes after it, so adding the position reached after
            // reading it gives the absolute end offset. For example, a prefix of 12 read from
            // offset 0 takes one byte, so the end offset is 13. The stream must report its
            // Position.
            long length = (long) ProtocolParser.ReadUInt32(stream);
            length += stream.Position;
            while (stream.Position < length)
            {
                int key = stream.ReadByte();
                if(key == -1)
                    throw new EndOfStreamException();
                switch (key)
                {
                    case 8:
                        instance.X = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Y = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.Width = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Height = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 42:
                        instance.Path = ProtocolParser.ReadString(stream);
                        continue;
                    case 50:
                        instance.Name = ProtocolParser.ReadString(stream);
                        continue;
                    default:
                        Key key1 = ProtocolParser.ReadKey((byte) key, stream);
                        uint field = key1.Field;
                        if (field == 0U)
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        ProtocolParser.SkipKey(stream, key1);
                        continue;
                } 
            }
            // A value that runs past the end offset leaves Position beyond it; this is caught
            // here, after the loop.
            if (stream.Position != length)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static ChangeButtonReq DeserializeLength(Stream stream, int length, ChangeButtonReq instance)
        {
            // Works like the length-delimited reader, except the end is the current position plus
            // the length the caller passes, and no prefix is read.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int key = stream.ReadByte();
                if(key == -1)
                    throw new EndOfStreamException();
                switch (key)
                {
                    case 8:
                        instance.X = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 16:
                        instance.Y = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 24:
                        instance.Width = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 32:
                        instance.Height = (int) ProtocolParser.ReadUInt64(stream);
                        continue;
                    case 42:
                        instance.Path = ProtocolParser.ReadString(stream);
                        continue;
                    case 50:
                        instance.Name = ProtocolParser.ReadString(stream);
                        continue;
                    default:
                        Key key1 = ProtocolParser.ReadKey((byte) key, stream);
                        uint field = key1.Field;
                        if (field == 0U)
                            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                        ProtocolParser.SkipKey(stream, key1);
                        continue;
                }
            }
            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }
        
        /// <summary>
        /// Writes one key byte before each value, in field order 1 to 6. The integers are always
        /// written, even when they are zero.
        /// </summary>
        public static void Serialize(Stream stream, ChangeButtonReq instance)
        {
            MemoryStream stream1 = ProtocolParser.Stack.Pop();
            stream.WriteByte((byte) 8);
            // Casting an int to ulong extends its sign, so a negative value becomes a large 64-bit
            // number and takes ten bytes as a varint.
            ProtocolParser.WriteUInt64(stream, (ulong) instance.X);
            stream.WriteByte((byte) 16);
            ProtocolParser.WriteUInt64(stream, (ulong) instance.Y);
            stream.WriteByte((byte) 24);
            ProtocolParser.WriteUInt64(stream, (ulong) instance.Width);
            stream.WriteByte((byte) 32);
            ProtocolParser.WriteUInt64(stream, (ulong) instance.Height);
            // When this throws, fields 1 to 4 have already been written to the stream.
            if (instance.Path == null)
                throw new ArgumentNullException("Path", "Required by proto specification.");
            stream.WriteByte((byte) 42);
            // Strings are written as UTF-8 bytes in a length-delimited value, which is the form
            // ReadString reads back.
            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Path));
            if (instance.Name == null)
                throw new ArgumentNullException("Name", "Required by proto specification.");
            stream.WriteByte((byte) 50);
            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Name));
            ProtocolParser.Stack.Push(stream1);
        }

        public static byte[] SerializeToBytes(ChangeButtonReq instance)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        public static void SerializeLengthDelimited(Stream stream, ChangeButtonReq instance)
        {
            // The message is serialized to a buffer first, because its byte count must be written
            // as the prefix before the bytes themselves.
            byte[] buffer = ChangeButtonReq.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
        #endregion
    }

}
