/*
 * Checks the data inspector's grid for a known 8-byte value in both byte orders, and the
 * Converters helpers that format byte runs. It also checks the byte statistics FileStats builds,
 * either through the view's data engine with a progress callback or from a file name with block
 * sampling. Further tests cover the dynamic rows and events of PropertyBag and the CSV text of a
 * histogram LineItem. Controls are found by a depth-first search of the control tree, not by name.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common_Globalization;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    public class InspectorHistogramTests
    {
        private static T Find<T>(Control parent) where T : Control
        {
            // The search is pre-order: each child is tested before its own children, the first
            // match in Controls order is returned, and null means none was found.
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary> The text the inspector's grid shows in one row </summary>
        private static string Shown(DataInspector inspector, string name, string category)
        {
            // The grid shows a bag of dynamic properties. A row is matched by display name and by
            // category, whose names start with a space, such as " 4 Bytes". Single throws if no
            // row or several rows match.
            object bag = Find<PropertyGrid>(inspector).SelectedObject;
            PropertyDescriptor row = TypeDescriptor.GetProperties(bag).Cast<PropertyDescriptor>()
                                        .Single(p => p.DisplayName == name && p.Category == category);
            // The row's own converter is used, so the test sees the text the grid would show
            // rather than the raw value.
            return row.Converter.ConvertToString(row.GetValue(bag));
        }

        [Fact]
        public void InspectorShowsKnownBytesInBothByteOrders()
        {
            if (CommonGlobalization.CultureName == null)
                CommonGlobalization.CultureName = "en-US";
            DataInspector inspector = new DataInspector();
            // In the default little-endian order, 01 00 00 00 reads as 1. All eight bytes read as
            // the double bits 0x3FF0000000000001, which is 1 plus 2^-52.
            inspector.Value = new byte[] { 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0xF0, 0x3F };

            Assert.Equal("00000001", Shown(inspector, "Hexadecimal", " 4 Bytes"));
            Assert.Equal("1", Shown(inspector, "Signed Integer", " 4 Bytes"));
            Assert.Equal("1", Shown(inspector, "Unsigned Integer", " 2 Bytes"));
            Assert.Equal("00000000 00000001", Shown(inspector, "Binary", " 2 Bytes"));
            Assert.Equal((1.0 + Math.Pow(2, -52)).ToString("R"), Shown(inspector, "Double", " 8 Bytes"));

            Find<RadioButton>(inspector).Checked = true;   // the first radio button is Big Endian
            Assert.Equal("01000000", Shown(inspector, "Hexadecimal", " 4 Bytes"));
            // In big-endian order, 01 00 00 00 is 2^24 = 16,777,216, and the pair 01 00 is 256.
            Assert.Equal("16,777,216", Shown(inspector, "Signed Integer", " 4 Bytes"));
            Assert.Equal("256", Shown(inspector, "Unsigned Integer", " 2 Bytes"));
            // The bits of the long literal are the eight bytes in file order, which is the value a
            // big-endian reading yields.
            Assert.Equal(BitConverter.Int64BitsToDouble(0x010000000000F03F).ToString("R"), Shown(inspector, "Double", " 8 Bytes"));
        }

        [Fact]
        public void ConvertersReadBothByteOrdersAndFormat()
        {
            byte[] b = { 0x01, 0xE8, 0x03, 0xFF, 0xFF };
            // The first flag chooses the byte order: true reads E8 01, so it is little-endian, and
            // false reads 01 E8. The second flag chooses upper or lower case.
            Assert.Equal("E801", Converters.toHex(b, 0, 2, true, true));
            Assert.Equal("01e8", Converters.toHex(b, 0, 2, false, false));
            // Big-endian 01 E8 03 is 0x01E803 = 65536 + 59395 = 124,931.
            Assert.Equal("124,931", Converters.toUint(b, 0, 3, false, UintFormat.CommasFotThousands));
            Assert.Equal("124931", Converters.toUint(b, 0, 3, false, UintFormat.Normal));
            Assert.Equal("1,000", Converters.toUint(b, 1, 2, true, UintFormat.CommasFotThousands));
            Assert.Equal("-1", Converters.toInt(b, 3, 2, true, UintFormat.CommasFotThousands));
            // Big-endian E8 03 is 0xE803 = 59395, and as a signed 16-bit value that is 59395 -
            // 65536 = -6,141.
            Assert.Equal("-6,141", Converters.toInt(b, 1, 2, false, UintFormat.CommasFotThousands));
            Assert.Equal("1000", Converters.toInt(b, 1, 2, true, UintFormat.Normal));
            // Little-endian E8 03 is 1000, which is 1750 in octal.
            Assert.Equal("1750", Converters.toOctal(b, 1, 2, true, UintFormat.Normal));
        }

        private static string TempFile(byte[] data)
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, data);
            return file;
        }

        [Fact]
        public void FileStatsOfAUniformAndAConstantFile()
        {
            // As the histogram window reads the file opened: through the engine, with progress.
            string uniform = TempFile(Enumerable.Range(0, 256).Select(i => (byte)i).ToArray());
            IntervalDataBlocksWithHistory data = new IntervalDataBlocksWithHistory();
            // VeryGenericStream reads through the loaded engine. getData adapts its Read with a
            // ref buffer into a function that returns a new array of the requested size.
            Assert.True(data.LoadFromFile(uniform, 1, -1, null, true));
            VeryGenericStream vgs = new VeryGenericStream(data, uniform);
            double lastProgress = 0;
            Func<long, int, byte[]> getData = (address, size) => { byte[] b = new byte[size]; vgs.Read(ref b, address); return b; };
            // The progress callback keeps the latest percentage. A final value of 100 shows the
            // scan ran to the end.
            using (FileStats fs = new FileStats(getData, vgs, p => { lastProgress = p; return 0; }, 1))
            {
                Stats s = fs.GlobalStats;
                // Each of the 256 byte values occurs once, so the entropy is the full 8 bits of
                // log2(256), reported as 1.0. The average is (0 + 255) / 2 = 127.5. Min and Max
                // are the lowest and highest frequencies, here both 1.
                Assert.All(s.Frequencies, f => Assert.Equal(1, f));
                Assert.Equal(1.0, s.Entropy, 9);
                Assert.Equal(127.5m, s.Average);
                Assert.Equal(256, s.UniqueValuesCount);
                Assert.Equal(1, s.Min);
                Assert.Equal(1, s.Max);
                Assert.Equal(256, s.SampleSize);
                Assert.Equal(100.0, lastProgress);
            }
            data.Close();

            // As the encryption dialog reads a file by name.

            string zeros = TempFile(new byte[1000]);
            // Reading by name takes a sampling step of 1, so every block is read, and a block size
            // of 1 MiB.
            using (FileStats fs = new FileStats(zeros, 1, 1048576))
            {
                Stats s = fs.GlobalStats;
                Assert.Equal(1000, fs.Size);
                Assert.Equal(1000, s.Frequencies[0]);
                Assert.Equal(0.0, s.Entropy);
                Assert.Equal(0m, s.Average);
                Assert.Equal(1, s.UniqueValuesCount);
                // Min and Max are frequencies, not byte values: 255 values never occur, and 0
                // occurs 1000 times.
                Assert.Equal(0, s.Min);
                Assert.Equal(1000, s.Max);
                Assert.Equal("Filled with one value", s.FileType);
            }
        }

        [Fact]
        public void SamplingReadsEveryNthBlockOnly()
        {
            // The byte at index i is i / 100, so block k of 100 bytes holds only the value k. A
            // step of 2 reads blocks 0, 2, 4, 6 and 8: 500 bytes, 100 of each even value and none
            // of the odd ones.
            string file = TempFile(Enumerable.Range(0, 1000).Select(i => (byte)(i / 100)).ToArray());
            using (FileStats fs = new FileStats(file, 2, 100))
            {
                Assert.Equal(500, fs.GlobalStats.SampleSize);
                Assert.Equal(new long[] { 100, 0, 100, 0, 100, 0, 100, 0, 100, 0 }, fs.GlobalStats.Frequencies.Take(10));
            }
        }

        [Fact]
        public void BagRowsReadTheirDefaultOrTheHandlersValueAndWriteThroughSetValue()
        {
            PropertyBag bag = new PropertyBag();
            PropertySpec fixedRow = new PropertySpec("Model", typeof(string), "Standard", "Model", "Disk 1", "", typeof(SyveNor.DateTimeConverter));
            // The ReadOnly attribute on the spec makes its descriptor read-only.
            fixedRow.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            bag.Properties.Add(fixedRow);
            bag.Properties.Add(new PropertySpec("Created", typeof(DateTime), "File Info", "Created", null, typeof(DateTimePickerEditor), typeof(SyveNor.DateTimeConverter)));
            DateTime created = new DateTime(2020, 5, 17, 8, 30, 0);
            // The handler answers only for "Created". "Model" therefore shows its default, "Disk
            // 1", as the first assert proves.
            bag.GetValue += (s, e) => { if (e.Property.Name == "Created") e.Value = created; };
            bag.SetValue += (s, e) => created = (DateTime)e.Value;

            PropertyDescriptorCollection rows = TypeDescriptor.GetProperties(bag);
            Assert.Equal("Disk 1", rows["Model"].GetValue(bag));
            Assert.True(rows["Model"].IsReadOnly);
            Assert.False(rows["Created"].IsReadOnly);
            Assert.IsType<DateTimePickerEditor>(rows["Created"].GetEditor(typeof(System.Drawing.Design.UITypeEditor)));

            // Writing through the descriptor raises the bag's SetValue event, which stores into
            // the captured local. Reading again raises GetValue, which returns the new value.
            rows["Created"].SetValue(bag, new DateTime(2021, 1, 2, 3, 4, 5));
            Assert.Equal(new DateTime(2021, 1, 2, 3, 4, 5), created);
            Assert.Equal(new DateTime(2021, 1, 2, 3, 4, 5), rows["Created"].GetValue(bag));
        }

        [Fact]
        public void LineItemIsTheCsvRow()
        {
            LineItem li = new LineItem { ValueDec = 65, Frequencies = 3, CumulativeFrequencies = 1200, Probability = 0.25f };
            // The CSV row gives value, frequency, cumulative frequency, and probability with six
            // decimals. 65 is 0x41, which is 'A'.
            Assert.Equal("65, 3, 1200, 0.250000", li.ToString());
            Assert.Equal("41", li.ValueHex);
            Assert.Equal("A", li.ValueAsc);
        }
    }
}
