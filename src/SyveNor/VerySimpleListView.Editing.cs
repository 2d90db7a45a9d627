using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common_Globalization;

namespace SyveNor
{
    /// <summary>
    /// Editing in the hex view. Typing, Enter, F2 or a double click opens a NumericEditBox over the
    /// caret's value in the active column; leaving it writes the value back through the engine,
    /// inserted (EditMode INS) or over the old bytes (OVR, combined per InsertOvewriteMode). Insert
    /// toggles INS/OVR, Delete removes the selection, Ctrl+X/C/V (Shift+Delete, Ctrl+Insert,
    /// Shift+Insert) cut, copy and paste through Settings.ClibboardContent.
    /// </summary>
    public partial class VerySimpleListView
    {
        private NumericEditBox m_Editor = null;
        private long m_EditAddress;
        private byte[] m_EditOriginal;
        private bool m_EditInserting;
        private bool m_EditTyped;

        /// <summary>
        /// Raised when Insert switches between INS and OVR.
        /// </summary>
        public event EventHandler EditModeChanged;

        /// <summary>
        /// Data is shown, the view is not limited (history views), the settings make it an editor
        /// and the engine did not open the file read-only.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                HexViewer.Settings s = HexViewer.Settings.Instance;
                return m_Data != null && !LimitedEditing && s.EditMode != HexViewer.EditMode.NotEditor && !s.EditingSuspended;
            }
        }

        /// <summary>
        /// The cell editor while a value is edited, else null.
        /// </summary>
        public NumericEditBox CellEditor
        {
            get { return m_Editor; }
        }

        public void ToggleEditMode()
        {
            HexViewer.Settings s = HexViewer.Settings.Instance;
            if (!CanEdit)
            {
                return;
            }
            s.EditMode = s.EditMode == HexViewer.EditMode.INS ? HexViewer.EditMode.OVR : HexViewer.EditMode.INS;
            if (EditModeChanged != null)
            {
                EditModeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opens the cell editor on the value holding the caret; keyChar, unless 0, is typed into
        /// it. In INS mode the editor starts at zero and its value is inserted before the caret's
        /// value. Returns false when the view cannot edit.
        /// </summary>
        public bool BeginEdit(char keyChar)
        {
            if (!CanEdit || m_Editor != null)
            {
                return false;
            }
            ColumnDisplayMode mode = m_ColumnModes[m_ActiveColumn];
            int size = GroupSize(mode);
            long line = m_CaretAddress / m_BytesPerLine;
            int inLine = (int)(m_CaretAddress % m_BytesPerLine) / size * size;
            EnsureLineVisible(line);
            m_EditAddress = line * m_BytesPerLine + inLine;
            m_EditInserting = HexViewer.Settings.Instance.EditMode == HexViewer.EditMode.INS || DataSize == 0;
            ByteType[] types;
            m_EditOriginal = m_EditInserting ? new byte[size] : m_Data.GetValues(m_EditAddress, Math.Min(size, DataSize - m_EditAddress), out types);
            m_EditTyped = false;

            int row = (int)(line - m_TopLineIndex);
            int x = (Items.Count > 0 ? Items[0].Bounds.X : 0) + Columns.Cast<ColumnHeader>().Take(m_ActiveColumn + 1).Sum(ch => ch.Width);
            x += CELL_PADDING + (int)(inLine / size * CellStride(mode) * m_CharWidth);
            int y = row >= 0 && row < Items.Count ? Items[row].Bounds.Top : HeaderHeight + row * RowHeight;
            LengthInBytes length = size == 1 ? LengthInBytes.One : (size == 2 ? LengthInBytes.Two : (size == 4 ? LengthInBytes.Four : LengthInBytes.Eight));
            // Mono draws a ListView's items over its child controls, so the editor goes on the
            // view's parent when it has one.
            Control host = Parent ?? this;
            if (host != this)
            {
                x += Left;
                y += Top;
            }
            HexViewer.Settings s = HexViewer.Settings.Instance;
            m_Editor = NumericEditBox.Instantiate(mode.Mode, length, ActiveSelectionBgColor,
                m_EditInserting ? s.InsertedBrushColor : s.OverwrittenBrushColor, 1, mode.Endianness,
                m_UseUpperCaseForHex, Font, host, new Rectangle(x - 3, y - 2, (int)(CellChars(mode) * m_CharWidth) + 6, RowHeight + 4));
            m_Editor.Bytes = m_EditOriginal;
            m_Editor.ExitAttempt += Editor_ExitAttempt;
            m_Editor.KeyPress += (sender, e) => m_EditTyped = true;
            MouseDown += View_MouseDownWhileEditing;
            m_VScroll.Scroll += View_MouseDownWhileEditing;
            m_Editor.BringToFront();
            m_Editor.Focus();
            m_Editor.SelectionStart = 0;
            if (keyChar != 0)
            {
                // The key that opened the editor is typed into it as if it had been pressed there
                // (the editor checks it and places it).
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_Editor, new object[] { new KeyPressEventArgs(keyChar) });
            }
            return true;
        }

        /// <summary>
        /// Writes a pending cell edit back, if any, and closes the editor.
        /// </summary>
        public void EndEdit()
        {
            FinishEdit(Keys.None);
        }

        private void View_MouseDownWhileEditing(object sender, EventArgs e)
        {
            EndEdit();
        }

        /// <summary>
        /// The editor asks to be left: Escape drops the value, any other key keeps it. The editor
        /// is closed after its own key handling has finished.
        /// </summary>
        private void Editor_ExitAttempt(Control c, ExitAttemptEventArgs e)
        {
            Keys key = e.KeyPressed;
            if (IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)(() => FinishEdit(key)));
            }
            else
            {
                FinishEdit(key);
            }
        }

        /// <summary>
        /// Closes the editor; unless key is Escape, a value typed or changed is written through the
        /// engine. The caret then moves as the key asks: Right and Tab to the next value, Left to
        /// the previous byte, Up and Down by a line.
        /// </summary>
        public void FinishEdit(Keys key)
        {
            NumericEditBox editor = m_Editor;
            if (editor == null)
            {
                return;
            }
            m_Editor = null;
            MouseDown -= View_MouseDownWhileEditing;
            m_VScroll.Scroll -= View_MouseDownWhileEditing;
            byte[] bytes = editor.Bytes.Take(m_EditOriginal.Length).ToArray();
            int size = editor.getNumericLength();
            bool focused = editor.Focused;
            editor.Parent = null;
            editor.Dispose();
            if (key != Keys.Escape && (m_EditTyped || !bytes.SequenceEqual(m_EditOriginal)))
            {
                WriteBytes(m_EditAddress, bytes, m_EditInserting, CommonGlobalization.Instance.Translate(m_EditInserting ? "Insert" : "Overwrite"));
            }
            long caret = m_EditAddress;
            switch (key)
            {
                case Keys.Right: caret += size; break;
                case Keys.Left: caret -= 1; break;
                case Keys.Up: caret -= m_BytesPerLine; break;
                case Keys.Down: caret += m_BytesPerLine; break;
            }
            if (caret >= 0)
            {
                MoveCaret(caret, false);
            }
            if (focused)
            {
                Focus();
            }
        }

        /// <summary>
        /// Inserts bytes at address, or writes them over the bytes there combined per the settings'
        /// InsertOvewriteMode (past the end they extend the data); either way through the engine,
        /// so the change can be undone. Marks the file modified and redraws.
        /// </summary>
        public void WriteBytes(long address, byte[] bytes, bool insert, string description)
        {
            if (insert)
            {
                m_Data.AddDataBlock(address, bytes, ByteType.Inserted, 1, description);
            }
            else
            {
                ByteType[] types;
                byte[] old = m_Data.GetValues(address, Math.Max(0, Math.Min(bytes.Length, DataSize - address)), out types);
                m_Data.ReplaceDataBlock(address, ApplyOverwriteMode(old, bytes, HexViewer.Settings.Instance.InsertOvewriteMode), description);
            }
            HexViewer.Settings.Instance.Dirty = true;
            RefreshView();
        }

        /// <summary>
        /// The bytes written over old ones in each OverWriteModes; bytes past the end of old are
        /// written as they are.
        /// </summary>
        public static byte[] ApplyOverwriteMode(byte[] old, byte[] bytes, HexViewer.OverWriteModes mode)
        {
            byte[] result = (byte[])bytes.Clone();
            for (int i = 0; i < Math.Min(old.Length, bytes.Length); i++)
            {
                switch (mode)
                {
                    case HexViewer.OverWriteModes.OR: result[i] = (byte)(old[i] | bytes[i]); break;
                    case HexViewer.OverWriteModes.XOR: result[i] = (byte)(old[i] ^ bytes[i]); break;
                    case HexViewer.OverWriteModes.AND: result[i] = (byte)(old[i] & bytes[i]); break;
                }
            }
            return result;
        }

        /// <summary>
        /// Removes the selected bytes (the caret's byte when nothing more is selected).
        /// </summary>
        public void DeleteSelection()
        {
            EndEdit();
            if (!CanEdit || DataSize == 0)
            {
                return;
            }
            long start = SelectionStart;
            m_Data.RemoveDataBlock(start, SelectionLength, CommonGlobalization.Instance.Translate("Delete"));
            HexViewer.Settings.Instance.Dirty = true;
            RefreshView();
            MoveCaret(start, false);
        }

        /// <summary>
        /// Copies the selected bytes into a file of the working set and makes that range the
        /// program's clipboard (Settings.ClibboardContent).
        /// </summary>
        public void CopySelection()
        {
            EndEdit();
            if (m_Data == null || DataSize == 0)
            {
                return;
            }
            HexViewer.Settings s = HexViewer.Settings.Instance;
            if (s.ClibboardContent != null && s.ClibboardContent.FileName != FileSpec)
            {
                try { File.Delete(s.ClibboardContent.FileName); } catch (Exception) { }
            }
            string fileName = Utils.CreateTempFileName("WorkingSet", "-Clipboard", "Clipboard");
            long start = SelectionStart;
            long length = SelectionLength;
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                for (long done = 0; done < length; )
                {
                    ByteType[] types;
                    byte[] chunk = m_Data.GetValues(start + done, Math.Min(1 << 20, length - done), out types);
                    fs.Write(chunk, 0, chunk.Length);
                    done += chunk.Length;
                }
            }
            s.ClibboardContent = new HexViewer.HVClipboard { FileName = fileName, StartAddress = 0, Length = length };
        }

        public void CutSelection()
        {
            if (CanEdit)
            {
                CopySelection();
                DeleteSelection();
            }
        }

        /// <summary>
        /// Inserts (INS) or writes over (OVR) the clipboard's range at the selection start, and
        /// selects the pasted bytes. False when there is nothing to paste.
        /// </summary>
        public bool Paste()
        {
            EndEdit();
            HexViewer.HVClipboard clip = HexViewer.Settings.Instance.ClibboardContent;
            if (!CanEdit || clip == null || clip.Length <= 0 || !File.Exists(clip.FileName))
            {
                return false;
            }
            byte[] bytes = new byte[clip.Length];
            using (FileStream fs = new FileStream(clip.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.Seek(clip.StartAddress, SeekOrigin.Begin);
                Array.Resize(ref bytes, fs.Read(bytes, 0, bytes.Length));
            }
            long start = SelectionStart;
            WriteBytes(start, bytes, HexViewer.Settings.Instance.EditMode == HexViewer.EditMode.INS || DataSize == 0, CommonGlobalization.Instance.Translate("Paste"));
            Select(start, bytes.Length);
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || m_Data == null)
            {
                return;
            }
            switch (e.KeyData)
            {
                case Keys.Insert: ToggleEditMode(); break;
                case Keys.Delete: DeleteSelection(); break;
                case Keys.Control | Keys.C:
                case Keys.Control | Keys.Insert: CopySelection(); break;
                case Keys.Control | Keys.X:
                case Keys.Shift | Keys.Delete: CutSelection(); break;
                case Keys.Control | Keys.V:
                case Keys.Shift | Keys.Insert: Paste(); break;
                case Keys.Enter:
                case Keys.F2: BeginEdit((char)0); break;
                default: return;
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && !char.IsControl(e.KeyChar) && BeginEdit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            long address;
            int column;
            if (e.Button == MouseButtons.Left && HitTestByte(e.Location, out address, out column))
            {
                BeginEdit((char)0);
            }
        }
    }
}
