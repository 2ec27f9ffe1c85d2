/*
 * Converts a four-field message (game type, deck id, a nested BNetId, format) to and from protocol
 * buffer wire format. Every Deserialize overload ends in one of three parse loops that differ only
 * in where they stop: at end of stream, at the end given by a varint length prefix, or after a
 * length the caller passes. Serialize writes the fields in field order. It stages the nested
 * BNetId in a MemoryStream borrowed from ProtocolParser.Stack so that its length can be written
 * before its bytes. SerializeLengthDelimited puts a length prefix before the whole body, the
 * layout DeserializeLengthDelimited reads.
 */
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;
using System;
namespace Elrevex
{
  [global::System.Serializable]
  public class CardTrackerGameStartNotify
  {
    public int GameType {get;set;}
  
      
    public long DeckId {get;set;}
  
      
    /// <summary>
    /// Serialize throws if this is null, but every Deserialize overload leaves it null when field 3
    /// never appears. A decoded message therefore cannot always be written again until this is set.
    /// </summary>
    public BNetId BnetId {get;set;}
      
    public int Format {get;set;}
    
    public static CardTrackerGameStartNotify Deserialize(Stream stream)
    {
      CardTrackerGameStartNotify instance = new CardTrackerGameStartNotify();
      // Parsing runs until ReadByte returns -1, so the stream must end where the message ends. Any
      // bytes after it are read as more fields of the same instance.
      Deserialize(stream, instance);
      return instance;
    }
      
    public static CardTrackerGameStartNotify DeserializeLengthDelimited(Stream stream)
    {
      CardTrackerGameStartNotify instance = new CardTrackerGameStartNotify();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }
      
    public static CardTrackerGameStartNotify DeserializeLength(Stream stream, int length)
    {
      CardTrackerGameStartNotify instance = new CardTrackerGameStartNotify();
      DeserializeLength(stream, length, instance);
      return instance;
    }
    
    public static CardTrackerGameStartNotify Deserialize(byte[] buffer)
    {
      CardTrackerGameStartNotify instance = new CardTrackerGameStartNotify();
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
      
    public static CardTrackerGameStartNotify Deserialize(byte[] buffer, CardTrackerGameStartNotify  instance)
    {
      using (var ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }
    
    public static CardTrackerGameStartNotify Deserialize(Stream stream, CardTrackerGameStartNotify  instance)
    {
      while(true)
      {
        // Each key is read as one byte because every key this class knows fits in one. Key = field
        // number × 8 + wire type, so 8, 16 and 32 are fields 1, 2 and 4 as varints, and 26 is
        // field 3 as a length-prefixed block.
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;
        
        switch (keyByte)
        {
          
          case 8:
            // A negative value is written as its 64-bit sign extension, which takes ten varint
            // bytes. Casting the read ulong back to int keeps the low 32 bits, so -1 comes back as
            // -1.
            instance.GameType = ((int)ProtocolParser.ReadUInt64(stream));
            continue;
          case 16:
            instance.DeckId = ((long)ProtocolParser.ReadUInt64(stream));
            continue;
          case 26:
            // If field 3 appears again, the existing BNetId object is passed in to be filled
            // rather than replaced by a new one.
            if(instance.BnetId == null)
              instance.BnetId = BNetId.DeserializeLengthDelimited(stream);
            else
              BNetId.DeserializeLengthDelimited(stream, instance.BnetId);
            continue;
          case 32:
            instance.Format = ((int)ProtocolParser.ReadUInt64(stream));
            continue;
          default:
            // Any other byte may start a multi-byte key or an unknown field. The key is decoded in
            // full and its value skipped, so extra fields are ignored. Field number 0 cannot occur
            // in a valid stream and means the reader is misaligned.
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
    
    public static CardTrackerGameStartNotify DeserializeLengthDelimited(Stream stream, CardTrackerGameStartNotify  instance)
    {
      // The prefix counts only the bytes after itself, so adding Position gives the absolute end.
      // A prefix of 3 whose read ends at position 11 sets the end at 14.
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
            instance.GameType = ((int)ProtocolParser.ReadUInt64(stream));
            continue;
          case 16:
            instance.DeckId = ((long)ProtocolParser.ReadUInt64(stream));
            continue;
          case 26:
            if(instance.BnetId == null)
              instance.BnetId = BNetId.DeserializeLengthDelimited(stream);
            else
              BNetId.DeserializeLengthDelimited(stream, instance.BnetId);
            continue;
          case 32:
            instance.Format = ((int)ProtocolParser.ReadUInt64(stream));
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
      // A value that runs over the end leaves Position beyond it. That case is rejected here
      // instead of returning a half-read message.
      if (stream.Position != length) 
        throw new ProtocolBufferException("Read past max limit");
      return instance;
    }
      
    public static CardTrackerGameStartNotify DeserializeLength(Stream stream, int length, CardTrackerGameStartNotify  instance)
    {
      long limit = stream.Position + length;
      while (stream.Position < limit)
      {
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new System.IO.EndOfStreamException();
        switch (keyByte)
        {
          
          case 8:
            instance.GameType = ((int)ProtocolParser.ReadUInt64(stream));
            continue;
          case 16:
            instance.DeckId = ((long)ProtocolParser.ReadUInt64(stream));
            continue;
          case 26:
            if(instance.BnetId == null)
              instance.BnetId = BNetId.DeserializeLengthDelimited(stream);
            else
              BNetId.DeserializeLengthDelimited(stream, instance.BnetId);
            continue;
          case 32:
            instance.Format = ((int)ProtocolParser.ReadUInt64(stream));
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
    
    public static void Serialize(Stream stream, CardTrackerGameStartNotify instance)
    {
      // A scratch MemoryStream is borrowed from the shared pool and pushed back at the end. The
      // nested BNetId is serialized into it first so its byte count is known before the bytes are
      // copied out.
      var msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      ProtocolParser.WriteUInt64(stream, ((ulong)instance.GameType));
      stream.WriteByte(16);
      ProtocolParser.WriteUInt64(stream, ((ulong)instance.DeckId));
      if(instance.BnetId == null) throw new ArgumentNullException("BnetId", "Required by proto specification.");
      stream.WriteByte(26);
      // A pooled stream can still hold an earlier message, so it is emptied before reuse.
      msField.SetLength(0);
      BNetId.Serialize(msField, instance.BnetId);
      uint length_BnetId = (uint)msField.Length;
      ProtocolParser.WriteUInt32(stream, length_BnetId);
      // GetBuffer returns the whole internal array, which can be longer than the data, so exactly
      // length_BnetId bytes are copied.
      stream.Write(msField.GetBuffer(), 0, (int)length_BnetId);
      stream.WriteByte(32);
      ProtocolParser.WriteUInt64(stream, ((ulong)instance.Format));
      ProtocolParser.Stack.Push(msField);
    }
    
      public static Byte[] SerializeToBytes(CardTrackerGameStartNotify instance)
      {
          using (MemoryStream stream = new MemoryStream())
          {
              Serialize(stream, instance);
              return stream.ToArray();
          }
      }
      
    /// <summary>
    /// Writes the body's byte count as a varint, then the body itself. A 12-byte body goes out as
    /// 0C followed by those 12 bytes.
    /// </summary>
    public static void SerializeLengthDelimited(Stream stream, CardTrackerGameStartNotify instance)
    {
      var bytes = CardTrackerGameStartNotify.SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)bytes.Length);
      stream.Write(bytes, 0, bytes.Length);
    }
  
  }
  
}
