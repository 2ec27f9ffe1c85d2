/*
 * Reads and writes a protocol buffers message that carries no fields. Deserializing only steps
 * past whatever keys are present, and serializing emits nothing. Three loops do the reading: one
 * goes to the end of the stream, one is bounded by a varint length prefix, and one is bounded by a
 * length argument. The byte-array overloads wrap the array in a disposed MemoryStream.
 * SerializeLengthDelimited prefixes the body with its byte count.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[Serializable]
	public class ReplayStopRespon
	{

		public static ReplayStopRespon Deserialize(Stream stream)
		{
			ReplayStopRespon instance = new ReplayStopRespon();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReplayStopRespon DeserializeLengthDelimited(Stream stream)
		{
			ReplayStopRespon instance = new ReplayStopRespon();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReplayStopRespon DeserializeLength(Stream stream, int length)
		{
			ReplayStopRespon instance = new ReplayStopRespon();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ReplayStopRespon Deserialize(byte[] buffer)
		{
			ReplayStopRespon instance = new ReplayStopRespon();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReplayStopRespon Deserialize(byte[] buffer, ReplayStopRespon instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// The instance is returned untouched. The loop only validates and skips keys until
		/// ReadByte reports the end of the stream.
		/// </summary>
		public static ReplayStopRespon Deserialize(Stream stream, ReplayStopRespon instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					default:
						// Field 0 cannot occur in a valid key, so it signals a misaligned stream.
						// Any other field, whatever its wire type, is skipped.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
		
			
			return instance;
		}

		public static ReplayStopRespon DeserializeLengthDelimited(Stream stream, ReplayStopRespon instance)
		{
			// The varint prefix gives the body size. An empty encoded message has prefix 0, so
			// nothing further is read.
			long length = ProtocolParser.ReadUInt32(stream);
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
				}
			}
			// Position must land exactly on limit; a value that ran past the end of the body is
			// rejected.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}

		public static ReplayStopRespon DeserializeLength(Stream stream, int length, ReplayStopRespon instance)
		{
			// The caller supplies the bound instead of the stream. Running out of bytes before the
			// limit throws EndOfStreamException.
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
				}
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}

		public static void Serialize(Stream stream, ReplayStopRespon instance)
		{
			// The pop is matched by a push so the shared stack keeps its count; the body is empty.
			var msField = ProtocolParser.Stack.Pop();

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ReplayStopRespon instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ReplayStopRespon instance)
		{
			// The serialized body is empty, so this writes a lone zero byte as the length.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}
	
}
