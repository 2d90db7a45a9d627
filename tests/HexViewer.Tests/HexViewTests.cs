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
        public void ColumnMenuReturnsTheModeSetAndCyclesSizesThenModes()
        {
            ContextMenuStripColumnViewMode menu = ContextMenuStripColumnViewMode.Instance(1, Settings.Instance.FirstColumnViewMode, Settings.Instance.SecondColumnViewMode);
            menu.Value = Mode(HexViewerDataDispalyMode.Octal, 2, Endianness.Little);
            Assert.Equal(HexViewerDataDispalyMode.Octal, menu.Value.Mode);
            Assert.Equal(2, menu.Value.SizeInBytes);
            Assert.Equal(Endianness.Little, menu.Value.Endianness);

            menu.Value = Mode(HexViewerDataDispalyMode.Hexadecimal, 2, Endianness.Big);
            Assert.Equal(HexViewerDataDispalyMode.Hexadecimal, menu.Value.Mode);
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
                bar.Maximum = 1L << 40;
                bar.Value = 1L << 39;
                Assert.Equal(1L << 39, bar.Value);
                int native = ((System.Windows.Forms.ScrollBar)bar).Value;
                Assert.InRange(native, int.MaxValue / 2 - 100, int.MaxValue / 2 + 100);
            }
        }
    }
}
