/*
 * Encodes and decodes a deck creation request in protocol buffer wire format: a name, two
 * integers, and a repeated list of NewDeckCardSlot messages. The readers accept fields in any
 * order; a later scalar overwrites an earlier one, and each slot occurrence is appended. Serialize
 * writes fields 1 to 4 in order and requires Name. Each slot is serialized into a pooled scratch
 * stream first, so its byte count can precede it in the output.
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
  public class NewDeckRequest
  {
    /// <summary>
    /// Serialize requires this and throws ArgumentNullException when it is null, before any byte is
    /// written; the readers leave it null when field 1 is absent.
    /// </summary>
    public string Name { get; set; }
    public int HeroId { get; set; }
    public int FormatType { get; set; }
    /// <summary>
    /// The readers create an empty list when this is null and otherwise append to it; Serialize
    /// writes no field 4 when it is null.
    /// </summary>
    public List<NewDeckCardSlot> Slots { get; set; }
    public static NewDeckRequest Deserialize(Stream stream)
    {
      NewDeckRequest instance = new NewDeckRequest();
      NewDeckRequest.Deserialize(stream, instance);
      return instance;
    }

    public static NewDeckRequest DeserializeLengthDelimited(Stream stream)
    {
      NewDeckRequest instance = new NewDeckRequest();
      NewDeckRequest.DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static NewDeckRequest DeserializeLength(Stream stream, int length)
    {
      NewDeckRequest instance = new NewDeckRequest();
      NewDeckRequest.DeserializeLength(stream, length,  instance);
      return instance;
    }

    public static NewDeckRequest Deserialize(byte[] buffer)
    {
      NewDeckRequest instance = new NewDeckRequest();
      using (MemoryStream ms = new MemoryStream(buffer))
        NewDeckRequest.Deserialize(ms, instance);
      return instance;
    }

    public static NewDeckRequest Deserialize(byte[] buffer, NewDeckRequest instance)
    {
      using (MemoryStream ms = new MemoryStream(buffer))
        NewDeckRequest.Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Reads until the end of the stream.
    /// </summary>
    public static NewDeckRequest Deserialize(Stream stream, NewDeckRequest instance)
    {
      if(instance.Slots == null)
        instance.Slots = new List<NewDeckCardSlot>();
      while(true)
      {
        int keyByte = stream.ReadByte();
        if(keyByte == -1)
          break;
        
        switch(keyByte)
        {
          
          case 10:
            
            {
              instance.Name = ProtocolParser.ReadString(stream);
              continue;
            }
          case 16:
            
            {
              // The varint is read as 64 bits and truncated to int, so a value written from a
              // negative int comes back unchanged.
              instance.HeroId = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
          case 24:
            
            {
              instance.FormatType = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
          // Key 34 is field 4, length-delimited; each occurrence adds one slot, which reads its
          // own length prefix and stops at it.
          case 34:
            instance.Slots.Add(NewDeckCardSlot.DeserializeLengthDelimited(stream));
            continue;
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
    

    public static NewDeckRequest DeserializeLengthDelimited(Stream stream, NewDeckRequest instance)
    {
      if(instance.Slots == null)
        instance.Slots = new List<NewDeckCardSlot>();
      // The varint prefix plus the current position gives the absolute end; a prefix of 20 read
      // when Position is then 2 gives 22.
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while(true)
      {
        // Stopping exactly on the limit ends the message; overshooting means a nested slot read
        // past this message's end.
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
              instance.Name = ProtocolParser.ReadString(stream);
              continue;
            }
          case 16:
            
            {
              instance.HeroId = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
          case 24:
            
            {
              instance.FormatType = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
          case 34:
            instance.Slots.Add(NewDeckCardSlot.DeserializeLengthDelimited(stream));
            continue;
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
    

    public static NewDeckRequest DeserializeLength(Stream stream, int length, NewDeckRequest instance)
    {
      if(instance.Slots == null)
        instance.Slots = new List<NewDeckCardSlot>();
      // Same as the length-delimited reader, with the byte count passed in rather than read from
      // the stream.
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
              instance.Name = ProtocolParser.ReadString(stream);
              continue;
            }
          case 16:
            
            {
              instance.HeroId = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
          case 24:
            
            {
              instance.FormatType = (int) ProtocolParser.ReadUInt64(stream);
              continue;
            }
          case 34:
            instance.Slots.Add(NewDeckCardSlot.DeserializeLengthDelimited(stream));
            continue;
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

    public static void Serialize(Stream stream, NewDeckRequest instance)
    {
      // Scratch stream for nested slots, pushed back onto ProtocolParser.Stack once the slots are
      // written.
      var msField2 = ProtocolParser.Stack.Pop();
      // Only Name is checked; HeroId and FormatType are always written, even when 0.
      if(instance.Name == null)
        throw new ArgumentNullException("Name", "Required by proto specification.");
      
      stream.WriteByte(10);
      ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Name));
      
      stream.WriteByte(16);
      
      // A negative value cast to ulong becomes a ten-byte varint: -2 goes out as
      // 18446744073709551614.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.HeroId);
      
      stream.WriteByte(24);
      
      ProtocolParser.WriteUInt64(stream, (ulong)instance.FormatType);
      if(instance.Slots != null)
      {
        // Slots are written in list order, each as key 34, a varint length, and the slot bytes.
        foreach(NewDeckCardSlot element in instance.Slots)
        {
          stream.WriteByte(34);
          // Clears the previous slot's bytes before the current one is encoded.
          msField2.SetLength(0);
          NewDeckCardSlot.Serialize(msField2, element);
          uint tmpLength = (uint)msField2.Length;
          ProtocolParser.WriteUInt32(stream, tmpLength);
          // Copies only tmpLength bytes, because the buffer from GetBuffer may be larger than the
          // data.
          stream.Write(msField2.GetBuffer(), 0, (int)tmpLength);
        }
      }
      ProtocolParser.Stack.Push(msField2);
    }

    public static byte[] SerializeToBytes(NewDeckRequest instance)
    {
      using (var memoryStream = new MemoryStream())
      {
        NewDeckRequest.Serialize(memoryStream, instance);
        return memoryStream.ToArray();
      }
    }

    public static void SerializeLengthDelimited(Stream stream, NewDeckRequest instance)
    {
      // Encodes into an array first so the prefix is known; a 300-byte message gets the two-byte
      // prefix 0xAC 0x02.
      byte[] buffer = NewDeckRequest.SerializeToBytes(instance);
      uint length = (uint)buffer.Length;
      ProtocolParser.WriteUInt32(stream, length);
      stream.Write(buffer, 0, buffer.Length);
    }

  }
  
}
