using System.Globalization;

namespace SyveNor
{
    /// <summary>
    /// One row of the histogram grids: a byte value, how often it occurs, the running total up to
    /// it and its share of the sample.
    /// </summary>
    public class LineItem
    {
        public int ValueDec { get; set; }

        public string ValueHex
        {
            get { return ValueDec.ToString("X2"); }
        }

        /// <summary> The character of a printable ASCII value, "." for any other value </summary>
        public string ValueAsc
        {
            get { return ValueDec >= 0x20 && ValueDec < 0x7F ? ((char)ValueDec).ToString() : "."; }
        }

        public long Frequencies { get; set; }

        public long CumulativeFrequencies { get; set; }

        public float Probability { get; set; }

        /// <summary> The CSV row "Value, Frequencies, Cumulative, Probability" </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3:0.000000}",
                                 ValueDec, Frequencies, CumulativeFrequencies, Probability);
        }
    }
}
