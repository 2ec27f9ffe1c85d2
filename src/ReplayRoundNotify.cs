/*
 * Converts a three-field message (UserData, OldRound, NewRound) to and from protocol buffer wire
 * format. The Deserialize overloads build a new instance or fill a given one. Each ends in a parse
 * loop that stops at end of stream, at the end set by a varint length prefix, or after a
 * caller-given length. Serialize writes all three fields in field order, and the byte-array and
 * length-delimited writers wrap it.
 */
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
using System;
namespace Elrevex
{
  [global::System.Serializable]
  public class ReplayRoundNotify
  {
    public uint UserData {get;set;}
  
      
    /// <summary>
    /// Both round numbers are plain varints, not zigzag-encoded, so a negative value takes ten
    /// bytes on the wire.
    /// </summary>
    public int OldRound {get;set;}
      
    public int NewRound {get;set;}
    
    public static ReplayRoundNotify Deserialize(Stream stream)
    {
      ReplayRoundNotify instance = new ReplayRoundNotify();
      // Parsing runs until the stream ends. If a second message were appended after the first, its
      // fields would overwrite these, and the last value would win.
      Deserialize(stream, instance);
      return instance;
    }
      
    public static ReplayRoundNotify DeserializeLengthDelimited(Stream stream)
    {
      ReplayRoundNotify instance = new ReplayRoundNotify();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
      
    public static ReplayRoundNotify DeserializeLength(Stream stream, int length)
    {
      ReplayRoundNotify instance = new ReplayRoundNotify();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static ReplayRoundNotify Deserialize(byte[] buffer)
    {
      ReplayRoundNotify instance = new ReplayRoundNotify();
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
      
    public static ReplayRoundNotify Deserialize(byte[] buffer, ReplayRoundNotify  instance)
    {
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    public static ReplayRoundNotify Deserialize(Stream stream, ReplayRoundNotify  instance)
    {
      while(true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        
        // Key bytes 8, 16 and 24 are fields 1, 2 and 3, all varints (field × 8 + wire type 0).
        switch (keyByte)
        {
          
          case 8:
            instance.UserData = ProtocolParser.ReadUInt32(stream);
            continue;
          case 16:
            // The 64-bit value is cast down to int. A round written as -1 is sign-extended to all
            // ones and reads back as -1.
            instance.OldRound = ((int)ProtocolParser.ReadUInt64(stream));
            continue;
          case 24:
            instance.NewRound = ((int)ProtocolParser.ReadUInt64(stream));
            continue;
          default:
            // Any other byte is decoded as a full key, which may span several bytes, and the
            // field's value is skipped so unknown fields are ignored. Field number 0 cannot be
            // valid and signals a misaligned stream.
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
    
    public static ReplayRoundNotify DeserializeLengthDelimited(Stream stream, ReplayRoundNotify  instance)
    {
      // The prefix counts the bytes after itself, so adding Position gives the absolute end. A
      // prefix of 06 read ending at position 1 gives an end of 7.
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
          case 16:
            instance.OldRound = ((int)ProtocolParser.ReadUInt64(stream));
            continue;
          case 24:
            instance.NewRound = ((int)ProtocolParser.ReadUInt64(stream));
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
      // A field that ran over the end leaves Position past it, and the message is rejected rather
      // than returned half-read.
      if (stream.Position != length) 
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }
      
    public static ReplayRoundNotify DeserializeLength(Stream stream, int length, ReplayRoundNotify  instance)
    {
      // The caller supplies the body length, so no prefix is read, and the stream must support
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
          case 16:
            instance.OldRound = ((int)ProtocolParser.ReadUInt64(stream));
            continue;
          case 24:
            instance.NewRound = ((int)ProtocolParser.ReadUInt64(stream));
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
    
    public static void Serialize(Stream stream, ReplayRoundNotify instance)
    {
      var msField = ProtocolParser.Stack.Pop();
      // With UserData 1, OldRound 2 and NewRound 3, the body is 08 01 10 02 18 03, six bytes. Zero
      // values are written too and never omitted.
      stream.WriteByte(8);
      ProtocolParser.WriteUInt32(stream, instance.UserData);
      stream.WriteByte(16);
      ProtocolParser.WriteUInt64(stream, ((ulong)instance.OldRound));
      stream.WriteByte(24);
      ProtocolParser.WriteUInt64(stream, ((ulong)instance.NewRound));
      ProtocolParser.Stack.Push(msField);
    }
    
      public static Byte[] SerializeToBytes(ReplayRoundNotify instance)
      {
          using (MemoryStream stream = new MemoryStream())
          {
              Serialize(stream, instance);
              return stream.ToArray();
          }
      }
      
    public static void SerializeLengthDelimited(Stream stream, ReplayRoundNotify instance)
    {
      // ToArray copies only the bytes written, so the length is exact. The six-byte body above
      // goes out as 06 08 01 10 02 18 03.
      var bytes = ReplayRoundNotify.SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
      stream.Write(bytes, 0, bytes.Length);
    }
  
  }
  
}
