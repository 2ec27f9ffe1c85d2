/*
 * Reads and writes a message that holds a list of DeckInfo entries in protocol buffer wire format,
 * where each entry is field 1, a nested message with a length prefix. The convenience overloads
 * create an instance (or wrap a byte array in a MemoryStream) and pass it to one of three readers.
 * The readers differ only in where they stop: at the end of the stream, at a varint length prefix
 * read first, or at a byte count the caller gives. Writing goes through Serialize, which encodes
 * each entry into a scratch stream borrowed from ProtocolParser.Stack so that the entry's length
 * can be written before its bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Diagnostics.CodeAnalysis;
namespace Elrevex
{
  [global::System.Serializable]
  public class DeckInfoRespon
  {
    /// <summary>
    /// The readers create an empty list when this is null; otherwise they append to what it already
    /// holds, so reusing an instance adds to the old entries. Serialize writes nothing for a null
    /// list.
    /// </summary>
    public List<DeckInfo> DeckInfos { get; set; }
    public static DeckInfoRespon Deserialize(Stream stream)
    {
      DeckInfoRespon instance = new DeckInfoRespon();
      DeckInfoRespon.Deserialize(stream, instance);
      return instance;
    }

    public static DeckInfoRespon DeserializeLengthDelimited(Stream stream)
    {
      DeckInfoRespon instance = new DeckInfoRespon();
      DeckInfoRespon.DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static DeckInfoRespon DeserializeLength(Stream stream, int length)
    {
      DeckInfoRespon instance = new DeckInfoRespon();
      DeckInfoRespon.DeserializeLength(stream, length,  instance);
      return instance;
    }

    public static DeckInfoRespon Deserialize(byte[] buffer)
    {
      DeckInfoRespon instance = new DeckInfoRespon();
      using (MemoryStream ms = new MemoryStream(buffer))
        DeckInfoRespon.Deserialize(ms, instance);
      return instance;
    }

    public static DeckInfoRespon Deserialize(byte[] buffer, DeckInfoRespon instance)
    {
      using (MemoryStream ms = new MemoryStream(buffer))
        DeckInfoRespon.Deserialize(ms, instance);
      return instance;
    }
    
    /// <summary>
    /// Reads keys until ReadByte returns -1, so the message must fill the rest of the stream; an
    /// empty stream yields an empty list.
    /// </summary>
    public static DeckInfoRespon Deserialize(Stream stream, DeckInfoRespon instance)
    {
      if(instance.DeckInfos == null)
        instance.DeckInfos = new List<DeckInfo>();
      while(true)
      {
        int keyByte = stream.ReadByte();
        if(keyByte == -1)
          break;
        
        switch(keyByte)
        {
          
          // Key byte 10 is field 1 with wire type 2 (length-delimited), so each occurrence is one
          // nested DeckInfo read through its own length prefix.
          case 10:
            instance.DeckInfos.Add(DeckInfo.DeserializeLengthDelimited(stream));
            continue;
            // Unknown fields are decoded to a full key and skipped according to their wire type;
            // field number 0 never appears in valid data and aborts the read.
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
    

    public static DeckInfoRespon DeserializeLengthDelimited(Stream stream, DeckInfoRespon instance)
    {
      if(instance.DeckInfos == null)
        instance.DeckInfos = new List<DeckInfo>();
      // The limit is an absolute stream position: a prefix of 7, after which Position is 3, gives
      // a limit of 10. The stream must report Position.
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while(true)
      {
        // Landing exactly on the limit ends the message; going past it means a nested read
        // consumed bytes beyond this message's declared length.
        if(stream.Position >= limit)
          if(stream.Position == limit)
            break;
          else
            throw new ProtocolBufferException("Read past max limit");
        
        int keyByte = stream.ReadByte();
        // Here the end of the stream is an error, because the prefix promised more bytes.
        if(keyByte == -1)
          throw new EndOfStreamException();
        
        switch(keyByte)
        {
          
          case 10:
            instance.DeckInfos.Add(DeckInfo.DeserializeLengthDelimited(stream));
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
    

    public static DeckInfoRespon DeserializeLength(Stream stream, int length, DeckInfoRespon instance)
    {
      if(instance.DeckInfos == null)
        instance.DeckInfos = new List<DeckInfo>();
      // Same loop as the length-delimited reader, but the byte count comes from the caller instead
      // of from a prefix in the stream.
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
            instance.DeckInfos.Add(DeckInfo.DeserializeLengthDelimited(stream));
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

    public static void Serialize(Stream stream, DeckInfoRespon instance)
    {
      // Borrowed scratch stream, pushed back onto ProtocolParser.Stack after all entries are
      // written.
      var msField2 = ProtocolParser.Stack.Pop();
      if(instance.DeckInfos != null)
      {
        foreach(DeckInfo element in instance.DeckInfos)
        {
          stream.WriteByte(10);
          // Clears the previous entry's bytes so the scratch stream holds only the current one.
          msField2.SetLength(0);
          DeckInfo.Serialize(msField2, element);
          uint tmpLength = (uint)msField2.Length;
          ProtocolParser.WriteUInt32(stream, tmpLength);
          // GetBuffer exposes the internal array, which can be longer than the data, so only
          // tmpLength bytes are copied.
          stream.Write(msField2.GetBuffer(), 0, (int)tmpLength);
        }
      }
      ProtocolParser.Stack.Push(msField2);
    }

    public static byte[] SerializeToBytes(DeckInfoRespon instance)
    {
      using (var memoryStream = new MemoryStream())
      {
        DeckInfoRespon.Serialize(memoryStream, instance);
        return memoryStream.ToArray();
      }
    }

    public static void SerializeLengthDelimited(Stream stream, DeckInfoRespon instance)
    {
      // Serializes into a temporary array first so its length is known before the varint prefix is
      // written.
      byte[] buffer = DeckInfoRespon.SerializeToBytes(instance);
      uint length = (uint)buffer.Length;
      ProtocolParser.WriteUInt32(stream, length);
      stream.Write(buffer, 0, buffer.Length);
    }

  }
  
}
