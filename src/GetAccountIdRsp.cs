/*
 * Carries the account id as a nested BNetId message. The writer builds the nested bytes in a
 * borrowed scratch buffer to learn their length, then writes the key, the length and the bytes.
 * The reader hands each field-1 body to BNetId's own length-delimited reader.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Reply to CmdGetAccountId: Id is field 1, a required BNetId written with its length first
  /// (key byte 10). A null Id makes Serialize throw ArgumentNullException.
  /// </summary>
  [global::System.Serializable]
  public class GetAccountIdRsp
  {
    public BNetId Id { get; set; }

    public static GetAccountIdRsp DeserializeLengthDelimited(Stream stream)
    {
      GetAccountIdRsp instance = new GetAccountIdRsp();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static GetAccountIdRsp DeserializeLengthDelimited(Stream stream, GetAccountIdRsp instance)
    {
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new EndOfStreamException();
        // Key byte 10 is field 1 with wire type 2 (1 << 3 | 2). BNetId reads its own length prefix
        // that follows.
        if (keyByte == 10)
        {
          // A repeated Id is merged into the one already read.
          if (instance.Id == null)
            instance.Id = BNetId.DeserializeLengthDelimited(stream);
          else
            BNetId.DeserializeLengthDelimited(stream, instance.Id);
          continue;
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(Stream stream, GetAccountIdRsp instance)
    {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      if (instance.Id == null)
        throw new ArgumentNullException("Id", "Required by proto specification.");
      stream.WriteByte(10);
      // The borrowed buffer may still hold bytes from an earlier use, so it is emptied first.
      msField.SetLength(0);
      BNetId.Serialize(msField, instance.Id);
      // The nested body has to be complete before its length can be written ahead of it.
      uint length = (uint)msField.Length;
      ProtocolParser.WriteUInt32(stream, length);
      // GetBuffer returns the whole internal array, which may be longer than the data, so only
      // length bytes are copied.
      stream.Write(msField.GetBuffer(), 0, (int)length);
      // Returning the buffer to the shared stack keeps it available for the next serializer.
      ProtocolParser.Stack.Push(msField);
    }
  }
}
