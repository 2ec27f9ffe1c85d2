/*
 * Defines a message type with no fields and its protobuf conversions. Every read path skips
 * whatever fields it finds and returns an empty instance, and every write path emits nothing
 * beyond an optional zero-length prefix. Errors still surface for a zero field number, end of
 * stream inside a bounded read, or overrunning a bounded read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[System.Serializable]
	public class DrawRsp
	{
		
		public static DrawRsp Deserialize(Stream stream)
		{
			var instance = new DrawRsp();
			Deserialize(stream, instance);
			return instance;
		}

		public static DrawRsp DeserializeLengthDelimited(Stream stream)
		{
			var instance = new DrawRsp();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static DrawRsp DeserializeLength(Stream stream, int length)
		{
			var instance = new DrawRsp();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static DrawRsp Deserialize(byte[] buffer)
		{
			var instance = new DrawRsp();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static DrawRsp Deserialize(byte[] buffer, DrawRsp instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Unbounded read. It stops only at end of stream, skipping every field encountered.
		/// </summary>
		public static DrawRsp Deserialize(Stream stream, DrawRsp instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;

				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			return instance;
		}

		/// <summary>
		/// Reads the varint size prefix and then skips fields until that many bytes are consumed. A
		/// prefix of 0 returns immediately.
		/// </summary>
		public static DrawRsp DeserializeLengthDelimited(Stream stream, DrawRsp instance)
		{
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				
				var key = ProtocolParser.ReadKey((byte)keyByte, stream);
				if (key.Field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				ProtocolParser.SkipKey(stream, key);
			}
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		/// <summary>
		/// The caller sets the bound. Skipped values that cross it cause the Read past max limit
		/// error.
		/// </summary>
		public static DrawRsp DeserializeLength(Stream stream, int length, DrawRsp instance)
		{
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				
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
		/// No fields exist, so the stream is left untouched.
		/// </summary>
		public static void Serialize(Stream stream, DrawRsp instance)
		{
			var msField0 = ProtocolParser.Stack.Pop();
			ProtocolParser.Stack.Push(msField0);
			return;
		}

		public static byte[] SerializeToBytes(DrawRsp instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// With an empty body, this writes just the varint 0.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, DrawRsp instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}

}
