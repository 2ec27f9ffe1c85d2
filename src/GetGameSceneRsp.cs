/*
 * Reads and writes the scene reply's single int in protocol-buffer varint form. If field 1 is
 * absent on read, Scene stays 0.
 */
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Reply to CmdGetScene: Scene, the game's scene mode as a number, is field 1 as a varint (key
  /// byte 8), always written.
  /// </summary>
  [global::System.Serializable]
  public class GetGameSceneRsp
  {
    public int Scene { get; set; }

    public static GetGameSceneRsp DeserializeLengthDelimited(Stream stream)
    {
      GetGameSceneRsp instance = new GetGameSceneRsp();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static GetGameSceneRsp DeserializeLengthDelimited(Stream stream, GetGameSceneRsp instance)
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
        // Key byte 8 is field 1 with wire type 0, a varint.
        if (keyByte == 8)
        {
          // Casting the 64-bit value to int keeps its low 32 bits, so the ten-byte encoding of -1
          // comes back as -1.
          instance.Scene = (int)ProtocolParser.ReadUInt64(stream);
          continue;
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(Stream stream, GetGameSceneRsp instance)
    {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      // The int is widened with its sign: 2 is written as the single byte 02, while a negative
      // scene takes ten bytes.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.Scene);
      ProtocolParser.Stack.Push(msField);
    }
  }
}
