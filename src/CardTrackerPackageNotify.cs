/*
 * Converts a two-field message, made of a package id and a byte payload, to and from the protocol
 * buffers wire format using SilentOrbit's ProtocolParser. Every public entry point leads into one
 * of three read loops. One reads to the end of the stream, one reads a varint length prefix and
 * then that many bytes, and one reads a byte count the caller supplies. Each loop matches the key
 * byte against the two known tags, skips any other field, and stores values on the instance it was
 * given. Writing emits both fields in tag order.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.IO;
using System.Collections.Generic;

namespace Elrevex
{
	[global::System.Serializable]
	public class CardTrackerPackageNotify
	{
		/// <summary>
		/// Field 1 with varint wire type. A negative value is sign-extended to 64 bits when
		/// written, so it takes ten bytes on the wire and comes back unchanged after the cast to
		/// int.
		/// </summary>
		public int PackageId { get; set; }
		/// <summary>
		/// Field 2, length-delimited. Serialize refuses to write a null value.
		/// </summary>
		public byte[] Data { get; set; }
		
		public static CardTrackerPackageNotify Deserialize(System.IO.Stream stream)
		{
			CardTrackerPackageNotify instance = new CardTrackerPackageNotify();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static CardTrackerPackageNotify DeserializeLengthDelimited(System.IO.Stream stream)
		{
			CardTrackerPackageNotify instance = new CardTrackerPackageNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static CardTrackerPackageNotify DeserializeLength(System.IO.Stream stream, int length)
		{
			CardTrackerPackageNotify instance = new CardTrackerPackageNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static CardTrackerPackageNotify Deserialize(byte[] buffer)
		{
			CardTrackerPackageNotify instance = new CardTrackerPackageNotify();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Fills the caller's instance rather than a new one, so any field absent from buffer keeps
		/// the value it already had.
		/// </summary>
		public static CardTrackerPackageNotify Deserialize(byte[] buffer, CardTrackerPackageNotify instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static CardTrackerPackageNotify Deserialize(System.IO.Stream stream, CardTrackerPackageNotify instance)
		{
			while (true)
			{
				// A -1 from ReadByte is the normal end of a message read without a length limit,
				// not an error.
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key byte 8 is (1 << 3) | 0, which is field 1 as a varint. If the field
					// repeats, the last value wins.
					case 8:
						instance.PackageId = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					// Key byte 18 is (2 << 3) | 2, which is field 2 with a length prefix.
					case 18:
						instance.Data = ProtocolParser.ReadBytes(stream);
						continue;
					default:
					{
						// Any other tag is parsed in full so its value can be skipped and later
						// fields still read. This includes keys longer than one byte, used for
						// field numbers above 15.
						Key key = ProtocolParser.ReadKey((byte)keyByte, stream);
						uint field = key.Field;
						// Field number 0 is not valid in protocol buffers, so it signals
						// misaligned or corrupt input.
						if (field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						
						ProtocolParser.SkipKey(stream, key);
						continue;
					}
				}
			}
			
			return instance;
		}
		
		public static CardTrackerPackageNotify DeserializeLengthDelimited(System.IO.Stream stream, CardTrackerPackageNotify instance)
		{
			// The prefix is a varint byte count measured from just after itself. For example,
			// input 02 08 05 at position 0 gives a count of 2 and position 1 after the prefix, so
			// the end is 3 and PackageId becomes 5.
			long length = (long)ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				// Running out before the end position means the message was cut short, so here end
				// of stream is an error.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.PackageId = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Data = ProtocolParser.ReadBytes(stream);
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
			// The loop only stops at or beyond the end position. Landing beyond it means the last
			// field's value overran the declared length.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static CardTrackerPackageNotify DeserializeLength(System.IO.Stream stream, int length, CardTrackerPackageNotify instance)
		{
			// Unlike the length-delimited reader, no prefix is read here. The caller supplies the
			// byte count, and the stream must support Position.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 8:
						instance.PackageId = (int)ProtocolParser.ReadUInt64(stream);
						continue;
					case 18:
						instance.Data = ProtocolParser.ReadBytes(stream);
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
		
		public static void Serialize(System.IO.Stream stream, CardTrackerPackageNotify instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt64(stream, (ulong)instance.PackageId);
			// Field 1 has already been written to the stream when this throws, so the target is
			// left holding partial output.
			if (instance.Data == null)
				throw new ArgumentNullException("Data", "Required by proto specification.");
			stream.WriteByte(18);
			ProtocolParser.WriteBytes(stream, instance.Data);
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(CardTrackerPackageNotify instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		/// <summary>
		/// Serializing into a buffer first makes the length known before the prefix is written. For
		/// example, PackageId 3 with a two-byte payload encodes as 08 03 12 02 plus the two payload
		/// bytes, six bytes in all, so the prefix is 06.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, CardTrackerPackageNotify instance)
		{
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
	
}
