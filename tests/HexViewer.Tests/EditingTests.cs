/*
 * Each test starts from a fresh 32-byte file in which byte i holds i, so any value read back shows
 * which original byte it came from or that it changed. The constructor puts the shared Settings
 * into OVR with plain Replace and editing allowed. Dispose resets those modes and the Dirty flag,
 * because later tests in the collection read them. Results are read through the engine with
 * GetValues, which also reports whether each byte is Unchanged, Overwritten or Inserted. The last
 * two tests use no view: they check NumericEditBox parsing and the bit and byte moves of ByteMath
 * and BitwiseOperation.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common_Globalization;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    /// <summary>
    /// Editing in the hex view: the cell editor (NumericEditBox) writes back through the engine in
    /// OVR and INS, Delete/Cut/Paste go through Settings.ClibboardContent, the bitwise popup's
    /// result reaches the file; and the rules they rest on.
    /// </summary>
    [Collection("Settings.Instance")]
    public class EditingTests : IDisposable
    {
        private readonly string m_File = Path.GetTempFileName();
        /// <summary>
        /// Sixteen bytes a line puts the 32 test bytes on two lines.
        /// </summary>
        private readonly VerySimpleListView m_View = new VerySimpleListView { BytesPerLine = 16 };

        public EditingTests()
        {
            if (CommonGlobalization.CultureName == null)
            {
                CommonGlobalization.CultureName = "en-US";
            }
            Settings.Instance.EditMode = EditMode.OVR;
            Settings.Instance.InsertOvewriteMode = OverWriteModes.Replace;
            Settings.Instance.EditingSuspended = false;
            File.WriteAllBytes(m_File, Enumerable.Range(0, 32).Select(i => (byte)i).ToArray());
            Assert.True(m_View.LoadFromFile(m_File, 0));
            // With column 0 in one-byte hex, each typed digit replaces one nibble of one byte.
            m_View.SetColumnViewMode(0, new ColumnDisplayMode { Mode = HexViewerDataDispalyMode.Hexadecimal, SizeInBytes = 1, Endianness = Endianness.Big });
        }

        public void Dispose()
        {
            m_View.Dispose();
            // Restores the shared modes and clears Dirty so the next test starts from the state
            // the constructor sets up.
            Settings.Instance.EditMode = EditMode.OVR;
            Settings.Instance.InsertOvewriteMode = OverWriteModes.Replace;
            Settings.Instance.Dirty = false;
            File.Delete(m_File);
        }

        private byte[] Bytes(long start, long length, out ByteType[] types)
        {
            // Reads from the engine's data rather than the file, so edits show before any save,
            // with each byte's type returned in types.
            return m_View.Data.GetValues(start, length, out types);
        }

        [Fact]
        public void TypedValueOverwritesOrInsertsThroughTheEngine()
        {
            ByteType[] types;
            m_View.GoTo(1);
            // BeginEdit opens the editor on the caret byte 0x01, and the typed 'a' replaces its
            // high digit, giving 0xA1.
            Assert.True(m_View.BeginEdit('a'));
            Assert.Equal(new byte[] { 0xA1 }, m_View.CellEditor.Bytes);
            // Right commits the edit, closes the editor and moves the caret on by one byte.
            m_View.FinishEdit(Keys.Right);
            Assert.Null(m_View.CellEditor);
            Assert.Equal(2, m_View.CaretAddress);
            Assert.Equal(new byte[] { 0x00, 0xA1, 0x02 }, Bytes(0, 3, out types));
            Assert.Equal(ByteType.Overwritten, types[1]);
            Assert.True(Settings.Instance.Dirty);

            // Escape drops the typed value.
            m_View.BeginEdit('f');
            m_View.FinishEdit(Keys.Escape);
            Assert.Equal(0x02, Bytes(2, 1, out types)[0]);

            // In INS the editor starts from zero, so '7' gives 0x70. Committing it inserts a byte
            // at 2, which pushes the old 0x02 to 3 and grows the data to 33.
            m_View.ToggleEditMode();
            Assert.Equal(EditMode.INS, Settings.Instance.EditMode);
            m_View.BeginEdit('7');
            Assert.Equal(new byte[] { 0x70 }, m_View.CellEditor.Bytes);
            m_View.FinishEdit(Keys.Right);
            Assert.Equal(33, m_View.DataSize);
            Assert.Equal(new byte[] { 0xA1, 0x70, 0x02 }, Bytes(1, 3, out types));
            Assert.Equal(ByteType.Inserted, types[1]);
            Assert.Equal(ByteType.Unchanged, types[2]);
        }

        [Fact]
        public void EditorRefusesANonHexDigitAndADecimalValueTooLarge()
        {
            ByteType[] types;
            m_View.GoTo(5);
            // 'g' is not a hex digit, so the editor keeps 0x05, and committing the unchanged value
            // leaves the byte marked Unchanged.
            m_View.BeginEdit('g');
            Assert.Equal(new byte[] { 0x05 }, m_View.CellEditor.Bytes);
            m_View.FinishEdit(Keys.Enter);
            Assert.Equal(0x05, Bytes(5, 1, out types)[0]);
            Assert.Equal(ByteType.Unchanged, types[0]);

            // 0x19 is "025" in a one-byte decimal column: 3 would make 325, 2 makes 225.
            m_View.SetColumnViewMode(0, new ColumnDisplayMode { Mode = HexViewerDataDispalyMode.UnsignedInteger, SizeInBytes = 1, Endianness = Endianness.Big });
            m_View.GoTo(0x19);
            // Typing '3' over the leading 0 would give 325, which is above 255, so the byte stays
            // 0x19; '2' gives 225, which is written.
            m_View.BeginEdit('3');
            m_View.FinishEdit(Keys.Enter);
            Assert.Equal(0x19, Bytes(0x19, 1, out types)[0]);
            m_View.BeginEdit('2');
            m_View.FinishEdit(Keys.Enter);
            Assert.Equal(225, Bytes(0x19, 1, out types)[0]);
        }

        [Fact]
        public void OverwriteModesCombineWithTheOldBytes()
        {
            ByteType[] types;
            // OR: 0x10|0x0F = 0x1F. XOR: 0x11^0xFF = 0xEE. AND at 0x1F: 0x1F&0x0C = 0x0C.
            Settings.Instance.InsertOvewriteMode = OverWriteModes.OR;
            // With the third argument false the bytes overwrite; the last argument labels the
            // write.
            m_View.WriteBytes(0x10, new byte[] { 0x0F }, false, "or");
            Settings.Instance.InsertOvewriteMode = OverWriteModes.XOR;
            m_View.WriteBytes(0x11, new byte[] { 0xFF }, false, "xor");
            Settings.Instance.InsertOvewriteMode = OverWriteModes.AND;
            // The second byte lies past the end: it extends the data as it is.
            m_View.WriteBytes(0x1F, new byte[] { 0x0C, 0x77 }, false, "and");
            Assert.Equal(new byte[] { 0x1F, 0xEE }, Bytes(0x10, 2, out types));
            Assert.Equal(new byte[] { 0x0C, 0x77 }, Bytes(0x1F, 2, out types));
            Assert.Equal(33, m_View.DataSize);
        }

        [Fact]
        public void CutAndPasteARangeThroughTheProgramClipboard()
        {
            ByteType[] types;
            // Bytes 2, 3 and 4 are cut. The clipboard gives a file name and a start address at
            // which they can be read.
            m_View.Select(2, 3);
            m_View.CutSelection();
            HVClipboard clip = Settings.Instance.ClibboardContent;
            Assert.Equal(3, clip.Length);
            Assert.Equal(new byte[] { 2, 3, 4 }, File.ReadAllBytes(clip.FileName).Skip((int)clip.StartAddress).ToArray());
            // 32 − 3 = 29 bytes remain, and 1 is now followed by 5.
            Assert.Equal(29, m_View.DataSize);
            Assert.Equal(new byte[] { 1, 5 }, Bytes(1, 2, out types));

            Settings.Instance.EditMode = EditMode.INS;
            m_View.GoTo(0);
            // In INS the paste goes in before byte 0, and the three pasted bytes become the
            // selection.
            Assert.True(m_View.Paste());
            Assert.Equal(3, m_View.SelectionLength);
            Settings.Instance.EditMode = EditMode.OVR;
            // In OVR at 28 the paste replaces the bytes holding 28, 29 and 30, so 31 stays last
            // and the size stays 32.
            m_View.GoTo(28);
            Assert.True(m_View.Paste());
            Assert.Equal(new byte[] { 2, 3, 4, 0, 1, 5 }, Bytes(0, 6, out types));
            Assert.Equal(new byte[] { 2, 3, 4, 31 }, Bytes(28, 4, out types));
            Assert.Equal(32, m_View.DataSize);

            m_View.Select(0, 3);
            // Deleting the first three bytes removes the inserted 2, 3 and 4 again.
            m_View.DeleteSelection();
            Assert.Equal(new byte[] { 0, 1, 5 }, Bytes(0, 3, out types));
        }

        [Fact]
        public void BitwisePopupResultIsWrittenFromTheEditor()
        {
            ByteType[] types;
            m_View.GoTo(3);
            // A zero char opens the editor without typing anything, on the byte holding 0x03.
            m_View.BeginEdit((char)0);
            NumericEditBox editor = m_View.CellEditor;
            // The popup is hosted as the first item of the editor's context menu.
            BitwiseOperation bitwise = (BitwiseOperation)((ToolStripControlHost)editor.MenuStrip.Items[0]).Control;
            // What the menu's Opening does before the popup shows.
            bitwise.EditStyle = editor.EditStyle;
            bitwise.Length = editor.Length;
            bitwise.Endian = editor.Endian;
            bitwise.Bytes = editor.Bytes;
            ((ComboBox)bitwise.Controls.Find("comboBoxOperation", true)[0]).SelectedIndex = 0;
            ((NumericEditBox)bitwise.Controls.Find("numericEditBoxParameter", true)[0]).Bytes = new byte[] { 0xF0 };
            Assert.Equal(new byte[] { 0xF3 }, bitwise.Bytes);
            ((Button)bitwise.Controls.Find("buttonAccept", true)[0]).PerformClick();
            m_View.FinishEdit(Keys.Enter);
            Assert.Equal(0xF3, Bytes(3, 1, out types)[0]);
        }

        [Fact]
        public void MainWindowUndoesRedoesAndSavesTheEdits()
        {
            FormMain form = new FormMain(null, null, false);
            try
            {
                form.Show();
                form.OpenFile(m_File, 0);
                TestSetup.WaitForHistogram(form);
                // Overwrites byte 0 with 0xAA, then inserts 0xBB 0xCC at 1 (third argument true).
                form.HexView.WriteBytes(0, new byte[] { 0xAA }, false, "overwrite");
                form.HexView.WriteBytes(1, new byte[] { 0xBB, 0xCC }, true, "insert");
                // Menu texts may carry & mnemonic markers, which are removed before comparing.
                Func<ToolStripMenuItem, string, ToolStripItem> item = (menu, text) => menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text.Replace("&", "") == text);
                // Two undos take back the insert and then the overwrite. Redo brings back only the
                // overwrite, leaving AA 01 02 … at 32 bytes, still dirty.
                item(form.editToolStripMenuItem, "Undo").PerformClick();
                item(form.editToolStripMenuItem, "Undo").PerformClick();
                item(form.editToolStripMenuItem, "Redo").PerformClick();
                Assert.True(Settings.Instance.Dirty);
                // Save writes the data to the file and clears Dirty.
                item(form.fileToolStripMenuItem, "Save").PerformClick();
                Assert.False(Settings.Instance.Dirty);
                Assert.Equal(new byte[] { 0xAA, 0x01, 0x02 }, File.ReadAllBytes(m_File).Take(3).ToArray());
                Assert.Equal(32, new FileInfo(m_File).Length);
            }
            finally
            {
                // The finally block runs the same close steps even when an assertion fails.
                TestSetup.WaitForHistogram(form);
                form.HexView.CloseFile();
                form.Dispose();
            }
        }

        [Fact]
        public void EditorReadsItsTextInEachModeAndByteOrder()
        {
            using (Form form = new Form())
            {
                // Each box is two bytes wide and shows upper-case text.
                Func<HexViewerDataDispalyMode, Endianness, NumericEditBox> box = (mode, endian) =>
                    NumericEditBox.Instantiate(mode, LengthInBytes.Two, System.Drawing.Color.Blue, System.Drawing.Color.Red, 1, endian, EditControlTextCasing.ToUpper, form.Font, form, System.Drawing.Rectangle.Empty);
                NumericEditBox hex = box(HexViewerDataDispalyMode.Hexadecimal, Endianness.Big);
                hex.Text = "12AB";
                Assert.Equal(new byte[] { 0x12, 0xAB }, hex.Bytes);
                NumericEditBox dec = box(HexViewerDataDispalyMode.UnsignedInteger, Endianness.Little);
                // Decimal 04660 is 0x1234, stored little-endian as 34 12. Octal 177776 is 0xFFFE,
                // and the binary text is 0x8001.
                dec.Text = "04660";
                Assert.Equal(new byte[] { 0x34, 0x12 }, dec.Bytes);
                NumericEditBox oct = box(HexViewerDataDispalyMode.Octal, Endianness.Big);
                oct.Text = "177776";
                Assert.Equal(new byte[] { 0xFF, 0xFE }, oct.Bytes);
                NumericEditBox bin = box(HexViewerDataDispalyMode.Binary, Endianness.Big);
                bin.Text = "1000000000000001";
                Assert.Equal(new byte[] { 0x80, 0x01 }, bin.Bytes);
                NumericEditBox ascii = box(HexViewerDataDispalyMode.TextAscii, Endianness.Big);
                ascii.Text = "Hi";
                Assert.Equal(new byte[] { 0x48, 0x69 }, ascii.Bytes);
                ascii.Bytes = new byte[] { 0x41, 0x20 };
                Assert.Equal(new byte[] { 0x41, 0x20 }, ascii.Bytes);
                NumericEditBox unicode = box(HexViewerDataDispalyMode.TextUnicode, Endianness.Big);
                unicode.Bytes = new byte[] { 0x00, 0x41 };
                Assert.Equal(new byte[] { 0x00, 0x41 }, unicode.Bytes);
                // Writing bytes shows them and makes them the value to go back to.
                dec.Bytes = new byte[] { 0xFF, 0x00 };
                Assert.Equal("00255", dec.Text.Replace(' ', '0'));
                Assert.False(dec.DirtyFlag);

                // A new length or casing keeps the value shown, typed edits included.
                dec.Length = LengthInBytes.Four;
                Assert.Equal(new byte[] { 0xFF, 0x00, 0x00, 0x00 }, dec.Bytes);
                dec.Length = LengthInBytes.One;
                dec.UndoChanges();
                Assert.Equal(new byte[] { 0xFF }, dec.Bytes);
                // Changing the casing of the binary box keeps the value 0x8001.
                bin.Casing = EditControlTextCasing.ToLower;
                Assert.Equal(new byte[] { 0x80, 0x01 }, bin.Bytes);

                // A one-byte Unicode box has no character to put the caret on.
                NumericEditBox empty = NumericEditBox.Instantiate(HexViewerDataDispalyMode.TextUnicode, LengthInBytes.One, System.Drawing.Color.Blue, System.Drawing.Color.Red, 1, Endianness.Little, EditControlTextCasing.ToUpper, form.Font, form, System.Drawing.Rectangle.Empty);
                // OnMouseClick is protected, so it is invoked by reflection with a click at the
                // box's origin.
                typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(empty, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                Assert.Equal(0, empty.SelectionStart);
            }
        }

        [Fact]
        public void ByteMathMovesBitsAcrossBytes()
        {
            // ByteMath treats the array as one big-endian number: 0x0180 >> 1 = 0x00C0 and 0x0180
            // << 1 = 0x0300.
            byte[] b = { 0x01, 0x80 };
            ByteMath.ShiftBitsRight(b, 1);
            Assert.Equal(new byte[] { 0x00, 0xC0 }, b);
            b = new byte[] { 0x01, 0x80 };
            ByteMath.ShiftBitsLeft(b, 1);
            Assert.Equal(new byte[] { 0x03, 0x00 }, b);
            b = new byte[] { 0x12, 0x34, 0x56 };
            // 0x123456 >> 12 = 0x000123, and 0x123456 << 20 keeps only the low 24 bits, 0x600000.
            ByteMath.ShiftBitsRight(b, 12);
            Assert.Equal(new byte[] { 0x00, 0x01, 0x23 }, b);
            b = new byte[] { 0x12, 0x34, 0x56 };
            ByteMath.ShiftBitsLeft(b, 20);
            Assert.Equal(new byte[] { 0x60, 0x00, 0x00 }, b);

            b = new byte[] { 0x12, 0x34 };
            // ReverseByteOrder works in place. ReverseBitOrder returns the bits of the whole array
            // reversed: 0001 0010 0011 0100 becomes 0010 1100 0100 1000, which is 0x2C48.
            ByteMath.ReverseByteOrder(b);
            Assert.Equal(new byte[] { 0x34, 0x12 }, b);
            Assert.Equal(new byte[] { 0x2C, 0x48 }, ByteMath.ReverseBitOrder(new byte[] { 0x12, 0x34 }));

            // BitwiseOperation's byte shifts move whole bytes both ways.
            using (BitwiseOperation bitwise = new BitwiseOperation())
            {
                b = new byte[] { 0x12, 0x34 };
                // A byte shift drops the byte moved out and fills with zero, so shifting back
                // right gives 00 34, not the original.
                bitwise.ShiftBytesLeft(b, 1);
                Assert.Equal(new byte[] { 0x34, 0x00 }, b);
                bitwise.ShiftBytesRight(b, 1);
                Assert.Equal(new byte[] { 0x00, 0x34 }, b);

                // Bit rotations and the arithmetic shift by more than one byte's bits.
                b = new byte[] { 0x12, 0x34 };
                // Rotating 16 bits right by 12 equals rotating left by 4, so 0x1234 becomes
                // 0x2341, and rotating left by 12 restores it.
                bitwise.RotateBitsRight(b, 12);
                Assert.Equal(new byte[] { 0x23, 0x41 }, b);
                bitwise.RotateBitsLeft(b, 12);
                Assert.Equal(new byte[] { 0x12, 0x34 }, b);
                b = new byte[] { 0x80, 0x00 };
                // The arithmetic shift copies the top bit into the vacated bits: 0x8000 >> 12
                // gives 0xFFF8.
                bitwise.ArithmeticShiftBitsRight(b, 12);
                Assert.Equal(new byte[] { 0xFF, 0xF8 }, b);
            }
        }
    }
}
