// Stand-in servers' reader for a client frame of the game's wire format (the payload after the length: u16 id, then little-endian fields).
using System;
using System.Buffers.Binary;
using System.Text;

namespace GameServer
{
	/// <summary>Reads the fields of one request in order. Reading past the end throws.</summary>
	public sealed class WireReader
	{
		private readonly byte[] data;
		private int pos;

		public ushort Id { get; private set; }
		public int Remaining { get { return data.Length - pos; } }

		public WireReader(byte[] payload)
		{
			data = payload;
			Id = U16();
		}

		private int Take(int count)
		{
			if (count < 0 || pos + count > data.Length) throw new FormatException("request 0x" + Id.ToString("X4") + " is shorter than its fields (" + data.Length + " bytes)");
			int at = pos;
			pos += count;
			return at;
		}

		public byte U8() { return data[Take(1)]; }
		public ushort U16() { return BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(Take(2))); }
		public short I16() { return BinaryPrimitives.ReadInt16LittleEndian(data.AsSpan(Take(2))); }
		public int I32() { return BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(Take(4))); }
		public uint U32() { return BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan(Take(4))); }
		public long I64() { return BinaryPrimitives.ReadInt64LittleEndian(data.AsSpan(Take(8))); }
		public ulong U64() { return BinaryPrimitives.ReadUInt64LittleEndian(data.AsSpan(Take(8))); }
		public float F32() { return BinaryPrimitives.ReadSingleLittleEndian(data.AsSpan(Take(4))); }

		public byte[] Bytes(int count)
		{
			int at = Take(count);
			byte[] bytes = new byte[count];
			Buffer.BlockCopy(data, at, bytes, 0, count);
			return bytes;
		}

		/// <summary>A fixed-width text slot: the UTF-8 text up to the first zero byte.</summary>
		public string Fixed(int width)
		{
			int at = Take(width);
			int length = Array.IndexOf(data, (byte)0, at, width);
			return Encoding.UTF8.GetString(data, at, (length < 0 ? at + width : length) - at);
		}

		/// <summary>A u16 byte count, then the UTF-8 text.</summary>
		public string Str16()
		{
			int count = U16();
			return Encoding.UTF8.GetString(data, Take(count), count);
		}
	}
}
