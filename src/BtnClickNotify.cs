/*
 * Converts a message with a single required text field, Name, to and from the protobuf wire
 * format. Every Deserialize overload either creates an instance or fills one the caller passes in.
 * Each one ends in one of three loops, which differ only in where they stop: at the end of the
 * stream, at a varint length prefix read first, or at a length the caller gives. Serialize writes
 * the field bytes. SerializeToBytes captures them in a memory buffer, and SerializeLengthDelimited
 * writes the varint byte count of that buffer before it, so DeserializeLengthDelimited can find
 * where the message ends.
 */
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[global::System.Serializable]
	public class BtnClickNotify
	{
		public BtnClickNotify()
		{
		}

		public string Name { get; set; }
		public static BtnClickNotify Deserialize(System.IO.Stream stream)
		{
			BtnClickNotify instance = new BtnClickNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static BtnClickNotify DeserializeLengthDelimited(System.IO.Stream stream)
		{
			BtnClickNotify instance = new BtnClickNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static BtnClickNotify DeserializeLength(System.IO.Stream stream, int length)
		{
			BtnClickNotify instance = new BtnClickNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static BtnClickNotify Deserialize(byte[] buffer)
		{
			BtnClickNotify instance = new BtnClickNotify();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fills the given instance, so a buffer without field 1 leaves the Name it already had.
		/// </summary>
		public static BtnClickNotify Deserialize(byte[] buffer, BtnClickNotify instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reads key bytes until ReadByte returns -1, so the message is taken to run to the end of
		/// the stream. A Name that appears twice keeps the last value, and a stream with no Name
		/// leaves it null.
		/// </summary>
		public static BtnClickNotify Deserialize(System.IO.Stream stream, BtnClickNotify instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				// Key byte 10 is field 1 with wire type 2, that is (1 << 3) | 2, a length-prefixed
				// UTF-8 string. Any other byte is decoded by ReadKey as a full varint key, and its
				// value is skipped according to its wire type.
				if (keyByte == 10)
				{
					instance.Name = ProtocolParser.ReadString(stream);
					continue;
				}

				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static BtnClickNotify DeserializeLengthDelimited(System.IO.Stream stream, BtnClickNotify instance)
		{
			// The prefix becomes an absolute end offset. For example, a prefix of 4 read when
			// Position has reached 1 gives a limit of 5.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				if (keyByte == 10)
				{
					instance.Name = ProtocolParser.ReadString(stream);
					continue;
				}

				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			// A string whose length runs past the limit leaves Position beyond it, so the method
			// throws here instead of returning a message that swallowed bytes of the next one.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static BtnClickNotify DeserializeLength(System.IO.Stream stream, int length, BtnClickNotify instance)
		{
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				if (keyByte == 10)
				{
					instance.Name = ProtocolParser.ReadString(stream);
					continue;
				}

				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static void Serialize(System.IO.Stream stream, BtnClickNotify instance)
		{
			var ms = ProtocolParser.Stack.Pop();
			if (instance.Name == null)
				throw new System.ArgumentNullException("Name", "Required by proto specification.");
			stream.WriteByte(10);
			// WriteBytes writes the byte count before the UTF-8 bytes, so the Name "ok" goes out
			// as 10, 2, 'o', 'k', four bytes in all.
			ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Name));

			ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(BtnClickNotify instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(System.IO.Stream stream, BtnClickNotify instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}

}
