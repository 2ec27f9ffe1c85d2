/*
 * Reads and writes four floats as protocol-buffer fixed32 fields through a BinaryReader and a
 * BinaryWriter wrapped around the caller's stream. Each message written is 20 bytes: one key byte
 * and four value bytes for each of the four fields.
 */
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Reply to CmdGetUIInfo: the screen rect as four floats, fields 1 to 4, each as Fixed32 (key
  /// bytes 13, 21, 29 and 37) holding four little-endian bytes.
  /// </summary>
  [global::System.Serializable]
  public class GetUIInfoRsp
  {
    public float X { get; set; }

    public float Y { get; set; }

    public float Width { get; set; }

    public float Height { get; set; }

    public static GetUIInfoRsp DeserializeLengthDelimited(Stream stream)
    {
      GetUIInfoRsp instance = new GetUIInfoRsp();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static GetUIInfoRsp DeserializeLengthDelimited(Stream stream, GetUIInfoRsp instance)
    {
      // Not disposed, since that would close the stream.
      BinaryReader br = new BinaryReader(stream);
      // The length prefix is read straight from the stream, not through the BinaryReader.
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
        switch (keyByte)
        {
          // 13 is field 1 with wire type 5 (1 << 3 | 5), and each later field adds 8.
          case 13:
            // ReadSingle takes exactly four bytes, so the stream position stays in step for the
            // limit check.
            instance.X = br.ReadSingle();
            continue;
          case 21:
            instance.Y = br.ReadSingle();
            continue;
          case 29:
            instance.Width = br.ReadSingle();
            continue;
          case 37:
            instance.Height = br.ReadSingle();
            continue;
        }
        // A field 1 to 4 sent under another wire type, such as a varint, falls through here and is
        // skipped, leaving its property unchanged.
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(Stream stream, GetUIInfoRsp instance)
    {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      BinaryWriter bw = new BinaryWriter(stream);
      stream.WriteByte(13);
      // BinaryWriter writes little-endian, so X = 1.0 gives 00 00 80 3F.
      bw.Write(instance.X);
      stream.WriteByte(21);
      bw.Write(instance.Y);
      stream.WriteByte(29);
      bw.Write(instance.Width);
      stream.WriteByte(37);
      bw.Write(instance.Height);
      // Flush is called on the writer; it is not disposed, since that would close the caller's
      // stream.
      bw.Flush();
      ProtocolParser.Stack.Push(msField);
    }
  }
}
