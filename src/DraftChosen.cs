/*
 * Maps a three-field record (an unsigned type, an id and a flag) to and from protocol buffers
 * bytes with SilentOrbit's ProtocolParser. Each public Deserialize variant ends in one of three
 * loops. A loop reads a key byte, decodes the matching varint field into the target instance and
 * skips anything unrecognized. The loops differ in whether they stop at end of stream, at a length
 * read from a prefix, or at a length given by the caller. Serialize writes all three fields every
 * time, and SerializeLengthDelimited builds on SerializeToBytes to add a byte-count prefix.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.IO;
using System.Collections.Generic;

namespace Elrevex
{
	[global::System.Serializable]
	public class DraftChosen
	{
		/// <summary>
		/// Field 1, read and written as a 32-bit varint with no cast.
		/// </summary>
		public uint Type { get; set; }
		/// <summary>
		/// Field 2, sent as a 64-bit varint. The read keeps only the low 32 bits.
		/// </summary>
		public int Dbid { get; set; }
		/// <summary>
		/// Field 3, a varint that ProtocolParser turns into a bool.
		/// </summary>
		public bool IsGold { get; set; }
		
		public static DraftChosen Deserialize(System.IO.Stream stream)
		{
			DraftChosen instance = new DraftChosen();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static DraftChosen DeserializeLengthDelimited(System.IO.Stream stream)
		{
			DraftChosen instance = new DraftChosen();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static DraftChosen DeserializeLength(System.IO.Stream stream, int length)
		{
			DraftChosen instance = new DraftChosen();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		/// <summary>
		/// Wraps buffer in a MemoryStream so the end of the array marks the end of the message.
		/// </summary>
		public static DraftChosen Deserialize(byte[] buffer)
		{
			DraftChosen instance = new DraftChosen();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static DraftChosen Deserialize(byte[] buffer, DraftChosen instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Fields may appear in any order and any of them may be absent. Absent fields keep
		/// whatever the instance already held.
		/// </summary>
		public static DraftChosen Deserialize(System.IO.Stream stream, DraftChosen instance)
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
						instance.Type = ProtocolParser.ReadUInt32(stream);
						continue;
					// Key 16 is field 2 as a varint.
					case 16:
						instance.Dbid = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					// Key 24 is (3 << 3) | 0, which is field 3 as a varint.
					case 24:
						instance.IsGold = ProtocolParser.ReadBool(stream);
						continue;
					default:
					{
						// Other keys are decoded in full, possibly reading more bytes, and their
						// values are skipped.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						// A zero field number cannot occur in valid input.
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
			}
			
			return instance;
		}
		
		public static DraftChosen DeserializeLengthDelimited(System.IO.Stream stream, DraftChosen instance)
		{
			// The prefix counts bytes from just after itself. Adding the current Position turns it
			// into an end offset.
			long length = (long)ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Type = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Dbid = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.IsGold = ProtocolParser.ReadBool(stream);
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
			// Anything other than exactly the end offset means the last field ran beyond the
			// declared length.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static DraftChosen DeserializeLength(System.IO.Stream stream, int length, DraftChosen instance)
		{
			// The caller has already consumed any length prefix, and length is counted from the
			// current Position.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.Type = ProtocolParser.ReadUInt32(stream);
						continue;
					case 16:
						instance.Dbid = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 24:
						instance.IsGold = ProtocolParser.ReadBool(stream);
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
		/// Example: Type 1, Dbid 5 and IsGold true are written as 08 01 10 05 18 01.
		/// </summary>
		public static void Serialize(System.IO.Stream stream, DraftChosen instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.Type);
			stream.WriteByte(16);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.Dbid);
			stream.WriteByte(24);
			ProtocolParser.WriteBool(stream, instance.IsGold);
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(DraftChosen instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// For the example above, the six-byte body is preceded by 06, the varint of its length.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, DraftChosen instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
	
}
