/*
 * Handles a message that has no fields of its own, in protocol buffer wire format. All three
 * readers skip every key they meet, so any well-formed input decodes to an empty instance; field
 * number 0, a truncated stream, or a length overrun still throws. Serialize writes nothing, so
 * SerializeToBytes returns an empty array and SerializeLengthDelimited writes only the prefix 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Diagnostics.CodeAnalysis;
namespace Elrevex
{
  [global::System.Serializable]
  public class NewDeckRespon
  {
    public static NewDeckRespon Deserialize(Stream stream)
    {
      NewDeckRespon instance = new NewDeckRespon();
      NewDeckRespon.Deserialize(stream, instance);
      return instance;
    }

    public static NewDeckRespon DeserializeLengthDelimited(Stream stream)
    {
      NewDeckRespon instance = new NewDeckRespon();
      NewDeckRespon.DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static NewDeckRespon DeserializeLength(Stream stream, int length)
    {
      NewDeckRespon instance = new NewDeckRespon();
      NewDeckRespon.DeserializeLength(stream, length,  instance);
      return instance;
    }

    public static NewDeckRespon Deserialize(byte[] buffer)
    {
      NewDeckRespon instance = new NewDeckRespon();
      using (MemoryStream ms = new MemoryStream(buffer))
        NewDeckRespon.Deserialize(ms, instance);
      return instance;
    }

    public static NewDeckRespon Deserialize(byte[] buffer, NewDeckRespon instance)
    {
      using (MemoryStream ms = new MemoryStream(buffer))
        NewDeckRespon.Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Every key falls to the default branch; reading ends when ReadByte returns -1.
    /// </summary>
    public static NewDeckRespon Deserialize(Stream stream, NewDeckRespon instance)
    {
      while(true)
      {
        int keyByte = stream.ReadByte();
        if(keyByte == -1)
          break;
        
        switch(keyByte)
        {
          
          // The key is decoded in full and its value skipped by wire type; for example, byte 8
          // (field 1, varint) causes one varint to be skipped.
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
    

    public static NewDeckRespon DeserializeLengthDelimited(Stream stream, NewDeckRespon instance)
    {
      // A prefix of 0 sets the limit to the current position, so the loop ends without reading
      // anything further.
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
        if(keyByte == -1)
          throw new EndOfStreamException();
        
        switch(keyByte)
        {
          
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
    

    public static NewDeckRespon DeserializeLength(Stream stream, int length, NewDeckRespon instance)
    {
      // A length of 0 returns at once; the stream must report Position.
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

    public static void Serialize(Stream stream, NewDeckRespon instance)
    {
      // Pops and immediately pushes back the pooled scratch stream, leaving the pool as it was;
      // nothing reaches the output stream.
      var msField2 = ProtocolParser.Stack.Pop();
      ProtocolParser.Stack.Push(msField2);
    }

    public static byte[] SerializeToBytes(NewDeckRespon instance)
    {
      using (var memoryStream = new MemoryStream())
      {
        NewDeckRespon.Serialize(memoryStream, instance);
        return memoryStream.ToArray();
      }
    }

    public static void SerializeLengthDelimited(Stream stream, NewDeckRespon instance)
    {
      // The buffer is always empty, so this writes the single varint byte 0x00.
      byte[] buffer = NewDeckRespon.SerializeToBytes(instance);
      uint length = (uint)buffer.Length;
      ProtocolParser.WriteUInt32(stream, length);
      stream.Write(buffer, 0, buffer.Length);
    }

  }
  
}
