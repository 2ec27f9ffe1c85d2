/*
 * Holds one required string, Uiname, and encodes or decodes it as field 1 of a protocol buffer
 * message with ProtocolParser. The three readers share one loop. Key byte 10 fills Uiname; any
 * other key is decoded, throws if its field number is 0, and is otherwise skipped. The readers
 * differ only in where they stop: at the end of the stream, after a varint length prefix, or after
 * a length passed in. Serialize throws on a null Uiname and otherwise writes the single field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Text;

namespace Elrevex
{
    [System.Serializable]
    public class GetUIInfoReq
    {
        #region Get/Set

        /// <summary>
        /// Null until it is set or read; Serialize throws while it is null.
        /// </summary>
        public string Uiname { get; set; }

        #endregion
        #region Public Methods

        public static GetUIInfoReq Deserialize(Stream stream)
        {
            GetUIInfoReq instance = new GetUIInfoReq();
            Deserialize(stream, instance);
            return instance;
        }

        public static GetUIInfoReq DeserializeLengthDelimited(Stream stream)
        {
            GetUIInfoReq instance = new GetUIInfoReq();
            GetUIInfoReq.DeserializeLengthDelimited(stream, instance);
            return instance;
        }
        
        public static GetUIInfoReq DeserializeLength(Stream stream, int length)
        {
            GetUIInfoReq instance = new GetUIInfoReq();
            GetUIInfoReq.DeserializeLength(stream, length, instance);
            return instance;
        }
        
        /// <summary>
        /// The array must hold exactly one message with no prefix, because reading runs to the end
        /// of the array.
        /// </summary>
        public static GetUIInfoReq Deserialize(byte[] buffer)
        {
            GetUIInfoReq instance = new GetUIInfoReq();
            using (MemoryStream ms = new MemoryStream(buffer))
                GetUIInfoReq.Deserialize(ms, instance);
            return instance;
        }

        public static GetUIInfoReq Deserialize(byte[] buffer, GetUIInfoReq instance)
        {
            using (MemoryStream ms = new MemoryStream(buffer))
                GetUIInfoReq.Deserialize(ms, instance);
            return instance;
        }

        public static GetUIInfoReq Deserialize(Stream stream, GetUIInfoReq instance)
        {
            // Each pass reads one key and its value. ReadByte returning -1 ends the message, and a
            // later field 1 replaces an earlier one.
            while (true)
            {
                int keyByte = stream.ReadByte();
                if (keyByte == -1)
                    break;
                // 10 is 1 × 8 + 2: field 1 with wire type 2, a length-delimited value that
                // ReadString decodes.
                if(keyByte == 10)
                {
                    instance.Uiname = ProtocolParser.ReadString(stream);
                }
                else
                {
                    // Any key other than 10 may be longer than one byte, so ReadKey finishes
                    // decoding it before SkipKey passes over its value.
                    Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
                    uint field = key.Field;
                    if (field == 0U)
                        throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
                    ProtocolParser.SkipKey(stream, key);
                }
            }
            return instance;
        }
        
        public static GetUIInfoReq DeserializeLengthDelimited(Stream stream, GetUIInfoReq instance)
        {
            // The prefix counts only the message bytes, so adding the position after reading it
            // gives the offset where reading must stop.
            long length = (long) ProtocolParser.ReadUInt32(stream);
            length += stream.Position;
            while (stream.Position < length)
            {
                int key = stream.ReadByte();
                // The stream ended before that offset.
                if(key == -1)
                    throw new EndOfStreamException();
                if(key == 10)
                {
                    instance.Uiname = ProtocolParser.ReadString(stream);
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
            // Throws when the last value read ended beyond the offset.
            if (stream.Position != length)
                throw new ProtocolBufferException("Read past max limit");
            return instance;
        }

        public static GetUIInfoReq DeserializeLength(Stream stream, int length, GetUIInfoReq instance)
        {
            // The caller supplies the length, and the current position plus that length marks the
            // end.
            long limit = stream.Position + length;
            while (stream.Position < limit)
            {
                int key = stream.ReadByte();
                if(key == -1)
                    throw new EndOfStreamException();
                if(key == 10)
                {
                    instance.Uiname = ProtocolParser.ReadString(stream);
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
        
        public static void Serialize(Stream stream, GetUIInfoReq instance)
        {
            MemoryStream stream1 = ProtocolParser.Stack.Pop();
            // The check comes before any write, so a null Uiname leaves the stream untouched.
            if (instance.Uiname == null)
                throw new ArgumentNullException("Uiname", "Required by proto specification.");
            stream.WriteByte((byte) 10);
            // Key 10 followed by the UTF-8 bytes is the form the readers accept for field 1.
            ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Uiname));
            ProtocolParser.Stack.Push(stream1);
        }

        public static byte[] SerializeToBytes(GetUIInfoReq instance)
        {
            // The stream is new, so the returned array holds just this message, with no prefix.
            using (MemoryStream ms = new MemoryStream())
            {
                Serialize(ms, instance);
                return ms.ToArray();
            }
        }
        
        public static void SerializeLengthDelimited(Stream stream, GetUIInfoReq instance)
        {
            // The byte count has to come before the bytes, so the message is built in a buffer
            // before anything is written to the output stream.
            byte[] buffer = GetUIInfoReq.SerializeToBytes(instance);
            ProtocolParser.WriteUInt32(stream, (uint) buffer.Length);
            stream.Write(buffer, 0, buffer.Length);
        }
        #endregion
    }

}
