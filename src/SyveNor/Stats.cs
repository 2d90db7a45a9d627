using System;

namespace SyveNor
{
    /// <summary>
    /// Statistics of a sample of bytes, all derived from how often each of the 256 byte values
    /// occurs.
    /// </summary>
    public class Stats
    {
        public Stats(long[] frequencies)
        {
            Frequencies = frequencies;
            Min = long.MaxValue;
            decimal sum = 0;
            long textBytes = 0;
            for (int value = 0; value < frequencies.Length; value++)
            {
                long count = frequencies[value];
                SampleSize += count;
                sum += (decimal)value * count;
                Min = Math.Min(Min, count);
                Max = Math.Max(Max, count);
                if (count > 0)
                    UniqueValuesCount++;
                if (value == 9 || value == 10 || value == 13 || (value >= 0x20 && value < 0x7F))
                    textBytes += count;
            }

            if (SampleSize > 0)
            {
                Average = sum / SampleSize;
                // Shannon entropy in bits per byte, divided by 8 so it runs from 0 (one value
                // only) to 1 (all values equally often).
                double entropy = 0;
                foreach (long count in frequencies)
                {
                    if (count > 0)
                    {
                        double p = (double)count / SampleSize;
                        entropy -= p * Math.Log(p, 2);
                    }
                }
                Entropy = entropy / 8;
            }

            if (SampleSize == 0)
                FileType = "Empty";
            else if (UniqueValuesCount == 1)
                FileType = "Filled with one value";
            else if (textBytes == SampleSize)
                FileType = "Text";
            else if (Entropy >= 0.95)
                FileType = "Compressed or encrypted";
            else
                FileType = "Binary";
        }

        /// <summary> How often each byte value occurs; the index is the value </summary>
        public long[] Frequencies { get; private set; }

        /// <summary> Entropy from 0 to 1 </summary>
        public double Entropy { get; private set; }

        /// <summary> The mean of the byte values </summary>
        public decimal Average { get; private set; }

        /// <summary> The lowest frequency of the 256 values </summary>
        public long Min { get; private set; }

        /// <summary> The highest frequency of the 256 values </summary>
        public long Max { get; private set; }

        /// <summary> Number of bytes counted </summary>
        public long SampleSize { get; private set; }

        /// <summary> Number of byte values that occur at least once </summary>
        public int UniqueValuesCount { get; private set; }

        /// <summary> The kind of data the statistics suggest </summary>
        public string FileType { get; private set; }
    }
}
