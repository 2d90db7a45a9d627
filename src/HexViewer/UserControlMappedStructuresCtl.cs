/*
 * Shows every structure bound to a stream location as a tree of its fields, with one tab strip per
 * file and one tab per bound location, and reports the address the user selects through
 * RefreshRequest. RefreshBindedObjects rebuilds the whole view from
 * StructureMapper.Instance.MappedStructures. It clears the old strips, builds a tab holding a tree
 * from CreateStructureTreeListView for each BoundLocation, and nests the strips in an outer strip
 * when more than one file is involved. Selection handlers turn the chosen tab or tree row into an
 * address and file name, and suspendSelectionEvents silences them while a rebuild runs. Unbinding
 * removes the BoundLocation from its structure's list and triggers a refresh; a translucent text
 * overlay is painted over the control while it is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using BrightIdeasSoftware;
using SyveNor;
using SyveNor.WinForms;
using SyveNor.Utilities;
using FarsiLibrary.Win;

namespace HexViewer
{
    public partial class UserControlMappedStructuresCtl : UserControl
    {
        /// <summary>
        /// Hides the base Overlay member; while non-null it is drawn over the whole client area by
        /// the Paint handler, and it is only replaced or cleared through OverlayMessage.
        /// </summary>
        private new TextOverlay Overlay;
        /// <summary>
        /// Outer strip with one tab per file strip; it is created only when the bindings span more
        /// than one file, otherwise the single file strip is added to Controls directly.
        /// </summary>
        private FarsiLibrary.Win.FATabStrip m_faTabStripAllStreams;
        /// <summary>
        /// Last tab selected in any file strip. RefreshBindedObjects(-1, …) reads its BoundLocation
        /// to reselect the same binding after a rebuild, and the context menu and Unbind act on it.
        /// </summary>
        private FarsiLibrary.Win.FATabStripItem m_CurrrentTab;
        /// <summary>
        /// Holds one strip per distinct full file name, matched through the strip's Tag; Cleanup
        /// empties it at the start of every rebuild.
        /// </summary>
        private System.Collections.Generic.List<FarsiLibrary.Win.FATabStrip> m_StripsPerStream = new List<FarsiLibrary.Win.FATabStrip>();
        /// <summary>
        /// True during RefreshBindedObjects, so that selection changes caused by adding and
        /// selecting tabs do not raise RefreshRequest.
        /// </summary>
        private bool suspendSelectionEvents;

        /// <summary>
        /// Raised with an address and file name whenever a tab or field is selected, and with -1
        /// and null after an unbind.
        /// </summary>
        [Category("Action"), Description("Fires when there is need to refresh VSLV.")]
        public event RequestRefreshHandler RefreshRequest;
        public delegate void RequestRefreshHandler(GoToEventArgs e);
        protected virtual void OnRefreshRequest(long Address,string StreamName)
        {
            if (RefreshRequest != null)
            {
                RefreshRequest(new GoToEventArgs(Address, StreamName));
            }
        }

        public UserControlMappedStructuresCtl()
        {
            InitializeComponent();
            ApplyLanguage();
        }

        protected override void OnResize(EventArgs e)
        {
            // Only the overlay, drawn at the full control size, needs a repaint on resize; once
            // strips exist they are docked to fill the control.
            if (m_StripsPerStream == null || m_StripsPerStream.Count == 0)
            {
                Invalidate();
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Retranslates the overlay and menu texts and the headers of every tree already built.
        /// Column indexes follow the order in which CreateStructureTreeListView adds columns to
        /// AllColumns: Name 0, Size 1, Offset 2, Type 3, Value 4. The hex column is not in
        /// AllColumns and is not touched here.
        /// </summary>
        public void ApplyLanguage()
        {
            OverlayMessage = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->There are no mapped structures present");
            unbindToolStripMenuItem.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Unbind");
            editColorToolStripMenuItem.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Edit Color...");
            foreach (var c in m_StripsPerStream)
            {
                foreach (var item in c.Items)
                {
                    // Each tab item holds the tree created for it; any other control in the item
                    // is skipped.
                    foreach (Control ctl in ((FATabStripItem)item).Controls)
                    {
                        if (ctl is TreeListView)
                        {
                            TreeListView tv = (TreeListView)ctl;
                            tv.AllColumns[0].Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Name");
                            tv.AllColumns[3].Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Type");
                            tv.AllColumns[1].Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Size");
                            tv.AllColumns[2].Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Offset");
                            tv.AllColumns[3].Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Type");
                            tv.AllColumns[4].Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Value");
                            tv.EmptyListMsgFont = new Font("Microsoft Sans Serif", 9f, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                            tv.EmptyListMsg = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->There are no Mapped Areas Defined");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text of the centered overlay. A null or empty value removes the overlay; any other value
        /// replaces it with a new styled overlay and repaints.
        /// </summary>
        public string OverlayMessage
        {
            get
            {
                if (Overlay != null)
                {
                    return Overlay.Text;
                }
                return "";
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    Overlay = null;
                    return;
                }

                Overlay = new BrightIdeasSoftware.TextOverlay();
                Overlay.Text = value;
                Overlay.Alignment = ContentAlignment.MiddleCenter;
                Overlay.TextColor = SystemColors.ControlDarkDark;
                Overlay.BackColor = Color.BlanchedAlmond;
                Overlay.BorderColor = SystemColors.ControlDark;
                Overlay.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                Overlay.Transparency = 128;
                Overlay.BorderWidth = 2f;
                Invalidate();
            }
        }

        /// <summary>
        /// Detaches every tab strip from the control and forgets the per-file strips, leaving only
        /// labelDescription, so RefreshBindedObjects can rebuild from scratch. The outer strip is
        /// emptied and hidden, but the field keeps referring to it until a later multi-file rebuild
        /// replaces it.
        /// </summary>
        public void Cleanup()
        {
            foreach (Control c in Controls)
            {
                if (c is FarsiLibrary.Win.FATabStrip)
                {
                    Controls.Remove(c);
                }
            }

            if (m_faTabStripAllStreams != null)
            {
                m_faTabStripAllStreams.Controls.Clear();
                m_faTabStripAllStreams.Hide();
                m_faTabStripAllStreams.Visible = false;
            }
            m_StripsPerStream.Clear();


            labelDescription.Text = "";
        }

        /// <summary>
        /// Rebuilds all strips and tabs from the current mappings and selects the tab whose
        /// BoundLocation matches this address and stream. Passing -1 keeps the selection of
        /// m_CurrrentTab: its BoundLocation supplies the address and stream, and if it has none,
        /// nothing is reselected. Layout is suspended and selection events are muted for the whole
        /// rebuild, and both are restored in finally even when an exception propagates.
        /// </summary>
        public void RefreshBindedObjects(long Address, VeryGenericStream Stream)
        {
            try
            {
                SuspendLayout();
                suspendSelectionEvents = true;

                if (Address == -1)
                {
                    object o = null;
                    if (m_CurrrentTab != null)
                    {
                        o = m_CurrrentTab.Tag;
                    }
                    // Reset first, so that a current tab without a BoundLocation leaves nothing to
                    // match.
                    Address = -1;
                    Stream = null;

                    if (o is BoundLocation)
                    {
                        BoundLocation l = (BoundLocation)o;
                        Address = l.BoundAddress;
                        Stream = l.Stream;
                    }
                }

                FATabStrip stripToSelect = null;
                FATabStripItem itemToSelect = null;
                // The previous selection has been captured above, before Cleanup discards the
                // strips that hold it.
                Cleanup();

                // Each bound location of each mapped structure becomes one tab. A structure bound
                // at three addresses therefore yields three tabs, possibly in different file
                // strips.
                foreach (var structureName in StructureMapper.Instance.MappedStructures.Keys)
                {
                    foreach (var mappedStructure in StructureMapper.Instance.MappedStructures[structureName])
                    {
                        for (int i = 0; i < mappedStructure.BoundLocations.Count; i++)
                        {
                            BoundLocation bl = mappedStructure.BoundLocations[i];
                            string fn;
                            // The colon search starts at index 2, past a drive letter's colon, and
                            // the text after a later colon becomes the label. For example,
                            // C:\data\a.bin:x gives x, while C:\data\a.bin has no later colon and
                            // falls back to the file name a.bin.
                            int index = bl.Stream.FileName.IndexOf(":", 2);
                            if (index >= 0)
                            {
                                fn = bl.Stream.FileName.Substring(index + 1);
                            }
                            else
                            {
                                fn = System.IO.Path.GetFileName(bl.Stream.FileName);
                            }
                            FATabStrip FTStrip = null;

                            // Strips are keyed by the full file name held in their Tag, so files
                            // ending in the same name in different folders get separate strips.
                            foreach (FarsiLibrary.Win.FATabStrip strip in m_StripsPerStream)
                            {
                                if ((string)strip.Tag == bl.Stream.FileName)
                                {
                                    FTStrip = strip;
                                    break;
                                }
                            }
                            if (FTStrip == null)
                            {
                                // A new strip is named with the short label, which later becomes
                                // its outer tab caption. It is tagged with the full file name,
                                // which is used for matching and passed on in RefreshRequest.
                                FTStrip = new FarsiLibrary.Win.FATabStrip();
                                FTStrip.Name = fn;
                                FTStrip.Tag = bl.Stream.FileName;
                                FTStrip.Dock = System.Windows.Forms.DockStyle.Fill;
                                FTStrip.TabStripItemClosing += new TabStripItemClosingHandler(currentFATab_TabStripItemClosing);
                                FTStrip.TabStripItemSelectionChanged += new TabStripItemChangedHandler(currentFATab_TabStripItemSelectionChanged);
                                m_StripsPerStream.Add(FTStrip);
                            }

                            FATabStripItem FTab;

                            FTab = new FarsiLibrary.Win.FATabStripItem();
                            TreeListView treeListViewMappedAreas = CreateStructureTreeListView();
                            FTab.Controls.Add(treeListViewMappedAreas);
                            FTab.Size = FTStrip.ClientSize;

                            FTStrip.Items.Add(FTab);

                            // Both address and stream must match; if several tabs match, the last
                            // one built is selected.
                            if (Address == bl.BoundAddress && Stream == bl.Stream)
                            {
                                stripToSelect = FTStrip;
                                itemToSelect = FTab;
                            }
                            // The tree shows this binding's field list. Its Tag holds the
                            // structure's whole BoundLocations list so RemoveItem can delete this
                            // binding from it, and the tab's Tag holds the binding itself.
                            treeListViewMappedAreas.Objects = bl.Properties;
                            treeListViewMappedAreas.Tag = mappedStructure.BoundLocations;
                            FTab.Tag = bl;
                            // The title shows the address in hex and decimal, e.g. 4096 gives
                            // 1000Hex/4,096Dec. X2 pads only to two digits, so 10 gives
                            // 0AHex/10Dec.
                            FTab.Title = mappedStructure.Name + ": " + string.Format("{0:X2}Hex/{0:###,##0}Dec", bl.BoundAddress);
                        }
                    }
                }
                // With one file, the strip sits directly in the control; with more, each file
                // strip becomes the content of an outer tab captioned with the strip's Name.
                // BringToFront docks the Fill strip last, so it takes the space left above the
                // bottom-docked label.
                if (m_StripsPerStream.Count == 1)
                {
                    Controls.Add(m_StripsPerStream[0]);
                    m_StripsPerStream[0].BringToFront();
                }
                else if (m_StripsPerStream.Count > 1)
                {
                    m_faTabStripAllStreams = new FATabStrip();
                    m_faTabStripAllStreams.AlwaysShowClose = false;
                    m_faTabStripAllStreams.AlwaysShowMenuGlyph = false;
                    m_faTabStripAllStreams.Dock = DockStyle.Fill;
                    m_faTabStripAllStreams.TabStripItemSelectionChanged += new TabStripItemChangedHandler(m_faTabStripAllStreams_TabStripItemSelectionChanged);

                    Controls.Add(m_faTabStripAllStreams);
                    foreach (FATabStrip strip in m_StripsPerStream)
                    {
                        FATabStripItem FTab = new FarsiLibrary.Win.FATabStripItem(strip.Name, strip);
                        m_faTabStripAllStreams.AddTab(FTab);
                    }
                    m_faTabStripAllStreams.BringToFront();
                }

                // The selection is made while events are still muted, so it does not raise
                // RefreshRequest.
                if (stripToSelect != null)
                {
                    stripToSelect.SelectedItem = itemToSelect;
                }
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
            finally
            {
                Invalidate();
                ResumeLayout(true);
                suspendSelectionEvents = false;
            }
        }

        /// <summary>
        /// Switching files in the outer strip reports the binding currently selected in that file's
        /// strip. The file strip's Tag serves as the file name.
        /// </summary>
        private void m_faTabStripAllStreams_TabStripItemSelectionChanged(TabStripItemChangedEventArgs e)
        {
            if (suspendSelectionEvents)
            { return; }
            FarsiLibrary.Win.FATabStripItem FTITem = e.Item;
            string fileName = null;
            if (FTITem.Controls.Count > 0)
            {
                if (FTITem.Controls[0].Tag is string)
                {
                    fileName = (string)FTITem.Controls[0].Tag;
                }
                if (FTITem.Controls[0] is FarsiLibrary.Win.FATabStrip)
                {
                    FarsiLibrary.Win.FATabStripItem item = ((FATabStrip)FTITem.Controls[0]).SelectedItem;
                    if (item != null && item.Tag is BoundLocation)
                    {
                        BoundLocation l = (BoundLocation)item.Tag;
                        OnRefreshRequest(l.BoundAddress, fileName);
                    }
                }
            }
        }
        private void currentFATab_TabStripItemSelectionChanged(TabStripItemChangedEventArgs e)
        {
            // The current tab is recorded before the mute check, so m_CurrrentTab stays up to date
            // even for selections made during a rebuild.
            m_CurrrentTab = e.Item;
            if (suspendSelectionEvents)
            { return; }
            FarsiLibrary.Win.FATabStripItem FTITem = e.Item;
            // Parent is the file strip, whose Tag carries the full file name; a tab not attached
            // to a strip reports nothing.
            if (FTITem.Parent != null)
            {
                object o = FTITem.Parent.Tag;
                string fn = null;
                if (o is string)
                {
                    fn = (string)o;
                }

                o = FTITem.Tag;
                if (o is BoundLocation)
                {
                    OnRefreshRequest(((BoundLocation)o).BoundAddress, fn);
                }
            }
        }
        /// <summary>
        /// Closing a tab with the strip's own close button unbinds it, just as the Unbind menu item
        /// does.
        /// </summary>
        private void currentFATab_TabStripItemClosing(TabStripItemClosingEventArgs e)
        {
            FarsiLibrary.Win.FATabStripItem Item = e.Item;
            Control Parent = e.Item.Parent;
            FarsiLibrary.Win.FATabStrip fts = null;
            if (Parent is FarsiLibrary.Win.FATabStrip)
            {
                fts = (FarsiLibrary.Win.FATabStrip)Parent;
            }
            RemoveItem(Item, fts);
        }
        /// <summary>
        /// Removes the tab's BoundLocation from its structure's BoundLocations list, reached
        /// through the tree's Tag, which changes the mapping data itself, then requests a refresh
        /// with -1 and null. It expects the tree to be the tab's first control. When the strip has
        /// at most one item left, the whole view is rebuilt; otherwise the remaining tabs stay as
        /// they are.
        /// </summary>
        private void RemoveItem(FarsiLibrary.Win.FATabStripItem item, FarsiLibrary.Win.FATabStrip fts)
        {
            List<BoundLocation> list = (List<BoundLocation>)item.Controls[0].Tag;
            BoundLocation bl = (BoundLocation)item.Tag;
            if (bl != null)
            {
                list.Remove(bl);
                OnRefreshRequest(-1, null);
                if (fts != null && fts.Items.Count <= 1)
                {
                    RefreshBindedObjects(-1, null);
                }
            }
        }
        /// <summary>
        /// Builds the tree for one binding. Each row is a PropertyInfoWithValues, nested fields
        /// appear as children, and every column reads its text through an AspectGetter delegate.
        /// Sorting is disabled on every column, so rows keep the order given by Properties and
        /// Children.
        /// </summary>
        private TreeListView CreateStructureTreeListView()
        {
            OLVColumn olvColumnName = new OLVColumn();
            olvColumnName.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Name");
            olvColumnName.Width = 120;
            olvColumnName.Sortable = false;
            OLVColumn olvColumnSize = new OLVColumn();
            olvColumnSize.HeaderTextAlign = HorizontalAlignment.Right;
            olvColumnSize.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Size");
            olvColumnSize.TextAlign = HorizontalAlignment.Right;
            olvColumnSize.Sortable = false;

            OLVColumn olvColumnOffset = new OLVColumn();
            olvColumnOffset.HeaderTextAlign = HorizontalAlignment.Right;
            olvColumnOffset.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Offset");
            olvColumnOffset.TextAlign = HorizontalAlignment.Right;
            olvColumnOffset.Sortable = false;

            OLVColumn olvColumnType = new OLVColumn();
            olvColumnType.AspectName = "";
            olvColumnType.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Type");
            olvColumnType.Width = 100;
            olvColumnType.Sortable = false;


            OLVColumn olvColumnValue = new OLVColumn();
            olvColumnValue.FillsFreeSpace = false;
            olvColumnValue.Sortable = false;
            olvColumnValue.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Value");
            olvColumnValue.Width = 200;

            OLVColumn olvColumnValueHex = new OLVColumn();
            olvColumnValueHex.FillsFreeSpace = true;
            olvColumnValueHex.Sortable = false;
            olvColumnValueHex.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Value") + " (Hex)";
            olvColumnValueHex.Width = 200;

            // Shows integer values in hex, padded to twice their byte size, with negative values
            // in two's complement. For example, an Int16 of -2 gives FFFE and a byte of 10 gives
            // 0A; any other type shows N/A.
            olvColumnValueHex.AspectGetter = delegate (Object x)
            {
                if (x != null)
                {
                    PropertyInfoWithValues info = (PropertyInfoWithValues)x;
                    if (info.Type == typeof(byte))
                    {
                        byte b = (byte)info.Value;
                        return String.Format("{0:X2}", b);
                    }
                    else if (info.Type == typeof(sbyte))
                    {
                        sbyte sb = (sbyte)info.Value;
                        return String.Format("{0:X2}", sb);
                    }
                    else if (info.Type == typeof(Int16))
                    {
                        Int16 i16 = (Int16)info.Value;
                        return String.Format("{0:X4}", i16);
                    }
                    else if (info.Type == typeof(UInt16))
                    {
                        UInt16 i16 = (UInt16)info.Value;
                        return String.Format("{0:X4}", i16);
                    }
                    else if (info.Type == typeof(int))
                    {
                        int i16 = (int)info.Value;
                        return String.Format("{0:X8}", i16);
                    }
                    else if (info.Type == typeof(UInt32))
                    {
                        uint i16 = (uint)info.Value;
                        return String.Format("{0:X8}", i16);
                    }
                    else if (info.Type == typeof(Int64))
                    {
                        Int64 i16 = (Int64)info.Value;
                        return String.Format("{0:X16}", i16);
                    }
                    else if (info.Type == typeof(UInt64))
                    {
                        UInt64 i16 = (UInt64)info.Value;
                        return String.Format("{0:X16}", i16);
                    }
                    else
                    {
                        return "N/A";
                    }
                }
                else
                {
                    return null;
                }
            };
            olvColumnName.AspectGetter = delegate (Object x)
            {
                if (x != null)
                {
                    return ((PropertyInfoWithValues)x).Name;
                }
                else
                {
                    return null;
                }
            };
            // Size is left blank for fields whose size is 0; FormatRow greys the same rows.
            olvColumnSize.AspectGetter = delegate (Object x)
            {
                if (x != null)
                {
                    PropertyInfoWithValues info = (PropertyInfoWithValues)x;
                    if (info.Size > 0)
                    {
                        return info.Size;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return null;
                }
            };
            // Offset is also blanked by the size test, not the offset, so a zero-size field never
            // shows its offset.
            olvColumnOffset.AspectGetter = delegate (Object x)
            {
                if (x != null)
                {
                    PropertyInfoWithValues info = (PropertyInfoWithValues)x;
                    if (info.Size > 0)
                    {
                        return info.Offset;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return null;
                }
            };
            olvColumnType.AspectGetter = delegate (Object x)
            {
                if (x != null)
                {
                    return ((PropertyInfoWithValues)x).Type.Name;
                }
                else
                {
                    return null;
                }
            };
            // Parent fields show no value. Integers of 16 bits or more get thousands separators,
            // e.g. 1234567 becomes 1,234,567, while bytes and all other types are returned as they
            // are.
            olvColumnValue.AspectGetter = delegate (Object x)
            {
                if (x != null)
                {
                    PropertyInfoWithValues info = (PropertyInfoWithValues)x;
                    if (info.HasChildren)
                    {
                        return "";
                    }
                    else
                    {
                        if (info.Value is Int16 ||
                            info.Value is Int32 ||
                            info.Value is Int64 ||
                            info.Value is UInt16 ||
                            info.Value is UInt32 ||
                            info.Value is UInt64)
                        {
                            return String.Format("{0:###,##0}", info.Value);
                        }
                        else
                        {
                            return info.Value;
                        }
                    }
                }
                else
                {
                    return null;
                }
            };

            var treeListViewMappedAreas = new TreeListView();
            // treeListViewMappedAreas
            treeListViewMappedAreas.MultiSelect = false;
            // The order of these adds fixes the indexes ApplyLanguage uses. The hex column is
            // added only to Columns, so it is displayed but is not part of AllColumns.
            treeListViewMappedAreas.AllColumns.Add(olvColumnName);
            treeListViewMappedAreas.AllColumns.Add(olvColumnSize);
            treeListViewMappedAreas.AllColumns.Add(olvColumnOffset);
            treeListViewMappedAreas.AllColumns.Add(olvColumnType);
            treeListViewMappedAreas.AllColumns.Add(olvColumnValue);
            treeListViewMappedAreas.CheckBoxes = false;
            treeListViewMappedAreas.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            olvColumnName,
            olvColumnSize,
            olvColumnOffset,
            olvColumnType,
            olvColumnValue,
            olvColumnValueHex});
            treeListViewMappedAreas.Cursor = Cursors.Default;
            treeListViewMappedAreas.Dock = DockStyle.Fill;
            treeListViewMappedAreas.EmptyListMsgFont = new Font("Microsoft Sans Serif", 8f, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            treeListViewMappedAreas.EmptyListMsg = "There are no Mapped Areas Defined";
            treeListViewMappedAreas.FullRowSelect = true;
            treeListViewMappedAreas.Location = new Point(0, 0);
            treeListViewMappedAreas.Name = "treeListViewMappedAreas";
            treeListViewMappedAreas.OwnerDraw = true;
            treeListViewMappedAreas.ShowGroups = false;
            treeListViewMappedAreas.Size = new Size(1, 1);
            treeListViewMappedAreas.TabIndex = 5;
            treeListViewMappedAreas.UseCompatibleStateImageBehavior = false;
            treeListViewMappedAreas.UseHotItem = true;
            treeListViewMappedAreas.UseTranslucentHotItem = true;
            treeListViewMappedAreas.UseTranslucentSelection = true;
            treeListViewMappedAreas.View = System.Windows.Forms.View.Details;
            treeListViewMappedAreas.VirtualMode = true;
            treeListViewMappedAreas.FormatCell += new EventHandler<FormatCellEventArgs>(treeListViewMappedAreas_FormatCell);
            treeListViewMappedAreas.FormatRow += new EventHandler<FormatRowEventArgs>(treeListViewMappedAreas_FormatRow);
            treeListViewMappedAreas.SelectedIndexChanged += new EventHandler(treeListViewMappedAreas_SelectedIndexChanged);

            // A row can expand only when its field reports HasChildren; ChildrenGetter then
            // returns its Children, and null for anything else.
            treeListViewMappedAreas.CanExpandGetter = delegate (Object x)
            {
                return (x is PropertyInfoWithValues && ((PropertyInfoWithValues)x).HasChildren);
            };
            treeListViewMappedAreas.ChildrenGetter = delegate (Object x)
            {
                if ((x is PropertyInfoWithValues))
                {
                    PropertyInfoWithValues info = (PropertyInfoWithValues)x;

                    if (info.HasChildren)
                    {
                        return info.Children;
                    }
                }
                return null;
            };
            return treeListViewMappedAreas;
        }

        /// <summary>
        /// Shows the selected field's description and reports its absolute address, the tab's bound
        /// address plus the field offset (e.g. 0x1000 + 8 = 0x1008), together with the full file
        /// name. The tree's Parent is the tab whose Tag is the BoundLocation.
        /// </summary>
        private void treeListViewMappedAreas_SelectedIndexChanged(object sender, EventArgs e)
        {
            TreeListView list = (TreeListView)sender;
            if (list.SelectedObject != null && (list.SelectedObject is PropertyInfoWithValues))
            {
                PropertyInfoWithValues info = (PropertyInfoWithValues)list.SelectedObject;
                labelDescription.Text = info.Description;
                object o = list.Tag;
                o = list.Parent.Tag;
                if (o is BoundLocation)
                {
                    BoundLocation bl = (BoundLocation)o;
                    OnRefreshRequest(((BoundLocation)o).BoundAddress + info.Offset,bl.Stream.FileName);
                }
            }
        }
        private void treeListViewMappedAreas_FormatCell(object sender, FormatCellEventArgs e)
        {
        }
        /// <summary>
        /// Rows whose field size is 0 get the control background, matching their blank Size and
        /// Offset cells.
        /// </summary>
        private void treeListViewMappedAreas_FormatRow(object sender, FormatRowEventArgs e)
        {
            if ((e.Model is PropertyInfoWithValues) && ((PropertyInfoWithValues)e.Model).Size == 0)
            {
                e.Item.BackColor = SystemColors.Control;
            }
        }

        private void UserControlMappedStructuresCtl_Load(object sender, EventArgs e)
        {
            // Sets the overlay again on load, so it appears before any strips are built.
            OverlayMessage = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->There are no mapped structures present");
        }
        private void UserControlMappedStructuresCtl_Paint(object sender, PaintEventArgs e)
        {
            if (Overlay != null)
            {
                // Draws on a freshly created Graphics covering the whole control and disposes it
                // afterwards.
                Graphics g = this.CreateGraphics();
                Overlay.Draw(null, g, new Rectangle(0, 0, Width, Height));
                g.Dispose();
            }
        }

        /// <summary>
        /// The menu opens only while the current tab is still attached to a strip, and its Unbind
        /// entry names that tab's caption.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (m_CurrrentTab != null && m_CurrrentTab.Parent != null)
            {
                unbindToolStripMenuItem.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--MappedStructures-->Unbind") + " " + m_CurrrentTab.Caption;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void unbindToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing when there is no current tab or it has already been detached from its
            // strip.
            if (m_CurrrentTab == null || m_CurrrentTab.Parent == null)
            {
                return;
            }
            Control fts = m_CurrrentTab.Parent;
            if (fts is FarsiLibrary.Win.FATabStrip)
            {
                FarsiLibrary.Win.FATabStripItem tab = m_CurrrentTab;
                FarsiLibrary.Win.FATabStrip f = (FATabStrip)fts;
                // The tab is removed from its strip before RemoveItem, so the item count
                // RemoveItem checks no longer includes it. Removing the second-to-last tab leaves
                // 1 and triggers a full rebuild.
                f.RemoveTab(tab);
                RemoveItem(tab, f);
            }
        }
    }
}
