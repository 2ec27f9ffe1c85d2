/*
 * Represents a button-change response that has no fields, with the same read and write methods as
 * the request types. Every reader decodes and discards whatever keys it finds, throws only on
 * field number 0, and returns an empty instance. Serialize writes nothing, so the encoded message
 * is zero bytes long. The readers differ only in where they stop: at the end of the stream, after
 * a varint length prefix, or after a length the caller gives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
    [System.Serializable]
    public class ChangeButtonRsp
    {
        #region Public Methods

        /// <summary>
        /// An empty stream is a valid message and gives a new instance at once.
        /// </summary>
        public static ChangeButtonRsp Deserialize(Stream stream)
        {
            ChangeButtonRsp instance = new ChangeButtonRsp();
            Deserialize(stream, instance);
            return instance;
        }

        public static ChangeButtonRsp DeserializeLengthDelimited(Stream stream)
        {
            ChangeButtonRsp instance = new ChangeButtonRsp();
            ChangeButtonRsp.DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static ChangeButtonRsp DeserializeLength(Stream stream, int length)
        {
            ChangeButtonRsp instance = new ChangeButtonRsp();
            ChangeButtonRsp.DeserializeLength(stream, length, instance);
            return instance;
        }
        
        public static ChangeButtonRsp Deserialize(byte[] buffer)
        {
            ChangeButtonRsp instance = new ChangeButtonRsp();
            using (MemoryStream ms = new MemoryStream(buffer))
                ChangeButtonRsp.Deserialize(ms, instance);
            return instance;
        }

        public static ChangeButtonRsp Deserialize(byte[] buffer, ChangeButtonRsp instance)
        {
            using (MemoryStream ms = new MemoryStream(buffer))
                ChangeButtonRsp.Deserialize(ms, instance);
            return instance;
        }

        public static ChangeButtonRsp Deserialize(Stream stream, ChangeButtonRsp instance)
        {
            // Each key is decoded and its value skipped by wire type, so input that holds fields
            // still parses to an empty response.
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                uint field = key.Field;
                if (field == 0U)
                    throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                ProtocolParser.SkipKey(stream, key);
            }
            return instance;
        }
        
        public static ChangeButtonRsp DeserializeLengthDelimited(Stream stream, ChangeButtonRsp instance)
        {
            // The prefix is added to the position after it to get the absolute end offset. A
            // prefix of 0 skips the loop and returns at once.
            long length = (long) ProtocolParser.ReadUInt32(stream);
            length += stream.Position;
            while (stream.Position < length)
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
            // A skipped value that runs past the end offset leaves Position beyond it, and this
            // check throws.
            if (stream.Position != length)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static ChangeButtonRsp DeserializeLength(Stream stream, int length, ChangeButtonRsp instance)
        {
            // The caller gives the length, so no prefix is read; otherwise this works like the
            // length-delimited reader.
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
        /// Nothing is written to the stream, because the type has no fields.
        /// </summary>
        public static void Serialize(Stream stream, ChangeButtonRsp instance)
        {
            MemoryStream stream1 = ProtocolParser.Stack.Pop();
            ProtocolParser.Stack.Push(stream1);
        }

        /// <summary>
        /// Returns an empty array.
        /// </summary>
        public static byte[] SerializeToBytes(ChangeButtonRsp instance)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        public static void SerializeLengthDelimited(Stream stream, ChangeButtonRsp instance)
        {
            // The buffer is empty, so only the prefix is written: a varint 0, which is a single
            // zero byte.
            byte[] buffer = ChangeButtonRsp.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
        #endregion
    }

}
