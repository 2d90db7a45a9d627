// Stand-in for the printer of the outside list-view library of namespace BrightIdeasSoftware
// (ObjectListView's ListViewPrinter and BlockFormat), which no package registry here serves.
// Written from this program's callers only, with only the members they use: a PrintDocument that
// prints the rows of a list view as a grid under a page header and a list header, with a footer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>How a block of the printed page looks.</summary>
    public class BlockFormat
    {
        public Font Font { get; set; }
        public bool CanWrap { get; set; }
        public Brush BackgroundBrush { get; set; }

        public static BlockFormat Header()
        {
            return Header(new Font("Verdana", 24, FontStyle.Bold));
        }

        public static BlockFormat Header(Font font)
        {
            return new BlockFormat { Font = font };
        }

        public static BlockFormat Footer()
        {
            return new BlockFormat { Font = new Font("Verdana", 10, FontStyle.Italic) };
        }

        public static BlockFormat GroupHeader()
        {
            return new BlockFormat { Font = new Font("Verdana", 10, FontStyle.Bold) };
        }

        public static BlockFormat ListHeader(Font font)
        {
            return new BlockFormat { Font = font, CanWrap = true, BackgroundBrush = Brushes.LightGray };
        }
    }

    /// <summary>
    /// Prints ListView's rows, scaled to the page width. Header and Footer are texts split by tabs
    /// into left, centred and right parts, formatted with {0} the page number and {1} the date.
    /// </summary>
    public class ListViewPrinter : PrintDocument
    {
        private int nextRow;
        private int pageNumber;

        public ListViewPrinter()
        {
            Header = "";
            Footer = "";
            CellFormat = new BlockFormat();
            HeaderFormat = BlockFormat.Header();
            FooterFormat = BlockFormat.Footer();
            GroupHeaderFormat = BlockFormat.GroupHeader();
            ListHeaderFormat = BlockFormat.ListHeader(new Font("Verdana", 12));
            ListGridPen = new Pen(Color.DarkGray, 0.5f);
        }

        public ListView ListView { get; set; }
        public string Header { get; set; }
        public string Footer { get; set; }
        public bool IsListHeaderOnEachPage { get; set; }
        public Font ListFont { get; set; }
        public Pen ListGridPen { get; set; }
        /// <summary>
        /// WatermarkFont and WatermarkColor are stored but never read, so this stub prints no
        /// watermark. In the library they style the watermark text drawn across each page.
        /// </summary>
        public Font WatermarkFont { get; set; }
        public Color WatermarkColor { get; set; }
        public BlockFormat CellFormat { get; set; }
        public BlockFormat HeaderFormat { get; set; }
        public BlockFormat FooterFormat { get; set; }
        /// <summary>
        /// GroupHeaderFormat is never used. This stub prints the rows as one flat grid with no
        /// group headers, while the library prints a header above each group of a grouped list.
        /// </summary>
        public BlockFormat GroupHeaderFormat { get; set; }
        public BlockFormat ListHeaderFormat { get; set; }

        public void PrintWithDialog()
        {
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = this;
                dialog.AllowSomePages = false;
                if (dialog.ShowDialog() == DialogResult.OK)
                    Print();
            }
        }

        public void PrintPreview()
        {
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                dialog.Document = this;
                dialog.ShowDialog();
            }
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            nextRow = 0;
            pageNumber = 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            Graphics g = e.Graphics;
            Rectangle page = e.MarginBounds;
            pageNumber++;
            float top = page.Top + PrintBlock(g, Header, HeaderFormat, page.Left, page.Top, page.Width);
            float footerHeight = BlockHeight(g, Footer, FooterFormat, page.Width);
            PrintBlock(g, Footer, FooterFormat, page.Left, page.Bottom - footerHeight, page.Width);
            float bottom = page.Bottom - footerHeight;

            List<ColumnHeader> columns = ListView == null ? new List<ColumnHeader>()
                : ListView.Columns.Cast<ColumnHeader>().Where(c => c.Width > 0).OrderBy(c => c.DisplayIndex).ToList();
            int totalWidth = Math.Max(1, columns.Sum(c => c.Width));
            float[] widths = columns.Select(c => c.Width * (float)page.Width / totalWidth).ToArray();
            if (pageNumber == 1 || IsListHeaderOnEachPage)
                top += PrintRow(g, columns.Select(c => c.Text).ToList(), widths, ListHeaderFormat, page.Left, top);

            int rowCount = ListView == null ? 0 : ListView.Items.Count;
            BlockFormat cellFormat = CellFormat ?? new BlockFormat();
            Font cellFont = ListFont ?? cellFormat.Font ?? ListView.Font;
            BlockFormat listFormat = new BlockFormat { Font = cellFont, CanWrap = cellFormat.CanWrap, BackgroundBrush = cellFormat.BackgroundBrush };
            bool printedOne = false;
            while (nextRow < rowCount)
            {
                List<string> cells = columns.Select(c => CellText(nextRow, c)).ToList();
                if (printedOne && top + RowHeight(g, cells, widths, listFormat) > bottom)
                    break;
                top += PrintRow(g, cells, widths, listFormat, page.Left, top);
                printedOne = true;
                nextRow++;
            }
            e.HasMorePages = nextRow < rowCount;
        }

        private string CellText(int row, ColumnHeader column)
        {
            ObjectListView olv = ListView as ObjectListView;
            if (olv != null && column is OLVColumn)
                return ((OLVColumn)column).GetStringValue(olv.GetModelObject(row));
            ListViewItem item = ListView.Items[row];
            return column.Index < item.SubItems.Count ? item.SubItems[column.Index].Text : "";
        }

        private float RowHeight(Graphics g, List<string> cells, float[] widths, BlockFormat format)
        {
            float height = format.Font.GetHeight(g);
            for (int i = 0; format.CanWrap && i < cells.Count; i++)
                height = Math.Max(height, g.MeasureString(cells[i], format.Font, (int)Math.Max(1, widths[i] - 4)).Height);
            return height + 4;
        }

        private float PrintRow(Graphics g, List<string> cells, float[] widths, BlockFormat format, float left, float top)
        {
            float height = RowHeight(g, cells, widths, format);
            float x = left;
            using (StringFormat sf = new StringFormat())
            {
                if (!format.CanWrap)
                {
                    sf.FormatFlags = StringFormatFlags.NoWrap;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                }
                for (int i = 0; i < cells.Count; i++)
                {
                    RectangleF cell = new RectangleF(x, top, widths[i], height);
                    if (format.BackgroundBrush != null)
                        g.FillRectangle(format.BackgroundBrush, cell);
                    // Cell text is always drawn with a black brush here. The library's BlockFormat
                    // carries its own text brush, and this stub's BlockFormat has no such
                    // property.
                    g.DrawString(cells[i], format.Font, Brushes.Black, RectangleF.Inflate(cell, -2, -2), sf);
                    if (ListGridPen != null)
                        g.DrawRectangle(ListGridPen, cell.X, cell.Y, cell.Width, cell.Height);
                    x += widths[i];
                }
            }
            return height;
        }

        private float BlockHeight(Graphics g, string text, BlockFormat format, float width)
        {
            if (string.IsNullOrEmpty(text) || format == null)
                return 0;
            return g.MeasureString(Expand(text), format.Font, (int)width).Height + 8;
        }

        /// <summary>Prints a header or footer text across width; returns the height it took.</summary>
        private float PrintBlock(Graphics g, string text, BlockFormat format, float left, float top, float width)
        {
            float height = BlockHeight(g, text, format, width);
            if (height == 0)
                return 0;
            RectangleF block = new RectangleF(left, top, width, height);
            if (format.BackgroundBrush is System.Drawing.Drawing2D.LinearGradientBrush)
            {
                using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(block,
                    ((System.Drawing.Drawing2D.LinearGradientBrush)format.BackgroundBrush).LinearColors[0],
                    ((System.Drawing.Drawing2D.LinearGradientBrush)format.BackgroundBrush).LinearColors[1], 0f))
                    g.FillRectangle(brush, block);
            }
            else if (format.BackgroundBrush != null)
                g.FillRectangle(format.BackgroundBrush, block);
            string[] parts = Expand(text).Split('\t');
            StringAlignment[] alignments = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            for (int i = 0; i < parts.Length && i < 3; i++)
            {
                using (StringFormat sf = new StringFormat { Alignment = alignments[i], LineAlignment = StringAlignment.Center })
                    g.DrawString(parts[i], format.Font, Brushes.Black, block, sf);
            }
            return height;
        }

        private string Expand(string text)
        {
            return string.Format(text, pageNumber, DateTime.Now);
        }
    }
}
