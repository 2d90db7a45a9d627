// Stand-in for the outside tab-strip library of namespace FarsiLibrary.Win (FATabStrip), which no
// package registry here serves. Written from this program's callers only, with only the members
// they use: a strip that draws one tab per FATabStripItem along its top and shows the selected
// item's controls below. A click on a tab selects it, the close button closes the selected tab
// (TabStripItemClosing, then the tab is removed) and the menu glyph lists every tab to pick one.
// TabStripItemSelectionChanged follows each choice of a tab; the first tab added is selected, and
// removing the selected tab shows its neighbour.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace FarsiLibrary.Win
{
    public delegate void TabStripItemClosingHandler(TabStripItemClosingEventArgs e);
    public delegate void TabStripItemChangedHandler(TabStripItemChangedEventArgs e);

    /// <summary>
    /// Unlike FarsiLibrary, whose closing arguments carry Cancel, this has none, so a handler
    /// cannot keep the tab; the stub always removes it.
    /// </summary>
    public class TabStripItemClosingEventArgs : EventArgs
    {
        public TabStripItemClosingEventArgs(FATabStripItem item)
        {
            Item = item;
        }

        public FATabStripItem Item { get; private set; }
    }

    public class TabStripItemChangedEventArgs : EventArgs
    {
        public TabStripItemChangedEventArgs(FATabStripItem item)
        {
            Item = item;
        }

        public FATabStripItem Item { get; private set; }
    }

    /// <summary>
    /// One tab: a panel holding the tab's controls, shown while the tab is selected.
    /// </summary>
    public class FATabStripItem : Panel
    {
        private string title = "";

        public FATabStripItem()
        {
            Dock = DockStyle.Fill;
            Visible = false;
        }

        public FATabStripItem(string caption, Control displayControl) : this()
        {
            Title = caption;
            if (displayControl != null)
            {
                displayControl.Dock = DockStyle.Fill;
                Controls.Add(displayControl);
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value ?? "";
                if (Parent != null)
                {
                    Parent.Invalidate();
                }
            }
        }

        public string Caption
        {
            get { return Title; }
        }
    }

    public class FATabStripItemCollection : Collection<FATabStripItem>
    {
        private readonly FATabStrip owner;

        internal FATabStripItemCollection(FATabStrip owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, FATabStripItem item)
        {
            base.InsertItem(index, item);
            owner.ItemAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            FATabStripItem item = this[index];
            base.RemoveItem(index);
            owner.ItemRemoved(item, index);
        }
    }

    public class FATabStrip : Control
    {
        private const int HeaderHeight = 22;
        private const int GlyphWidth = 18;
        private FATabStripItem selectedItem;
        private bool alwaysShowClose = true;
        private bool alwaysShowMenuGlyph = true;

        public FATabStrip()
        {
            Items = new FATabStripItemCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// The area below the tabs, which the selected item fills.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get { return new Rectangle(1, HeaderHeight, Math.Max(0, ClientSize.Width - 2), Math.Max(0, ClientSize.Height - HeaderHeight - 1)); }
        }

        public event TabStripItemClosingHandler TabStripItemClosing;
        public event TabStripItemChangedHandler TabStripItemSelectionChanged;

        public FATabStripItemCollection Items { get; private set; }

        public bool AlwaysShowClose
        {
            get { return alwaysShowClose; }
            set { alwaysShowClose = value; Invalidate(); }
        }

        public bool AlwaysShowMenuGlyph
        {
            get { return alwaysShowMenuGlyph; }
            set { alwaysShowMenuGlyph = value; Invalidate(); }
        }

        public void AddTab(FATabStripItem item)
        {
            Items.Add(item);
        }

        public void RemoveTab(FATabStripItem item)
        {
            Items.Remove(item);
        }

        public FATabStripItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (value == selectedItem || (value != null && !Items.Contains(value)))
                {
                    return;
                }
                if (selectedItem != null)
                {
                    selectedItem.Visible = false;
                }
                selectedItem = value;
                Invalidate();
                if (selectedItem != null)
                {
                    selectedItem.Visible = true;
                    if (TabStripItemSelectionChanged != null)
                    {
                        TabStripItemSelectionChanged(new TabStripItemChangedEventArgs(selectedItem));
                    }
                }
            }
        }

        internal void ItemAdded(FATabStripItem item)
        {
            item.Visible = false;
            Controls.Add(item);
            if (selectedItem == null)
            {
                SelectedItem = item;
            }
            Invalidate();
        }

        internal void ItemRemoved(FATabStripItem item, int index)
        {
            Controls.Remove(item);
            // The neighbour is shown without TabStripItemSelectionChanged, so a caller still holds
            // the removed tab as its current one until another tab is chosen.
            if (item == selectedItem)
            {
                selectedItem = Items.Count > 0 ? Items[Math.Min(index, Items.Count - 1)] : null;
                if (selectedItem != null)
                {
                    selectedItem.Visible = true;
                }
            }
            Invalidate();
        }

        private Rectangle CloseBounds
        {
            get { return alwaysShowClose ? new Rectangle(Width - GlyphWidth - 2, 2, GlyphWidth, HeaderHeight - 4) : Rectangle.Empty; }
        }

        private Rectangle MenuBounds
        {
            get { return alwaysShowMenuGlyph ? new Rectangle(Width - GlyphWidth * (alwaysShowClose ? 2 : 1) - 2, 2, GlyphWidth, HeaderHeight - 4) : Rectangle.Empty; }
        }

        private Rectangle[] TabBounds(Graphics g)
        {
            Rectangle[] bounds = new Rectangle[Items.Count];
            int x = 2;
            for (int i = 0; i < Items.Count; i++)
            {
                int width = TextRenderer.MeasureText(g, Items[i].Title, Font).Width + 12;
                bounds[i] = new Rectangle(x, 2, width, HeaderHeight - 3);
                x += width;
            }
            return bounds;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(SystemColors.Control);
            Rectangle[] tabs = TabBounds(g);
            for (int i = 0; i < tabs.Length; i++)
            {
                bool selected = Items[i] == selectedItem;
                g.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, tabs[i]);
                g.DrawRectangle(SystemPens.ControlDark, tabs[i]);
                TextRenderer.DrawText(g, Items[i].Title, Font, tabs[i], SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, Width, HeaderHeight - 1);
            if (alwaysShowMenuGlyph)
            {
                Rectangle r = MenuBounds;
                Point c = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                g.FillPolygon(SystemBrushes.ControlText, new Point[] { new Point(c.X - 4, c.Y - 2), new Point(c.X + 4, c.Y - 2), new Point(c.X, c.Y + 3) });
            }
            if (alwaysShowClose)
            {
                Rectangle r = Rectangle.Inflate(CloseBounds, -5, -4);
                g.DrawLine(SystemPens.ControlText, r.Left, r.Top, r.Right, r.Bottom);
                g.DrawLine(SystemPens.ControlText, r.Left, r.Bottom, r.Right, r.Top);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (CloseBounds.Contains(e.Location))
            {
                FATabStripItem item = selectedItem;
                if (item != null)
                {
                    if (TabStripItemClosing != null)
                    {
                        TabStripItemClosing(new TabStripItemClosingEventArgs(item));
                    }
                    // The removal always follows the event, because nothing here can cancel it.
                    RemoveTab(item);
                }
            }
            else if (MenuBounds.Contains(e.Location))
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                foreach (FATabStripItem item in Items)
                {
                    FATabStripItem tab = item;
                    menu.Items.Add(new ToolStripMenuItem(tab.Title, null, (s, a) => SelectedItem = tab) { Checked = tab == selectedItem });
                }
                menu.Closed += (s, a) => BeginInvoke(new Action(menu.Dispose));
                menu.Show(this, new Point(MenuBounds.Left, HeaderHeight));
            }
            else
            {
                using (Graphics g = CreateGraphics())
                {
                    Rectangle[] tabs = TabBounds(g);
                    for (int i = 0; i < tabs.Length; i++)
                    {
                        if (tabs[i].Contains(e.Location))
                        {
                            SelectedItem = Items[i];
                            break;
                        }
                    }
                }
            }
            base.OnMouseClick(e);
        }
    }
}
