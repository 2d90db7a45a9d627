/*
 * Drives the hex list view without showing it. It loads sample bytes from a file or from memory,
 * then reads back the text of each line and column as display mode, value size, byte order,
 * address format and letter case change. Further tests check that the caret and selection stay
 * inside the data, that the column menu returns its value and cycles with Next, and that the
 * extended scroll bar maps a range wider than int onto the native one.
 */
using System.IO;
using Common_Globalization;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    public class HexViewTests
    {
        // "Hello, hex world" on line 0, then 21 00 FF on the partial last line.
        private static readonly byte[] Data = { 0x48, 0x65, 0x6C, 0x6C, 0x6F, 0x2C, 0x20, 0x68, 0x65, 0x78, 0x20, 0x77, 0x6F, 0x72, 0x6C, 0x64, 0x21, 0x00, 0xFF };

        /// <summary>
        /// xUnit creates a new instance for every test, so this runs before each one. It sets the
        /// culture only when none is set yet, leaving a value set elsewhere in place.
        /// </summary>
        public HexViewTests()
        {
            if (CommonGlobalization.CultureName == null)
            {
                CommonGlobalization.CultureName = "en-US";
            }
        }

        private static ColumnDisplayMode Mode(HexViewerDataDispalyMode mode, int size, Endianness endianness)
        {
            return new ColumnDisplayMode { Mode = mode, SizeInBytes = size, Endianness = endianness };
        }

        [Fact]
        public void ShowsTheLinesOfAFileInEachColumnMode()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, Data);
            using (VerySimpleListView view = new VerySimpleListView { BytesPerLine = 16 })
            {
                // Nineteen bytes at 16 per line make two lines. Text column 0 is the address, and
                // the second line starts at 16, shown as 00000010.
                Assert.True(view.LoadFromFile(file, 0));
                Assert.Equal(2, view.LinesCount);
                Assert.Equal("00000010", view.GetLineText(1, 0));

                view.SetColumnViewMode(0, Mode(HexViewerDataDispalyMode.Hexadecimal, 1, Endianness.Big));
                view.SetColumnViewMode(1, Mode(HexViewerDataDispalyMode.TextAscii, 1, Endianness.Big));
                // Text column indexes are one higher than data column indexes, because text column
                // 0 is the address: data column 0 reads as text column 1.
                Assert.Equal("48 65 6C 6C 6F 2C 20 68 65 78 20 77 6F 72 6C 64", view.GetLineText(0, 1));
                Assert.Equal("Hello, hex world", view.GetLineText(0, 2));
                Assert.Equal("21 00 FF", view.GetLineText(1, 1));
                // 0x00 and 0xFF are outside printable ASCII, and each is replaced with the first
                // character of the replacement setting.
                Assert.Equal("!" + Settings.Instance.NonAsciCharacterReplacement[0] + Settings.Instance.NonAsciCharacterReplacement[0], view.GetLineText(1, 2));

                // Values of two bytes in both byte orders; the lone last byte is a partial value.
                view.SetColumnViewMode(0, Mode(HexViewerDataDispalyMode.Hexadecimal, 2, Endianness.Big));
                view.SetColumnViewMode(1, Mode(HexViewerDataDispalyMode.Hexadecimal, 2, Endianness.Little));
                // The bytes 21 00 read as 0x2100 in big-endian and 0x0021 in little-endian. The
                // lone FF is right-aligned in the four-digit width, so the columns stay aligned.
                Assert.Equal("2100   FF", view.GetLineText(1, 1));
                Assert.Equal("0021   FF", view.GetLineText(1, 2));
                view.SetColumnViewMode(0, Mode(HexViewerDataDispalyMode.Hexadecimal, 4, Endianness.Little));
                // The first four bytes, 48 65 6C 6C, read little-endian as 0x6C6C6548.
                Assert.Equal("6C6C6548 68202C6F 77207865 646C726F", view.GetLineText(0, 1));

                view.SetColumnViewMode(0, Mode(HexViewerDataDispalyMode.UnsignedInteger, 1, Endianness.Big));
                view.SetColumnViewMode(1, Mode(HexViewerDataDispalyMode.Octal, 1, Endianness.Big));
                // In decimal, 33, 0 and 255 are right-aligned to three places. Octal pads with
                // zeros instead: 041 000 377.
                Assert.Equal(" 33   0 255", view.GetLineText(1, 1));
                Assert.Equal("041 000 377", view.GetLineText(1, 2));
                view.SetColumnViewMode(0, Mode(HexViewerDataDispalyMode.UnsignedInteger, 2, Endianness.Little));
                // Two-byte little-endian values are right-aligned to five places, the width of
                // 65535. The pair 21 00 gives 33, and the lone FF gives 255 in the same width.
                Assert.Equal("   33   255", view.GetLineText(1, 1));

                view.SetColumnViewMode(0, Mode(HexViewerDataDispalyMode.Binary, 1, Endianness.Big));
                view.SetColumnViewMode(1, Mode(HexViewerDataDispalyMode.TextUnicode, 2, Endianness.Little));
                Assert.Equal("00100001 00000000 11111111", view.GetLineText(1, 1));
                // As UTF-16 little-endian, 21 00 is '!'. The single leftover FF cannot form a
                // character and is replaced.
                Assert.Equal("!" + Settings.Instance.NonAsciCharacterReplacement[0], view.GetLineText(1, 2));
            }
            File.Delete(file);
        }

        [Fact]
        public void AddressesFollowTheModeAndTheCase()
        {
            using (VerySimpleListView view = new VerySimpleListView { BytesPerLine = 13 })
            {
                view.LoadFromMemory(Data, 2, ByteType.Unchanged);
                Assert.Equal(3, view.LinesCount);
                Assert.Equal("0000001A", view.GetLineText(2, 0));
                view.UseUpperCaseForHex = EditControlTextCasing.ToLower;
                Assert.Equal("0000001a", view.GetLineText(2, 0));
                view.AddressViewMode = AddressViewMode.Decimal;
                Assert.Equal("00000026", view.GetLineText(2, 0));
            }
        }

        [Fact]
        public void CaretAndSelectionStayInsideTheData()
        {
            using (VerySimpleListView view = new VerySimpleListView())
            {
                view.LoadFromMemory(Data, 1, ByteType.Unchanged);
                view.Select(2, 5);
                Assert.Equal(2, view.SelectionStart);
                Assert.Equal(5, view.SelectionLength);
                // GoTo past the end puts the caret on the last byte, and the selection shrinks to
                // that one byte.
                view.GoTo(1000);
                Assert.Equal(Data.Length - 1, view.CaretAddress);
                Assert.Equal(1, view.SelectionLength);
                view.SelectAll();
                Assert.Equal(0, view.SelectionStart);
                Assert.Equal(Data.Length, view.SelectionLength);

                // Empty data still gives one line, with empty data text and no selection.
                view.LoadFromMemory(new byte[0], 1, ByteType.Unchanged);
                Assert.Equal(1, view.LinesCount);
                Assert.Equal(0, view.SelectionLength);
                Assert.Equal("", view.GetLineText(0, 1));
            }
        }

        [Fact]
        public void ColumnMenuReturnsTheModeSetAndCyclesSizesThenModes()
        {
            ContextMenuStripColumnViewMode menu = ContextMenuStripColumnViewMode.Instance(1, Settings.Instance.FirstColumnViewMode, Settings.Instance.SecondColumnViewMode);
            // Setting the value and reading it back keeps the mode, size and byte order together.
            menu.Value = Mode(HexViewerDataDispalyMode.Octal, 2, Endianness.Little);
            Assert.Equal(HexViewerDataDispalyMode.Octal, menu.Value.Mode);
            Assert.Equal(2, menu.Value.SizeInBytes);
            Assert.Equal(Endianness.Little, menu.Value.Endianness);

            menu.Value = Mode(HexViewerDataDispalyMode.Hexadecimal, 2, Endianness.Big);
            Assert.Equal(HexViewerDataDispalyMode.Hexadecimal, menu.Value.Mode);
            // From a two-byte hex value, Next steps to four bytes. The Next after that moves on to
            // the Binary mode with big-endian order.
            Assert.Equal(4, menu.Next().SizeInBytes);
            ColumnDisplayMode next = menu.Next();
            Assert.Equal(HexViewerDataDispalyMode.Binary, next.Mode);
            Assert.Equal(Endianness.Big, next.Endianness);
        }

        [Fact]
        public void ScrollBarMapsLinesBeyondTheNativeRange()
        {
            using (VScollBarExt bar = new VScollBarExt())
            {
                // 2^40 does not fit in an int. The long value reads back exactly, while the base
                // ScrollBar's int Value is scaled to about half of int.MaxValue, checked within
                // ±100 to allow for rounding.
                bar.Maximum = 1L << 40;
                bar.Value = 1L << 39;
                Assert.Equal(1L << 39, bar.Value);
                int native = ((System.Windows.Forms.ScrollBar)bar).Value;
                Assert.InRange(native, int.MaxValue / 2 - 100, int.MaxValue / 2 + 100);
            }
        }
    }
}
