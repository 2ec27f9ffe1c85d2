/*
 * Reads and writes a protocol buffers message that declares no fields. Reading walks over and
 * discards whatever keys arrive, and writing produces no bytes. The Deserialize overloads share
 * three readers: one reads to the end of the stream, one reads after a varint length prefix, and
 * one stops at a length the caller gives. Each returns the instance unchanged.
 * SerializeLengthDelimited still writes a prefix, which for the empty body is a single zero byte.
 */
using System;
using System.IO;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[Serializable]
	public class ReplayRespon
	{

		public static ReplayRespon Deserialize(Stream stream)
		{
			ReplayRespon instance = new ReplayRespon();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReplayRespon DeserializeLengthDelimited(Stream stream)
		{
			ReplayRespon instance = new ReplayRespon();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReplayRespon DeserializeLength(Stream stream, int length)
		{
			ReplayRespon instance = new ReplayRespon();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ReplayRespon Deserialize(byte[] buffer)
		{
			ReplayRespon instance = new ReplayRespon();
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReplayRespon Deserialize(byte[] buffer, ReplayRespon instance)
		{
			using (var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// No field is known, so every key falls to the default branch. Reading goes on until the
		/// end of the stream, so the stream must carry only this message.
		/// </summary>
		public static ReplayRespon Deserialize(Stream stream, ReplayRespon instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					default:
						// The first byte may begin a multi-byte key. Field 0 is rejected, and any
						// other field is skipped according to its wire type.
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

		public static ReplayRespon DeserializeLengthDelimited(Stream stream, ReplayRespon instance)
		{
			// The prefix is a varint byte count. A prefix of 0 makes limit equal to the current
			// position, so the loop never runs.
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
			// Skipping a field whose value crosses the limit leaves Position past it, and that is
			// rejected here.
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			
			
			return instance;
		}

		public static ReplayRespon DeserializeLength(Stream stream, int length, ReplayRespon instance)
		{
			// The caller's length sets the bound, and the stream must report Position.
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

		/// <summary>
		/// Pop and Push come in a pair, so ProtocolParser.Stack ends as it began; nothing is
		/// written to the stream.
		/// </summary>
		public static void Serialize(Stream stream, ReplayRespon instance)
		{
			var msField = ProtocolParser.Stack.Pop();

			ProtocolParser.Stack.Push(msField);
		}

		public static byte[] SerializeToBytes(ReplayRespon instance)
		{
			using (var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, ReplayRespon instance)
		{
			// The buffer here is always empty, so the stream receives only the varint 0.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}

	}
	
}
