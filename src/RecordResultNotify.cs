/*
 * Reads and writes a two-field protobuf message: a bool Result as field 1 and an optional string
 * Path as field 2. Each Deserialize overload creates or takes an instance and hands the stream to
 * one of three loops, which differ only in where they stop: at the end of the stream, at a varint
 * length prefix read first, or at a length the caller supplies. Keys the loops do not know are
 * skipped by wire type. Serialize writes Result every time and Path only when it is set, and the
 * length-delimited writer puts the byte count of that output in front.
 */
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[global::System.Serializable]
	public class RecordResultNotify
	{
		public RecordResultNotify()
		{
		}

		public bool Result { get; set; }
		public string Path { get; set; }
		public static RecordResultNotify Deserialize(System.IO.Stream stream)
		{
			RecordResultNotify instance = new RecordResultNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static RecordResultNotify DeserializeLengthDelimited(System.IO.Stream stream)
		{
			RecordResultNotify instance = new RecordResultNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static RecordResultNotify DeserializeLength(System.IO.Stream stream, int length)
		{
			RecordResultNotify instance = new RecordResultNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static RecordResultNotify Deserialize(byte[] buffer)
		{
			RecordResultNotify instance = new RecordResultNotify();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills an existing instance, so any field missing from the buffer keeps the value it
		/// already had.
		/// </summary>
		public static RecordResultNotify Deserialize(byte[] buffer, RecordResultNotify instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static RecordResultNotify Deserialize(System.IO.Stream stream, RecordResultNotify instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Key 8 is field 1 as a varint, (1 << 3) | 0, and 18 is field 2 as a
				// length-prefixed string, (2 << 3) | 2. These single-byte keys are matched
				// directly, and every other byte goes through ReadKey, which also handles keys
				// longer than one byte.
				switch (keyByte)
				{
					case 8:
						instance.Result = ProtocolParser.ReadBool(stream);
						continue;

					case 18:
						instance.Path = ProtocolParser.ReadString(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						// This break leaves only the switch, so the while loop goes on to read the
						// next key byte.
						break;
				}
			}
			return instance;
		}

		public static RecordResultNotify DeserializeLengthDelimited(System.IO.Stream stream, RecordResultNotify instance)
		{
			// The varint prefix is added to the current Position, giving the offset where this
			// message must end rather than a count of bytes still to read.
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
						instance.Result = ProtocolParser.ReadBool(stream);
						continue;

					case 18:
						instance.Path = ProtocolParser.ReadString(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static RecordResultNotify DeserializeLength(System.IO.Stream stream, int length, RecordResultNotify instance)
		{
			// Here the caller supplies the body length: with Position at 10 and a length of 3, the
			// loop stops once Position reaches 13.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.Result = ProtocolParser.ReadBool(stream);
						continue;

					case 18:
						instance.Path = ProtocolParser.ReadString(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			// The check demands exact equality, so a Path whose bytes run past the limit throws
			// even though the loop has already stopped.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static void Serialize(System.IO.Stream stream, RecordResultNotify instance)
		{
			var ms = ProtocolParser.Stack.Pop();
			// Result is written even when false, so every serialized message starts with the two
			// bytes 8, 0 or 8, 1.
			stream.WriteByte(8);
			ProtocolParser.WriteBool(stream, instance.Result);

			// A null Path is left out of the output, and reading such a message back leaves Path
			// null.
			if (instance.Path != null)
			{
				stream.WriteByte(18);
				ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Path));
			}

			ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(RecordResultNotify instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, RecordResultNotify instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}

}
