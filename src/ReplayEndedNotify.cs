/*
 * Converts a message holding one unsigned number, UserData, to and from protocol buffer wire
 * format. The Deserialize overloads create or fill an instance and parse until end of stream,
 * until the end set by a varint length prefix, or until a caller-given length. The serialize
 * methods write the single field, optionally behind a length prefix.
 */
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
using System;
namespace Elrevex
{
  [global::System.Serializable]
  public class ReplayEndedNotify
  {
    /// <summary>
    /// Encoded as field 1, varint, under key byte 8. A value of 5 becomes the two bytes 08 05, and
    /// 300 becomes 08 AC 02.
    /// </summary>
    public uint UserData {get;set;}
    
    public static ReplayEndedNotify Deserialize(Stream stream)
    {
      ReplayEndedNotify instance = new ReplayEndedNotify();
      // Parsing runs until ReadByte returns -1, so the stream must end where the message ends. An
      // empty stream yields an instance with UserData 0.
      Deserialize(stream, instance);
      return instance;
    }
      
    public static ReplayEndedNotify DeserializeLengthDelimited(Stream stream)
    {
      ReplayEndedNotify instance = new ReplayEndedNotify();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
      
    public static ReplayEndedNotify DeserializeLength(Stream stream, int length)
    {
      ReplayEndedNotify instance = new ReplayEndedNotify();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static ReplayEndedNotify Deserialize(byte[] buffer)
    {
      ReplayEndedNotify instance = new ReplayEndedNotify();
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
      
    public static ReplayEndedNotify Deserialize(byte[] buffer, ReplayEndedNotify  instance)
    {
      // Fills the caller's instance, so if the buffer lacks field 1 the previous UserData is kept.
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    public static ReplayEndedNotify Deserialize(Stream stream, ReplayEndedNotify  instance)
    {
      while(true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        
        switch (keyByte)
        {
          
          case 8:
            instance.UserData = ProtocolParser.ReadUInt32(stream);
            continue;
          default:
            // Keys other than the single byte 8 are decoded in full, which also covers keys
            // spanning several bytes. Their values are skipped, so unknown fields are ignored.
            // Field number 0 cannot occur in a valid stream and stops parsing.
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      return instance;
    }
    
    public static ReplayEndedNotify DeserializeLengthDelimited(Stream stream, ReplayEndedNotify  instance)
    {
      // The prefix counts the bytes after itself, so the absolute end is the position after the
      // prefix plus that count. A prefix of 02 read ending at position 1 gives an end of 3.
      long length = ProtocolParser.ReadUInt32(stream);
      length += stream.Position;
      while (stream.Position < length)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();
        switch (keyByte)
        {
          
          case 8:
            instance.UserData = ProtocolParser.ReadUInt32(stream);
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      // A value that ran past the end leaves Position beyond it, and the message is rejected
      // rather than returned.
      if (stream.Position != length) 
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }
      
    public static ReplayEndedNotify DeserializeLength(Stream stream, int length, ReplayEndedNotify  instance)
    {
      // No prefix is read here. The caller supplies the body length, and the stream must support
      // Position.
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();
        switch (keyByte)
        {
          
          case 8:
            instance.UserData = ProtocolParser.ReadUInt32(stream);
            continue;
          default:
            Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
            uint field = key.Field;
            if (field == 0)
              throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
            ProtocolParser.SkipKey(stream, key);
            continue;
        }
      }
      if (stream.Position != limit) 
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }
    
    public static void Serialize(Stream stream, ReplayEndedNotify instance)
    {
      var msField = ProtocolParser.Stack.Pop();
      // The field is written even when it is 0, so the shortest output is 08 00.
      stream.WriteByte(8);
      ProtocolParser.WriteUInt32(stream, instance.UserData);
      ProtocolParser.Stack.Push(msField);
    }
    
      public static Byte[] SerializeToBytes(ReplayEndedNotify instance)
      {
          using (MemoryStream stream = new MemoryStream())
          {
              Serialize(stream, instance);
              return stream.ToArray();
          }
      }
      
    public static void SerializeLengthDelimited(Stream stream, ReplayEndedNotify instance)
    {
      // Output is the body length as a varint followed by the body, so UserData 5 gives 02 08 05.
      var bytes = ReplayEndedNotify.SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
      stream.Write(bytes, 0, bytes.Length);
    }
  
  }
  
}
