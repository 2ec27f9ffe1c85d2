/*
 * Converts a one-field message carrying a scene number to and from protocol buffer wire format.
 * The Deserialize overloads create or fill an instance and stop at end of stream, at the end set
 * by a varint length prefix, or after a caller-given length. The serialize methods write the
 * field, optionally length-prefixed.
 */
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
using System;
namespace Elrevex
{
  [global::System.Serializable]
  public class SceneChanggedNotify
  {
    /// <summary>
    /// Sent as field 1, varint, under key byte 8. Scene 4 is 08 04. A negative scene takes ten
    /// bytes because it is sign-extended to 64 bits before encoding.
    /// </summary>
    public int Scene {get;set;}
    
    public static SceneChanggedNotify Deserialize(Stream stream)
    {
      SceneChanggedNotify instance = new SceneChanggedNotify();
      // Parsing runs until ReadByte returns -1, so the stream must end with this message. An empty
      // stream yields Scene 0.
      Deserialize(stream, instance);
      return instance;
    }
      
    public static SceneChanggedNotify DeserializeLengthDelimited(Stream stream)
    {
      SceneChanggedNotify instance = new SceneChanggedNotify();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
      
    public static SceneChanggedNotify DeserializeLength(Stream stream, int length)
    {
      SceneChanggedNotify instance = new SceneChanggedNotify();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static SceneChanggedNotify Deserialize(byte[] buffer)
    {
      SceneChanggedNotify instance = new SceneChanggedNotify();
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
      
    public static SceneChanggedNotify Deserialize(byte[] buffer, SceneChanggedNotify  instance)
    {
      // Fills the caller's instance, so if the buffer lacks field 1 the existing Scene value
      // stays.
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    public static SceneChanggedNotify Deserialize(Stream stream, SceneChanggedNotify  instance)
    {
      while(true)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        
        switch (keyByte)
        {
          
          case 8:
            // Casting back to int keeps the low 32 bits, which restores a negative value written
            // through the ulong cast.
            instance.Scene = ((int)ProtocolParser.ReadUInt64(stream));
            continue;
          default:
            // Any other byte is decoded as a full key, possibly several bytes long, and that
            // field's value is skipped so unknown fields are ignored. Field number 0 is never
            // valid and means the stream is misaligned.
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
    
    public static SceneChanggedNotify DeserializeLengthDelimited(Stream stream, SceneChanggedNotify  instance)
    {
      // The prefix counts the bytes after itself, so adding Position gives the absolute end.
      // Prefix 02 read ending at position 1 sets the end at 3.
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
            instance.Scene = ((int)ProtocolParser.ReadUInt64(stream));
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
      // instead of returned.
      if (stream.Position != length) 
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }
      
    public static SceneChanggedNotify DeserializeLength(Stream stream, int length, SceneChanggedNotify  instance)
    {
      // No prefix is read. The caller passes the body length, and the stream must support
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
            instance.Scene = ((int)ProtocolParser.ReadUInt64(stream));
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
    
    public static void Serialize(Stream stream, SceneChanggedNotify instance)
    {
      var msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      // Scene is written unconditionally, so even 0 produces 08 00.
      ProtocolParser.WriteUInt64(stream, ((ulong)instance.Scene));
      ProtocolParser.Stack.Push(msField);
    }
    
      public static Byte[] SerializeToBytes(SceneChanggedNotify instance)
      {
          using (MemoryStream stream = new MemoryStream())
          {
              Serialize(stream, instance);
              return stream.ToArray();
          }
      }
      
    public static void SerializeLengthDelimited(Stream stream, SceneChanggedNotify instance)
    {
      // The length prefix goes first, then the body, so scene 4 goes out as 02 08 04.
      var bytes = SceneChanggedNotify.SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
      stream.Write(bytes, 0, bytes.Length);
    }
  
  }
  
}
