// Stand-in for the outside list-view library of namespace BrightIdeasSoftware (ObjectListView),
// which no package registry here serves. Written from this program's callers only, with only the
// members they use: a System.Windows.Forms.ListView whose rows are model objects. Cells show each
// column's aspect (AspectGetter, or the AspectName property read by reflection, turned to text by
// AspectToStringConverter or AspectToStringFormat), worked out again each time a row is painted;
// selection is returned as model objects; RowFormatter, FormatRow and FormatCell colour rows and
// cells; cells are edited in place with the CellEdit* events; clicking a header sorts; TreeListView
// shows the children of expanded rows and VirtualObjectListView takes its rows from an
// AbstractVirtualListDataSource. The types beside the list view are in ObjectListViewParts.cs and
// the printer in ListViewPrinter.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);
    public delegate void AspectPutterDelegate(object rowObject, object newValue);
    public delegate string AspectToStringConverterDelegate(object value);
    public delegate string CellToolTipGetterDelegate(OLVColumn column, object modelObject);
    public delegate void RowFormatterDelegate(OLVListItem olvItem);
    public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum CellEditActivateMode { None, SingleClick, DoubleClick, F2Only }
        public enum ColumnSelectBehaviour { None, InlineMenu, Submenu, ModelDialog }

        private IEnumerable objects;
        // The shown rows, in display order; Items[i] holds rows[i].
        protected List<object> rows = new List<object>();
        private OLVColumn sortColumn;
        private SortOrder sortOrder = SortOrder.None;
        private readonly Label emptyLabel = new Label();
        private readonly ToolTip cellToolTip = new ToolTip();
        private int hotColumn = -1;
        private int drawnIndex = -1;
        private OLVListItem drawnItem;
        private CellEditEventArgs editArgs;
        private bool resizingColumns;
        private string searchText = "";
        private DateTime lastKeyPress;

        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            OwnerDraw = true;
            DoubleBuffered = true;
            HideSelection = false;
            AllColumns = new List<OLVColumn>();
            HyperlinkStyle = new HyperlinkStyle();
            HotItemStyle = new HotItemStyle();
            HotRowIndex = -1;
            IsSearchOnSortColumn = true;
            ShowSortIndicators = true;
            SelectAllOnControlA = true;
            emptyLabel.ForeColor = SystemColors.GrayText;
            emptyLabel.Visible = false;
            Controls.Add(emptyLabel);
        }

        #region Properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<OLVColumn> AllColumns { get; set; }

        /// <summary>The collection given last; its rows are taken when it is set.</summary>
        [Browsable(false)]
        public IEnumerable Objects
        {
            get { return objects; }
            set { SetObjects(value); }
        }

        /// <summary>
        /// The message is a child Label placed under the header by UpdateEmptyMessage. The library
        /// draws it over the empty list as an overlay instead.
        /// </summary>
        public string EmptyListMsg
        {
            get { return emptyLabel.Text; }
            set { emptyLabel.Text = value; UpdateEmptyMessage(); }
        }

        public Font EmptyListMsgFont
        {
            get { return emptyLabel.Font; }
            set { emptyLabel.Font = value; UpdateEmptyMessage(); }
        }

        public CellToolTipGetterDelegate CellToolTipGetter { get; set; }
        public RowFormatterDelegate RowFormatter { get; set; }
        public CellEditActivateMode CellEditActivation { get; set; }
        /// <summary>The control editing a cell, or null when no cell is being edited.</summary>
        [Browsable(false)]
        public Control CellEditor { get { return editArgs == null ? null : editArgs.Control; } }
        public HyperlinkStyle HyperlinkStyle { get; set; }
        /// <summary>
        /// HotItemStyle is created but never read. With UseHotItem on, the hot row gets only a
        /// fixed faint highlight in OnDrawSubItem, not the style's colours, font and decoration as
        /// in the library.
        /// </summary>
        public HotItemStyle HotItemStyle { get; set; }
        [Browsable(false)]
        public int HotRowIndex { get; protected set; }
        public bool UseCellFormatEvents { get; set; }
        public bool UseHyperlinks { get; set; }
        public bool UseHotItem { get; set; }
        /// <summary>
        /// UseTranslucentHotItem is never read, so the hot-row tint is the same whatever its value.
        /// </summary>
        public bool UseTranslucentHotItem { get; set; }
        public bool UseTranslucentSelection { get; set; }
        /// <summary>
        /// UseOverlays is never read here; in the library it turns the drawing of overlays on and
        /// off. UseExplorerTheme is never read either, while the library uses it to give the list
        /// the Explorer visual style.
        /// </summary>
        public bool UseOverlays { get; set; }
        public bool UseExplorerTheme { get; set; }
        public bool ShowSortIndicators { get; set; }
        public bool IsSearchOnSortColumn { get; set; }
        /// <summary>
        /// SortGroupItemsByPrimaryColumn is never read, and this stub never groups rows. The
        /// library can show rows in groups by the sorted column, and this setting orders the items
        /// inside each group.
        /// </summary>
        public bool SortGroupItemsByPrimaryColumn { get; set; }
        public bool IncludeColumnHeadersInCopy { get; set; }
        public bool SelectAllOnControlA { get; set; }
        /// <summary>
        /// SelectColumnsOnRightClick and its behaviour setting are never read, so right-clicking a
        /// header does nothing here. In the library it offers a menu for showing and hiding
        /// columns.
        /// </summary>
        public bool SelectColumnsOnRightClick { get; set; }
        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }
        /// <summary>Kept for the designer: rows are always real items here, whatever the source.</summary>
        public new bool VirtualMode { get; set; }

        [Browsable(false)]
        public IList SelectedObjects
        {
            get
            {
                ArrayList list = new ArrayList();
                foreach (int i in SelectedIndices)
                {
                    if (i < rows.Count)
                        list.Add(rows[i]);
                }
                return list;
            }
            set
            {
                HashSet<object> wanted = value == null ? new HashSet<object>() : new HashSet<object>(value.Cast<object>());
                BeginUpdate();
                SelectedIndices.Clear();
                for (int i = 0; i < rows.Count && wanted.Count > 0; i++)
                {
                    if (wanted.Contains(rows[i]))
                        Items[i].Selected = true;
                }
                EndUpdate();
            }
        }

        [Browsable(false)]
        public object SelectedObject
        {
            get { int i = SelectedIndex; return i >= 0 && i < rows.Count ? rows[i] : null; }
            set { SelectedObjects = value == null ? null : new object[] { value }; }
        }

        [Browsable(false)]
        public int SelectedIndex
        {
            get { return SelectedIndices.Count > 0 ? SelectedIndices[0] : -1; }
            set
            {
                SelectedIndices.Clear();
                if (value >= 0 && value < Items.Count)
                {
                    Items[value].Selected = true;
                    Items[value].Focused = true;
                    EnsureVisible(value);
                }
            }
        }

        [Browsable(false)]
        public OLVListItem SelectedItem
        {
            get { return GetItem(SelectedIndex); }
        }

        [Browsable(false)]
        public int TopItemIndex
        {
            get { ListViewItem top = Items.Count > 0 ? TopItem : null; return top == null ? -1 : top.Index; }
            set
            {
                if (value < 0 || value >= Items.Count)
                    return;
                try
                {
                    // As the library: the row goes to the top only as far as the list scrolls, else
                    // the last page shows (Mono's TopItem would scroll the last row to the top).
                    EnsureVisible(Items.Count - 1);
                    if (TopItem != null && value < TopItem.Index)
                        TopItem = Items[value];
                }
                catch (Exception)
                {
                    EnsureVisible(value);
                }
            }
        }

        #endregion

        #region Events

        public event EventHandler<FormatRowEventArgs> FormatRow;
        public event EventHandler<FormatCellEventArgs> FormatCell;
        public event EventHandler<CellClickEventArgs> CellClick;
        public event EventHandler<HyperlinkClickedEventArgs> HyperlinkClicked;
        public event EventHandler<IsHyperlinkEventArgs> IsHyperlink;
        public event CellEditEventHandler CellEditStarting;
        public event CellEditEventHandler CellEditValidating;
        public event CellEditEventHandler CellEditFinishing;

        #endregion

        #region Rows

        public virtual void SetObjects(IEnumerable collection)
        {
            objects = collection;
            BuildList();
        }

        /// <summary>Takes the rows from the source, in the order they are to be shown.</summary>
        protected virtual void CollectRows()
        {
            rows = objects == null ? new List<object>() : objects.Cast<object>().ToList();
            SortModels(rows);
        }

        protected void SortModels(List<object> models)
        {
            if (sortColumn == null || sortOrder == SortOrder.None)
                return;
            OLVColumn column = sortColumn;
            int sign = sortOrder == SortOrder.Ascending ? 1 : -1;
            models.Sort((x, y) => sign * CompareValues(column.GetValue(x), column.GetValue(y)));
        }

        private static int CompareValues(object x, object y)
        {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;
            if (x is IComparable && x.GetType() == y.GetType())
                return ((IComparable)x).CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }

        /// <summary>Builds the items again from the rows, keeping the selected models selected.</summary>
        protected void BuildList()
        {
            HashSet<object> selected = new HashSet<object>(SelectedObjects.Cast<object>());
            BeginUpdate();
            Items.Clear();
            CollectRows();
            ListViewItem[] items = new ListViewItem[rows.Count];
            for (int i = 0; i < rows.Count; i++)
                items[i] = MakeItem(i);
            Items.AddRange(items);
            if (selected.Count > 0)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    if (selected.Contains(rows[i]))
                        Items[i].Selected = true;
                }
            }
            EndUpdate();
            UpdateEmptyMessage();
        }

        /// <summary>Cells show the columns' current aspects, so the rows are built again.</summary>
        public void RebuildColumns()
        {
            BuildList();
        }

        public void RefreshObject(object model)
        {
            int index = rows.IndexOf(model);
            if (index >= 0 && index < Items.Count)
            {
                OLVListItem fresh = MakeItem(index);
                for (int c = 0; c < fresh.SubItems.Count && c < Items[index].SubItems.Count; c++)
                    Items[index].SubItems[c].Text = fresh.SubItems[c].Text;
            }
            Invalidate();
        }

        /// <summary>A new item for the row at index, its cells filled and formatted.</summary>
        protected OLVListItem MakeItem(int index)
        {
            object model = rows[index];
            OLVListItem item = new OLVListItem(model);
            item.UseItemStyleForSubItems = false;
            for (int c = 0; c < Columns.Count; c++)
            {
                OLVColumn column = Columns[c] as OLVColumn;
                OLVListSubItem sub = new OLVListSubItem();
                sub.Text = column == null ? "" : column.GetStringValue(model);
                if (UseHyperlinks && column != null && column.Hyperlink)
                {
                    IsHyperlinkEventArgs h = new IsHyperlinkEventArgs(this, model, column, sub.Text);
                    if (IsHyperlink != null)
                        IsHyperlink(this, h);
                    sub.Url = h.Url;
                }
                if (c == 0)
                    item.SubItems[0] = sub;
                else
                    item.SubItems.Add(sub);
            }
            if (RowFormatter != null)
                RowFormatter(item);
            if (FormatRow != null)
                FormatRow(this, new FormatRowEventArgs(this, item, index));
            if (UseCellFormatEvents && FormatCell != null)
            {
                for (int c = 0; c < Columns.Count; c++)
                    FormatCell(this, new FormatCellEventArgs(this, item, index, c, Columns[c] as OLVColumn, (OLVListSubItem)item.SubItems[c]));
            }
            return item;
        }

        public OLVListItem GetItem(int index)
        {
            return index >= 0 && index < Items.Count ? (OLVListItem)Items[index] : null;
        }

        public object GetModelObject(int index)
        {
            return index >= 0 && index < rows.Count ? rows[index] : null;
        }

        public void DeselectAll()
        {
            SelectedIndices.Clear();
        }

        public void RefreshSelectedObjects()
        {
            foreach (object model in SelectedObjects)
                RefreshObject(model);
        }

        public void SelectAll()
        {
            BeginUpdate();
            foreach (ListViewItem item in Items)
                item.Selected = true;
            EndUpdate();
        }

        /// <summary>Sorts the rows by the column's aspect; a header click calls this.</summary>
        public virtual void Sort(OLVColumn column, SortOrder order)
        {
            sortColumn = column;
            sortOrder = order;
            BuildList();
        }

        /// <summary>Copies the selected rows as tab-separated text, one line a row.</summary>
        public void CopySelectionToClipboard()
        {
            if (SelectedIndices.Count == 0)
                return;
            List<OLVColumn> columns = Columns.OfType<OLVColumn>().Where(c => c.IsVisible && c.Width > 0)
                                             .OrderBy(c => c.DisplayIndex).ToList();
            StringBuilder sb = new StringBuilder();
            if (IncludeColumnHeadersInCopy)
                sb.AppendLine(string.Join("\t", columns.Select(c => c.Text)));
            foreach (int i in SelectedIndices.Cast<int>().OrderBy(i => i))
                sb.AppendLine(string.Join("\t", columns.Select(c => c.GetStringValue(rows[i]))));
            Clipboard.SetText(sb.ToString());
        }

        #endregion

        #region Painting

        /// <summary>Headers are aligned by HeaderTextAlign; the sorted one shows its direction.</summary>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            base.OnDrawColumnHeader(e);
            OLVColumn column = e.Header as OLVColumn;
            if (column == null)
            {
                e.DrawDefault = true;
                return;
            }
            e.DrawBackground();
            Rectangle r = Rectangle.Inflate(e.Bounds, -4, 0);
            if (ShowSortIndicators && column == sortColumn && sortOrder != SortOrder.None && r.Width > 16)
            {
                int x = r.Right - 8, y = r.Y + r.Height / 2;
                Point[] arrow = sortOrder == SortOrder.Ascending
                    ? new[] { new Point(x - 4, y + 2), new Point(x + 4, y + 2), new Point(x, y - 2) }
                    : new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) };
                e.Graphics.FillPolygon(SystemBrushes.ControlDark, arrow);
                r.Width -= 14;
            }
            HorizontalAlignment align = column.HeaderTextAlign;
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix |
                (align == HorizontalAlignment.Right ? TextFormatFlags.Right : align == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, column.Text, e.Font, r, e.ForeColor, flags);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            if (View != View.Details)
                e.DrawDefault = true;
            else
                drawnIndex = -1;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
            if (e.ItemIndex < 0 || e.ItemIndex >= rows.Count)
                return;
            if (drawnIndex != e.ItemIndex)
            {
                drawnItem = MakeItem(e.ItemIndex);
                drawnIndex = e.ItemIndex;
            }
            if (e.ColumnIndex >= drawnItem.SubItems.Count)
                return;
            OLVListSubItem sub = (OLVListSubItem)drawnItem.SubItems[e.ColumnIndex];
            OLVColumn column = e.Header as OLVColumn;
            Graphics g = e.Graphics;
            Rectangle cell = e.Bounds;
            if (e.ColumnIndex == 0)
                cell.Width = Columns[0].Width;

            Color back = !sub.BackColor.IsEmpty ? sub.BackColor : !drawnItem.BackColor.IsEmpty ? drawnItem.BackColor : BackColor;
            Color fore = !sub.ForeColor.IsEmpty ? sub.ForeColor : !drawnItem.ForeColor.IsEmpty ? drawnItem.ForeColor : ForeColor;
            Font font = Font;
            if (sub.Url != null)
            {
                bool over = e.ItemIndex == HotRowIndex && e.ColumnIndex == hotColumn;
                CellStyle style = over && HyperlinkStyle.Over != null ? HyperlinkStyle.Over : HyperlinkStyle.Normal;
                if (style != null && !style.ForeColor.IsEmpty)
                    fore = style.ForeColor;
                else if (HyperlinkStyle.Normal != null && !HyperlinkStyle.Normal.ForeColor.IsEmpty)
                    fore = HyperlinkStyle.Normal.ForeColor;
                if (style != null && style.FontStyle != FontStyle.Regular)
                    font = new Font(font, style.FontStyle);
            }

            using (SolidBrush brush = new SolidBrush(back))
                g.FillRectangle(brush, cell);
            if (e.Item.Selected && (Focused || !HideSelection))
            {
                if (UseTranslucentSelection)
                {
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(96, SystemColors.Highlight)))
                        g.FillRectangle(brush, cell);
                }
                else
                {
                    g.FillRectangle(SystemBrushes.Highlight, cell);
                    fore = SystemColors.HighlightText;
                }
            }
            else if (UseHotItem && e.ItemIndex == HotRowIndex)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(40, SystemColors.Highlight)))
                    g.FillRectangle(brush, cell);
            }

            Rectangle textBounds = cell;
            if (e.ColumnIndex == 0)
            {
                int indent = DrawTreeGlyph(g, e.ItemIndex, cell);
                textBounds.X += indent;
                textBounds.Width -= indent;
            }
            textBounds.Inflate(-3, 0);
            HorizontalAlignment align = column != null ? column.TextAlign : HorizontalAlignment.Left;
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix |
                (align == HorizontalAlignment.Right ? TextFormatFlags.Right : align == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(g, sub.Text, font, textBounds, fore, flags);
            if (font != Font)
                font.Dispose();

            foreach (IDecoration decoration in sub.Decorations)
                decoration.Draw(this, g, cell);
            if (drawnItem.Decorations.Count > 0)
            {
                Region clip = g.Clip;
                g.SetClip(cell);
                foreach (IDecoration decoration in drawnItem.Decorations)
                    decoration.Draw(this, g, e.Item.Bounds);
                g.Clip = clip;
            }
        }

        /// <summary>Draws what goes before the first cell's text; returns its width.</summary>
        protected virtual int DrawTreeGlyph(Graphics g, int rowIndex, Rectangle cell)
        {
            return 0;
        }

        /// <summary>Handles a click in the first cell before its text; true when it was used.</summary>
        protected virtual bool HandleGlyphClick(int rowIndex, int xInCell)
        {
            return false;
        }

        private void UpdateEmptyMessage()
        {
            bool show = rows.Count == 0 && !string.IsNullOrEmpty(emptyLabel.Text);
            if (show)
            {
                int top = View == View.Details && HeaderStyle != ColumnHeaderStyle.None ? Font.Height + 10 : 2;
                emptyLabel.Bounds = new Rectangle(4, top, Math.Max(0, ClientSize.Width - 8), emptyLabel.Font.Height + 8);
                emptyLabel.BackColor = BackColor;
            }
            emptyLabel.Visible = show;
        }

        private void ResizeFreeSpaceFillingColumns()
        {
            List<OLVColumn> filling = Columns.OfType<OLVColumn>().Where(c => c.FillsFreeSpace).ToList();
            if (resizingColumns || View != View.Details || filling.Count == 0)
                return;
            int others = Columns.Cast<ColumnHeader>().Where(c => !filling.Contains(c)).Sum(c => c.Width);
            int share = (ClientSize.Width - others) / filling.Count;
            resizingColumns = true;
            foreach (OLVColumn column in filling)
                column.Width = Math.Max(Math.Max(column.MinimumWidth, 30), share);
            resizingColumns = false;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeFreeSpaceFillingColumns();
            UpdateEmptyMessage();
        }

        /// <summary>Mono drops the column header of a list filled while hidden (a dock window
        /// in the back when another file opens), and the empty message had no width then; both
        /// are laid out again as the list shows.</summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                BeginUpdate();
                EndUpdate();
                UpdateEmptyMessage();
            }
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            if (!(Columns[e.ColumnIndex] is OLVColumn && ((OLVColumn)Columns[e.ColumnIndex]).FillsFreeSpace))
                ResizeFreeSpaceFillingColumns();
        }

        #endregion

        #region Mouse and keyboard

        /// <summary>The row and column under a point, -1 where there is none.</summary>
        protected void CellAt(Point p, out int row, out int column, out Rectangle bounds)
        {
            row = -1;
            column = -1;
            bounds = Rectangle.Empty;
            ListViewItem item = GetItemAt(View == View.Details ? 4 : p.X, p.Y);
            if (item == null)
                return;
            row = item.Index;
            int x = item.Bounds.X;
            foreach (ColumnHeader header in Columns.Cast<ColumnHeader>().OrderBy(h => h.DisplayIndex))
            {
                if (p.X >= x && p.X < x + header.Width)
                {
                    column = header.Index;
                    bounds = new Rectangle(x, item.Bounds.Y, header.Width, item.Bounds.Height);
                    return;
                }
                x += header.Width;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int row, column;
            Rectangle bounds;
            CellAt(e.Location, out row, out column, out bounds);
            if (row == HotRowIndex && column == hotColumn)
                return;
            if (UseHotItem || UseHyperlinks)
            {
                InvalidateRow(HotRowIndex);
                InvalidateRow(row);
            }
            HotRowIndex = row;
            hotColumn = column;
            if (UseHyperlinks)
            {
                bool link = row >= 0 && column >= 0 && ((OLVListSubItem)MakeItem(row).SubItems[column]).Url != null;
                Cursor = link && HyperlinkStyle.OverCursor != null ? HyperlinkStyle.OverCursor : Cursors.Default;
            }
            if (CellToolTipGetter != null)
            {
                string tip = row >= 0 && column >= 0 && Columns[column] is OLVColumn ? CellToolTipGetter((OLVColumn)Columns[column], rows[row]) : null;
                cellToolTip.SetToolTip(this, tip ?? "");
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            InvalidateRow(HotRowIndex);
            HotRowIndex = -1;
            hotColumn = -1;
        }

        private void InvalidateRow(int row)
        {
            if (row >= 0 && row < Items.Count)
                Invalidate(Items[row].Bounds);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int row, column;
            Rectangle bounds;
            CellAt(e.Location, out row, out column, out bounds);
            if (row < 0)
                return;
            if (column == 0 && HandleGlyphClick(row, e.X - bounds.X))
                return;
            OLVListItem item = GetItem(row);
            OLVColumn olvColumn = column >= 0 ? Columns[column] as OLVColumn : null;
            if (CellClick != null)
                CellClick(this, new CellClickEventArgs(this, item, row, column, olvColumn));
            if (e.Button == MouseButtons.Left && column >= 0)
            {
                OLVListSubItem sub = (OLVListSubItem)MakeItem(row).SubItems[column];
                if (sub.Url != null && HyperlinkClicked != null)
                    HyperlinkClicked(this, new HyperlinkClickedEventArgs(this, item, row, column, olvColumn, sub.Url));
                if (CellEditActivation == CellEditActivateMode.SingleClick)
                    BeginInvoke((MethodInvoker)(() => StartCellEdit(row, column, bounds)));
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (CellEditActivation != CellEditActivateMode.DoubleClick || e.Button != MouseButtons.Left)
                return;
            int row, column;
            Rectangle bounds;
            CellAt(e.Location, out row, out column, out bounds);
            // Started once the click is over, so the list taking the focus does not end the edit.
            if (row >= 0 && column >= 0)
                BeginInvoke((MethodInvoker)(() => StartCellEdit(row, column, bounds)));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            if (e.KeyData == (Keys.Control | Keys.A) && SelectAllOnControlA && MultiSelect)
            {
                SelectAll();
                e.Handled = true;
            }
            else if (e.KeyData == (Keys.Control | Keys.C))
            {
                CopySelectionToClipboard();
                e.Handled = true;
            }
            else if (e.KeyData == Keys.F2 && CellEditActivation != CellEditActivateMode.None && SelectedIndex >= 0)
            {
                int column = Columns.OfType<OLVColumn>().Where(c => c.IsEditable && c.Width > 0).Select(c => c.Index).DefaultIfEmpty(-1).First();
                if (column >= 0)
                {
                    Rectangle r = Items[SelectedIndex].Bounds;
                    int x = r.X + Columns.Cast<ColumnHeader>().Where(h => h.DisplayIndex < Columns[column].DisplayIndex).Sum(h => h.Width);
                    StartCellEdit(SelectedIndex, column, new Rectangle(x, r.Y, Columns[column].Width, r.Height));
                }
                e.Handled = true;
            }
        }

        /// <summary>Typing selects the next row whose cell in the search column starts with the typed text.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || rows.Count == 0)
                return;
            OLVColumn column = IsSearchOnSortColumn && sortColumn != null ? sortColumn
                : Columns.OfType<OLVColumn>().Where(c => c.Width > 0).OrderBy(c => c.DisplayIndex).FirstOrDefault();
            if (column == null)
                return;
            searchText = (DateTime.Now - lastKeyPress).TotalMilliseconds < 1000 ? searchText + e.KeyChar : e.KeyChar.ToString();
            lastKeyPress = DateTime.Now;
            int start = Math.Max(SelectedIndex, 0);
            int found = FindText(searchText, start, rows.Count - 1, column);
            if (found < 0 && start > 0)
                found = FindText(searchText, 0, start - 1, column);
            if (found >= 0)
                SelectedIndex = found;
            e.Handled = true;
        }

        protected virtual int FindText(string value, int first, int last, OLVColumn column)
        {
            for (int i = first; i <= last; i++)
            {
                if (column.GetStringValue(rows[i]).StartsWith(value, StringComparison.CurrentCultureIgnoreCase))
                    return i;
            }
            return -1;
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            OLVColumn column = Columns[e.Column] as OLVColumn;
            if (column == null || !column.Sortable)
                return;
            Sort(column, column == sortColumn && sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
        }

        #endregion

        #region Cell editing

        /// <summary>
        /// Apart from the true/false list for bool values, every editable cell gets a plain TextBox
        /// here. The library picks an editor from a registry by the value's type, such as a date
        /// picker for DateTime and an up-down box for whole numbers.
        /// </summary>
        private void StartCellEdit(int row, int column, Rectangle bounds)
        {
            OLVColumn olvColumn = Columns[column] as OLVColumn;
            if (olvColumn == null || !olvColumn.IsEditable || editArgs != null || row >= rows.Count)
                return;
            object model = rows[row];
            object value = olvColumn.GetValue(model);
            // A true/false cell is chosen from a list, any other is typed.
            Control editor = value is bool ? new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { true.ToString(), false.ToString() } } : (Control)new TextBox();
            editor.Text = value == null ? "" : value.ToString();
            editor.Bounds = bounds;
            editor.Font = Font;
            if (editor is TextBox)
                ((TextBox)editor).AutoCompleteMode = olvColumn.AutoCompleteEditorMode;
            CellEditEventArgs e = new CellEditEventArgs(olvColumn, editor, GetItem(row), column);
            e.RowObject = model;
            e.Value = value;
            e.NewValue = value;
            editArgs = e;
            if (CellEditStarting != null)
                CellEditStarting(this, e);
            if (e.Cancel)
            {
                editArgs = null;
                editor.Dispose();
                return;
            }
            e.Control.Leave += (s, a) => FinishCellEdit(false);
            Controls.Add(e.Control);
            e.Control.Focus();
        }

        /// <summary>While a cell is edited, Enter ends the edit and Escape cancels it, before the form sees them.</summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (editArgs != null && (keyData == Keys.Enter || keyData == Keys.Escape))
            {
                FinishCellEdit(keyData == Keys.Escape);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void FinishCellEdit(bool cancel)
        {
            CellEditEventArgs e = editArgs;
            if (e == null)
                return;
            e.Cancel = cancel;
            if (!cancel)
            {
                e.NewValue = ConvertTo(e.Control.Text, e.Value);
                if (CellEditValidating != null)
                    CellEditValidating(this, e);
                if (e.Cancel)
                {
                    e.Cancel = false;
                    return;
                }
            }
            editArgs = null;
            if (CellEditFinishing != null)
                CellEditFinishing(this, e);
            if (!e.Cancel)
                e.Column.PutValue(e.RowObject, e.NewValue);
            Controls.Remove(e.Control);
            e.Control.Dispose();
            Focus();
            if (!e.Cancel)
                BuildList();
        }

        private static object ConvertTo(string text, object oldValue)
        {
            if (oldValue == null || oldValue is string)
                return text;
            try
            {
                if (oldValue is Enum)
                    return Enum.Parse(oldValue.GetType(), text, true);
                return Convert.ChangeType(text, oldValue.GetType());
            }
            catch (Exception)
            {
                return oldValue;
            }
        }

        #endregion

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            ResizeFreeSpaceFillingColumns();
            UpdateEmptyMessage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                cellToolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The same list view; the program names it where its lists are long.</summary>
    public class FastObjectListView : ObjectListView
    {
    }

    /// <summary>A list view whose rows come from an AbstractVirtualListDataSource.</summary>
    public class VirtualObjectListView : ObjectListView
    {
        private AbstractVirtualListDataSource dataSource;

        [Browsable(false)]
        public AbstractVirtualListDataSource VirtualListDataSource
        {
            get { return dataSource; }
            set { dataSource = value; BuildList(); }
        }

        /// <summary>Takes the rows again after the data source's count changed.</summary>
        public void UpdateVirtualListSize()
        {
            BuildList();
        }

        /// <summary>
        /// The library's virtual list keeps VirtualMode on and asks the data source only for rows
        /// as they come into view. This stub makes one GetNthObject call per index for every row,
        /// each time the list is built, and turns each row into a real item.
        /// </summary>
        protected override void CollectRows()
        {
            rows = new List<object>();
            int count = dataSource == null ? 0 : dataSource.GetObjectCount();
            for (int i = 0; i < count; i++)
                rows.Add(dataSource.GetNthObject(i));
        }

        public override void Sort(OLVColumn column, SortOrder order)
        {
            if (dataSource != null)
                dataSource.Sort(column, order);
            base.Sort(column, order);
        }

        protected override int FindText(string value, int first, int last, OLVColumn column)
        {
            return dataSource == null ? -1 : dataSource.SearchText(value, first, last, column);
        }
    }

    /// <summary>
    /// A list view of a tree: the given objects are the roots, and an expanded row is followed by
    /// the rows of its children (ChildrenGetter), indented under it. The box before a row that can
    /// expand (CanExpandGetter), or the Right and Left keys, expand and collapse it.
    /// </summary>
    public class TreeListView : ObjectListView
    {
        public delegate bool CanExpandGetterDelegate(object model);
        public delegate IEnumerable ChildrenGetterDelegate(object model);

        private const int IndentWidth = 16;
        private readonly HashSet<object> expanded = new HashSet<object>();
        private readonly List<int> depths = new List<int>();

        public CanExpandGetterDelegate CanExpandGetter { get; set; }
        public ChildrenGetterDelegate ChildrenGetter { get; set; }

        protected override void CollectRows()
        {
            rows = new List<object>();
            depths.Clear();
            if (Objects != null)
                AddBranch(Objects, 0);
        }

        private void AddBranch(IEnumerable models, int depth)
        {
            List<object> list = models.Cast<object>().ToList();
            SortModels(list);
            foreach (object model in list)
            {
                rows.Add(model);
                depths.Add(depth);
                IEnumerable children = IsExpanded(model) && CanExpand(model) && ChildrenGetter != null ? ChildrenGetter(model) : null;
                if (children != null)
                    AddBranch(children, depth + 1);
            }
        }

        private bool CanExpand(object model)
        {
            return CanExpandGetter != null && CanExpandGetter(model);
        }

        private bool IsExpanded(object model)
        {
            return model != null && expanded.Contains(model);
        }

        private void Expand(object model)
        {
            if (CanExpand(model) && expanded.Add(model))
                BuildList();
        }

        private void Collapse(object model)
        {
            if (model != null && expanded.Remove(model))
                BuildList();
        }

        private void ToggleExpansion(object model)
        {
            if (IsExpanded(model))
                Collapse(model);
            else
                Expand(model);
        }

        public void ExpandAll()
        {
            if (Objects != null)
                ExpandBranch(Objects);
            BuildList();
        }

        private void ExpandBranch(IEnumerable models)
        {
            foreach (object model in models)
            {
                if (CanExpand(model) && expanded.Add(model) && ChildrenGetter != null)
                {
                    IEnumerable children = ChildrenGetter(model);
                    if (children != null)
                        ExpandBranch(children);
                }
            }
        }

        /// <summary>Takes the rows again; without preserveState every branch is collapsed first.</summary>
        public void RebuildAll(bool preserveState)
        {
            if (!preserveState)
                expanded.Clear();
            BuildList();
        }

        protected override int DrawTreeGlyph(Graphics g, int rowIndex, Rectangle cell)
        {
            int depth = rowIndex < depths.Count ? depths[rowIndex] : 0;
            object model = rows[rowIndex];
            if (CanExpand(model))
            {
                Rectangle box = new Rectangle(cell.X + depth * IndentWidth + 4, cell.Y + (cell.Height - 9) / 2, 8, 8);
                g.FillRectangle(SystemBrushes.Window, box);
                g.DrawRectangle(SystemPens.ControlDark, box);
                g.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                if (!IsExpanded(model))
                    g.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
            }
            return (depth + 1) * IndentWidth;
        }

        protected override bool HandleGlyphClick(int rowIndex, int xInCell)
        {
            int depth = rowIndex < depths.Count ? depths[rowIndex] : 0;
            if (xInCell < depth * IndentWidth || xInCell >= (depth + 1) * IndentWidth || !CanExpand(rows[rowIndex]))
                return false;
            ToggleExpansion(rows[rowIndex]);
            return true;
        }

        /// <summary>
        /// Here Left only collapses the selected row and does nothing more when it is already
        /// collapsed. In the library, Left on a collapsed row moves the selection to its parent.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Right || e.KeyCode == Keys.Left) && SelectedObject != null)
            {
                if (e.KeyCode == Keys.Right)
                    Expand(SelectedObject);
                else
                    Collapse(SelectedObject);
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
