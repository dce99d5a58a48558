// Stand-in servers' frame writer for the game's wire format: i32 length (counting itself), u16 id, then little-endian fields.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// Builds one frame. The length is patched in by ToFrame. The client drops its whole receive
	/// buffer on a frame longer than 65536 bytes, so ToFrame refuses to make one.
	/// </summary>
	public sealed class WireWriter
	{
		public const int MaxFrame = 65536;

		private readonly MemoryStream stream = new MemoryStream();
		private readonly byte[] scratch = new byte[8];

		public ushort Id { get; private set; }

		public WireWriter(ushort id)
		{
			Id = id;
			I32(0);
			U16(id);
		}

		public WireWriter U8(byte value) { stream.WriteByte(value); return this; }
		public WireWriter Bool(bool value) { return U8(value ? (byte)1 : (byte)0); }
		public WireWriter U16(ushort value) { BinaryPrimitives.WriteUInt16LittleEndian(scratch, value); stream.Write(scratch, 0, 2); return this; }
		public WireWriter I16(short value) { BinaryPrimitives.WriteInt16LittleEndian(scratch, value); stream.Write(scratch, 0, 2); return this; }
		public WireWriter I32(int value) { BinaryPrimitives.WriteInt32LittleEndian(scratch, value); stream.Write(scratch, 0, 4); return this; }
		public WireWriter U32(uint value) { BinaryPrimitives.WriteUInt32LittleEndian(scratch, value); stream.Write(scratch, 0, 4); return this; }
		public WireWriter I64(long value) { BinaryPrimitives.WriteInt64LittleEndian(scratch, value); stream.Write(scratch, 0, 8); return this; }
		public WireWriter U64(ulong value) { BinaryPrimitives.WriteUInt64LittleEndian(scratch, value); stream.Write(scratch, 0, 8); return this; }
		public WireWriter F32(float value) { BinaryPrimitives.WriteSingleLittleEndian(scratch, value); stream.Write(scratch, 0, 4); return this; }
		public WireWriter Bytes(byte[] value) { stream.Write(value, 0, value.Length); return this; }

		/// <summary>A fixed-width text slot: UTF-8, cut at a character boundary to fit, zero-padded.</summary>
		public WireWriter Fixed(string value, int width)
		{
			byte[] bytes = FitUtf8(value ?? string.Empty, width);
			stream.Write(bytes, 0, bytes.Length);
			for (int i = bytes.Length; i < width; i++) stream.WriteByte(0);
			return this;
		}

		/// <summary>A u16 byte count, then the UTF-8 text.</summary>
		public WireWriter Str16(string value)
		{
			byte[] bytes = FitUtf8(value ?? string.Empty, ushort.MaxValue);
			U16((ushort)bytes.Length);
			return Bytes(bytes);
		}

		public byte[] ToFrame()
		{
			byte[] frame = stream.ToArray();
			if (frame.Length > MaxFrame) throw new InvalidOperationException("frame 0x" + Id.ToString("X4") + " is " + frame.Length + " bytes, over " + MaxFrame);
			BinaryPrimitives.WriteInt32LittleEndian(frame, frame.Length);
			return frame;
		}

		private static byte[] FitUtf8(string value, int width)
		{
			string text = value;
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			while (bytes.Length > width)
			{
				text = text.Substring(0, text.Length - 1);
				if (text.Length > 0 && char.IsHighSurrogate(text[text.Length - 1])) text = text.Substring(0, text.Length - 1);
				bytes = Encoding.UTF8.GetBytes(text);
			}
			return bytes;
		}
	}
}
