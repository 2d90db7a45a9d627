using System;
using System.Globalization;
using System.Text;

namespace SyveNor
{
    /// <summary>
    /// Reads 1 to 8 bytes of a buffer as one number, in either byte order, and formats it.
    /// </summary>
    public static class Converters
    {
        /// <summary> The bytes as one unsigned number; little endian puts the first byte lowest </summary>
        private static ulong toUlong(byte[] data, int offset, int length, bool littleEndian)
        {
            ulong value = 0;
            for (int i = 0; i < length; i++)
                value = (value << 8) | data[offset + (littleEndian ? length - 1 - i : i)];
            return value;
        }

        /// <summary> Two hex digits a byte, most significant first, e.g. 01 00 little endian gives "0001" </summary>
        public static string toHex(byte[] data, int offset, int length, bool littleEndian, bool upperCase)
        {
            StringBuilder sb = new StringBuilder(2 * length);
            for (int i = 0; i < length; i++)
                sb.Append(data[offset + (littleEndian ? length - 1 - i : i)].ToString(upperCase ? "X2" : "x2"));
            return sb.ToString();
        }

        public static string toUint(byte[] data, int offset, int length, bool littleEndian, UintFormat format)
        {
            return Format(toUlong(data, offset, length, littleEndian).ToString(CultureInfo.InvariantCulture), format);
        }

        /// <summary> The bytes as a two's complement number, e.g. FF FF gives -1 </summary>
        public static string toInt(byte[] data, int offset, int length, bool littleEndian, UintFormat format)
        {
            int shift = 64 - 8 * length;
            long value = (long)(toUlong(data, offset, length, littleEndian) << shift) >> shift;
            string digits = Format(Math.Abs((decimal)value).ToString(CultureInfo.InvariantCulture), format);
            return value < 0 ? "-" + digits : digits;
        }

        public static string toOctal(byte[] data, int offset, int length, bool littleEndian, UintFormat format)
        {
            return Format(Convert.ToString((long)toUlong(data, offset, length, littleEndian), 8), format);
        }

        /// <summary> CommasFotThousands puts a comma between each group of three digits </summary>
        private static string Format(string digits, UintFormat format)
        {
            if (format != UintFormat.CommasFotThousands)
                return digits;
            StringBuilder sb = new StringBuilder(digits);
            for (int i = digits.Length - 3; i > 0; i -= 3)
                sb.Insert(i, ',');
            return sb.ToString();
        }
    }
}
