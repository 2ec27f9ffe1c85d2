/*
 * Hand-written protocol-buffer message classes that turn these request and response objects into
 * bytes and back with the SilentOrbit ProtocolParser helpers. Each class has the same static entry
 * points: the overloads that create an instance forward to the ones that fill a given instance,
 * and those parse key bytes in a loop. The three parse modes differ only in where reading stops:
 * at end of stream, after a varint length prefix, or after a length the caller gives.
 * Serialization writes each known field as a one-byte key followed by a varint. Unknown fields are
 * read and skipped, so a message with extra fields still parses.
 */
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex {
  #region Messages
  /// <summary>
  /// An identifier split into two unsigned 64-bit halves, carried as field 1 (Lo) and field 2 (Hi),
  /// both varints.
  /// </summary>
  [global::System.Serializable]
  public class BNetId {
    /// <summary>
    /// 64位的low值
    /// </summary>
    public ulong Lo { get; set; }

    /// <summary>
    /// 64位的high值
    /// </summary>
    public ulong Hi { get; set; }

    /// <summary>
    /// Reads until the stream reports its end, so the stream must hold exactly one message; any
    /// trailing bytes would be parsed as more fields.
    /// </summary>
    public static BNetId Deserialize(Stream stream) {
      BNetId instance = new BNetId();
      Deserialize(stream, instance);
      return instance;
    }

    public static BNetId DeserializeLengthDelimited(Stream stream) {
      BNetId instance = new BNetId();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static BNetId DeserializeLength(Stream stream, int length) {
      BNetId instance = new BNetId();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    /// <summary>
    /// The whole array is treated as one message; an empty array yields an instance with Lo and Hi
    /// both 0.
    /// </summary>
    public static BNetId Deserialize(byte[] buffer) {
      BNetId instance = new BNetId();
      using (MemoryStream ms = new MemoryStream(buffer)) {
        Deserialize(ms, instance);
      }
      return instance;
    }

    /// <summary>
    /// Fills the caller's instance rather than a new one, so fields absent from the buffer keep
    /// their current values.
    /// </summary>
    public static BNetId Deserialize(byte[] buffer, BNetId instance) {
      using (MemoryStream ms = new MemoryStream(buffer)) {
        Deserialize(ms, instance);
      }
      return instance;
    }

    public static BNetId Deserialize(Stream stream, BNetId instance) {
      while (true) {
        // ReadByte returns -1 at end of stream, which is the only normal way out of this loop.
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          break;
        }
        switch (keyByte) {
          // Key byte 8 is field 1 with varint wire type (1 << 3 | 0) and 16 is field 2 (2 << 3 |
          // 0); a later duplicate overwrites the earlier value. The continue restarts the while
          // loop and bypasses the generic key handling below.
          case 8:
            instance.Lo = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Hi = ProtocolParser.ReadUInt64(stream);
            continue;
        }
        // Any other byte starts a general key; ReadKey may consume more varint bytes when the
        // field number needs them, then SkipKey discards the value according to its wire type.
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        // Field number 0 is never valid in this encoding, so it signals a corrupt or misaligned
        // stream.
        if (key.Field == 0) {
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        }
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static BNetId DeserializeLengthDelimited(Stream stream, BNetId instance) {
      // The varint prefix becomes an absolute end position, so the stream's Position must be
      // readable. Example: a prefix of 4 read from position 10 leaves Position at 11 and gives
      // limit 15.
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true) {
        if (stream.Position >= limit) {
          // Landing exactly on the limit ends the message; overshooting means the last field's
          // value ran past the declared length.
          if (stream.Position == limit) {
            break;
          }
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        // Unlike the unbounded mode, end of stream before the limit is an error here, because the
        // prefix promised more bytes.
        if (keyByte == -1) {
          throw new EndOfStreamException();
        }
        switch (keyByte) {
          case 8:
            instance.Lo = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Hi = ProtocolParser.ReadUInt64(stream);
            continue;
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0) {
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        }
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    /// <summary>
    /// Same bounded loop as the length-delimited form, but the caller supplies the byte count and
    /// no prefix is read; a length of 0 returns the instance untouched.
    /// </summary>
    public static BNetId DeserializeLength(Stream stream, int length, BNetId instance) {
      long limit = stream.Position + length;
      while (true) {
        if (stream.Position >= limit) {
          if (stream.Position == limit) {
            break;
          }
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          throw new EndOfStreamException();
        }
        switch (keyByte) {
          case 8:
            instance.Lo = ProtocolParser.ReadUInt64(stream);
            continue;
          case 16:
            instance.Hi = ProtocolParser.ReadUInt64(stream);
            continue;
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0) {
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        }
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    /// <summary>
    /// Both fields are written even when zero, so the output is never empty. Example: Lo = 1, Hi =
    /// 2 gives bytes 08 01 10 02.
    /// </summary>
    public static void Serialize(Stream stream, BNetId instance) {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      ProtocolParser.WriteUInt64(stream, instance.Lo);
      stream.WriteByte(16);
      ProtocolParser.WriteUInt64(stream, instance.Hi);
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(BNetId instance) {
      using (MemoryStream ms = new MemoryStream()) {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// The message is built in a separate buffer first, because its byte length must be known
    /// before the varint prefix is written. Example: the four bytes 08 01 10 02 go out as 04 08 01
    /// 10 02.
    /// </summary>
    public static void SerializeLengthDelimited(Stream stream, BNetId instance) {
      byte[] data = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)data.Length);
      stream.Write(data, 0, data.Length);
    }
  }

  /// <summary>
  /// Request with one signed field 1; -1 stands for no value, both as the constructor default and
  /// when the field is missing from parsed data.
  /// </summary>
  [global::System.Serializable]
  public class InitCommonServiceReq {
    public InitCommonServiceReq() {
      LastDeckid = -1L;
    }
    
    /// <summary>
    /// 上次使用的套牌id, 用于集换式卡牌库存信息记录
    /// </summary>
    public long LastDeckid { get; set; }

    public static InitCommonServiceReq Deserialize(Stream stream) {
      InitCommonServiceReq instance = new InitCommonServiceReq();
      Deserialize(stream, instance);
      return instance;
    }

    public static InitCommonServiceReq DeserializeLengthDelimited(Stream stream) {
      InitCommonServiceReq instance = new InitCommonServiceReq();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static InitCommonServiceReq DeserializeLength(Stream stream, int length) {
      InitCommonServiceReq instance = new InitCommonServiceReq();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static InitCommonServiceReq Deserialize(byte[] buffer) {
      InitCommonServiceReq instance = new InitCommonServiceReq();
      using (MemoryStream ms = new MemoryStream(buffer)) {
        Deserialize(ms, instance);
      }
      return instance;
    }

    public static InitCommonServiceReq Deserialize(byte[] buffer, InitCommonServiceReq instance) {
      using (MemoryStream ms = new MemoryStream(buffer)) {
        Deserialize(ms, instance);
      }
      return instance;
    }

    public static InitCommonServiceReq Deserialize(Stream stream, InitCommonServiceReq instance) {
      // Reset before parsing, so filling an existing instance from a message without field 1
      // leaves -1 rather than the earlier value.
      instance.LastDeckid = -1L;
      while (true) {
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          break;
        }
        if (keyByte == 8) {
          // The value travels as an unsigned varint and is cast back to long, which restores
          // negative numbers. Example: -1 is written as ulong 18446744073709551615, ten varint
          // bytes, and reads back as -1.
          instance.LastDeckid = (long)ProtocolParser.ReadUInt64(stream);
        } else {
          Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0) {
            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          }
          ProtocolParser.SkipKey(stream, key);
        }
      }
      return instance;
    }

    public static InitCommonServiceReq DeserializeLengthDelimited(Stream stream, InitCommonServiceReq instance) {
      instance.LastDeckid = -1L;
      // Same limit rule as the other length-delimited readers: stop exactly at the limit, throw if
      // a value crosses it.
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true) {
        if (stream.Position >= limit) {
          if (stream.Position == limit) {
            break;
          }
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          throw new EndOfStreamException();
        }
        if (keyByte == 8) {
          instance.LastDeckid = (long)ProtocolParser.ReadUInt64(stream);
        } else {
          Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0) {
            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          }
          ProtocolParser.SkipKey(stream, key);
        }
      }
      return instance;
    }

    public static InitCommonServiceReq DeserializeLength(Stream stream, int length, InitCommonServiceReq instance) {
      instance.LastDeckid = -1L;
      long limit = stream.Position + length;
      while (true) {
        if (stream.Position >= limit) {
          if (stream.Position == limit) {
            break;
          }
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          throw new EndOfStreamException();
        }
        if (keyByte == 8) {
          instance.LastDeckid = (long)ProtocolParser.ReadUInt64(stream);
        } else {
          Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0) {
            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          }
          ProtocolParser.SkipKey(stream, key);
        }
      }
      return instance;
    }

    public static void Serialize(Stream stream, InitCommonServiceReq instance) {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      stream.WriteByte(8);
      // The field is written even when it holds -1, so the output always carries it; a value of 5
      // gives bytes 08 05.
      ProtocolParser.WriteUInt64(stream, (ulong)instance.LastDeckid);
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(InitCommonServiceReq instance) {
      using (MemoryStream ms = new MemoryStream()) {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(Stream stream, InitCommonServiceReq instance) {
      byte[] data = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)data.Length);
      stream.Write(data, 0, data.Length);
    }
  }

  /// <summary>
  /// A response with no fields: parsing skips every key it meets, and serialization writes nothing.
  /// </summary>
  [global::System.Serializable]
  public class InitCommonServiceRsp {
    public static InitCommonServiceRsp Deserialize(Stream stream) {
      InitCommonServiceRsp instance = new InitCommonServiceRsp();
      Deserialize(stream, instance);
      return instance;
    }

    public static InitCommonServiceRsp DeserializeLengthDelimited(Stream stream) {
      InitCommonServiceRsp instance = new InitCommonServiceRsp();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static InitCommonServiceRsp DeserializeLength(Stream stream, int length) {
      InitCommonServiceRsp instance = new InitCommonServiceRsp();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static InitCommonServiceRsp Deserialize(byte[] buffer) {
      InitCommonServiceRsp instance = new InitCommonServiceRsp();
      using (MemoryStream ms = new MemoryStream(buffer)) {
        Deserialize(ms, instance);
      }
      return instance;
    }

    public static InitCommonServiceRsp Deserialize(byte[] buffer, InitCommonServiceRsp instance) {
      using (MemoryStream ms = new MemoryStream(buffer)) {
        Deserialize(ms, instance);
      }
      return instance;
    }

    public static InitCommonServiceRsp Deserialize(Stream stream, InitCommonServiceRsp instance) {
      while (true) {
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          break;
        }
        // With no known fields, every key goes through the generic read-and-skip path.
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0) {
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        }
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static InitCommonServiceRsp DeserializeLengthDelimited(Stream stream, InitCommonServiceRsp instance) {
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true) {
        if (stream.Position >= limit) {
          if (stream.Position == limit) {
            break;
          }
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          throw new EndOfStreamException();
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0) {
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        }
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    public static InitCommonServiceRsp DeserializeLength(Stream stream, int length, InitCommonServiceRsp instance) {
      long limit = stream.Position + length;
      while (true) {
        if (stream.Position >= limit) {
          if (stream.Position == limit) {
            break;
          }
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          throw new EndOfStreamException();
        }
        Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
        if (key.Field == 0) {
          throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
        }
        ProtocolParser.SkipKey(stream, key);
      }
      return instance;
    }

    /// <summary>
    /// Writes no bytes, so SerializeToBytes returns an empty array and SerializeLengthDelimited
    /// emits a single 00 length prefix.
    /// </summary>
    public static void Serialize(Stream stream, InitCommonServiceRsp instance) {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(InitCommonServiceRsp instance) {
      using (MemoryStream ms = new MemoryStream()) {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(Stream stream, InitCommonServiceRsp instance) {
      byte[] data = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)data.Length);
      stream.Write(data, 0, data.Length);
    }
  }

  /// <summary>
  /// Request carrying a repeated unsigned 32-bit field 1, encoded unpacked: each element gets its
  /// own key byte.
  /// </summary>
  [global::System.Serializable]
  public class WinMsgHookCfgSetupReq {
    public List<uint> Msgs { get; set; }

    public static WinMsgHookCfgSetupReq Deserialize(Stream stream) {
      WinMsgHookCfgSetupReq instance = new WinMsgHookCfgSetupReq();
      Deserialize(stream, instance);
      return instance;
    }

    public static WinMsgHookCfgSetupReq DeserializeLengthDelimited(Stream stream) {
      WinMsgHookCfgSetupReq instance = new WinMsgHookCfgSetupReq();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    public static WinMsgHookCfgSetupReq DeserializeLength(Stream stream, int length) {
      WinMsgHookCfgSetupReq instance = new WinMsgHookCfgSetupReq();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    public static WinMsgHookCfgSetupReq Deserialize(byte[] buffer) {
      WinMsgHookCfgSetupReq instance = new WinMsgHookCfgSetupReq();
      using (MemoryStream ms = new MemoryStream(buffer)) {
        Deserialize(ms, instance);
      }
      return instance;
    }

    public static WinMsgHookCfgSetupReq Deserialize(byte[] buffer, WinMsgHookCfgSetupReq instance) {
      using (MemoryStream ms = new MemoryStream(buffer)) {
        Deserialize(ms, instance);
      }
      return instance;
    }

    public static WinMsgHookCfgSetupReq Deserialize(Stream stream, WinMsgHookCfgSetupReq instance) {
      // A missing list is created, but an existing one is not cleared, so parsing into a reused
      // instance appends to the values it already holds.
      if (instance.Msgs == null) {
        instance.Msgs = new List<uint>();
      }
      while (true) {
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          break;
        }
        if (keyByte == 8) {
          // Each occurrence of field 1 adds one element in stream order, and duplicates are kept.
          // A packed form of field 1 (key byte 10) does not match here and goes through the
          // generic skip.
          instance.Msgs.Add(ProtocolParser.ReadUInt32(stream));
        } else {
          Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0) {
            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          }
          ProtocolParser.SkipKey(stream, key);
        }
      }
      return instance;
    }

    public static WinMsgHookCfgSetupReq DeserializeLengthDelimited(Stream stream, WinMsgHookCfgSetupReq instance) {
      if (instance.Msgs == null) {
        instance.Msgs = new List<uint>();
      }
      long limit = ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true) {
        if (stream.Position >= limit) {
          if (stream.Position == limit) {
            break;
          }
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          throw new EndOfStreamException();
        }
        if (keyByte == 8) {
          instance.Msgs.Add(ProtocolParser.ReadUInt32(stream));
        } else {
          Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0) {
            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          }
          ProtocolParser.SkipKey(stream, key);
        }
      }
      return instance;
    }

    public static WinMsgHookCfgSetupReq DeserializeLength(Stream stream, int length, WinMsgHookCfgSetupReq instance) {
      if (instance.Msgs == null) {
        instance.Msgs = new List<uint>();
      }
      long limit = stream.Position + length;
      while (true) {
        if (stream.Position >= limit) {
          if (stream.Position == limit) {
            break;
          }
          throw new ProtocolBufferException("Read past max limit");
        }
        int keyByte = stream.ReadByte();
        if (keyByte == -1) {
          throw new EndOfStreamException();
        }
        if (keyByte == 8) {
          instance.Msgs.Add(ProtocolParser.ReadUInt32(stream));
        } else {
          Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
          if (key.Field == 0) {
            throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          }
          ProtocolParser.SkipKey(stream, key);
        }
      }
      return instance;
    }

    /// <summary>
    /// A null list writes nothing, the same as an empty one. Example: Msgs [3, 300] gives 08 03 08
    /// AC 02, since 300 needs two varint bytes.
    /// </summary>
    public static void Serialize(Stream stream, WinMsgHookCfgSetupReq instance) {
      MemoryStream msField = ProtocolParser.Stack.Pop();
      if (instance.Msgs != null) {
        foreach (uint msg in instance.Msgs) {
          stream.WriteByte(8);
          ProtocolParser.WriteUInt32(stream, msg);
        }
      }
      ProtocolParser.Stack.Push(msField);
    }

    public static byte[] SerializeToBytes(WinMsgHookCfgSetupReq instance) {
      using (MemoryStream ms = new MemoryStream()) {
        Serialize(ms, instance);
        return ms.ToArray();
      }
    }

    public static void SerializeLengthDelimited(Stream stream, WinMsgHookCfgSetupReq instance) {
      byte[] data = SerializeToBytes(instance);
      ProtocolParser.WriteUInt32(stream, (uint)data.Length);
      stream.Write(data, 0, data.Length);
    }
  }
  #endregion
}
