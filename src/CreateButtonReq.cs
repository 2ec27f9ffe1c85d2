/*
 * Holds a request with four integers and two strings, and converts it to and from protobuf wire
 * format. Every Deserialize overload ends in one of three loops that differ only in where they
 * stop: at end of stream, at the end given by a length prefix, or at a length the caller passes.
 * Each loop reads a key, stores the known fields and skips unknown ones. Serialize writes all six
 * fields in field order. SerializeToBytes and SerializeLengthDelimited build on Serialize, and the
 * length-delimited writer produces exactly what DeserializeLengthDelimited reads.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[System.Serializable]
	public class CreateButtonReq
	{
		
		/// <summary>
		/// Field 1 on the wire. X, Y, Width and Height (fields 1 to 4) are plain varint integers,
		/// and Path and Name (fields 5 and 6) are length-delimited strings.
		/// </summary>
		public int X { get; set; }

		public int Y { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public string Path { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Treats everything from the current position to the end of the stream as one message, so
		/// trailing data from another message would be merged into this one.
		/// </summary>
		public static CreateButtonReq Deserialize(Stream stream)
		{
			var instance = new CreateButtonReq();
			Deserialize(stream, instance);
			return instance;
		}

		public static CreateButtonReq DeserializeLengthDelimited(Stream stream)
		{
			var instance = new CreateButtonReq();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static CreateButtonReq DeserializeLength(Stream stream, int length)
		{
			var instance = new CreateButtonReq();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static CreateButtonReq Deserialize(byte[] buffer)
		{
			var instance = new CreateButtonReq();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fields missing from the buffer keep whatever values the passed instance already held. A
		/// field that appears twice keeps its last value.
		/// </summary>
		public static CreateButtonReq Deserialize(byte[] buffer, CreateButtonReq instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Loops until ReadByte returns -1, so end of stream is the only normal way out. A stream
		/// ending partway through a value is left to the ProtocolParser read calls.
		/// </summary>
		public static CreateButtonReq Deserialize(Stream stream, CreateButtonReq instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;

				// Single-byte keys are matched directly as (field << 3) | wire type. For example,
				// 8 is field 1 varint, 32 is field 4 varint, and 42 is field 5 length-delimited.
				// The continue statements restart the while loop, not the switch.
				switch (keyByte)
				{
					case 8:
						// The cast keeps only the low 32 bits. So -1, which is written as the
						// ulong 0xFFFFFFFFFFFFFFFF, comes back as -1.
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
					case 42:
						instance.Path = ProtocolParser.ReadString(stream);
						continue;
					case 50:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
				}
				// Any other key byte, including multi-byte keys or a known field sent with an
				// unexpected wire type, is decoded in full and its value skipped according to its
				// wire type.
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				// Protobuf field numbers start at 1, so a zero field means the reader is
				// misaligned with the data.
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		public static CreateButtonReq DeserializeLengthDelimited(Stream stream, CreateButtonReq instance)
		{
			// The varint prefix gives the body size, which is turned into an absolute end offset.
			// For example, with the position at 3 after the prefix and a prefix value of 20,
			// reading stops at 23. This needs a stream that reports Position.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				// Inside a bounded message, end of stream means the data was cut short, so it is
				// an error rather than a normal stop.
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
					case 42:
						instance.Path = ProtocolParser.ReadString(stream);
						continue;
					case 50:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
				}
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			// A value that runs past the end offset leaves Position beyond it. For example, with
			// an end of 23 and Position finishing at 25, this throws instead of returning.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static CreateButtonReq DeserializeLength(Stream stream, int length, CreateButtonReq instance)
		{
			// Same bounds as the length-delimited reader, but the caller supplies the size and no
			// prefix is read from the stream.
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
					case 42:
						instance.Path = ProtocolParser.ReadString(stream);
						continue;
					case 50:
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

		public static void Serialize(Stream stream, CreateButtonReq instance)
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
			// By the time this check throws, the four integer fields have already been written to
			// the stream.
			if(instance.Path == null)
				throw new ArgumentNullException("Path", "Required by proto specification.");
			stream.WriteByte(42);
			// Encodes Path as UTF-8 and writes it as a length-delimited value.
			ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Path));
			if(instance.Name == null)
				throw new ArgumentNullException("Name", "Required by proto specification.");
			stream.WriteByte(50);
			ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.Name));
			ProtocolParser.Stack.Push(msField0);
			return;
		}

		public static byte[] SerializeToBytes(CreateButtonReq instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Serializes into a buffer first so the byte count is known, then writes that count as a
		/// varint ahead of the body.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, CreateButtonReq instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}

}
