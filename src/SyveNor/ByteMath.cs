namespace SyveNor
{
	/// <summary>
	/// Bit and byte moves on a value held in a byte array, byte 0 being the most significant
	/// byte, as BitwiseOperation shows it.
	/// </summary>
	public static class ByteMath
	{
		/// <summary>
		/// Logical shift right by bits, in place: zeros come in at byte 0 and the bits shifted out
		/// of the last byte are lost. E.g. {0x01, 0x80} by 1 gives {0x00, 0xC0}.
		/// </summary>
		public static void ShiftBitsRight(byte[] bytes, int bits)
		{
			int byteShift = bits / 8;
			int bitShift = bits % 8;
			for (int i = bytes.Length - 1; i >= 0; i--)
			{
				int from = i - byteShift;
				int high = from >= 0 ? bytes[from] : 0;
				int carry = from - 1 >= 0 ? bytes[from - 1] : 0;
				bytes[i] = (byte)((high >> bitShift) | (bitShift == 0 ? 0 : carry << (8 - bitShift)));
			}
		}

		/// <summary>
		/// Logical shift left by bits, in place: zeros come in at the last byte and the bits shifted
		/// out of byte 0 are lost. E.g. {0x01, 0x80} by 1 gives {0x03, 0x00}.
		/// </summary>
		public static void ShiftBitsLeft(byte[] bytes, int bits)
		{
			int byteShift = bits / 8;
			int bitShift = bits % 8;
			for (int i = 0; i < bytes.Length; i++)
			{
				int from = i + byteShift;
				int low = from < bytes.Length ? bytes[from] : 0;
				int carry = from + 1 < bytes.Length ? bytes[from + 1] : 0;
				bytes[i] = (byte)((low << bitShift) | (bitShift == 0 ? 0 : carry >> (8 - bitShift)));
			}
		}

		/// <summary>
		/// Reverses the order of the bytes, in place.
		/// </summary>
		public static void ReverseByteOrder(byte[] bytes)
		{
			System.Array.Reverse(bytes);
		}

		/// <summary>
		/// Returns the value with its bits in reverse order: the last bit of the last byte becomes
		/// the first bit of byte 0. E.g. {0x01, 0x80} gives {0x01, 0x80} and {0x12} gives {0x48}.
		/// </summary>
		public static byte[] ReverseBitOrder(byte[] bytes)
		{
			byte[] reversed = new byte[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
			{
				byte b = bytes[bytes.Length - 1 - i];
				byte r = 0;
				for (int bit = 0; bit < 8; bit++)
				{
					r = (byte)((r << 1) | ((b >> bit) & 1));
				}
				reversed[i] = r;
			}
			return reversed;
		}
	}
}
