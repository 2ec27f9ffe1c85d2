/*
 * Serializes a single 64-bit deck id to and from protocol buffers wire format using SilentOrbit's
 * ProtocolParser. The one known field is matched with an if test on the key byte, and every other
 * key is decoded and skipped. This happens in three loops that stop at end of stream, at a
 * length-prefix boundary, or at a caller-given length. The other Deserialize overloads create an
 * instance or wrap a byte array and delegate. SerializeLengthDelimited prefixes the output of
 * SerializeToBytes with its byte count.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.IO;
using System.Collections.Generic;

namespace Elrevex
{
	[global::System.Serializable]
	public class SelectedDeckNotify
	{
		/// <summary>
		/// Field 1 varint. It is cast to ulong on write and back to long on read, so negative ids
		/// round-trip as ten-byte varints.
		/// </summary>
		public long DeckId { get; set; }
		
		public static SelectedDeckNotify Deserialize(System.IO.Stream stream)
		{
			SelectedDeckNotify instance = new SelectedDeckNotify();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static SelectedDeckNotify DeserializeLengthDelimited(System.IO.Stream stream)
		{
			SelectedDeckNotify instance = new SelectedDeckNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static SelectedDeckNotify DeserializeLength(System.IO.Stream stream, int length)
		{
			SelectedDeckNotify instance = new SelectedDeckNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static SelectedDeckNotify Deserialize(byte[] buffer)
		{
			SelectedDeckNotify instance = new SelectedDeckNotify();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Writes into the given instance, so DeckId keeps its old value if buffer has no field 1.
		/// </summary>
		public static SelectedDeckNotify Deserialize(byte[] buffer, SelectedDeckNotify instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static SelectedDeckNotify Deserialize(System.IO.Stream stream, SelectedDeckNotify instance)
		{
			while (true)
			{
				// End of stream ends the message here. An empty stream yields DeckId 0 on a new
				// instance.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				// Key 8 is field 1 with varint wire type. A repeated field overwrites the earlier
				// value.
				if (keyByte == 8) {
					instance.DeckId = (long)ProtocolParser.ReadUInt64(stream);
					continue;
				}
				// Everything else goes through ReadKey and is skipped, including a field 1 sent
				// with another wire type.
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, key);
			}
			
			return instance;
		}
		
		public static SelectedDeckNotify DeserializeLengthDelimited(System.IO.Stream stream, SelectedDeckNotify instance)
		{
			// A varint byte count, made absolute by adding the Position reached after reading it.
			long length = (long)ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				if (keyByte == 8) {
					instance.DeckId = (long)ProtocolParser.ReadUInt64(stream);
					continue;
				}
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, key);
			}
			// A Position past the end means a skipped or read value crossed the declared boundary.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static SelectedDeckNotify DeserializeLength(System.IO.Stream stream, int length, SelectedDeckNotify instance)
		{
			// The caller provides the byte count, so no prefix is read.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				if (keyByte == 8) {
					instance.DeckId = (long)ProtocolParser.ReadUInt64(stream);
					continue;
				}
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, key);
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static void Serialize(System.IO.Stream stream, SelectedDeckNotify instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			// Example: DeckId 300 is written as 08 AC 02, with the varint of 300 taking two bytes.
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.DeckId);
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(SelectedDeckNotify instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// For the example above, the prefix is 03.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, SelectedDeckNotify instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
	
}
