using System;
using System.IO;
using System.Threading.Tasks;

namespace Common_WPF_FileUtilities
{
    /// <summary>
    /// The work behind FileLogicalOperations: bytes start..end (inclusive) of the first file are
    /// combined with the second file, inverted, or shifted, and written to the output file. The
    /// output is the whole first file with the affected bytes replaced, or, with
    /// saveSelectedBytesOnly, the affected bytes alone.
    /// </summary>
    public static class FileLogicalOperationsProcessor
    {
        private const int BUFF_SIZE = 1 << 20;

        /// <summary>
        /// AND, NAND, OR, NOR, XOR, XNOR pair byte i of the first range with byte i of the second
        /// range; NOT inverts the first range and ignores the second file. When the second range is
        /// shorter, cycleFile2 repeats it to the end of the first range; otherwise only as many
        /// bytes as it holds are affected.
        /// </summary>
        public static Task<TimeSpan> CombineAsync(BitwiseLogicalOperations operation, string inputFile1, long file1Start, long file1End,
            string inputFile2, long file2Start, long file2End, bool cycleFile2, string outputFile, bool saveSelectedBytesOnly)
        {
            if (operation == BitwiseLogicalOperations.Logical_Shift)
                throw new ArgumentException("Logical shift takes ShiftAsync.", nameof(operation));

            return Task.Run(() =>
            {
                long length1 = file1End - file1Start + 1;
                if (operation == BitwiseLogicalOperations.NOT)
                    return Process(inputFile1, file1Start, file1End, length1, outputFile, saveSelectedBytesOnly, (buffer, count) =>
                    {
                        for (int i = 0; i < count; i++)
                            buffer[i] = (byte)~buffer[i];
                    });

                using (FileStream input2 = new FileStream(inputFile2, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    long length2 = file2End - file2Start + 1;
                    long position2 = 0;
                    byte[] buffer2 = new byte[BUFF_SIZE];
                    return Process(inputFile1, file1Start, file1End, cycleFile2 ? length1 : Math.Min(length1, length2), outputFile, saveSelectedBytesOnly, (buffer, count) =>
                    {
                        int done = 0;
                        while (done < count)
                        {
                            if (position2 == length2)
                                position2 = 0;
                            input2.Position = file2Start + position2;
                            int read = input2.Read(buffer2, 0, (int)Math.Min(count - done, length2 - position2));
                            if (read <= 0)
                                throw new EndOfStreamException("Input File #2 is shorter than its selected range.");
                            for (int i = 0; i < read; i++)
                                buffer[done + i] = Combine(operation, buffer[done + i], buffer2[i]);
                            done += read;
                            position2 += read;
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Shifts each group of groupSize bytes (1, 2, 4 or 8; read as a big-endian number, first
        /// byte highest) by bits. Logical shifts fill with zeros, an arithmetic right shift copies the
        /// top bit, and rotate moves the bits shifted out back in at the other end. A shorter last
        /// group is shifted as a number of its own width.
        /// </summary>
        public static Task<TimeSpan> ShiftAsync(string inputFile1, long file1Start, long file1End, string outputFile, bool saveSelectedBytesOnly,
            ShiftDirection direction, int bits, int groupSize, bool rotate, bool arithmetic)
        {
            if (groupSize != 1 && groupSize != 2 && groupSize != 4 && groupSize != 8)
                throw new ArgumentOutOfRangeException(nameof(groupSize), "Group size has to be 1, 2, 4 or 8 bytes.");

            return Task.Run(() => Process(inputFile1, file1Start, file1End, file1End - file1Start + 1, outputFile, saveSelectedBytesOnly, (buffer, count) =>
            {
                // BUFF_SIZE is a multiple of 8, so groups never straddle two buffers.
                for (int i = 0; i < count; i += groupSize)
                {
                    int width = Math.Min(groupSize, count - i);
                    ulong value = 0;
                    for (int k = 0; k < width; k++)
                        value = (value << 8) | buffer[i + k];
                    value = Shift(value, width * 8, direction, bits, rotate, arithmetic);
                    for (int k = width - 1; k >= 0; k--, value >>= 8)
                        buffer[i + k] = (byte)value;
                }
            }));
        }

        private static byte Combine(BitwiseLogicalOperations operation, byte value1, byte value2)
        {
            switch (operation)
            {
                case BitwiseLogicalOperations.AND: return (byte)(value1 & value2);
                case BitwiseLogicalOperations.NAND: return (byte)~(value1 & value2);
                case BitwiseLogicalOperations.OR: return (byte)(value1 | value2);
                case BitwiseLogicalOperations.NOR: return (byte)~(value1 | value2);
                case BitwiseLogicalOperations.XOR: return (byte)(value1 ^ value2);
                case BitwiseLogicalOperations.XNOR: return (byte)~(value1 ^ value2);
                default: throw new ArgumentException("Operation " + operation + " does not combine two files.", nameof(operation));
            }
        }

        private static ulong Shift(ulong value, int width, ShiftDirection direction, int bits, bool rotate, bool arithmetic)
        {
            ulong mask = width == 64 ? ulong.MaxValue : (1UL << width) - 1;
            if (rotate)
            {
                int n = bits % width;
                if (n == 0)
                    return value;
                return direction == ShiftDirection.Left ? ((value << n) | (value >> (width - n))) & mask : ((value >> n) | (value << (width - n))) & mask;
            }
            if (direction == ShiftDirection.Left)
                return bits >= width ? 0 : (value << bits) & mask;

            bool negative = arithmetic && (value >> (width - 1)) != 0;
            value = bits >= width ? 0 : value >> bits;
            if (negative)
                value |= bits >= width ? mask : ~(mask >> bits) & mask;
            return value;
        }

        /// <summary>
        /// Copies the first file to the output, passing affectedLength bytes from start through
        /// transform buffer by buffer. With selectedOnly only those bytes are written. The range
        /// start..end has to lie within the file.
        /// </summary>
        private static TimeSpan Process(string inputFile, long start, long end, long affectedLength, string outputFile, bool selectedOnly, Action<byte[], int> transform)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            byte[] buffer = new byte[BUFF_SIZE];
            using (FileStream input = new FileStream(inputFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                if (start < 0 || end < start || end >= input.Length)
                    throw new ArgumentOutOfRangeException(nameof(start), "Selected range lies outside Input File #1.");
                using (FileStream output = new FileStream(outputFile, FileMode.Create, FileAccess.Write))
                {
                    if (!selectedOnly)
                        Copy(input, output, buffer, start, null);
                    else
                        input.Position = start;
                    Copy(input, output, buffer, affectedLength, transform);
                    if (!selectedOnly)
                        Copy(input, output, buffer, input.Length - input.Position, null);
                }
            }
            return sw.Elapsed;
        }

        private static void Copy(FileStream input, FileStream output, byte[] buffer, long count, Action<byte[], int> transform)
        {
            while (count > 0)
            {
                int read = input.Read(buffer, 0, (int)Math.Min(count, buffer.Length));
                if (read <= 0)
                    throw new EndOfStreamException();
                if (transform != null)
                    transform(buffer, read);
                output.Write(buffer, 0, read);
                count -= read;
            }
        }
    }
}
