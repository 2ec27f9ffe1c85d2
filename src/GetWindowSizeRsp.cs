/*
 * Reads and writes the window size reply as three varint fields. Fields may come in any order, and
 * on read any field that is absent keeps its default.
 */
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Reply to CmdGetWindowSize: Width, Height and FullScreen are fields 1 to 3 as varints (key
  /// bytes 8, 16 and 24), always written.
  /// </summary>
  [global::System.Serializable]
  public class GetWindowSizeRsp
  {
    public int Width { get; set; }

    public int Height { get; set; }

    public bool FullScreen { get; set; }

    public static GetWindowSizeRsp DeserializeLengthDelimited(Stream stream)
    {
      GetWindowSizeRsp instance = new GetWindowSizeRsp();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static GetWindowSizeRsp DeserializeLengthDelimited(Stream stream, GetWindowSizeRsp instance)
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
        // The key bytes are the field number shifted left by 3 with wire type 0: 8, 16 and 24 for
        // fields 1 to 3.
        switch (keyByte)
        {
          case 8:
            // Only the low 32 bits of the varint are kept, so a sign-extended negative width
            // round-trips.
            instance.Width = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Height = (int)ProtocolParser.ReadUInt64(stream);
            continue;
          case 24:
            instance.FullScreen = ProtocolParser.ReadBool(stream);
            continue;
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(Stream stream, GetWindowSizeRsp instance)
    {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      // 1280 is written after key 08 as two bytes, 80 0A; a negative width would take ten.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Width);
      stream.WriteByte(16);
      // 720 is written as D0 05.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Height);
      stream.WriteByte(24);
      // FullScreen is written for false as well as true, so a reader always sees field 3.
      ProtocolParser.WriteBool(stream, instance.FullScreen);
      ProtocolParser.Stack.Push(msField);
    }
  }
}
