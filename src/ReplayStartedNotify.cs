/*
 * Serializes a protobuf message with a uint UserData as field 1 and an int Round as field 2, both
 * encoded as varints. The Deserialize overloads either allocate an instance or fill a given one.
 * They read until the stream ends, until a varint length prefix is used up, or until a length the
 * caller gives is reached. Serialize writes both fields on every call, and the byte-array and
 * length-delimited writers both go through it.
 */
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[global::System.Serializable]
	public class ReplayStartedNotify
	{
		public ReplayStartedNotify()
		{
		}

		public uint UserData { get; set; }
		public int Round { get; set; }
		public static ReplayStartedNotify Deserialize(System.IO.Stream stream)
		{
			ReplayStartedNotify instance = new ReplayStartedNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReplayStartedNotify DeserializeLengthDelimited(System.IO.Stream stream)
		{
			ReplayStartedNotify instance = new ReplayStartedNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReplayStartedNotify DeserializeLength(System.IO.Stream stream, int length)
		{
			ReplayStartedNotify instance = new ReplayStartedNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ReplayStartedNotify Deserialize(byte[] buffer)
		{
			ReplayStartedNotify instance = new ReplayStartedNotify();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills the given instance in place, so fields not present in the buffer keep their
		/// current values.
		/// </summary>
		public static ReplayStartedNotify Deserialize(byte[] buffer, ReplayStartedNotify instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReplayStartedNotify Deserialize(System.IO.Stream stream, ReplayStartedNotify instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Key 8 is field 1 as a varint and 16 is field 2 as a varint, (2 << 3) | 0. Every
				// other key byte is read as a full key and its value is skipped.
				switch (keyByte)
				{
					case 8:
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;

					case 16:
						// Round is read as a 64-bit varint and cast to int, which keeps the low 32
						// bits under the default unchecked conversion. A Round of -1 is written as
						// the ten-byte varint of 0xFFFFFFFFFFFFFFFF, and truncating that value
						// gives -1 again.
						instance.Round = (int)ProtocolParser.ReadUInt64(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			return instance;
		}

		public static ReplayStartedNotify DeserializeLengthDelimited(System.IO.Stream stream, ReplayStartedNotify instance)
		{
			// The varint prefix plus the Position after it gives the absolute offset where the
			// message ends. For example, a prefix 4 read at Position 1 stops the loop at 5.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;

					case 16:
						instance.Round = (int)ProtocolParser.ReadUInt64(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			// Throws when a field ran beyond the computed end, even though the loop condition has
			// already ended reading.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static ReplayStartedNotify DeserializeLength(System.IO.Stream stream, int length, ReplayStartedNotify instance)
		{
			// The length comes from the caller rather than the stream, so the body starts exactly
			// at the current Position.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;

					case 16:
						instance.Round = (int)ProtocolParser.ReadUInt64(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static void Serialize(System.IO.Stream stream, ReplayStartedNotify instance)
		{
			var ms = ProtocolParser.Stack.Pop();
			// Both fields are value types, so there is no null check, and zeros are still written:
			// UserData 0 and Round 0 serialize as 8, 0, 16, 0.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.UserData);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Round);

			ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(ReplayStartedNotify instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The message is serialized into a buffer first so that its byte count can be written as a
		/// varint before the body.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, ReplayStartedNotify instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}

}
