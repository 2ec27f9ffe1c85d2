/*
 * Reads and writes the version reply as one length-prefixed UTF-8 string. Reading leaves Version
 * null when field 1 is absent, while writing refuses null.
 */
using System;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Reply to CmdGetVersion: the plug-in's file version as field 1, a required UTF-8 string (key
  /// byte 10). A null Version makes Serialize throw ArgumentNullException.
  /// </summary>
  [global::System.Serializable]
  public class GetVersionRsp
  {
    public string Version { get; set; }

    public static GetVersionRsp DeserializeLengthDelimited(Stream stream)
    {
      GetVersionRsp instance = new GetVersionRsp();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static GetVersionRsp DeserializeLengthDelimited(Stream stream, GetVersionRsp instance)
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
        if (keyByte == 10)
        {
          // ReadString reads the length prefix and decodes that many bytes; a repeated field 1
          // overwrites the earlier value.
          instance.Version = ProtocolParser.ReadString(stream);
          continue;
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(Stream stream, GetVersionRsp instance)
    {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      if (instance.Version == null)
        throw new ArgumentNullException("Version", "Required by proto specification.");
      stream.WriteByte(10);
      // The string is turned into UTF-8 first so its length prefix counts bytes. A version of 7
      // ASCII characters is written as 0A 07 followed by the 7 bytes.
      ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Version));
      ProtocolParser.Stack.Push(msField);
    }
  }
}
