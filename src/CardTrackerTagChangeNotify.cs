/*
 * Carries one string and four integers (CardId, Side, Tag, Value, EntityId) as protocol buffer
 * fields 1 to 5, converting them to and from the wire format. The three Deserialize loops share
 * one field table. The plain form reads to the end of the stream, the length-delimited form first
 * reads a varint byte count, and DeserializeLength uses a count from the caller; the bounded forms
 * check the position against their limit before each key. Serialize writes all five fields in
 * field order and refuses a null CardId. SerializeToBytes buffers that output, and
 * SerializeLengthDelimited puts its length in front.
 */
#pragma warning disable CS0165, CS1591, CS0612, CS3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using sp = global::SilentOrbit.ProtocolBuffers.ProtocolParser;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Elrevex {
	[global::System.Serializable]
	public class CardTrackerTagChangeNotify {
		/// <summary>
		/// CardId is null on a new instance and stays null if the input has no field 1. Serialize
		/// rejects a null CardId, so a decoded message that lacks this field cannot be written back
		/// until CardId is set.
		/// </summary>
		private string _CardId;
		public string CardId
		{
			get { return _CardId; }
			set { _CardId = value; }
		}
		private int _Side;
		public int Side
		{
			get { return _Side; }
			set { _Side = value; }
		}
		private int _Tag;
		public int Tag
		{
			get { return _Tag; }
			set { _Tag = value; }
		}
		private int _Value;
		public int Value
		{
			get { return _Value; }
			set { _Value = value; }
		}
		private int _EntityId;
		public int EntityId
		{
			get { return _EntityId; }
			set { _EntityId = value; }
		}

		public static CardTrackerTagChangeNotify Deserialize(Stream stream)
		{
			var instance = new CardTrackerTagChangeNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static CardTrackerTagChangeNotify DeserializeLengthDelimited(Stream stream)
		{
			var instance = new CardTrackerTagChangeNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static CardTrackerTagChangeNotify DeserializeLength(Stream stream, int length)
		{
			var instance = new CardTrackerTagChangeNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

/// <summary>
/// Wraps the buffer in a MemoryStream and reads all of it into a new instance.
/// </summary>
public static CardTrackerTagChangeNotify Deserialize(byte[] buffer)
{
	var instance = new CardTrackerTagChangeNotify();
	using(var ms = new MemoryStream(buffer))
		Deserialize(ms, instance);
	return instance;
}

		public static CardTrackerTagChangeNotify Deserialize(byte[] buffer, CardTrackerTagChangeNotify instance)
		{
			using(var ms = new MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static CardTrackerTagChangeNotify Deserialize(Stream stream, CardTrackerTagChangeNotify instance)
		{
			while (true)
			{
				int tag = stream.ReadByte();
				if (tag == -1)
					break;
				// Key 10 is field 1 with length-delimited wire type ((1 << 3) | 2). Keys 16, 24,
				// 32 and 40 are fields 2 to 5 as varints (field number times 8). Every other byte
				// goes to the default branch.
				switch (tag)
				{
					case 10:
						// ReadString reads a varint byte length and then decodes that many bytes
						// as UTF-8.
						instance.CardId = sp.ReadString(stream);
						continue;
					case 16:
						// Each integer is read as a 64-bit varint and cut to its low 32 bits,
						// which restores negatives written by Serialize. For example, Value -2
						// goes out as 0xFFFFFFFFFFFFFFFE and comes back as -2.
						instance.Side = (int)sp.ReadUInt64(stream);
						continue;
					case 24:
						instance.Tag = (int)sp.ReadUInt64(stream);
						continue;
					case 32:
						instance.Value = (int)sp.ReadUInt64(stream);
						continue;
					case 40:
						instance.EntityId = (int)sp.ReadUInt64(stream);
						continue;
					default:
						// ReadKey completes each unknown key, which is checked against the invalid
						// field number 0 and then skipped by wire type. Unknown fields are not
						// kept, so they are gone if the instance is serialized again.
						var key = pb::ProtocolParser.ReadKey((byte)tag, stream);
						if (key.Field == 0)
							throw new pb::ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						pb::ProtocolParser.SkipKey(stream, key);
						continue;
				}
			}
			return instance;
		}

		public static CardTrackerTagChangeNotify DeserializeLengthDelimited(Stream stream, CardTrackerTagChangeNotify instance)
		{
			// The prefix is added to the current position to make an absolute end, which needs a
			// stream whose Position can be read.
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
					case 10:
						instance.CardId = sp.ReadString(stream);
						continue;
					case 16:
						instance.Side = (int)sp.ReadUInt64(stream);
						continue;
					case 24:
						instance.Tag = (int)sp.ReadUInt64(stream);
						continue;
					case 32:
						instance.Value = (int)sp.ReadUInt64(stream);
						continue;
					case 40:
						instance.EntityId = (int)sp.ReadUInt64(stream);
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

		public static CardTrackerTagChangeNotify DeserializeLength(Stream stream, int length, CardTrackerTagChangeNotify instance)
		{
			// The limit comes from the caller's length instead of a prefix. Landing exactly on it
			// ends the read; going past it throws.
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
					case 10:
						instance.CardId = sp.ReadString(stream);
						continue;
					case 16:
						instance.Side = (int)sp.ReadUInt64(stream);
						continue;
					case 24:
						instance.Tag = (int)sp.ReadUInt64(stream);
						continue;
					case 32:
						instance.Value = (int)sp.ReadUInt64(stream);
						continue;
					case 40:
						instance.EntityId = (int)sp.ReadUInt64(stream);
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

		public static void Serialize(Stream stream, CardTrackerTagChangeNotify instance)
		{
			var msField1 = pb::ProtocolParser.Stack.Pop();
		// CardId must be non-null before anything is written. An empty string passes and is
		// written as key 10 followed by length 0.
		if(instance.CardId == null)
			throw new ArgumentNullException("CardId", "Required by proto specification.");
			stream.WriteByte(10);
			// The string is encoded to UTF-8 and written after a varint length, so CardId "ab"
			// produces 0A 02 61 62.
			pb::ProtocolParser.WriteBytes(stream, Encoding.UTF8.GetBytes(instance.CardId));
			stream.WriteByte(16);
			// Integers are widened to ulong, so a negative value is written as ten varint bytes
			// while a small non-negative one takes one byte. All five fields are written even when
			// they are zero.
			pb::ProtocolParser.WriteUInt64(stream, (ulong)instance.Side);
			stream.WriteByte(24);
			pb::ProtocolParser.WriteUInt64(stream, (ulong)instance.Tag);
			stream.WriteByte(32);
			pb::ProtocolParser.WriteUInt64(stream, (ulong)instance.Value);
			stream.WriteByte(40);
			pb::ProtocolParser.WriteUInt64(stream, (ulong)instance.EntityId);
			pb::ProtocolParser.Stack.Push(msField1);

		}

		public static byte[] SerializeToBytes(CardTrackerTagChangeNotify instance)
		{
			using(var ms = new MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		public static void SerializeLengthDelimited(Stream stream, CardTrackerTagChangeNotify instance)
		{
			// The whole body is serialized first because its byte length has to come before it as
			// a varint.
			byte[] data = SerializeToBytes(instance);
			pb::ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}
	}
	
}

#endregion
