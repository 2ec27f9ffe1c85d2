/*
 * Encodes and decodes one card slot, made of a card id string and two integers, in protocol buffer
 * wire format. Dbid is set to -1 in the constructor and again at the start of every reader, so a
 * message without field 2 yields -1 rather than 0. CardId and Num get no such reset. The overloads
 * feed one of three readers that stop at the end of the stream, at a varint length prefix, or at a
 * byte count the caller gives. NewDeckRequest reads its slots through DeserializeLengthDelimited
 * and writes them through Serialize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Diagnostics.CodeAnalysis;
namespace Elrevex
{
  [global::System.Serializable]
  public class NewDeckCardSlot
  {
    public NewDeckCardSlot()
    {

      // -1 is the value reported when no Dbid has been read or set.
      Dbid = -1;
    }
    public string CardId { get; set; }

    /// <summary>
    /// Written on every Serialize, even when it is -1. A negative value is cast to ulong, so -1
    /// goes out as 18446744073709551615, a ten-byte varint, and the readers cast it back to -1.
    /// </summary>
    public int Dbid { get; set; }

    public int Num { get; set; }
    public static NewDeckCardSlot Deserialize(Stream stream)
    {
      NewDeckCardSlot instance = new NewDeckCardSlot();
      NewDeckCardSlot.Deserialize(stream, instance);
      return instance;
    }

    public static NewDeckCardSlot DeserializeLengthDelimited(Stream stream)
    {
      NewDeckCardSlot instance = new NewDeckCardSlot();
      NewDeckCardSlot.DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static NewDeckCardSlot DeserializeLength(Stream stream, int length)
    {
      NewDeckCardSlot instance = new NewDeckCardSlot();
      NewDeckCardSlot.DeserializeLength(stream, length,  instance);
      return instance;
    }

    public static NewDeckCardSlot Deserialize(byte[] buffer)
    {
      NewDeckCardSlot instance = new NewDeckCardSlot();
      using (MemoryStream ms = new MemoryStream(buffer))
        NewDeckCardSlot.Deserialize(ms, instance);
      return instance;
    }

    public static NewDeckCardSlot Deserialize(byte[] buffer, NewDeckCardSlot instance)
    {
      using (MemoryStream ms = new MemoryStream(buffer))
        NewDeckCardSlot.Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Stops when ReadByte returns -1. If a field appears twice, the later value overwrites the
    /// earlier one.
    /// </summary>
    public static NewDeckCardSlot Deserialize(Stream stream, NewDeckCardSlot instance)
    {

      // Only Dbid is reset; on a reused instance, CardId and Num keep their old values unless the
      // stream carries them.
      instance.Dbid = -1;
      while(true)
      {
        int keyByte = stream.ReadByte();
        if(keyByte == -1)
          break;
        
        switch(keyByte)
        {
          
          case 10:
            
            {
              instance.CardId = ProtocolParser.ReadString(stream);
              continue;
            }
          // Key 16 is field 2 as a varint; the 64-bit value is truncated to int, so 4294967295
          // comes back as -1.
          case 16:
            
            {
              instance.Dbid = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
          // Key 24 is field 3 as a varint, truncated to int the same way.
          case 24:
            
            {
              instance.Num = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
            // Unknown keys are skipped according to their wire type; field number 0 aborts the
            // read.
            default:
              Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
              if(key.Field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
              ProtocolParser.SkipKey(stream, key);
              continue;
        }
      }

      return instance;
    }
    

    public static NewDeckCardSlot DeserializeLengthDelimited(Stream stream, NewDeckCardSlot instance)
    {

      instance.Dbid = -1;
      // Absolute end position from the varint prefix; reading stops on reaching it and throws if a
      // field runs past it.
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while(true)
      {
        if(stream.Position >= limit)
          if(stream.Position == limit)
            break;
          else
            throw new ProtocolBufferException("Read past max limit");
        
        int keyByte = stream.ReadByte();
        // An end of stream before the limit means the data is shorter than its prefix claimed.
        if(keyByte == -1)
          throw new EndOfStreamException();
        
        switch(keyByte)
        {
          
          case 10:
            
            {
              instance.CardId = ProtocolParser.ReadString(stream);
              continue;
            }
          case 16:
            
            {
              instance.Dbid = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
          case 24:
            
            {
              instance.Num = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
            default:
              Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
              if(key.Field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
              ProtocolParser.SkipKey(stream, key);
              continue;
        }
      }

      return instance;
    }
    

    public static NewDeckCardSlot DeserializeLength(Stream stream, int length, NewDeckCardSlot instance)
    {

      instance.Dbid = -1;
      // The caller supplies the byte count; the stream must report Position.
      long limit = stream.Position + length;
      while(true)
      {
        if(stream.Position >= limit)
          if(stream.Position == limit)
            break;
          else
            throw new ProtocolBufferException("Read past max limit");
        
        int keyByte = stream.ReadByte();
        if(keyByte == -1)
          throw new EndOfStreamException();
        
        switch(keyByte)
        {
          
          case 10:
            
            {
              instance.CardId = ProtocolParser.ReadString(stream);
              continue;
            }
          case 16:
            
            {
              instance.Dbid = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
          case 24:
            
            {
              instance.Num = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
            default:
              Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
              if(key.Field == 0)
                throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
              ProtocolParser.SkipKey(stream, key);
              continue;
        }
      }

      return instance;
    }

    public static void Serialize(Stream stream, NewDeckCardSlot instance)
    {
      var msField2 = ProtocolParser.Stack.Pop();
      // A null CardId writes no field 1, and a reader then leaves CardId null.
      if(instance.CardId != null)
      {
        stream.WriteByte(10);
        // Wire type 2 needs a length before the data; WriteBytes writes the UTF-8 byte count as a
        // varint and then the bytes.
        ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.CardId));
      }
      
      // Fields 2 and 3 are always written, so a new slot with a null CardId produces 13 bytes: key
      // 16, ten bytes for -1, key 24, and one byte for 0.
      stream.WriteByte(16);
      
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Dbid);
      
      stream.WriteByte(24);
      
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Num);
      
      ProtocolParser.Stack.Push(msField2);
    }

    public static byte[] SerializeToBytes(NewDeckCardSlot instance)
    {
      using (var memoryStream = new MemoryStream())
      {
        NewDeckCardSlot.Serialize(memoryStream, instance);
        return memoryStream.ToArray();
      }
    }

    public static void SerializeLengthDelimited(Stream stream, NewDeckCardSlot instance)
    {
      // The whole slot is encoded first so that its byte count can be written as the varint prefix
      // ahead of it.
      byte[] buffer = NewDeckCardSlot.SerializeToBytes(instance);
      uint length = (uint)buffer.Length;
      ProtocolParser.WriteUInt32(stream, length);
      stream.Write(buffer, 0, buffer.Length);
    }

  }
  
}
