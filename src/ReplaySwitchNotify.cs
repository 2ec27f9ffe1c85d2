/*
 * Handles the wire format of a protobuf message with a uint UserData as field 1 and an int Round
 * as field 2, both varints. Entry points either construct a new instance or fill one the caller
 * passes in. Each one funnels into a loop that stops at the end of the stream, at the end of a
 * varint length prefix, or at a caller-given length. Serialize emits both fields on every call,
 * and the byte-array and size-prefixed writers build on it.
 */
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[global::System.Serializable]
	public class ReplaySwitchNotify
	{
		public ReplaySwitchNotify()
		{
		}

		public uint UserData { get; set; }
		public int Round { get; set; }
		public static ReplaySwitchNotify Deserialize(System.IO.Stream stream)
		{
			ReplaySwitchNotify instance = new ReplaySwitchNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReplaySwitchNotify DeserializeLengthDelimited(System.IO.Stream stream)
		{
			ReplaySwitchNotify instance = new ReplaySwitchNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReplaySwitchNotify DeserializeLength(System.IO.Stream stream, int length)
		{
			ReplaySwitchNotify instance = new ReplaySwitchNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ReplaySwitchNotify Deserialize(byte[] buffer)
		{
			ReplaySwitchNotify instance = new ReplaySwitchNotify();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Writes into the caller's instance, so fields the buffer omits keep whatever values they
		/// already held.
		/// </summary>
		public static ReplaySwitchNotify Deserialize(byte[] buffer, ReplaySwitchNotify instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReplaySwitchNotify Deserialize(System.IO.Stream stream, ReplaySwitchNotify instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// The two known keys are single bytes, 8 for field 1 and 16 for field 2, both with
				// wire type 0. A repeated key simply overwrites the property, so the last
				// occurrence wins.
				switch (keyByte)
				{
					case 8:
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;

					case 16:
						// The cast from the 64-bit read keeps only the low 32 bits. This matches
						// Serialize's widening of Round to ulong, so negative rounds round-trip:
						// -2 goes out as 0xFFFFFFFFFFFFFFFE and comes back as -2.
						instance.Round = (int)ProtocolParser.ReadUInt64(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						// A decoded field number of 0 cannot come from a valid key, so the read is
						// abandoned here.
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			return instance;
		}

		public static ReplaySwitchNotify DeserializeLengthDelimited(System.IO.Stream stream, ReplaySwitchNotify instance)
		{
			// The prefix counts bytes after itself, so adding Position turns it into the stop
			// offset. For example, a prefix of 6 read at Position 2 ends the message at 8.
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
			// Any overrun past the prefix's range, such as a varint that runs over the end, is
			// reported as an error rather than accepted.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static ReplaySwitchNotify DeserializeLength(System.IO.Stream stream, int length, ReplaySwitchNotify instance)
		{
			// The caller passes the body length directly, so the limit is the current Position
			// plus that length, with no prefix to read.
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

		public static void Serialize(System.IO.Stream stream, ReplaySwitchNotify instance)
		{
			var ms = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.UserData);
			// Round is widened to ulong before writing, so a negative value takes ten varint bytes
			// while a positive one such as 5 takes one byte.
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Round);

			ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(ReplaySwitchNotify instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Serializing to a byte array first gives the exact body size, which is written as a
		/// varint ahead of the body.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, ReplaySwitchNotify instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}

}
