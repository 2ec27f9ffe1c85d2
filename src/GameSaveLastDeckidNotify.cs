using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Notify with the id of the deck last used: DeckId is field 1 as an int64 varint (key byte 8),
  /// always written.
  /// </summary>
  [global::System.Serializable]
  public class GameSaveLastDeckidNotify
  {
    public long DeckId { get; set; }

    public static void Serialize(Stream stream, GameSaveLastDeckidNotify instance)
    {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      // A negative id keeps its bit pattern, so -1 takes ten bytes after the key.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.DeckId);
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(GameSaveLastDeckidNotify instance)
    {
      using (MemoryStream stream = new MemoryStream())
      {
        Serialize(stream, instance);
        return stream.ToArray();
      }
    }
  }
}
