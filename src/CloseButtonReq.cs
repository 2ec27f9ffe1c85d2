/*
 * Carries one string, Name, as protocol buffer field 1, and converts it to and from the wire
 * format with ProtocolParser. Each reader treats key byte 10 as that field. Any other key throws
 * if its field number is 0 and is skipped otherwise. The three readers stop at the end of the
 * stream, after a varint length prefix read first, or after a length the caller passes. Serialize
 * requires Name and writes it as the only field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Text;

namespace Elrevex
{
    [System.Serializable]
    public class CloseButtonReq
    {
        #region Public Static / Instance Methods

        /// <summary>
        /// Null on a new instance, and still null after reading input that has no field 1.
        /// </summary>
        public string Name { get; set; }

        public static CloseButtonReq Deserialize(Stream stream)
        {
            CloseButtonReq instance = new CloseButtonReq();
            Deserialize(stream, instance);
            return instance;
        }

        public static CloseButtonReq DeserializeLengthDelimited(Stream stream)
        {
            CloseButtonReq instance = new CloseButtonReq();
            CloseButtonReq.DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static CloseButtonReq DeserializeLength(Stream stream, int length)
        {
            CloseButtonReq instance = new CloseButtonReq();
            CloseButtonReq.DeserializeLength(stream, length, instance);
            return instance;
        }
        
        public static CloseButtonReq Deserialize(byte[] buffer)
        {
            CloseButtonReq instance = new CloseButtonReq();
            using (MemoryStream ms = new MemoryStream(buffer))
                CloseButtonReq.Deserialize(ms, instance);
            return instance;
        }

        /// <summary>
        /// Fills the given instance, so a Name that is already set stays if the buffer has no field
        /// 1.
        /// </summary>
        public static CloseButtonReq Deserialize(byte[] buffer, CloseButtonReq instance)
        {
            using (MemoryStream ms = new MemoryStream(buffer))
                CloseButtonReq.Deserialize(ms, instance);
            return instance;
        }

        public static CloseButtonReq Deserialize(Stream stream, CloseButtonReq instance)
        {
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                // Key byte 10 is field 1 with wire type 2 (1 × 8 + 2), the length-delimited type
                // that strings use. If field 1 appears more than once, the last value wins.
                if(keyByte == 10)
                {
                    instance.Name = ProtocolParser.ReadString(stream);
                }
                else
                {
                    // Other keys are decoded in full, because ReadKey may need more bytes after
                    // the first one, and their values are skipped by wire type. Field 1 sent with
                    // a different wire type ends up here and is skipped.
                    Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                    uint field = key.Field;
                    if (field == 0U)
                        throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key);
                }
            }
            return instance;
        }
        
        public static CloseButtonReq DeserializeLengthDelimited(Stream stream, CloseButtonReq instance)
        {
            // The end offset is the prefix value plus the position after reading the prefix. For
            // example, a prefix of 7 read as one byte at offset 0 gives an end of 8. That leaves
            // room for key 10, a length byte of 5 and five bytes of text.
            long length = (long) ProtocolParser.ReadUInt32(stream);
            length += stream.Position;
            while (stream.Position < length)
            {
                int key = stream.ReadByte();
                // The stream ended before the offset that the prefix promised.
                if(key == -1)
                    throw new EndOfStreamException();
                if(key == 10)
                {
                    instance.Name = ProtocolParser.ReadString(stream);
                }
                else
                {
                    Key key1 = ProtocolParser.ReadKey((byte) key, stream);
                    uint field = key1.Field;
                    if (field == 0U)
                        throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key1);
                }
                continue;
            }
            // A string longer than the remaining bytes moves Position past the end offset, and
            // that is reported here.
            if (stream.Position != length)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static CloseButtonReq DeserializeLength(Stream stream, int length, CloseButtonReq instance)
        {
            // Works like the prefixed reader, but the caller supplies the length.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int key = stream.ReadByte();
                if(key == -1)
                    throw new EndOfStreamException();
                if(key == 10)
                {
                    instance.Name = ProtocolParser.ReadString(stream);
                }
                else
                {
                    Key key1 = ProtocolParser.ReadKey((byte) key, stream);
                    uint field = key1.Field;
                    if (field == 0U)
                        throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key1);
                }
                continue;
            }
            if (stream.Position != limit)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }
        
        public static void Serialize(Stream stream, CloseButtonReq instance)
        {
            MemoryStream stream1 = ProtocolParser.Stack.Pop();
            // The check comes before any write, so a null Name leaves the stream untouched.
            if (instance.Name == null)
                throw new ArgumentNullException("Name", "Required by proto specification.");
            stream.WriteByte((byte) 10);
            // Name is encoded as UTF-8, so its byte count, not its character count, sets the
            // length. For example, "é" is one character but two bytes.
            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Name));
            ProtocolParser.Stack.Push(stream1);
        }

        public static byte[] SerializeToBytes(CloseButtonReq instance)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        public static void SerializeLengthDelimited(Stream stream, CloseButtonReq instance)
        {
            // Serializing into a buffer first gives the byte count that the prefix needs.
            byte[] buffer = CloseButtonReq.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
        #endregion
    }

}
