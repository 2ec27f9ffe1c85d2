/*
 * Parses an empty protocol-buffer message from a length-prefixed stream, reading keys only up to
 * the end the prefix sets, so the stream stops just past this message.
 */
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Request for CmdLoadHSServerDLL. It has no fields: every field read is skipped and Serialize writes
  /// nothing.
  /// </summary>
  [global::System.Serializable]
  public class LoadHSServerDLLReq
  {
    public static LoadHSServerDLLReq DeserializeLengthDelimited(Stream stream)
    {
      LoadHSServerDLLReq instance = new LoadHSServerDLLReq();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static LoadHSServerDLLReq DeserializeLengthDelimited(Stream stream, LoadHSServerDLLReq instance)
    {
      long limit = ProtocolParser.ReadUInt32(stream);
      // The prefix counts the bytes after itself, so adding the current position gives the
      // absolute end; a prefix of 0 stops the loop before any key is read.
      limit += stream.Position;
      while (true)
      {
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          // Being past the limit means the last skipped field ran over the message's declared end.
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new EndOfStreamException();
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(Stream stream, LoadHSServerDLLReq instance)
    {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      ProtocolParser.Stack.Push(msField);
    }
  }
}
