/*
 * Converts a command reply to and from protocol-buffer bytes. Deserialize(byte[]) wraps the buffer
 * in a MemoryStream and reads it to the end, and SerializeToBytes runs Serialize into a fresh
 * MemoryStream and copies the bytes out. Payloads at fields 6, 7, 8 and 15 have one-byte keys and
 * are matched on the raw byte. Fields 20 to 25 have two-byte keys and are matched only after
 * ProtocolParser.ReadKey decodes them. Serialize borrows a scratch MemoryStream from
 * ProtocolParser.Stack to measure each nested payload before writing it, and pushes it back when
 * done.
 */
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
  /// <summary>
  /// Reply to every RequestMsg. Result is field 1 and is always written; each payload is written
  /// only when set, under the same field number as its request in RequestMsg.
  /// </summary>
  [global::System.Serializable]
  public class ResponMsg
  {
    /// <summary>
    ///for all command
    /// </summary>
    public bool Result { get; set; }

    /// <summary>
    ///for cmd CmdGetUIInfo
    /// </summary>
    public GetUIInfoRsp GetUiInfo { get; set; }

    /// <summary>
    ///for cmd CmdGetDecks
    /// </summary>
    public ListDecksRespon ListDeck { get; set; }

    /// <summary>
    ///for cmd CmdGetDeckInfos
    /// </summary>
    public DeckInfoRespon DeckInfo { get; set; }

    /// <summary>
    ///for cmd CmdGetCards
    /// </summary>
    public GetCardsRespon GetCards { get; set; }

    /// <summary>
    ///for cmd CmdGetPlayerFullName
    /// </summary>
    public GetPlayerFullNameRsp GetName { get; set; }

    /// <summary>
    ///for cmd CmdGetAccountId
    /// </summary>
    public GetAccountIdRsp GetAcid { get; set; }

    /// <summary>
    ///for cmd CmdGetWindowSize
    /// </summary>
    public GetWindowSizeRsp GetWindowSize { get; set; }

    /// <summary>
    ///for cmd CmdGetScene
    /// </summary>
    public GetGameSceneRsp GetScene { get; set; }

    /// <summary>
    ///for cmd CmdGetVersion
    /// </summary>
    public GetVersionRsp GetVersion { get; set; }

    /// <summary>
    /// A null buffer makes the MemoryStream constructor throw ArgumentNullException; an empty one
    /// yields a ResponMsg with Result false and no payloads.
    /// </summary>
    public static ResponMsg Deserialize(byte[] buffer)
    {
      ResponMsg instance = new ResponMsg();
      using (MemoryStream ms = new MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Reads until the stream ends, so the stream must hold exactly one message. A payload that
    /// occurs twice is merged into the one already read.
    /// </summary>
    public static ResponMsg Deserialize(Stream stream, ResponMsg instance)
    {
      while (true)
      {
        int keyByte = stream.ReadByte();
        // -1 is checked only at a key boundary, where it is the normal end of the message.
        if (keyByte == -1)
          break;
        switch (keyByte)
        {
          // 8 = (1 << 3) | 0: field 1 with the varint wire type.
          case 8:
            instance.Result = ProtocolParser.ReadBool(stream);
            continue;
          // 50 = (6 << 3) | 2: field 6, length-delimited; cases 58 and 66 below are fields 7 and 8
          // in the same way.
          case 50:
            if (instance.GetUiInfo == null)
              instance.GetUiInfo = GetUIInfoRsp.DeserializeLengthDelimited(stream);
            else
              GetUIInfoRsp.DeserializeLengthDelimited(stream, instance.GetUiInfo);
            continue;
          case 58:
            if (instance.ListDeck == null)
              instance.ListDeck = ListDecksRespon.DeserializeLengthDelimited(stream);
            else
              ListDecksRespon.DeserializeLengthDelimited(stream, instance.ListDeck);
            continue;
          case 66:
            if (instance.DeckInfo == null)
              instance.DeckInfo = DeckInfoRespon.DeserializeLengthDelimited(stream);
            else
              DeckInfoRespon.DeserializeLengthDelimited(stream, instance.DeckInfo);
            continue;
          // 122 = (15 << 3) | 2 is the largest such key below 128, so field 15 is the last field
          // whose key fits in a single byte.
          case 122:
            if (instance.GetCards == null)
              instance.GetCards = GetCardsRespon.DeserializeLengthDelimited(stream);
            else
              GetCardsRespon.DeserializeLengthDelimited(stream, instance.GetCards);
            continue;
        }
        // Any other byte is the first byte of a key, and ReadKey reads any further varint bytes. A
        // one-byte key with an unexpected wire type also lands here; field 6 sent as a varint
        // (byte 48) is one example.
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        // Field number 0 is not valid in protocol buffers, so a key that decodes to it means
        // reading is out of step with the data.
        if (key.Field == 0)
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        // Fields 16 and up have two-byte keys, so they are matched here by field number.
        if (key.WireType == Wire.LengthDelimited)
        {
          // Only length-delimited keys reach this switch. A listed field sent with another wire
          // type, or any unlisted field such as 24, drops to SkipKey and is not kept.
          switch (key.Field)
          {
            // Field 20 arrives as bytes 162, 1: the low seven bits of 162 give 34 and the 1 adds
            // 128, so the key is 162 = (20 << 3) | 2.
            case 20:
              if (instance.GetName == null)
                instance.GetName = GetPlayerFullNameRsp.DeserializeLengthDelimited(stream);
              else
                GetPlayerFullNameRsp.DeserializeLengthDelimited(stream, instance.GetName);
              continue;
            case 21:
              if (instance.GetAcid == null)
                instance.GetAcid = GetAccountIdRsp.DeserializeLengthDelimited(stream);
              else
                GetAccountIdRsp.DeserializeLengthDelimited(stream, instance.GetAcid);
              continue;
            case 22:
              if (instance.GetWindowSize == null)
                instance.GetWindowSize = GetWindowSizeRsp.DeserializeLengthDelimited(stream);
              else
                GetWindowSizeRsp.DeserializeLengthDelimited(stream, instance.GetWindowSize);
              continue;
            case 23:
              if (instance.GetScene == null)
                instance.GetScene = GetGameSceneRsp.DeserializeLengthDelimited(stream);
              else
                GetGameSceneRsp.DeserializeLengthDelimited(stream, instance.GetScene);
              continue;
            case 25:
              if (instance.GetVersion == null)
                instance.GetVersion = GetVersionRsp.DeserializeLengthDelimited(stream);
              else
                GetVersionRsp.DeserializeLengthDelimited(stream, instance.GetVersion);
              continue;
          }
        }
        // Skipping by wire type lets a reply that carries fields this class does not know still
        // parse.
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static void Serialize(Stream stream, ResponMsg instance)
    {
      // One scratch stream from the shared pool is reused for every payload in turn.
      MemoryStream msField = ProtocolParser.Stack.Pop();
      // Result is written even when false, as bytes 8, 0, so every serialized reply carries it.
      stream.WriteByte(8);
      ProtocolParser.WriteBool(stream, instance.Result);
      if (instance.GetUiInfo != null)
      {
        stream.WriteByte(50);
        // Clearing first is needed, or this payload would follow the previous one's bytes and its
        // length prefix would count both.
        msField.SetLength(0);
        GetUIInfoRsp.Serialize(msField, instance.GetUiInfo);
        // The payload is built in msField first because its varint length prefix has to be written
        // before its bytes.
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        // GetBuffer returns the whole backing array, which may be longer than the data, so only
        // length bytes are copied.
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.ListDeck != null)
      {
        stream.WriteByte(58);
        msField.SetLength(0);
        ListDecksRespon.Serialize(msField, instance.ListDeck);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.DeckInfo != null)
      {
        stream.WriteByte(66);
        msField.SetLength(0);
        DeckInfoRespon.Serialize(msField, instance.DeckInfo);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.GetCards != null)
      {
        stream.WriteByte(122);
        msField.SetLength(0);
        GetCardsRespon.Serialize(msField, instance.GetCards);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.GetName != null)
      {
        // Field 20: (20 << 3) | 2 = 162, written as 162 followed by 1.
        stream.WriteByte(162);
        stream.WriteByte(1);
        msField.SetLength(0);
        GetPlayerFullNameRsp.Serialize(msField, instance.GetName);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.GetAcid != null)
      {
        // A key from 128 to 255 takes two varint bytes: the first equals the key itself, with its
        // high bit already set, and the second is 1. So 170, 178, 186 and 202 are the keys of
        // fields 21, 22, 23 and 25.
        stream.WriteByte(170);
        stream.WriteByte(1);
        msField.SetLength(0);
        GetAccountIdRsp.Serialize(msField, instance.GetAcid);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.GetWindowSize != null)
      {
        stream.WriteByte(178);
        stream.WriteByte(1);
        msField.SetLength(0);
        GetWindowSizeRsp.Serialize(msField, instance.GetWindowSize);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.GetScene != null)
      {
        stream.WriteByte(186);
        stream.WriteByte(1);
        msField.SetLength(0);
        GetGameSceneRsp.Serialize(msField, instance.GetScene);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      if (instance.GetVersion != null)
      {
        stream.WriteByte(202);
        stream.WriteByte(1);
        msField.SetLength(0);
        GetVersionRsp.Serialize(msField, instance.GetVersion);
        uint length = (uint)msField.Length;
        ProtocolParser.WriteUInt32(stream, length);
        stream.Write(msField.GetBuffer(), 0, (int)length);
      }
      // Pushing back returns the scratch stream to the pool for later Serialize calls.
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(ResponMsg instance)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        Serialize(ms, instance);
        // ToArray copies just the written bytes, unlike the GetBuffer used in Serialize.
        return ms.ToArray();
      }
    }
  }
}
