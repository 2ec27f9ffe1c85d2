/*
 * Reads and writes a protocol buffers message holding a UTF-8 path, a signed round and an unsigned
 * user value, using the SilentOrbit ProtocolParser helpers. The Deserialize overloads all lead to
 * one of three readers. One reads to the end of the stream, one reads after a varint length
 * prefix, and one stops at a length the caller gives. SerializeLengthDelimited writes the
 * Serialize body with its byte count in front.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using System.Text;

namespace Elrevex
{
	[Serializable]
	public class ReplayRequest
	{
		//Path = 1
		public string Path { get; set; }

		//Round = 2
		public int Round { get; set; }

		//UserData = 3
		public uint UserData { get; set; }

		public static ReplayRequest Deserialize(Stream stream)
		{
			ReplayRequest instance = new ReplayRequest();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReplayRequest DeserializeLengthDelimited(Stream stream)
		{
			ReplayRequest instance = new ReplayRequest();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReplayRequest DeserializeLength(Stream stream, int length)
		{
			ReplayRequest instance = new ReplayRequest();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		/// <summary>
		/// The MemoryStream is disposed once parsing ends, and the whole array is parsed as one
		/// message with no length prefix.
		/// </summary>
		public static ReplayRequest Deserialize(byte[] buffer)
		{
			ReplayRequest instance = new ReplayRequest();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReplayRequest Deserialize(byte[] buffer, ReplayRequest instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills the given instance, so fields missing from the stream keep their old values and a
		/// repeated field ends with its last value. Reading stops only at the end of the stream.
		/// </summary>
		public static ReplayRequest Deserialize(Stream stream, ReplayRequest instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				// Each case is a whole one-byte key, which is the field number times eight plus
				// the wire type: 10 is field 1 length-delimited, 16 is field 2 varint and 24 is
				// field 3 varint.
				switch (keyByte)
				{
					// Any other byte starts a key that may run longer. Field 0 is never valid, and
					// unknown fields are skipped according to their wire type.
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
					case 10:
						instance.Path = ProtocolParser.ReadString(stream);
						continue;
					case 16:
						// Casting the 64-bit varint down keeps negative rounds: -1 is written as
						// 0xFFFFFFFFFFFFFFFF, and its low 32 bits read back as -1.
						instance.Round = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;
				}
			}
		
			
			return instance;
		}

		public static ReplayRequest DeserializeLengthDelimited(Stream stream, ReplayRequest instance)
		{
			long length = ProtocolParser.ReadUInt32(stream);
			// The stream must report Position; limit is the first byte past this message.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
					case 10:
						instance.Path = ProtocolParser.ReadString(stream);
						continue;
					case 16:
						instance.Round = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;
				}
			}
			// A value that ran past the limit leaves Position beyond it, and that is rejected
			// here.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}

		public static ReplayRequest DeserializeLength(Stream stream, int length, ReplayRequest instance)
		{
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				switch (keyByte)
				{
					default:
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
					case 10:
						instance.Path = ProtocolParser.ReadString(stream);
						continue;
					case 16:
						instance.Round = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;
				}
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}

		public static void Serialize(Stream stream, ReplayRequest instance)
		{
			var msField = ProtocolParser.Stack.Pop();

			// A null Path throws before anything is written to the stream.
			if (instance.Path == null)
				throw new ArgumentNullException("Path", "Required by proto specification.");
			// All three fields are written every time, zeros included: Path "ab", Round 3 and
			// UserData 0 give 0A 02 61 62 10 03 18 00.
			stream.WriteByte(0xa);
			ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Path));
			stream.WriteByte(0x10);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Round);
			stream.WriteByte(0x18);
			ProtocolParser.WriteUInt32(stream, instance.UserData);

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ReplayRequest instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The body is built first because its length prefix comes before it; the example above
		/// becomes 08 followed by those eight bytes.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, ReplayRequest instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}
	
}
