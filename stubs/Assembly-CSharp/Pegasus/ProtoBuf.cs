// Plain stand-in of the game client's network messages: packet framing and the protobuf interface (real wire format).
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

public interface IProtoBuf
{
    void Deserialize(Stream stream);
    void Serialize(Stream stream);
    uint GetSerializedSize();
}

public static class ProtobufUtil
{
    public static T ParseFrom<T>(byte[] bytes, int offset, int length) where T : IProtoBuf, new()
    {
        T message = new T();
        message.Deserialize(new MemoryStream(bytes, offset, length < 0 ? bytes.Length - offset : length));
        return message;
    }
}

public class PegasusPacket
{
    public int Type;
    public int Context;
    public int Size;
    private object m_body;
    private readonly byte[] m_header = new byte[8];
    private int m_headerBytes;
    private byte[] m_bodyBytes;
    private int m_bodyRead;

    public PegasusPacket()
    {
    }

    public PegasusPacket(int type, int context, object body)
    {
        Type = type;
        Context = context;
        m_body = body;
    }

    public object GetBody()
    {
        return m_body;
    }

    public bool IsLoaded()
    {
        return m_body != null;
    }

    public byte[] Encode()
    {
        byte[] body = m_body as byte[] ?? new byte[0];
        if (m_body is IProtoBuf proto)
        {
            MemoryStream stream = new MemoryStream();
            proto.Serialize(stream);
            body = stream.ToArray();
        }
        Size = body.Length;
        byte[] bytes = new byte[8 + body.Length];
        PutInt32(bytes, 0, Type);
        PutInt32(bytes, 4, body.Length);
        Array.Copy(body, 0, bytes, 8, body.Length);
        return bytes;
    }

    public int Decode(byte[] bytes, int offset, int count)
    {
        if (IsLoaded())
            return 0;
        int used = Math.Min(8 - m_headerBytes, count);
        Array.Copy(bytes, offset, m_header, m_headerBytes, used);
        m_headerBytes += used;
        if (m_headerBytes < 8)
            return used;
        if (m_bodyBytes == null)
        {
            Type = GetInt32(m_header, 0);
            Size = GetInt32(m_header, 4);
            m_bodyBytes = new byte[Size];
        }
        int n = Math.Min(Size - m_bodyRead, count - used);
        Array.Copy(bytes, offset + used, m_bodyBytes, m_bodyRead, n);
        m_bodyRead += n;
        if (m_bodyRead == Size)
            m_body = m_bodyBytes;
        return used + n;
    }

    private static void PutInt32(byte[] bytes, int at, int value)
    {
        for (int i = 0; i < 4; i++)
            bytes[at + i] = (byte)(value >> (8 * i));
    }

    private static int GetInt32(byte[] bytes, int at)
    {
        return bytes[at] | bytes[at + 1] << 8 | bytes[at + 2] << 16 | bytes[at + 3] << 24;
    }
}

namespace PegasusStandIn
{
    internal static class Pb
    {
        public static void Key(Stream s, uint field, Wire wire) { ProtocolParser.WriteUInt32(s, field << 3 | (uint)wire); }
        public static void Int(Stream s, uint field, long value) { ULong(s, field, (ulong)value); }
        public static void ULong(Stream s, uint field, ulong value) { Key(s, field, Wire.Varint); ProtocolParser.WriteUInt64(s, value); }
        public static void Bool(Stream s, uint field, bool value) { Key(s, field, Wire.Varint); ProtocolParser.WriteBool(s, value); }

        public static void Str(Stream s, uint field, string value)
        {
            if (value == null)
                return;
            Key(s, field, Wire.LengthDelimited);
            ProtocolParser.WriteBytes(s, System.Text.Encoding.UTF8.GetBytes(value));
        }

        public static void Msg(Stream s, uint field, IProtoBuf message)
        {
            if (message == null)
                return;
            MemoryStream buffer = ProtocolParser.Stack.Pop();
            message.Serialize(buffer);
            Key(s, field, Wire.LengthDelimited);
            ProtocolParser.WriteUInt32(s, (uint)buffer.Length);
            s.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
            ProtocolParser.Stack.Push(buffer);
        }

        public static void Msgs<T>(Stream s, uint field, List<T> list) where T : IProtoBuf
        {
            if (list != null)
                foreach (T message in list)
                    Msg(s, field, message);
        }

        public static void Ints(Stream s, uint field, List<int> list)
        {
            if (list != null)
                foreach (int value in list)
                    Int(s, field, value);
        }

        public static uint Size(IProtoBuf message)
        {
            MemoryStream buffer = ProtocolParser.Stack.Pop();
            message.Serialize(buffer);
            uint size = (uint)buffer.Length;
            ProtocolParser.Stack.Push(buffer);
            return size;
        }

        // Reads keys to the end of the stream; fields the callback does not take are skipped.
        public static void Read(Stream s, Func<Key, Stream, bool> field)
        {
            for (int b = s.ReadByte(); b >= 0; b = s.ReadByte())
            {
                Key key = ProtocolParser.ReadKey((byte)b, s);
                if (!field(key, s))
                    ProtocolParser.SkipKey(s, key);
            }
        }

        public static int ReadInt(Stream s) { return (int)ProtocolParser.ReadUInt64(s); }

        public static T ReadMsg<T>(Stream s) where T : IProtoBuf, new()
        {
            T message = new T();
            message.Deserialize(new MemoryStream(ProtocolParser.ReadBytes(s)));
            return message;
        }

        public static void ReadInts(Key key, Stream s, List<int> list)
        {
            if (key.WireType != Wire.LengthDelimited)
            {
                list.Add(ReadInt(s));
                return;
            }
            MemoryStream packed = new MemoryStream(ProtocolParser.ReadBytes(s));
            while (packed.Position < packed.Length)
                list.Add(ReadInt(packed));
        }
    }
}
