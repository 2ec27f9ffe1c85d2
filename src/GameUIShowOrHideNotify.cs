/*
 * Encodes and decodes a message pairing a UTF-8 name string with a boolean, in protocol buffers
 * format through SilentOrbit's ProtocolParser. The stream-based Deserialize,
 * DeserializeLengthDelimited and DeserializeLength methods hold the parsing loops. The remaining
 * overloads supply a fresh instance or a MemoryStream over a byte array and call into them.
 * Serialize requires a name and writes it as a length-prefixed UTF-8 byte run, followed by the
 * flag.
 */
using SilentOrbit.ProtocolBuffers;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Elrevex
{
	[global::System.Serializable]
	public class GameUIShowOrHideNotify
	{
		/// <summary>
		/// Field 1, length-delimited UTF-8. It must be non-null for Serialize, though an empty
		/// string is written as a zero-length value.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Field 2, stored on the wire as a varint.
		/// </summary>
		public bool ShowOrHide { get; set; }
		
		public static GameUIShowOrHideNotify Deserialize(System.IO.Stream stream)
		{
			GameUIShowOrHideNotify instance = new GameUIShowOrHideNotify();
			Deserialize(stream, instance);
			return instance;
		}
		
		public static GameUIShowOrHideNotify DeserializeLengthDelimited(System.IO.Stream stream)
		{
			GameUIShowOrHideNotify instance = new GameUIShowOrHideNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}
		
		public static GameUIShowOrHideNotify DeserializeLength(System.IO.Stream stream, int length)
		{
			GameUIShowOrHideNotify instance = new GameUIShowOrHideNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}
		
		public static GameUIShowOrHideNotify Deserialize(byte[] buffer)
		{
			GameUIShowOrHideNotify instance = new GameUIShowOrHideNotify();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		public static GameUIShowOrHideNotify Deserialize(byte[] buffer, GameUIShowOrHideNotify instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}
		
		/// <summary>
		/// Parses until ReadByte reports end of stream, so this suits a buffer or stream that holds
		/// exactly one message.
		/// </summary>
		public static GameUIShowOrHideNotify Deserialize(System.IO.Stream stream, GameUIShowOrHideNotify instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				
				switch (keyByte)
				{
					// Key 10 is (1 << 3) | 2, which is field 1 with a length prefix, read here as
					// a string.
					case 10:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
					// Key 16 is field 2 as a varint.
					case 16:
						instance.ShowOrHide = ProtocolParser.ReadBool(stream);
						continue;
					default:
					{
						// Any other key is read whole, including multi-byte keys for field numbers
						// above 15, and its value is skipped.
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
		
		public static GameUIShowOrHideNotify DeserializeLengthDelimited(System.IO.Stream stream, GameUIShowOrHideNotify instance)
		{
			// Converted to an absolute end position right after the varint prefix is consumed.
			long length = (long)ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				// End of data before that position means the message is truncated.
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 10:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
					case 16:
						instance.ShowOrHide = ProtocolParser.ReadBool(stream);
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
			// Equal positions mean the fields filled the declared length exactly. A greater
			// position means the name or another value ran past it.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			
			return instance;
		}
		
		public static GameUIShowOrHideNotify DeserializeLength(System.IO.Stream stream, int length, GameUIShowOrHideNotify instance)
		{
			// No prefix is read here. The bound comes from the caller and requires a stream with
			// Position.
			long limit = stream.Position + length;
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				
				switch (keyByte)
				{
					case 10:
						instance.Name = ProtocolParser.ReadString(stream);
						continue;
					case 16:
						instance.ShowOrHide = ProtocolParser.ReadBool(stream);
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
		
		public static void Serialize(System.IO.Stream stream, GameUIShowOrHideNotify instance)
		{
			var msField = ProtocolParser.Stack.Pop();
			// Checked before any byte is written, so a null name leaves the stream untouched.
			if (instance.Name == null)
				throw new ArgumentNullException("Name", "Required by proto specification.");
			stream.WriteByte(10);
			// The UTF-8 bytes are written with their own length prefix. For example, Name "ab"
			// with ShowOrHide true gives 0A 02 61 62 10 01.
			ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.Name));
			stream.WriteByte(16);
			ProtocolParser.WriteBool(stream, instance.ShowOrHide);
			ProtocolParser.Stack.Push(msField);
		}
		
		public static byte[] SerializeToBytes(GameUIShowOrHideNotify instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}
		
		public static void SerializeLengthDelimited(System.IO.Stream stream, GameUIShowOrHideNotify instance)
		{
			// The body is built in memory first because its length must come before it. The
			// example above gets prefix 06.
			byte[] buffer = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
			stream.Write(buffer, 0, buffer.Length);
		}
	}
	
}
