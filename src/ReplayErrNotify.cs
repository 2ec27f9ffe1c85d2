/*
 * Encodes and decodes a protobuf message carrying a uint UserData as field 1 and a required string
 * ErrMsg as field 2. The public Deserialize entry points either make a new instance or reuse a
 * given one. They then run one of three read loops: to the end of the stream, up to a varint
 * length prefix, or up to a length passed in. Serialize writes both fields in field order, and
 * SerializeToBytes and SerializeLengthDelimited wrap it to produce a byte array or a size-prefixed
 * record.
 */
using System.IO;
using System.Collections.Generic;
using SilentOrbit.ProtocolBuffers;

namespace Elrevex
{
	[global::System.Serializable]
	public class ReplayErrNotify
	{
		public ReplayErrNotify()
		{
		}

		public uint UserData { get; set; }
		public string ErrMsg { get; set; }
		public static ReplayErrNotify Deserialize(System.IO.Stream stream)
		{
			ReplayErrNotify instance = new ReplayErrNotify();
			Deserialize(stream, instance);
			return instance;
		}

		public static ReplayErrNotify DeserializeLengthDelimited(System.IO.Stream stream)
		{
			ReplayErrNotify instance = new ReplayErrNotify();
			DeserializeLengthDelimited(stream, instance);
			return instance;
		}

		public static ReplayErrNotify DeserializeLength(System.IO.Stream stream, int length)
		{
			ReplayErrNotify instance = new ReplayErrNotify();
			DeserializeLength(stream, length, instance);
			return instance;
		}

		public static ReplayErrNotify Deserialize(byte[] buffer)
		{
			ReplayErrNotify instance = new ReplayErrNotify();
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		/// <summary>
		/// Reuses the caller's instance, so a field absent from the buffer keeps its earlier value
		/// instead of being reset.
		/// </summary>
		public static ReplayErrNotify Deserialize(byte[] buffer, ReplayErrNotify instance)
		{
			using (var ms = new System.IO.MemoryStream(buffer))
				Deserialize(ms, instance);
			return instance;
		}

		public static ReplayErrNotify Deserialize(System.IO.Stream stream, ReplayErrNotify instance)
		{
			while (true)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					break;
				switch (keyByte)
				{
					case 8:
						// ReadUInt32 decodes a varint, so a UserData of 300 arrives as the two
						// bytes 0xAC, 0x02 after key byte 8.
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;

					case 18:
						instance.ErrMsg = ProtocolParser.ReadString(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						// The protobuf format has no field number 0, so a zero field means the
						// reader is no longer on a key boundary, and the loop stops there rather
						// than skip garbage.
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			return instance;
		}

		public static ReplayErrNotify DeserializeLengthDelimited(System.IO.Stream stream, ReplayErrNotify instance)
		{
			// The length prefix is itself a varint and is read before the end offset is fixed. The
			// end offset is measured from the Position just after that prefix.
			long length = ProtocolParser.ReadUInt32(stream);
			length += stream.Position;
			while (stream.Position < length)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;

					case 18:
						instance.ErrMsg = ProtocolParser.ReadString(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			// Only an exact match is accepted. A string or skipped value that ends beyond the
			// prefix's range makes the whole read fail.
			if (stream.Position != length)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static ReplayErrNotify DeserializeLength(System.IO.Stream stream, int length, ReplayErrNotify instance)
		{
			long limit = stream.Position + length;
			// The caller supplies the body length, so no prefix is read. The limit is simply the
			// current Position plus that length.
			while (stream.Position < limit)
			{
				int keyByte = stream.ReadByte();
				if (keyByte == -1)
					throw new System.IO.EndOfStreamException();
				switch (keyByte)
				{
					case 8:
						instance.UserData = ProtocolParser.ReadUInt32(stream);
						continue;

					case 18:
						instance.ErrMsg = ProtocolParser.ReadString(stream);
						continue;

					default:
						var key = ProtocolParser.ReadKey((byte)keyByte, stream);
						if (key.Field == 0)
							throw new ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
						ProtocolParser.SkipKey(stream, key);
						break;
				}
			}
			if (stream.Position != limit)
				throw new ProtocolBufferException("Read past max limit");
			return instance;
		}

		public static void Serialize(System.IO.Stream stream, ReplayErrNotify instance)
		{
			var ms = ProtocolParser.Stack.Pop();
			stream.WriteByte(8);
			ProtocolParser.WriteUInt32(stream, instance.UserData);
			// UserData has already been written when this check runs, so a null ErrMsg throws with
			// the first field's bytes already on the stream.
			if (instance.ErrMsg == null)
				throw new System.ArgumentNullException("ErrMsg", "Required by proto specification.");
			stream.WriteByte(18);
			ProtocolParser.WriteBytes(stream, System.Text.Encoding.UTF8.GetBytes(instance.ErrMsg));

			ProtocolParser.Stack.Push(ms);
		}

		public static byte[] SerializeToBytes(ReplayErrNotify instance)
		{
			using (var ms = new System.IO.MemoryStream())
			{
				Serialize(ms, instance);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// The whole message is serialized first so its size is known. With UserData 1 and ErrMsg
		/// "x", the body is 8, 1, 18, 1, 'x', five bytes, so the prefix 5 is written and then those
		/// five bytes.
		/// </summary>
		public static void SerializeLengthDelimited(System.IO.Stream stream, ReplayErrNotify instance)
		{
			var data = SerializeToBytes(instance);
			ProtocolParser.WriteUInt32(stream, (uint)data.Length);
			stream.Write(data, 0, data.Length);
		}

	}

}
