/*
 * Reads and writes a protocol buffers message with no declared fields. Any incoming keys are
 * decoded, checked and skipped, and serializing writes an empty body. Byte arrays and streams are
 * read by three loops: one to the end of the stream, one bounded by a leading varint length, and
 * one bounded by a length the caller passes. SerializeLengthDelimited runs Serialize into memory
 * and writes the resulting count, here always 0, before it.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[Serializable]
	public class ReplayStopRequest
	{

		public static ReplayStopRequest Deserialize(Stream stream)
		{
			ReplayStopRequest instance = new ReplayStopRequest();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReplayStopRequest DeserializeLengthDelimited(Stream stream)
		{
			ReplayStopRequest instance = new ReplayStopRequest();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReplayStopRequest DeserializeLength(Stream stream, int length)
		{
			ReplayStopRequest instance = new ReplayStopRequest();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ReplayStopRequest Deserialize(byte[] buffer)
		{
			ReplayStopRequest instance = new ReplayStopRequest();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReplayStopRequest Deserialize(byte[] buffer, ReplayStopRequest instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// The loop ends only when ReadByte returns -1, so any bytes following this message in the
		/// stream are consumed as its own fields.
		/// </summary>
		public static ReplayStopRequest Deserialize(Stream stream, ReplayStopRequest instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					default:
						// The key is decoded from this byte and any bytes after it. Field 0 means
						// the stream is out of step and throws; other fields are skipped by wire
						// type.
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

		public static ReplayStopRequest DeserializeLengthDelimited(Stream stream, ReplayStopRequest instance)
		{
			long length = ProtocolParser.ReadUInt32(stream);
			// limit is the position just past the body. A length of 3 read at position 1 gives
			// limit 4.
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
			// Reaching exactly the limit is required; a skipped value that overshoots it throws
			// here.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}

		public static ReplayStopRequest DeserializeLength(Stream stream, int length, ReplayStopRequest instance)
		{
			// Same as the length-delimited reader but with the bound supplied. An end of stream
			// before the limit throws instead of ending quietly.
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

		public static void Serialize(Stream stream, ReplayStopRequest instance)
		{
			// The popped entry is pushed straight back, leaving ProtocolParser.Stack as it was; no
			// bytes are produced.
			var msField = ProtocolParser.Stack.Pop();

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ReplayStopRequest instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ReplayStopRequest instance)
		{
			// With an empty body, buffer.Length is 0 and one zero byte is written as the prefix.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}
	
}
