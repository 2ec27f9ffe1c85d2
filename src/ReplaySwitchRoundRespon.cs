/*
 * Reads and writes a protocol buffers message with no fields. Parsing only validates key numbers
 * and skips their values, and serializing yields an empty body. The Deserialize overloads reach
 * one of three loops: one runs to the end of the stream, one is bounded by a leading varint
 * length, and one is bounded by a length the caller passes. Each returns the same instance it
 * filled. SerializeLengthDelimited writes a zero-byte body behind its varint length.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[Serializable]
	public class ReplaySwitchRoundRespon
	{

		public static ReplaySwitchRoundRespon Deserialize(Stream stream)
		{
			ReplaySwitchRoundRespon instance = new ReplaySwitchRoundRespon();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReplaySwitchRoundRespon DeserializeLengthDelimited(Stream stream)
		{
			ReplaySwitchRoundRespon instance = new ReplaySwitchRoundRespon();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReplaySwitchRoundRespon DeserializeLength(Stream stream, int length)
		{
			ReplaySwitchRoundRespon instance = new ReplaySwitchRoundRespon();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ReplaySwitchRoundRespon Deserialize(byte[] buffer)
		{
			ReplaySwitchRoundRespon instance = new ReplaySwitchRoundRespon();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReplaySwitchRoundRespon Deserialize(byte[] buffer, ReplaySwitchRoundRespon instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Keys are read until ReadByte returns -1, so this reader consumes the rest of the stream;
		/// nothing is stored on the instance.
		/// </summary>
		public static ReplaySwitchRoundRespon Deserialize(Stream stream, ReplaySwitchRoundRespon instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					default:
						// A key can be longer than its first byte, so ReadKey is given that byte
						// and the stream. Field 0 throws, and all other fields are skipped.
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

		public static ReplaySwitchRoundRespon DeserializeLengthDelimited(Stream stream, ReplaySwitchRoundRespon instance)
		{
			// The varint length limits how far this message reads. A prefix of 0, as this type
			// writes, ends reading at once.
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
			// Ending exactly on limit is required; overshooting it through a skipped value throws.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}

		public static ReplaySwitchRoundRespon DeserializeLength(Stream stream, int length, ReplaySwitchRoundRespon instance)
		{
			// The length comes from the caller, and the stream must support Position.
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

		public static void Serialize(Stream stream, ReplaySwitchRoundRespon instance)
		{
			// Pushing back what was popped keeps ProtocolParser.Stack unchanged; no field bytes
			// exist to write.
			var msField = ProtocolParser.Stack.Pop();

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ReplaySwitchRoundRespon instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ReplaySwitchRoundRespon instance)
		{
			// SerializeToBytes returns an empty array here, so the output is the single byte 00.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}
	
}
