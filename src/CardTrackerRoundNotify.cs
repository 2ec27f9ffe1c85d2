/*
 * Reads and writes a message holding an old and a new round number in protocol buffers format via
 * SilentOrbit's ProtocolParser. The three stream-based deserialize loops differ only in where they
 * stop: at end of stream, after the number of bytes given by a varint length prefix, or after a
 * byte count the caller passes. The convenience overloads create an instance or wrap a byte array
 * in a MemoryStream, then delegate to those loops. Both round numbers are varints and are written
 * every time, even when zero.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.IO;
using System.Collections.Generic;

namespace Elrevex
{
	[global::System.Serializable]
	public class CardTrackerRoundNotify
	{
		/// <summary>
		/// Field 1. Values pass through ulong on write and are cut back to their low 32 bits on
		/// read.
		/// </summary>
		public int OldRound { get; set; }
		public int NewRound { get; set; }
		
		public static CardTrackerRoundNotify Deserialize(System.IO.Stream stream)
		{
			CardTrackerRoundNotify instance = new CardTrackerRoundNotify();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static CardTrackerRoundNotify DeserializeLengthDelimited(System.IO.Stream stream)
		{
			CardTrackerRoundNotify instance = new CardTrackerRoundNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static CardTrackerRoundNotify DeserializeLength(System.IO.Stream stream, int length)
		{
			CardTrackerRoundNotify instance = new CardTrackerRoundNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static CardTrackerRoundNotify Deserialize(byte[] buffer)
		{
			CardTrackerRoundNotify instance = new CardTrackerRoundNotify();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static CardTrackerRoundNotify Deserialize(byte[] buffer, CardTrackerRoundNotify instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Reads until the stream ends, so the stream must contain this message and nothing after
		/// it. A trailing second message would be merged into the same instance.
		/// </summary>
		public static CardTrackerRoundNotify Deserialize(System.IO.Stream stream, CardTrackerRoundNotify instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key 8 is field 1 as a varint.
					case 8:
						instance.OldRound = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					// Key 16 is (2 << 3) | 0, which is field 2 as a varint.
					case 16:
						instance.NewRound = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					default:
					{
						// Unknown tags are skipped by wire type, so messages carrying extra fields
						// still parse.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
			}
			
			return instance;
		}
		
		public static CardTrackerRoundNotify DeserializeLengthDelimited(System.IO.Stream stream, CardTrackerRoundNotify instance)
		{
			// The prefix value becomes an absolute end position, so this reader needs a stream
			// whose Position is available.
			long length = (long)ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				// Reaching end of stream before the end position is reported as truncation.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.OldRound = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.NewRound = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
			}
			// Reached only when Position is at or past the end. Being past it means a field read
			// crossed the message boundary.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static CardTrackerRoundNotify DeserializeLength(System.IO.Stream stream, int length, CardTrackerRoundNotify instance)
		{
			// With length 0 the loop body never runs and the instance comes back unchanged.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.OldRound = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 16:
						instance.NewRound = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					default:
					{
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		/// <summary>
		/// Writes the fields in tag order. For example, OldRound 1 and NewRound 2 produce 08 01 10
		/// 02.
		/// </summary>
		public static void Serialize(System.IO.Stream stream, CardTrackerRoundNotify instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			// A negative round becomes a ten-byte varint because the int is sign-extended to
			// ulong.
			ProtocolParser.WriteUInt64(stream, (ulong)instance.OldRound);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.NewRound);
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(CardTrackerRoundNotify instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// The prefix is written as a varint of the buffer length, which is what
		/// DeserializeLengthDelimited reads back. For the example above it is 04.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, CardTrackerRoundNotify instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
	
}
