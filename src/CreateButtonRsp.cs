/*
 * Defines a message type with no fields and its protobuf conversions. Reading consumes and
 * discards every field found, and writing produces no bytes. The overloads follow the same
 * three-way split as the request types: read to end of stream, read to a length prefix, or read to
 * a caller-given length.
 */
using System;
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[System.Serializable]
	public class CreateButtonRsp
	{
		
		public static CreateButtonRsp Deserialize(Stream stream)
		{
			var instance = new CreateButtonRsp();
			Deserialize(stream, instance);
			return instance;
		}

		public static CreateButtonRsp DeserializeLengthDelimited(Stream stream)
		{
			var instance = new CreateButtonRsp();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static CreateButtonRsp DeserializeLength(Stream stream, int length)
		{
			var instance = new CreateButtonRsp();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static CreateButtonRsp Deserialize(byte[] buffer)
		{
			var instance = new CreateButtonRsp();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static CreateButtonRsp Deserialize(byte[] buffer, CreateButtonRsp instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// With no known fields, every key goes through ReadKey and SkipKey. Any well-formed input
		/// therefore yields an empty instance, while a zero field number throws.
		/// </summary>
		public static CreateButtonRsp Deserialize(Stream stream, CreateButtonRsp instance)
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
		/// The body of a message from SerializeLengthDelimited is empty. Its prefix is 0, so the
		/// end equals the current position and the loop never runs.
		/// </summary>
		public static CreateButtonRsp DeserializeLengthDelimited(Stream stream, CreateButtonRsp instance)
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

		public static CreateButtonRsp DeserializeLength(Stream stream, int length, CreateButtonRsp instance)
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
		/// No fields exist, so nothing is written to the stream.
		/// </summary>
		public static void Serialize(Stream stream, CreateButtonRsp instance)
		{
			var msField0 = ProtocolParser.Stack.Pop();
			ProtocolParser.Stack.Push(msField0);
			return;
		}

		/// <summary>
		/// Always returns an empty array, because Serialize writes no bytes.
		/// </summary>
		public static byte[] SerializeToBytes(CreateButtonRsp instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Writes only a zero-length prefix followed by no body bytes.
		/// </summary>
		public static void SerializeLengthDelimited(Stream stream, CreateButtonRsp instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}

}
