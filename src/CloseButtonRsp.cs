/*
 * A close-button response with no fields, with read and write methods shaped like those of the
 * other message types. Reading decodes every key, throws on field number 0 and skips the rest, so
 * the returned instance is the same as a new one. Writing produces no bytes. The readers stop at
 * the end of the stream, after a varint length prefix they read first, or after a length the
 * caller supplies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
    [System.Serializable]
    public class CloseButtonRsp
    {
        #region Public Methods

        public static CloseButtonRsp Deserialize(Stream stream)
        {
            CloseButtonRsp instance = new CloseButtonRsp();
            Deserialize(stream, instance);
            return instance;
        }

        /// <summary>
        /// Reads a prefix first, so for the zero-byte message this type writes, the input is a
        /// single 0 byte.
        /// </summary>
        public static CloseButtonRsp DeserializeLengthDelimited(Stream stream)
        {
            CloseButtonRsp instance = new CloseButtonRsp();
            CloseButtonRsp.DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static CloseButtonRsp DeserializeLength(Stream stream, int length)
        {
            CloseButtonRsp instance = new CloseButtonRsp();
            CloseButtonRsp.DeserializeLength(stream, length, instance);
            return instance;
        }
        
        public static CloseButtonRsp Deserialize(byte[] buffer)
        {
            CloseButtonRsp instance = new CloseButtonRsp();
            using (MemoryStream ms = new MemoryStream(buffer))
                CloseButtonRsp.Deserialize(ms, instance);
            return instance;
        }

        public static CloseButtonRsp Deserialize(byte[] buffer, CloseButtonRsp instance)
        {
            using (MemoryStream ms = new MemoryStream(buffer))
                CloseButtonRsp.Deserialize(ms, instance);
            return instance;
        }

        public static CloseButtonRsp Deserialize(Stream stream, CloseButtonRsp instance)
        {
            // Stops at the end of the stream without error; an empty stream gives an empty
            // instance.
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                // Fields this type does not define are decoded and skipped by wire type, not
                // rejected, so parsing continues.
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0U)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }
        
        public static CloseButtonRsp DeserializeLengthDelimited(Stream stream, CloseButtonRsp instance)
        {
            // The absolute end offset is the prefix value plus the position after the prefix. The
            // loop runs only while bytes remain before that offset.
            long length = (long) ProtocolParser.ReadUInt32(stream);
            length += stream.Position;
            while (stream.Position < length)
            {
                int key = stream.ReadByte();
                // Reaching the end of the stream before the end offset means the stream is shorter
                // than the prefix claimed.
                if(key == -1)
                    throw new EndOfStreamException();
                Key key1 = ProtocolParser.ReadKey((byte) key, stream);
                uint field = key1.Field;
                if (field == 0U)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key1);
                continue;
            }
            // Catches a skipped value that ran past the end offset.
            if (stream.Position != length)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static CloseButtonRsp DeserializeLength(Stream stream, int length, CloseButtonRsp instance)
        {
            // Uses the same bounds check as the prefixed reader, with the length given by the
            // caller.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int key = stream.ReadByte();
                if(key == -1)
                    throw new EndOfStreamException();
                Key key1 = ProtocolParser.ReadKey((byte) key, stream);
                uint field = key1.Field;
                if (field == 0U)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key1);
                continue;
            }
            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }
        
        /// <summary>
        /// Writes nothing to the stream.
        /// </summary>
        public static void Serialize(Stream stream, CloseButtonRsp instance)
        {
            MemoryStream stream1 = ProtocolParser.Stack.Pop();
            ProtocolParser.Stack.Push(stream1);
        }

        public static byte[] SerializeToBytes(CloseButtonRsp instance)
        {
            // The new MemoryStream receives no bytes, so ToArray returns a zero-length array.
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        public static void SerializeLengthDelimited(Stream stream, CloseButtonRsp instance)
        {
            // With an empty buffer, the only output is the varint length 0.
            byte[] buffer = CloseButtonRsp.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
        #endregion
    }

}
