/*
 * Holds a request with five integers and converts it to and from protobuf wire format, with no
 * string fields. Deserialize reads to end of stream, DeserializeLengthDelimited reads a varint
 * size prefix first, and DeserializeLength uses a size from the caller. All three share one loop
 * that stores known fields and skips the rest. Serialize writes every field, and the
 * length-delimited writer produces the prefix and body that DeserializeLengthDelimited expects.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[System.Serializable]
	public class DrawReq
	{
		
		public int X { get; set; }

		public int Y { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public int Size { get; set; }

		/// <summary>
		/// Returns a fresh instance. Fields not present in the data stay at 0.
		/// </summary>
		public static DrawReq Deserialize(Stream stream)
		{
			var instance = new DrawReq();
			Deserialize(stream, instance);
			return instance;
		}

		public static DrawReq DeserializeLengthDelimited(Stream stream)
		{
			var instance = new DrawReq();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static DrawReq DeserializeLength(Stream stream, int length)
		{
			var instance = new DrawReq();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static DrawReq Deserialize(byte[] buffer)
		{
			var instance = new DrawReq();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reuses the caller's instance, so values not found in the buffer are left unchanged.
		/// </summary>
		public static DrawReq Deserialize(byte[] buffer, DrawReq instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static DrawReq Deserialize(Stream stream, DrawReq instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;

				// All five fields are varints, so the keys are field << 3: 8, 16, 24, 32 and 40,
				// where 40 is field 5 (Size).
				switch (keyByte)
				{
					case 8:
						// The value is read as a ulong and truncated to its low 32 bits. This
						// restores a negative int that Serialize sign-extended to 64 bits.
						instance.X = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Y = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.Width = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.Height = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.Size = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}
				// Unknown fields are decoded and skipped according to their wire type, so data
				// with extra fields still parses.
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static DrawReq DeserializeLengthDelimited(Stream stream, DrawReq instance)
		{
			// Converts the prefix into an absolute end offset. For example, a position of 1 and a
			// prefix of 10 gives an end of 11.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.X = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Y = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.Width = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.Height = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.Size = (int)ProtocolParser.ReadUInt64(stream);
						continue;
				}
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			// Reached when the last value ended beyond the end offset, which means it overran into
			// the following data.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static DrawReq DeserializeLength(Stream stream, int length, DrawReq instance)
		{
			// The caller's length counts from the current position. A length of 0 reads nothing
			// and returns the instance unchanged.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.X = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.Y = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.Width = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 32:
						instance.Height = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 40:
						instance.Size = (int)ProtocolParser.ReadUInt64(stream);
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

		/// <summary>
		/// Writes all five fields in field order with no default-value skipping. For example, an
		/// all-zero instance still produces ten bytes, each key followed by a one-byte zero varint.
		/// </summary>
		public static void Serialize(Stream stream, DrawReq instance)
		{
			var msField0 = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.X);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Y);
			stream.WriteByte(24);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Width);
			stream.WriteByte(32);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Height);
			stream.WriteByte(40);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Size);
			ProtocolParser.Stack.Push(msField0);
			return;
		}

		/// <summary>
		/// Serializes into a MemoryStream and returns its contents as a new array.
		/// </summary>
		public static byte[] SerializeToBytes(DrawReq instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Writes the body size as a varint and then the body, matching what
		/// DeserializeLengthDelimited reads back.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, DrawReq instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}

}
