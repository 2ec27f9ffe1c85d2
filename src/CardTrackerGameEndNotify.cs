/*
 * Represents a message with no fields: it reads and discards whatever fields arrive and writes an
 * empty body. Deserialize consumes input to the end of the stream. DeserializeLengthDelimited and
 * DeserializeLength stop at a byte count, taken from a varint prefix or from the caller. Every
 * branch of these loops only skips keys. On the write side, SerializeToBytes yields an empty array
 * and SerializeLengthDelimited writes only the length prefix.
 */
#pragma warning disable CS0165, CS1591, CS0612, CS3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using sp = global::SilentOrbit.ProtocolBuffers.ProtocolParser;
using System;
using System.Collections.Generic;
using System.IO;

namespace Elrevex {
	[global::System.Serializable]
	public class CardTrackerGameEndNotify {

		/// <summary>
		/// Returns a fresh instance after reading the stream to its end. No field is stored, so the
		/// read only checks that the keys are well formed and moves past them.
		/// </summary>
		public static CardTrackerGameEndNotify Deserialize(Stream stream)
		{
			var instance = new CardTrackerGameEndNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static CardTrackerGameEndNotify DeserializeLengthDelimited(Stream stream)
		{
			var instance = new CardTrackerGameEndNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static CardTrackerGameEndNotify DeserializeLength(Stream stream, int length)
		{
			var instance = new CardTrackerGameEndNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

public static CardTrackerGameEndNotify Deserialize(byte[] buffer)
{
	var instance = new CardTrackerGameEndNotify();
	using(var ms = new MemoryStream(buffer))
		Deserialize(ms, instance);
	return instance;
}

		public static CardTrackerGameEndNotify Deserialize(byte[] buffer, CardTrackerGameEndNotify instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static CardTrackerGameEndNotify Deserialize(Stream stream, CardTrackerGameEndNotify instance)
		{
			while (true)
			{
				int tag = stream.ReadByte();
				if (tag == -1)
					break;
				// The switch has only a default branch, so ReadKey completes every key, whether or
				// not a sender knows it, and its value is skipped by wire type; field number 0 is
				// rejected.
				switch (tag)
				{
					default:
						var key = pb::ProtocolParser.ReadKey((byte)tag, stream);
						if (key.Field == 0)
							throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						pb::ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			return instance;
		}

		public static CardTrackerGameEndNotify DeserializeLengthDelimited(Stream stream, CardTrackerGameEndNotify instance)
		{
			// A zero prefix sets the limit to the current position, so the loop ends at once
			// without reading. A prefix longer than the remaining data ends in
			// EndOfStreamException.
			long limit = sp.ReadUInt32(stream);
			limit += stream.Position;
			while (true)
			{
				if(stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new pb::ProtocolBufferException("Read past max limit");
				}
				int tag = stream.ReadByte();
				if (tag == -1)
					throw new EndOfStreamException();
				
				switch (tag)
				{
					default:
						var key = pb::ProtocolParser.ReadKey((byte)tag, stream);
						if (key.Field == 0)
							throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						pb::ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			return instance;
		}

		public static CardTrackerGameEndNotify DeserializeLength(Stream stream, int length, CardTrackerGameEndNotify instance)
		{
			// The caller's length bounds the read. If a skipped value crosses the limit, the loop
			// throws "Read past max limit" instead of stopping early.
			long limit = stream.Position + length;
			while (true)
			{
				if(stream.Position >= limit)
				{
					if (stream.Position == limit)
						break;
					else
						throw new pb::ProtocolBufferException("Read past max limit");
				}
				int tag = stream.ReadByte();
				if (tag == -1)
					throw new EndOfStreamException();
				
				switch (tag)
				{
					default:
						var key = pb::ProtocolParser.ReadKey((byte)tag, stream);
						if (key.Field == 0)
							throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						pb::ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			return instance;
		}

		/// <summary>
		/// Writes no bytes to the stream, so a serialized message of this type is zero bytes long.
		/// </summary>
		public static void Serialize(Stream stream, CardTrackerGameEndNotify instance)
		{
			var msField1 = pb::ProtocolParser.Stack.Pop();
			pb::ProtocolParser.Stack.Push(msField1);

		}

		public static byte[] SerializeToBytes(CardTrackerGameEndNotify instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, CardTrackerGameEndNotify instance)
		{
			// The body is empty, so the stream receives the single byte 00, which is the varint
			// for length zero.
			byte[] data = SerializeToBytes(instance);
			pb::ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}

#endregion
