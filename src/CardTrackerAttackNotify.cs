/*
 * Holds two integers, Src as protocol buffer field 1 and Dst as field 2, and converts them to and
 * from the wire format as varints. Every read path ends in one of three loops. The plain
 * Deserialize loop reads until the stream ends, DeserializeLengthDelimited first reads a varint
 * byte count, and DeserializeLength takes the count from the caller. Writing runs the other way:
 * Serialize writes both keyed fields, SerializeToBytes captures that output in an array, and
 * SerializeLengthDelimited puts the array's length in front of it.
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
	public class CardTrackerAttackNotify {
		private int _Src;
		public int Src
		{
			get { return _Src; }
			set { _Src = value; }
		}
		private int _Dst;
		public int Dst
		{
			get { return _Dst; }
			set { _Dst = value; }
		}

		/// <summary>
		/// Builds a new instance and reads until the stream reports its end, so it consumes
		/// everything after the current position; use a length-bounded overload when more data
		/// follows the message.
		/// </summary>
		public static CardTrackerAttackNotify Deserialize(Stream stream)
		{
			var instance = new CardTrackerAttackNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static CardTrackerAttackNotify DeserializeLengthDelimited(Stream stream)
		{
			var instance = new CardTrackerAttackNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static CardTrackerAttackNotify DeserializeLength(Stream stream, int length)
		{
			var instance = new CardTrackerAttackNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

public static CardTrackerAttackNotify Deserialize(byte[] buffer)
{
	var instance = new CardTrackerAttackNotify();
	using(var ms = new MemoryStream(buffer))
		Deserialize(ms, instance);
	return instance;
}

		/// <summary>
		/// Fills the given instance rather than a new one. Fields absent from the buffer keep
		/// whatever value the instance already had, and a field that appears twice ends with the
		/// last value read.
		/// </summary>
		public static CardTrackerAttackNotify Deserialize(byte[] buffer, CardTrackerAttackNotify instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static CardTrackerAttackNotify Deserialize(Stream stream, CardTrackerAttackNotify instance)
		{
			while (true)
			{
				int tag = stream.ReadByte();
				if (tag == -1)
					break;
				// Byte 8 is the key for field 1 with varint wire type ((1 << 3) | 0), and 16 is
				// field 2 ((2 << 3) | 0). Any other byte goes to the default branch, including the
				// first byte of a multi-byte key for field 16 and up.
				switch (tag)
				{
					case 8:
						// The varint is read as 64 bits and cut to int, so a negative value that
						// Serialize wrote as a ten-byte varint comes back unchanged. For example,
						// -1 goes out as 0xFFFFFFFFFFFFFFFF, and its low 32 bits are -1 again.
						instance.Src = (int)sp.ReadUInt64(stream);
						continue;
					case 16:
						instance.Dst = (int)sp.ReadUInt64(stream);
						continue;
					default:
						// ReadKey completes the key from this first byte plus any continuation
						// bytes. Field 0 is never valid in the format, so it throws; any other
						// unknown field is skipped by its wire type and not kept.
						var key = pb::ProtocolParser.ReadKey((byte)tag, stream);
						if (key.Field == 0)
							throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						pb::ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			return instance;
		}

		public static CardTrackerAttackNotify DeserializeLengthDelimited(Stream stream, CardTrackerAttackNotify instance)
		{
			// The varint prefix gives the body length, and adding Position turns it into an
			// absolute end, so the stream must support Position. Reaching that end exactly stops
			// the loop; stepping past it means a value ran over the declared length, and the loop
			// throws.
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
				// Reaching the end of the stream before the limit means the body was shorter than
				// its prefix claimed, so this path throws instead of returning a partly filled
				// object.
				if (tag == -1)
					throw new EndOfStreamException();
				
				switch (tag)
				{
					case 8:
						instance.Src = (int)sp.ReadUInt64(stream);
						continue;
					case 16:
						instance.Dst = (int)sp.ReadUInt64(stream);
						continue;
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

		public static CardTrackerAttackNotify DeserializeLength(Stream stream, int length, CardTrackerAttackNotify instance)
		{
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
					case 8:
						instance.Src = (int)sp.ReadUInt64(stream);
						continue;
					case 16:
						instance.Dst = (int)sp.ReadUInt64(stream);
						continue;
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
		/// Always writes both fields, zeros included, so Src 3 and Dst 5 produce the four bytes 08
		/// 03 10 05.
		/// </summary>
		public static void Serialize(Stream stream, CardTrackerAttackNotify instance)
		{
			var msField1 = pb::ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			pb::ProtocolParser.WriteUInt64(stream, (ulong)instance.Src);
			stream.WriteByte(16);
			pb::ProtocolParser.WriteUInt64(stream, (ulong)instance.Dst);
			pb::ProtocolParser.Stack.Push(msField1);

		}

		public static byte[] SerializeToBytes(CardTrackerAttackNotify instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, CardTrackerAttackNotify instance)
		{
			// The body is built in full first because its length must be written as a varint ahead
			// of it; for the example above the stream receives 04 08 03 10 05.
			byte[] data = SerializeToBytes(instance);
			pb::ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}

#endregion
