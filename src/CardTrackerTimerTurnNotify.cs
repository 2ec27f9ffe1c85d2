/*
 * Holds two integers, Seconds as field 1 and Turn as field 2, and moves them between objects and
 * the protocol buffer wire format as varints. Reads go through one of three loops that share the
 * same two-key table. The plain Deserialize reads until the stream ends,
 * DeserializeLengthDelimited reads a varint byte count first, and DeserializeLength stops at a
 * count supplied by the caller. Serialize writes both keys and values, SerializeToBytes collects
 * them into an array, and SerializeLengthDelimited puts the length prefix in front.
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
	public class CardTrackerTimerTurnNotify {
		private int _Seconds;
		public int Seconds
		{
			get { return _Seconds; }
			set { _Seconds = value; }
		}
		private int _Turn;
		public int Turn
		{
			get { return _Turn; }
			set { _Turn = value; }
		}

		/// <summary>
		/// Reads everything left in the stream into a new instance, so it fits a stream that holds
		/// exactly one message.
		/// </summary>
		public static CardTrackerTimerTurnNotify Deserialize(Stream stream)
		{
			var instance = new CardTrackerTimerTurnNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static CardTrackerTimerTurnNotify DeserializeLengthDelimited(Stream stream)
		{
			var instance = new CardTrackerTimerTurnNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static CardTrackerTimerTurnNotify DeserializeLength(Stream stream, int length)
		{
			var instance = new CardTrackerTimerTurnNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

public static CardTrackerTimerTurnNotify Deserialize(byte[] buffer)
{
	var instance = new CardTrackerTimerTurnNotify();
	using(var ms = new MemoryStream(buffer))
		Deserialize(ms, instance);
	return instance;
}

		/// <summary>
		/// Decodes into an existing instance; a field missing from the buffer leaves that property
		/// at its previous value.
		/// </summary>
		public static CardTrackerTimerTurnNotify Deserialize(byte[] buffer, CardTrackerTimerTurnNotify instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static CardTrackerTimerTurnNotify Deserialize(Stream stream, CardTrackerTimerTurnNotify instance)
		{
			while (true)
			{
				int tag = stream.ReadByte();
				if (tag == -1)
					break;
				// Key 8 is field 1 as a varint and 16 is field 2 as a varint (field number shifted
				// left by 3, wire type 0). A repeated key overwrites the earlier value.
				switch (tag)
				{
					case 8:
						// The 64-bit varint is cut to int. For example, Seconds 300 arrives as AC
						// 02 and reads back as 300, and a negative value sent as a ten-byte varint
						// keeps its sign after the cast.
						instance.Seconds = (int)sp.ReadUInt64(stream);
						continue;
					case 16:
						instance.Turn = (int)sp.ReadUInt64(stream);
						continue;
					default:
						// ReadKey completes any other key from the bytes that follow. Field 0
						// throws; any other field is skipped and discarded.
						var key = pb::ProtocolParser.ReadKey((byte)tag, stream);
						if (key.Field == 0)
							throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						pb::ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			return instance;
		}

		public static CardTrackerTimerTurnNotify DeserializeLengthDelimited(Stream stream, CardTrackerTimerTurnNotify instance)
		{
			// The byte count becomes an absolute end position. The loop stops only when Position
			// equals it, and throws if reading a value carried it past.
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
				// Reaching the end of the stream before the limit means the input was cut short,
				// so this throws rather than returning a partly filled instance.
				if (tag == -1)
					throw new EndOfStreamException();
				
				switch (tag)
				{
					case 8:
						instance.Seconds = (int)sp.ReadUInt64(stream);
						continue;
					case 16:
						instance.Turn = (int)sp.ReadUInt64(stream);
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

		public static CardTrackerTimerTurnNotify DeserializeLength(Stream stream, int length, CardTrackerTimerTurnNotify instance)
		{
			// Same bounded loop as above, but the caller supplies the length, for a body whose
			// size is known from elsewhere.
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
						instance.Seconds = (int)sp.ReadUInt64(stream);
						continue;
					case 16:
						instance.Turn = (int)sp.ReadUInt64(stream);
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

		public static void Serialize(Stream stream, CardTrackerTimerTurnNotify instance)
		{
			var msField1 = pb::ProtocolParser.Stack.Pop();
			// Both fields are always written, so Seconds 30 and Turn 2 serialize to 08 1E 10 02.
			stream.WriteByte(8);
			pb::ProtocolParser.WriteUInt64(stream, (ulong)instance.Seconds);
			stream.WriteByte(16);
			pb::ProtocolParser.WriteUInt64(stream, (ulong)instance.Turn);
			pb::ProtocolParser.Stack.Push(msField1);

		}

		public static byte[] SerializeToBytes(CardTrackerTimerTurnNotify instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, CardTrackerTimerTurnNotify instance)
		{
			// Serializing to an array first gives the body length for the varint prefix; the
			// example above goes out as 04 08 1E 10 02.
			byte[] data = SerializeToBytes(instance);
			pb::ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}

#endregion
