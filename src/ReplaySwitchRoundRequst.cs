/*
 * Reads and writes a protocol buffers message with a single signed round number as field 1. An if
 * test on the first key byte replaces a switch, but the three reading loops keep the same shape.
 * One reads to the end of the stream, one reads after a varint length prefix, and one stops at a
 * caller length. Serialize always writes the round, so every encoded message is at least two
 * bytes.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[Serializable]
	public class ReplaySwitchRoundRequst
	{
		//Round = 1
		public int Round { get; set; }

		public static ReplaySwitchRoundRequst Deserialize(Stream stream)
		{
			ReplaySwitchRoundRequst instance = new ReplaySwitchRoundRequst();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReplaySwitchRoundRequst DeserializeLengthDelimited(Stream stream)
		{
			ReplaySwitchRoundRequst instance = new ReplaySwitchRoundRequst();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReplaySwitchRoundRequst DeserializeLength(Stream stream, int length)
		{
			ReplaySwitchRoundRequst instance = new ReplaySwitchRoundRequst();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ReplaySwitchRoundRequst Deserialize(byte[] buffer)
		{
			ReplaySwitchRoundRequst instance = new ReplaySwitchRoundRequst();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReplaySwitchRoundRequst Deserialize(byte[] buffer, ReplaySwitchRoundRequst instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Fields not present keep the instance's current Round, and a repeated Round ends with its
		/// last value. Reading stops only at the end of the stream.
		/// </summary>
		public static ReplaySwitchRoundRequst Deserialize(Stream stream, ReplaySwitchRoundRequst instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				// 8 is the one-byte key for field 1 with wire type 0, since 1 shifted left three
				// bits is 8.
				if (keyByte == 8) {
					// The 64-bit value is cut to its low 32 bits, so a round written as (ulong)-1
					// reads back as -1.
					instance.Round = (int)ProtocolParser.ReadUInt64(stream);
					continue;
				}
				// Any other byte starts a full key. Field 0 throws, and other fields are skipped
				// by wire type, so unknown fields do not stop parsing.
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, key);
				continue;
			}
		
			
			return instance;
		}

		public static ReplaySwitchRoundRequst DeserializeLengthDelimited(Stream stream, ReplaySwitchRoundRequst instance)
		{
			long length = ProtocolParser.ReadUInt32(stream);
			// limit marks the end of this message's body and requires a stream that reports
			// Position.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				if (keyByte == 8) {
					instance.Round = (int)ProtocolParser.ReadUInt64(stream);
					continue;
				}
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, key);
				continue;
			}
			// A skipped value extending past the limit leaves Position beyond it and throws here.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}

		public static ReplaySwitchRoundRequst DeserializeLength(Stream stream, int length, ReplaySwitchRoundRequst instance)
		{
			// Bounded by the caller's length, with an early end of stream treated as an error.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new EndOfStreamException();
				if (keyByte == 8) {
					instance.Round = (int)ProtocolParser.ReadUInt64(stream);
					continue;
				}
				Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
				uint field = key.Field;
				if (field == 0)
					throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
				
				ProtocolParser.SkipKey(stream, key);
				continue;
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}

		public static void Serialize(Stream stream, ReplaySwitchRoundRequst instance)
		{
			var msField = ProtocolParser.Stack.Pop();

			// Round is written even when it is 0. Round 5 gives 08 05, and Round -1 gives 08
			// followed by a ten-byte varint.
			stream.WriteByte(0x8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Round);

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ReplaySwitchRoundRequst instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ReplaySwitchRoundRequst instance)
		{
			// Round 5 gives the two-byte body 08 05, so the stream receives 02 08 05.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}
	
}
