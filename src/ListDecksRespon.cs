/*
 * Reads and writes the deck-id list. The writer emits one key and varint per id, and the reader
 * accepts ids one at a time or in packed runs, adding each to DeckIds in the order met.
 */
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Reply to CmdGetDecks. DeckIds is repeated field 1, written unpacked with key byte 8 per id; a
  /// packed run (key byte 10) is read as well.
  /// </summary>
  [global::System.Serializable]
  public class ListDecksRespon
  {
    public List<long> DeckIds { get; set; }

    public static ListDecksRespon DeserializeLengthDelimited(Stream stream)
    {
      ListDecksRespon instance = new ListDecksRespon();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// Ids are appended to any already in the list.
    /// </summary>
    public static ListDecksRespon DeserializeLengthDelimited(Stream stream, ListDecksRespon instance)
    {
      // The list is created only when absent, so a second read into the same instance extends it.
      if (instance.DeckIds == null)
        instance.DeckIds = new List<long>();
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
          case 8:
            // The varint is read as unsigned and cast back, so a negative id round-trips.
            instance.DeckIds.Add((long)ProtocolParser.ReadUInt64(stream));
            continue;
          // Key byte 10 is field 1 sent packed: a byte count, then varints back to back with no
          // keys.
          case 10:
          {
            long end = ProtocolParser.ReadUInt32(stream);
            // end marks where the packed run stops, separate from the message's own limit.
            end += stream.Position;
            while (stream.Position < end)
              instance.DeckIds.Add((long)ProtocolParser.ReadUInt64(stream));
            // A varint that crosses end means the run's count was wrong.
            if (stream.Position != end)
              throw new ProtocolBufferException("Read past max limit");
            continue;
          }
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(Stream stream, ListDecksRespon instance)
    {
      // A null or empty DeckIds writes nothing; reading that back gives an empty list, not null.
      MemoryStream msField = ProtocolParser.Stack.Pop();
      // A negative id takes ten bytes after its key.
      if (instance.DeckIds != null)
      {
        foreach (long id in instance.DeckIds)
        {
          // Example: ids 5, 6 and 7 are written as 08 05 08 06 08 07.
          stream.WriteByte(8);
          ProtocolParser.WriteUInt64(stream, (ulong)id);
        }
      }
      // The buffer was not needed for these flat fields and goes straight back to the stack.
      ProtocolParser.Stack.Push(msField);
    }
  }
}
