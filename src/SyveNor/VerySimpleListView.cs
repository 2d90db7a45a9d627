/*
 * Draws, scrolls and navigates a data source as lines of BytesPerLine bytes. The ListView holds
 * only as many items as lines fit on screen, and each item is painted here from the bytes at
 * TopLineIndex, so the ListView never scrolls itself and a child scroll bar covers all lines
 * instead. Data arrives through LoadFromFile or LoadFromMemory and SetData. RefreshView clamps the
 * caret and selection, then lays out columns and items. MoveCaret moves the caret, scrolls it into
 * view and raises CaretPositionChanged. Column display modes change through header menus obtained
 * from a static Instance call, and only the view that last opened a menu applies its choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Common_Globalization;

namespace SyveNor
{
    /// <summary>
    /// The hex view: an owner-drawn ListView holding one item per shown line, with an address
    /// column and one or two data columns. The bytes are read through
    /// IntervalDataBlocksWithHistory, and VScollBarExt scrolls over the whole data, so the first
    /// shown line (TopLineIndex) is a long.
    /// </summary>
    public partial class VerySimpleListView : ListView
    {
        /// <summary>
        /// Pixels left of the text in each column; drawing, hit testing, column widths and the cell
        /// editor's position all add it, so they stay in line.
        /// </summary>
        private const int CELL_PADDING = 4;
        /// <summary>
        /// The view that last opened a column menu. Several views can be subscribed to the same
        /// menu object, so a mode change is applied only by this view and ignored by the others.
        /// </summary>
        private static VerySimpleListView s_ColumnMenuOwner = null;

        /// <summary>
        /// The engine being shown, or null; it is not closed by a view with IsCloned set.
        /// </summary>
        private IntervalDataBlocksWithHistory m_Data = null;
        /// <summary>
        /// Child scroll bar whose Value and Maximum take long line indexes, so data with more lines
        /// than an int can hold still scrolls.
        /// </summary>
        private VScollBarExt m_VScroll = new VScollBarExt();
        private Label m_EmptyGridLabel = new Label();
        /// <summary>
        /// One display mode per data column; index 1 is kept even while only one data column is
        /// shown.
        /// </summary>
        private ColumnDisplayMode[] m_ColumnModes = new ColumnDisplayMode[2];
        /// <summary>
        /// Whether this view has subscribed to the menu of data column 0 or 1, so it subscribes
        /// once and Dispose unsubscribes exactly those.
        /// </summary>
        private bool[] m_ColumnMenuHooked = new bool[2];
        private int m_DataColumns = 2;
        /// <summary>
        /// Never 0 once set through BytesPerLine, because addresses are divided by it everywhere.
        /// </summary>
        private ushort m_BytesPerLine = 16;
        private AddressViewMode m_AddressViewMode = AddressViewMode.Hex;
        private EditControlTextCasing m_UseUpperCaseForHex = EditControlTextCasing.ToUpper;
        /// <summary>
        /// First shown line, kept by the TopLineIndex setter between 0 and LinesCount - ShownLines.
        /// </summary>
        private long m_TopLineIndex = 0;
        /// <summary>
        /// The selection is the inclusive range between the caret and m_SelectionAnchor;
        /// RefreshView and MoveCaret keep both within 0..DataSize-1, which is 0 with empty data.
        /// </summary>
        private long m_CaretAddress = 0;
        private long m_SelectionAnchor = 0;
        /// <summary>
        /// Index into m_ColumnModes of the data column that keys, caret highlighting and the cell
        /// editor use; set by a click and cycled by Tab.
        /// </summary>
        private int m_ActiveColumn = 0;
        /// <summary>
        /// Set by a left press on a byte and cleared on release, so mouse moves extend the
        /// selection only during a drag that began on data.
        /// </summary>
        private bool m_MouseSelecting = false;
        /// <summary>
        /// Average digit width in pixels, measured in UpdateColumns; every cell position and column
        /// width is a character count times this value.
        /// </summary>
        private float m_CharWidth = 7;
        // Bytes of the shown lines, read once per position instead of once per painted line.
        private long m_PageStart = -1;
        /// <summary>
        /// m_PageBytes holds the bytes from m_PageStart on and m_PageTypes the engine's ByteType of
        /// each, index for index; an m_PageStart of -1 makes the next ReadPage read again.
        /// </summary>
        private byte[] m_PageBytes = new byte[0];
        private ByteType[] m_PageTypes = new ByteType[0];

        /// <summary>
        /// Raised through OnCaretPositionChanged by MoveCaret and CloseFile.
        /// </summary>
        public event EventHandler CaretPositionChanged;

        /// <summary>
        /// Optional background of the byte at an address (null for none), drawn under the caret and
        /// the selection; the main window highlights the bookmarked ranges with it.
        /// </summary>
        public Func<long, Brush> ByteBackBrush { get; set; }

        /// <summary>
        /// Takes the column count and modes from the settings and adds the scroll bar and the
        /// empty-grid label as children; layout waits for the handle.
        /// </summary>
        public VerySimpleListView()
        {
            View = View.Details;
            OwnerDraw = true;
            FullRowSelect = true;
            MultiSelect = false;
            HideSelection = true;
            Scrollable = true;
            ActiveSelectionBgColor = Color.SteelBlue;
            InactiveSelectionBgColor = Color.LightSteelBlue;
            SelectedActiveCellsBgColor = Color.LightSteelBlue;
            SelectedInctiveCellsBgColor = Color.AliceBlue;
            EmptyGridFont = new Font(FontFamily.GenericSansSerif, 16F, FontStyle.Bold);
            EmptyGridTextColor = Color.CornflowerBlue;

            HexViewer.Settings s = HexViewer.Settings.Instance;
            // Clamped to 1..2 like the DataColumns setter, without its RefreshView since no handle
            // exists yet.
            m_DataColumns = Math.Max(1, Math.Min(2, s.DataColumns));
            m_ColumnModes[0] = s.FirstColumnViewMode;
            m_ColumnModes[1] = s.SecondColumnViewMode;

            m_VScroll.Scroll += VScroll_Scroll;
            Controls.Add(m_VScroll);
            // The label fills the view but starts hidden; UpdateLines shows it only when no data
            // is loaded and EmptyGridMessage is set.
            m_EmptyGridLabel.Dock = DockStyle.Fill;
            m_EmptyGridLabel.TextAlign = ContentAlignment.MiddleCenter;
            m_EmptyGridLabel.Visible = false;
            Controls.Add(m_EmptyGridLabel);
        }

        #region Properties set by the designer

        /// <summary>
        /// When set, a mode chosen from a column menu is not stored in the settings.
        /// </summary>
        public bool LimitedMenuOptions { get; set; }
        /// <summary>
        /// When set, CanEdit is false.
        /// </summary>
        public bool LimitedEditing { get; set; }
        /// <summary>
        /// When set, CloseFile, SetData and Dispose leave the engine open.
        /// </summary>
        public bool IsCloned { get; set; }
        /// <summary>
        /// While set, CaretPositionChanged is not raised.
        /// </summary>
        public bool IgnoreEvents { get; set; }
        public bool CaseSensitiveSearch { get; set; }
        public TextEncoding Encoding { get; set; }
        public string FileSpec { get; set; }
        public Color ActiveSelectionBgColor { get; set; }
        public Color InactiveSelectionBgColor { get; set; }
        public Color SelectedActiveCellsBgColor { get; set; }
        public Color SelectedInctiveCellsBgColor { get; set; }
        public Font EmptyGridFont { get; set; }
        public string EmptyGridMessage { get; set; }
        public Color EmptyGridTextColor { get; set; }

        public ushort BytesPerLine
        {
            get { return m_BytesPerLine; }
            set
            {
                // A value of 0 becomes 1.
                m_BytesPerLine = Math.Max((ushort)1, value);
                long caretLine = m_CaretAddress / m_BytesPerLine;
                RefreshView();
                EnsureLineVisible(caretLine);
            }
        }

        public AddressViewMode AddressViewMode
        {
            get { return m_AddressViewMode; }
            set { m_AddressViewMode = value; RefreshView(); }
        }

        public EditControlTextCasing UseUpperCaseForHex
        {
            get { return m_UseUpperCaseForHex; }
            set { m_UseUpperCaseForHex = value; RefreshView(); }
        }

        public long TopLineIndex
        {
            get { return m_TopLineIndex; }
            set
            {
                // E.g. 1000 lines with 30 shown allows tops 0..970; with fewer lines than items
                // the upper bound is negative, and because Max is applied last the top becomes 0.
                long top = Math.Max(0, Math.Min(value, LinesCount - ShownLines));
                if (top != m_TopLineIndex)
                {
                    m_TopLineIndex = top;
                    Invalidate(true);
                }
                // The scroll bar is synced even when the top did not change, so a scroll value
                // past the clamp is pulled back.
                if (m_VScroll.Value != top)
                {
                    m_VScroll.Value = top;
                }
            }
        }

        #endregion

        #region Data and navigation

        /// <summary>
        /// The engine holding the shown bytes; null until something is loaded.
        /// </summary>
        public IntervalDataBlocksWithHistory Data
        {
            get { return m_Data; }
        }

        public long DataSize
        {
            get { return m_Data == null ? 0 : m_Data.Size; }
        }

        /// <summary>
        /// Lines of BytesPerLine bytes, the last one possibly partial; an empty data source still
        /// shows one (empty) line.
        /// </summary>
        public long LinesCount
        {
            // Ceiling division: 33 bytes at 16 per line give (33 + 15) / 16 = 3 lines; 0 bytes
            // give 1 line, and no data gives 0.
            get { return m_Data == null ? 0 : Math.Max(1, (DataSize + m_BytesPerLine - 1) / m_BytesPerLine); }
        }

        /// <summary>
        /// Number of lines on screen, which is the number of ListView items.
        /// </summary>
        public int ShownLines
        {
            get { return Items.Count; }
        }

        public long CaretAddress
        {
            get { return m_CaretAddress; }
            // Setting the caret also collapses the selection to it.
            set { MoveCaret(value, false); }
        }

        public long SelectionStart
        {
            get { return Math.Min(m_CaretAddress, m_SelectionAnchor); }
        }

        /// <summary>
        /// The caret byte counts as selected, so a click selects one byte; 0 with no data.
        /// </summary>
        public long SelectionLength
        {
            // E.g. caret 10 and anchor 4 give SelectionStart 4 and SelectionLength 7.
            get { return DataSize == 0 ? 0 : Math.Abs(m_CaretAddress - m_SelectionAnchor) + 1; }
        }

        /// <summary>
        /// Loads a file through the editing engine (a working copy is made, so the file itself is
        /// never written while viewed) and puts the caret at address. Returns false, with the
        /// reason in Data.LastError, when the file cannot be read.
        /// </summary>
        public bool LoadFromFile(string fileSpec, long address)
        {
            // A new engine is made for every load; on failure the view is emptied, the previous
            // data closed, and the engine's reason kept in LastError.
            IntervalDataBlocksWithHistory data = new IntervalDataBlocksWithHistory();
            if (!data.LoadFromFile(fileSpec, 1, -1, null, true))
            {
                CloseFile();
                LastError = data.LastError;
                return false;
            }
            // Cleared on success so a stale reason does not remain.
            LastError = "";
            SetData(data, fileSpec, address);
            return true;
        }

        /// <summary>
        /// Why the last LoadFromFile failed.
        /// </summary>
        public string LastError { get; private set; }

        /// <summary>
        /// Shows bytes held in memory, repeated repeat times, all of one byte type.
        /// </summary>
        public void LoadFromMemory(byte[] data, int repeat, ByteType byteType)
        {
            IntervalDataBlocksWithHistory d = new IntervalDataBlocksWithHistory();
            // Null is shown as empty data and repeat is at least 1; no file name is set and the
            // caret starts at 0.
            d.AddDataBlock(0, data ?? new byte[0], byteType, Math.Max(1, repeat), "");
            SetData(d, null, 0);
        }

        public void CloseFile()
        {
            // A cloned view drops its reference without closing the engine.
            if (m_Data != null && !IsCloned)
            {
                m_Data.Close();
            }
            m_Data = null;
            FileSpec = null;
            // Caret, anchor and top are reset before RefreshView, which then removes the items and
            // shows the empty-grid label when a message is set.
            m_CaretAddress = m_SelectionAnchor = 0;
            m_TopLineIndex = 0;
            RefreshView();
            // Raised so listeners see the empty state.
            OnCaretPositionChanged();
        }

        private void SetData(IntervalDataBlocksWithHistory data, string fileSpec, long address)
        {
            // The old engine is closed unless it is the one being set again or the view is cloned.
            if (m_Data != null && m_Data != data && !IsCloned)
            {
                m_Data.Close();
            }
            m_Data = data;
            FileSpec = fileSpec;
            // Positions are reset before RefreshView so its clamps start from 0. RefreshView comes
            // before MoveCaret because EnsureLineVisible relies on ShownLines, which UpdateLines
            // sets.
            m_TopLineIndex = 0;
            m_CaretAddress = m_SelectionAnchor = 0;
            RefreshView();
            MoveCaret(address, false);
        }

        public void GoTo(long address)
        {
            MoveCaret(address, false);
        }

        public void Select(long start, long length)
        {
            // The first call collapses the selection at start, the second extends it; a length of
            // 0 or less still selects one byte. E.g. Select(10, 4) leaves anchor 10, caret 13,
            // SelectionLength 4.
            MoveCaret(start, false);
            MoveCaret(start + Math.Max(1, length) - 1, true);
        }

        public void SelectAll()
        {
            // With empty data this selects the single position 0.
            Select(0, DataSize);
        }

        /// <summary>
        /// Re-reads the data and lays the lines and columns out again; call after the data or a
        /// display option changed.
        /// </summary>
        public void RefreshView()
        {
            // The page cache is dropped; with DataSize 0 the upper bound is -1, so Max makes caret
            // and anchor 0.
            m_PageStart = -1;
            m_CaretAddress = Math.Max(0, Math.Min(m_CaretAddress, DataSize - 1));
            m_SelectionAnchor = Math.Max(0, Math.Min(m_SelectionAnchor, DataSize - 1));
            // Before the handle exists only the clamps are done; OnHandleCreated calls RefreshView
            // again.
            if (!IsHandleCreated)
            {
                return;
            }
            // Columns are laid out first because UpdateLines uses their total width to decide
            // whether a horizontal scroll bar takes height.
            UpdateColumns();
            UpdateLines();
            Invalidate(true);
        }

        private void MoveCaret(long address, bool extendSelection)
        {
            // Clamped to the data; with no data or empty data the caret is 0.
            m_CaretAddress = Math.Max(0, Math.Min(address, DataSize - 1));
            if (!extendSelection)
            {
                m_SelectionAnchor = m_CaretAddress;
            }
            EnsureLineVisible(m_CaretAddress / m_BytesPerLine);
            Invalidate(true);
            // Raised even when the address did not change.
            OnCaretPositionChanged();
        }

        private void EnsureLineVisible(long line)
        {
            if (line < m_TopLineIndex)
            {
                TopLineIndex = line;
            }
            else if (line >= m_TopLineIndex + ShownLines)
            {
                TopLineIndex = line - ShownLines + 1;
            }
        }

        protected virtual void OnCaretPositionChanged()
        {
            if (!IgnoreEvents && CaretPositionChanged != null)
            {
                CaretPositionChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Column display modes

        /// <summary>
        /// Display mode of data column 0 or 1.
        /// </summary>
        public ColumnDisplayMode GetColumnViewMode(int column)
        {
            // Column 0 or 1; any other index throws, as the array has two entries.
            return m_ColumnModes[column];
        }

        public void SetColumnViewMode(int column, ColumnDisplayMode mode)
        {
            // Unlike a choice from the header menu, this is not stored in the settings.
            m_ColumnModes[column] = mode;
            RefreshView();
        }

        /// <summary>
        /// One or two data columns.
        /// </summary>
        public int DataColumns
        {
            get { return m_DataColumns; }
            // Clamped to 1..2.
            set { m_DataColumns = Math.Max(1, Math.Min(2, value)); RefreshView(); }
        }

        /// <summary>
        /// Bytes per shown value; a mode allows only the sizes its menu offers (1, 2, 4 for hex and
        /// decimal, 1 and 2 for octal).
        /// </summary>
        private static int GroupSize(ColumnDisplayMode mode)
        {
            // E.g. a hex mode with SizeInBytes 8 shows 4-byte values and one with 3 shows 2-byte
            // values; binary and ASCII text use single bytes.
            switch (mode.Mode)
            {
                case HexViewerDataDispalyMode.Hexadecimal:
                case HexViewerDataDispalyMode.UnsignedInteger:
                    return mode.SizeInBytes >= 4 ? 4 : (mode.SizeInBytes >= 2 ? 2 : 1);
                case HexViewerDataDispalyMode.Octal:
                    return mode.SizeInBytes >= 2 ? 2 : 1;
                case HexViewerDataDispalyMode.TextUnicode:
                    return 2;
                default:
                    return 1;
            }
        }

        private static bool IsText(ColumnDisplayMode mode)
        {
            return mode.Mode == HexViewerDataDispalyMode.TextAscii || mode.Mode == HexViewerDataDispalyMode.TextUnicode;
        }

        /// <summary>
        /// Characters of one value: 2 per byte in hex, 8 in binary, the digits of the largest value
        /// in decimal and octal, one character in text; values are separated by a space except in
        /// text.
        /// </summary>
        private static int CellChars(ColumnDisplayMode mode)
        {
            // Widths of the largest values: 4-byte decimal 4294967295 has 10 digits, 2-byte octal
            // 177777 has 6, one byte in octal or decimal needs 3.
            int size = GroupSize(mode);
            switch (mode.Mode)
            {
                case HexViewerDataDispalyMode.Hexadecimal:
                    return size * 2;
                case HexViewerDataDispalyMode.Binary:
                    return 8;
                case HexViewerDataDispalyMode.UnsignedInteger:
                    return size == 1 ? 3 : (size == 2 ? 5 : 10);
                case HexViewerDataDispalyMode.Octal:
                    return size == 1 ? 3 : 6;
                default:
                    return 1;
            }
        }

        private static int CellStride(ColumnDisplayMode mode)
        {
            // Text cells abut; all other cells are followed by one space.
            return CellChars(mode) + (IsText(mode) ? 0 : 1);
        }

        private int ColumnChars(int dataColumn)
        {
            ColumnDisplayMode mode = m_ColumnModes[dataColumn];
            // A partial group at the end of a line still counts as a cell. E.g. 16 bytes in 2-byte
            // hex give 8 cells of stride 5, minus the trailing space: 39 characters.
            int cells = (m_BytesPerLine + GroupSize(mode) - 1) / GroupSize(mode);
            return cells * CellStride(mode) - (IsText(mode) ? 0 : 1);
        }

        private int AddressChars()
        {
            // At least 8 digits, more when the last address needs them; e.g. 0x100000001 bytes end
            // at 100000000, which takes 9 hex digits.
            long last = Math.Max(0, DataSize - 1);
            int digits = m_AddressViewMode == AddressViewMode.Decimal ? last.ToString().Length : last.ToString("X").Length;
            return Math.Max(8, digits);
        }

        public string FormatAddress(long address)
        {
            // Every line's address is zero-padded to the same width, and hex follows the
            // UseUpperCaseForHex casing.
            if (m_AddressViewMode == AddressViewMode.Decimal)
            {
                return address.ToString().PadLeft(AddressChars(), '0');
            }
            return address.ToString(m_UseUpperCaseForHex == EditControlTextCasing.ToLower ? "x" : "X").PadLeft(AddressChars(), '0');
        }

        /// <summary>
        /// Text of one value of count (at most the group size) bytes; a partial value at the end
        /// of the data is made of the bytes present, right-aligned to the full width.
        /// </summary>
        private string FormatCell(byte[] bytes, int offset, int count, ColumnDisplayMode mode)
        {
            int size = GroupSize(mode);
            string replacement = HexViewer.Settings.Instance.NonAsciCharacterReplacement;
            char nonPrintable = string.IsNullOrEmpty(replacement) ? '.' : replacement[0];
            bool bigEndian = mode.Endianness == Endianness.Big;
            // Bytes are combined most significant first: 12 34 reads as 0x1234 big-endian and,
            // taken from the end, as 0x3412 little-endian.
            ulong value = 0;
            for (int i = 0; i < count; i++)
            {
                int b = bigEndian ? bytes[offset + i] : bytes[offset + count - 1 - i];
                value = (value << 8) | (uint)b;
            }
            switch (mode.Mode)
            {
                case HexViewerDataDispalyMode.Hexadecimal:
                    // Only count bytes' worth of digits are printed, then padded with spaces to
                    // the full width; a lone last byte AB in a 2-byte group shows as "  AB".
                    string format = (m_UseUpperCaseForHex == EditControlTextCasing.ToLower ? "x" : "X") + (count * 2);
                    return value.ToString(format).PadLeft(size * 2);
                case HexViewerDataDispalyMode.Binary:
                    // GroupSize gives binary one byte, so 8 digits always suffice.
                    return Convert.ToString((long)value, 2).PadLeft(8, '0');
                case HexViewerDataDispalyMode.UnsignedInteger:
                    return value.ToString().PadLeft(CellChars(mode));
                case HexViewerDataDispalyMode.Octal:
                    return Convert.ToString((long)value, 8).PadLeft(CellChars(mode), '0');
                // One character per 2-byte group; a lone last byte, control characters and
                // surrogate halves show the replacement character.
                case HexViewerDataDispalyMode.TextUnicode:
                    char u = (char)value;
                    return count == 2 && !char.IsControl(u) && !char.IsSurrogate(u) ? u.ToString() : nonPrintable.ToString();
                default:
                    // Only 0x20..0x7E print as themselves; anything else shows the first character
                    // of NonAsciCharacterReplacement, or '.' when that is empty.
                    return value >= 0x20 && value < 0x7F ? ((char)value).ToString() : nonPrintable.ToString();
            }
        }

        private string FormatColumn(byte[] bytes, int offset, int count, ColumnDisplayMode mode)
        {
            // Used by GetLineText; OnDrawItem formats and places each cell itself.
            int size = GroupSize(mode);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i += size)
            {
                if (i > 0 && !IsText(mode))
                {
                    sb.Append(' ');
                }
                sb.Append(FormatCell(bytes, offset + i, Math.Min(size, count - i), mode));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The text shown on a line: column 0 is the address, 1 and 2 the data columns; the last
        /// line holds only the bytes that exist.
        /// </summary>
        public string GetLineText(long line, int column)
        {
            // Reads straight from the engine rather than the page cache, so any line can be asked
            // for; columns 1 and 2 use modes 0 and 1.
            long start = line * m_BytesPerLine;
            if (column == 0)
            {
                return FormatAddress(start);
            }
            ByteType[] types;
            byte[] bytes = m_Data == null || start >= DataSize ? new byte[0] : m_Data.GetValues(start, Math.Min(m_BytesPerLine, DataSize - start), out types);
            return FormatColumn(bytes, 0, bytes.Length, m_ColumnModes[column - 1]);
        }

        private void ColumnMenu_ChangeColumnDisplayMode(object sender, ChangeColumnDisplayModeEventArgs data)
        {
            // Several views can listen to one menu, so only the view that opened it acts.
            if (s_ColumnMenuOwner != this)
            {
                return;
            }
            // The sender is compared with the column-0 menu to tell which data column changed.
            int column = sender == ColumnMenu(0) ? 0 : 1;
            m_ColumnModes[column] = data.ColumnDisplayMode;
            // Views with limited menus change only themselves; others also store the mode in the
            // settings.
            if (!LimitedMenuOptions)
            {
                if (column == 0)
                {
                    HexViewer.Settings.Instance.FirstColumnViewMode = data.ColumnDisplayMode;
                }
                else
                {
                    HexViewer.Settings.Instance.SecondColumnViewMode = data.ColumnDisplayMode;
                }
            }
            RefreshView();
        }

        private ContextMenuStripColumnViewMode ColumnMenu(int column)
        {
            // The menu is fetched by column with both current modes passed in.
            return ContextMenuStripColumnViewMode.Instance(column, m_ColumnModes[0], m_ColumnModes[1]);
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            // Column 0 holds addresses and has no menu.
            if (e.Column < 1)
            {
                return;
            }
            int column = e.Column - 1;
            ContextMenuStripColumnViewMode menu = ColumnMenu(column);
            // Subscribes once per column; Dispose removes these subscriptions.
            if (!m_ColumnMenuHooked[column])
            {
                menu.ChangeColumnDisplayMode += ColumnMenu_ChangeColumnDisplayMode;
                m_ColumnMenuHooked[column] = true;
            }
            menu.Value = m_ColumnModes[column];
            // Ownership is taken before the menu shows, so this view alone handles the choice.
            s_ColumnMenuOwner = this;
            menu.Show(this, PointToClient(Cursor.Position));
        }

        #endregion

        #region Layout

        private int RowHeight
        {
            // Measured from the first item; before any item exists the font height plus one is an
            // estimate.
            get { return Items.Count > 0 && Items[0].Bounds.Height > 0 ? Items[0].Bounds.Height : Font.Height + 1; }
        }

        private int HeaderHeight
        {
            // The first item's top is the bottom of the header; without items the value is an
            // estimate.
            get { return Items.Count > 0 ? Items[0].Bounds.Top : Font.Height + 8; }
        }

        private void UpdateColumns()
        {
            using (Graphics g = CreateGraphics())
            {
                // Thirty-two zeros are measured and divided to average out rounding, with the same
                // GenericTypographic format DrawText uses, so positions match what is drawn.
                m_CharWidth = g.MeasureString(new string('0', 32), Font, PointF.Empty, StringFormat.GenericTypographic).Width / 32;
            }
            BeginUpdate();
            // One address column plus one or two data columns.
            int wanted = 1 + m_DataColumns;
            while (Columns.Count > wanted)
            {
                Columns.RemoveAt(Columns.Count - 1);
            }
            while (Columns.Count < wanted)
            {
                Columns.Add("");
            }
            Columns[0].Text = CommonGlobalization.Instance.Translate("Address");
            Columns[0].Width = ColumnWidth(AddressChars());
            for (int c = 0; c < m_DataColumns; c++)
            {
                ContextMenuStripColumnViewMode menu = ColumnMenu(c);
                menu.Value = m_ColumnModes[c];
                // The header shows the menu's caption, and the column is wide enough for the data
                // or the caption, whichever is longer.
                Columns[c + 1].Text = menu.CurrentCaption;
                Columns[c + 1].Width = ColumnWidth(Math.Max(ColumnChars(c), Columns[c + 1].Text.Length));
            }
            EndUpdate();
        }

        private int ColumnWidth(int chars)
        {
            // E.g. 39 characters at 7 pixels: 273 plus padding on both sides plus 1 gives 282.
            return (int)Math.Ceiling(chars * m_CharWidth) + 2 * CELL_PADDING + 1;
        }

        /// <summary>
        /// Keeps one item per line that fits, so the ListView never scrolls by itself, and sets
        /// the 64-bit scroll bar over all lines.
        /// </summary>
        private void UpdateLines()
        {
            if (!IsHandleCreated)
            {
                return;
            }
            long lines = LinesCount;
            m_EmptyGridLabel.Text = EmptyGridMessage;
            m_EmptyGridLabel.Font = EmptyGridFont;
            m_EmptyGridLabel.ForeColor = EmptyGridTextColor;
            m_EmptyGridLabel.BackColor = BackColor;
            m_EmptyGridLabel.Visible = m_Data == null && !string.IsNullOrEmpty(EmptyGridMessage);
            // A first item is added so RowHeight and HeaderHeight can be measured from a real row.
            if (lines > 0 && Items.Count == 0)
            {
                Items.Add(new ListViewItem(""));
            }
            int columnsWidth = 0;
            foreach (ColumnHeader ch in Columns)
            {
                columnsWidth += ch.Width;
            }
            int scrollWidth = SystemInformation.VerticalScrollBarWidth;
            // Rows fit between the header and the bottom, less a horizontal scroll bar's height
            // when the columns are wider than the width left beside the vertical one.
            int height = ClientSize.Height - HeaderHeight - (columnsWidth > ClientSize.Width - scrollWidth ? SystemInformation.HorizontalScrollBarHeight : 0);
            // E.g. 400 pixels at 16 per row fit 25 lines; with 10 lines of data only 10 items are
            // kept.
            int fit = Math.Max(1, height / RowHeight);
            int shown = (int)Math.Min(fit, lines);
            BeginUpdate();
            while (Items.Count > shown)
            {
                Items.RemoveAt(Items.Count - 1);
            }
            while (Items.Count < shown)
            {
                Items.Add(new ListViewItem(""));
            }
            EndUpdate();

            // Disabled rather than hidden when everything fits: Mono does not show again a child
            // of a ListView hidden while the ListView's handle was being created.
            m_VScroll.Enabled = lines > shown;
            m_VScroll.SetBounds(ClientSize.Width - scrollWidth, HeaderHeight, scrollWidth, Math.Max(0, height));
            // Maximum is the last line index, so the scroll bar spans all lines.
            m_VScroll.Maximum = Math.Max(0, lines - 1);
            m_VScroll.LargeChange = shown;
            // The cast sets the base ScrollBar's own int LargeChange, only when the line count
            // fits an int; for a standard ScrollBar the highest reachable value is then lines -
            // shown, the same bound TopLineIndex keeps.
            if (lines - 1 <= int.MaxValue)
            {
                ((ScrollBar)m_VScroll).LargeChange = Math.Max(1, shown);
            }
            // Reapplies the clamp, as the line count or shown lines may have changed.
            TopLineIndex = m_TopLineIndex;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // The lines are always drawn here, whatever a designer set after construction.
            OwnerDraw = true;
            View = View.Details;
            base.OnHandleCreated(e);
            // Layout needs the handle, so the first real RefreshView happens here.
            RefreshView();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A size change alters only how many lines fit; column widths stay.
            UpdateLines();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Character width is measured from the font, so everything is laid out again.
            RefreshView();
        }

        private void VScroll_Scroll(object sender, ScrollEventArgs e)
        {
            // The scroll bar's value goes through the setter, which clamps it and repaints.
            TopLineIndex = m_VScroll.Value;
        }

        #endregion

        #region Drawing

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Headers are left to the system.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // Sub-items are never drawn on their own; OnDrawItem paints the whole row.
            e.DrawDefault = false;
        }

        private void ReadPage()
        {
            // Reads only when the top line moved since the last read. E.g. top 10, 16 per line, 30
            // items and 5000 bytes read 480 bytes from 160; near the end fewer.
            long start = m_TopLineIndex * m_BytesPerLine;
            if (m_PageStart == start || m_Data == null)
            {
                return;
            }
            long length = Math.Max(0, Math.Min((long)ShownLines * m_BytesPerLine, DataSize - start));
            m_PageBytes = m_Data.GetValues(start, length, out m_PageTypes);
            m_PageStart = start;
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            base.OnDrawItem(e);
            e.DrawDefault = false;
            Graphics g = e.Graphics;
            Rectangle row = e.Bounds;
            // The row is cleared first since nothing is drawn by default.
            using (Brush b = new SolidBrush(BackColor))
            {
                g.FillRectangle(b, row);
            }
            if (m_Data == null)
            {
                return;
            }
            ReadPage();
            // Items are reused, so the item index is an offset from the top line.
            long line = m_TopLineIndex + e.ItemIndex;
            int offset = e.ItemIndex * m_BytesPerLine;
            // Bytes of this line within the page; 0 for items past the data, fewer on the last
            // line.
            int count = Math.Max(0, Math.Min(m_BytesPerLine, m_PageBytes.Length - offset));
            long lineStart = line * m_BytesPerLine;
            bool caretLine = m_CaretAddress >= lineStart && m_CaretAddress < lineStart + m_BytesPerLine;
            HexViewer.Settings s = HexViewer.Settings.Instance;

            int x = row.X;
            // With ShowHotAddress the address cell of the caret's line is highlighted too.
            if (caretLine && s.ShowHotAddress)
            {
                using (Brush b = new SolidBrush(Focused ? ActiveSelectionBgColor : InactiveSelectionBgColor))
                {
                    g.FillRectangle(b, x, row.Y, Columns[0].Width, row.Height);
                }
            }
            DrawText(g, FormatAddress(lineStart), Font, ForeColor, x + CELL_PADDING, row.Y);
            x += Columns[0].Width;

            // The Columns.Count check skips data columns not yet created by UpdateColumns.
            for (int c = 0; c < m_DataColumns && c + 1 < Columns.Count; c++)
            {
                ColumnDisplayMode mode = m_ColumnModes[c];
                int size = GroupSize(mode);
                int stride = CellStride(mode);
                for (int i = 0; i < count; i += size)
                {
                    int n = Math.Min(size, count - i);
                    // E.g. 1-byte hex (stride 3) at 7 pixels: the cell for i = 5 starts 105 pixels
                    // plus padding into the column.
                    float cellX = x + CELL_PADDING + (i / size) * stride * m_CharWidth;
                    long address = lineStart + i;
                    Color back = Color.Empty;
                    // Strong colors are used only in the focused view's active column.
                    bool active = Focused && c == m_ActiveColumn;
                    // Painted before the caret and selection so those cover it.
                    Brush mark = ByteBackBrush == null ? null : ByteBackBrush(address);
                    if (mark != null)
                    {
                        // A highlighted range runs on through the space before its next value.
                        g.FillRectangle(mark, cellX, row.Y, (i + n < count && ByteBackBrush(address + n) == mark ? stride : CellChars(mode)) * m_CharWidth, row.Height);
                    }
                    // The caret takes precedence; selection colors appear only when more than one
                    // byte is selected.
                    if (m_CaretAddress >= address && m_CaretAddress < address + n)
                    {
                        back = active ? ActiveSelectionBgColor : InactiveSelectionBgColor;
                    }
                    else if (address + n > SelectionStart && address < SelectionStart + SelectionLength && SelectionLength > 1)
                    {
                        back = active ? SelectedActiveCellsBgColor : SelectedInctiveCellsBgColor;
                    }
                    if (back != Color.Empty)
                    {
                        // A selection runs on through the space before the next selected value.
                        int chars = address + n < SelectionStart + SelectionLength && i + n < count ? stride : CellChars(mode);
                        using (Brush b = new SolidBrush(back))
                        {
                            g.FillRectangle(b, cellX, row.Y, chars * m_CharWidth, row.Height);
                        }
                    }
                    // A value takes the type of its last changed byte, so a group with any
                    // inserted or overwritten byte shows as changed.
                    ByteType bt = ByteType.Unchanged;
                    for (int k = i; k < i + n; k++)
                    {
                        if (m_PageTypes[offset + k] != ByteType.Unchanged)
                        {
                            bt = m_PageTypes[offset + k];
                        }
                    }
                    Color fore = bt == ByteType.Inserted ? s.InsertedBrushColor : (bt == ByteType.Overwritten ? s.OverwrittenBrushColor : s.UnchangedBrushColor);
                    FontStyle style = bt == ByteType.Inserted ? s.InsertedFontStyle : (bt == ByteType.Overwritten ? s.OverWrittenFontStyle : s.UnchangedFontStyle);
                    // A font is made per cell in the style of the byte type and disposed right
                    // after.
                    using (Font f = new Font(Font, style))
                    {
                        DrawText(g, FormatCell(m_PageBytes, offset + i, n, mode), f, fore, cellX, row.Y);
                    }
                }
                x += Columns[c + 1].Width;
            }
        }

        /// <summary>
        /// GenericTypographic matches the measurement of m_CharWidth, so text lands where the cell
        /// positions say.
        /// </summary>
        private void DrawText(Graphics g, string text, Font font, Color color, float x, float y)
        {
            using (Brush b = new SolidBrush(color))
            {
                g.DrawString(text, font, b, x, y, StringFormat.GenericTypographic);
            }
        }

        /// <summary>
        /// Caret and selection colors depend on focus, so the rows are repainted.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate(true);
        }

        /// <summary>
        /// Repainted for the inactive colors.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate(true);
        }

        #endregion

        #region Mouse and keyboard

        /// <summary>
        /// Finds the byte under a point of a data column; false on the address column, the header
        /// or past the data.
        /// </summary>
        private bool HitTestByte(Point p, out long address, out int dataColumn)
        {
            address = -1;
            dataColumn = -1;
            if (m_Data == null || Items.Count == 0)
            {
                return false;
            }
            Rectangle first = Items[0].Bounds;
            // Rows are counted from the first item and clamped to -1..ShownLines, so a point above
            // or below the items lands one line outside the view, and MoveCaret then scrolls
            // toward it during a drag.
            int row = (int)Math.Floor((p.Y - first.Top) / (double)first.Height);
            row = Math.Max(-1, Math.Min(row, ShownLines));
            int x = first.X + Columns[0].Width;
            for (int c = 0; c < m_DataColumns && c + 1 < Columns.Count; c++)
            {
                int width = Columns[c + 1].Width;
                if (p.X >= x && p.X < x + width)
                {
                    ColumnDisplayMode mode = m_ColumnModes[c];
                    // E.g. 1-byte hex, 7-pixel characters, 54 pixels into the column: (54 - 4) / 7
                    // = 7 characters, divided by stride 3 gives cell 2, byte 2.
                    int cell = (int)((p.X - x - CELL_PADDING) / m_CharWidth) / CellStride(mode);
                    // Points in a column's right padding map to the line's last byte.
                    int inLine = Math.Max(0, Math.Min(m_BytesPerLine - 1, cell * GroupSize(mode)));
                    // Clamped to the data, so points past the last byte give the last byte, and
                    // row -1 at top 0 gives address 0.
                    address = Math.Max(0, Math.Min((m_TopLineIndex + row) * m_BytesPerLine + inLine, DataSize - 1));
                    dataColumn = c;
                    return true;
                }
                x += width;
            }
            // The address column or the space right of the columns.
            return false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Focus is taken so the following keys reach this view.
            Focus();
            long address;
            int column;
            if (e.Button == MouseButtons.Left && HitTestByte(e.Location, out address, out column))
            {
                m_ActiveColumn = column;
                m_MouseSelecting = true;
                // With Shift the selection extends from the existing anchor.
                MoveCaret(address, (ModifierKeys & Keys.Shift) != 0);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            long address;
            int column;
            if (m_MouseSelecting && e.Button == MouseButtons.Left && HitTestByte(e.Location, out address, out column))
            {
                // Moving only on a new address avoids a repaint and an event for every mouse move.
                if (address != m_CaretAddress)
                {
                    MoveCaret(address, true);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_MouseSelecting = false;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Delta is 120 per notch: -240 with 3 lines per notch moves the top 6 lines down; less
            // than a notch moves nothing.
            TopLineIndex = m_TopLineIndex - e.Delta / 120 * SystemInformation.MouseWheelScrollLines;
        }

        /// <summary>
        /// Moves the caret by byte (arrows), line, page, line start/end and data start/end (with
        /// Ctrl); Shift extends the selection and Tab switches the active data column.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Without data, keys are left to default processing.
            if (m_Data == null)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            bool shift = (keyData & Keys.Shift) != 0;
            bool ctrl = (keyData & Keys.Control) != 0;
            long bpl = m_BytesPerLine;
            long caret = m_CaretAddress;
            // One page in bytes, at least one line.
            long page = Math.Max(1, ShownLines) * bpl;
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left: caret -= 1; break;
                case Keys.Right: caret += 1; break;
                case Keys.Up: caret -= bpl; break;
                case Keys.Down: caret += bpl; break;
                // The view and the caret move by the same page, so the caret keeps its row on
                // screen.
                case Keys.PageUp: TopLineIndex -= ShownLines; caret -= page; break;
                case Keys.PageDown: TopLineIndex += ShownLines; caret += page; break;
                // E.g. caret 37 at 16 per line: Home goes to 32 and End to 47, which the clamp
                // below cuts to the data's last byte when shorter.
                case Keys.Home: caret = ctrl ? 0 : caret - caret % bpl; break;
                case Keys.End: caret = ctrl ? DataSize - 1 : caret - caret % bpl + bpl - 1; break;
                case Keys.Tab:
                    // Tab cycles the data columns and returns true so focus does not move; with
                    // one column it stays 0.
                    m_ActiveColumn = (m_ActiveColumn + 1) % m_DataColumns;
                    Invalidate(true);
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
            // A move off either end stops at the first or last byte; e.g. Down from 4990 in 5000
            // bytes at 16 per line gives 5006, clamped to 4999.
            if (caret < 0 || caret >= DataSize)
            {
                caret = Math.Max(0, Math.Min(caret, DataSize - 1));
            }
            // Shift extends the selection; otherwise it collapses to the caret.
            MoveCaret(caret, shift);
            return true;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Ownership is dropped, and the menu subscriptions removed, so menus shared with
                // other views no longer call this one.
                if (s_ColumnMenuOwner == this)
                {
                    s_ColumnMenuOwner = null;
                }
                for (int c = 0; c < 2; c++)
                {
                    if (m_ColumnMenuHooked[c])
                    {
                        ColumnMenu(c).ChangeColumnDisplayMode -= ColumnMenu_ChangeColumnDisplayMode;
                    }
                }
                // As in CloseFile, a cloned view leaves the engine open.
                if (m_Data != null && !IsCloned)
                {
                    m_Data.Close();
                }
            }
            base.Dispose(disposing);
        }
    }
}
