/*
 * Reads and writes the name reply. The writer encodes Name as UTF-8 and lets WriteBytes put the
 * byte count before the bytes. The reader keeps the last field-1 string it meets.
 */
using System;
using System.IO;
using System.Text;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Reply to CmdGetPlayerFullName: the battle tag as field 1, a required UTF-8 string (key byte
  /// 10). A null Name makes Serialize throw ArgumentNullException.
  /// </summary>
  [global::System.Serializable]
  public class GetPlayerFullNameRsp
  {
    public string Name { get; set; }

    public static GetPlayerFullNameRsp DeserializeLengthDelimited(Stream stream)
    {
      GetPlayerFullNameRsp instance = new GetPlayerFullNameRsp();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static GetPlayerFullNameRsp DeserializeLengthDelimited(Stream stream, GetPlayerFullNameRsp instance)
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
          // ReadString reads its own length prefix; a later field 1 replaces an earlier one.
          instance.Name = ProtocolParser.ReadString(stream);
          continue;
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(Stream stream, GetPlayerFullNameRsp instance)
    {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      // An empty string passes this check and is written as key 0A then length 00.
      if (instance.Name == null)
        throw new ArgumentNullException("Name", "Required by proto specification.");
      stream.WriteByte(10);
      // The prefix counts UTF-8 bytes, not characters, so a name with one two-byte character and
      // nine one-byte characters gets a length of 11.
      ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Name));
      ProtocolParser.Stack.Push(msField);
    }
  }
}
