/*
 * Shows a nested map of disk regions in a tree list view with name, start, end, length and
 * extra-info columns. Callers build the tree with AddEntry, using a null parent for a top-level
 * entry, and then call ApplyChanges to hand the root list to the view and expand it. Clear swaps
 * in a new empty root list and empties the view. Column delegates set in the constructor read each
 * row's DiskMapEntry and format 64-bit unsigned numbers as hex or grouped decimal, depending on a
 * flag the radio buttons set. Clicking a start or end address link raises GoToRequested with that
 * address.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace HexViewer
{
    public partial class MapOfEntireDisk : UserControl
    {
        #region Private members

        /// <summary>
        /// Top-level nodes only; children hang off each node. AddEntry appends here, and the view
        /// shows the list only after ApplyChanges assigns it.
        /// </summary>
        private List<TreeNode<DiskMapEntry>> rootObjects;

        /// <summary>
        /// Read by the three number converters every time a cell is drawn, so changing it needs a
        /// repaint to take effect.
        /// </summary>
        private bool m_displayNumbersAsHex = true;

        #endregion

        #region Events

        /// <summary>
        /// Carries the clicked address as a signed Int64 cast from the entry's unsigned value.
        /// </summary>
        public event EventHandler<EventArgsLong> GoToRequested;

        #endregion

        #region Constructor

        public MapOfEntireDisk()
        {
            InitializeComponent();

            this.rootObjects = new List<TreeNode<DiskMapEntry>>();

            this.treeListView.Objects = this.rootObjects;

            // Wire up generic delegates to do the actual work
            this.treeListView.CanExpandGetter = delegate(object RowObject)
            {
                // Every row object is assumed to be a TreeNode<DiskMapEntry>; any other object
                // makes these casts throw.
                return ((TreeNode<DiskMapEntry>)RowObject).hasChildren;
            };
            this.treeListView.ChildrenGetter = delegate(object RowObject)
            {
                return ((TreeNode<DiskMapEntry>)RowObject).Children;
            };

            this.olvColumnName.AspectGetter = delegate(object RowObject)
            {
                return ((TreeNode<DiskMapEntry>)RowObject).Data.Name;
            };
            this.olvColumnAddtlInfo.AspectGetter = delegate(object RowObject)
            {
                return ((TreeNode<DiskMapEntry>)RowObject).Data.Addtlnfo;
            };
            this.olvColumnEndAddress.AspectGetter = delegate(object RowObject)
            {
                return ((TreeNode<DiskMapEntry>)RowObject).Data.EndAddress;
            };
            this.olvColumnLength.AspectGetter = delegate(object RowObject)
            {
                return ((TreeNode<DiskMapEntry>)RowObject).Data.Length;
            };
            this.olvColumnStartAddress.AspectGetter = delegate(object RowObject)
            {
                return ((TreeNode<DiskMapEntry>)RowObject).Data.StartAddress;
            };

            // Only UInt64 values are formatted; anything else falls back to ToString. "X2" gives
            // uppercase hex with at least two digits, so 512 shows as "200" and 5 as "05". The
            // decimal pattern groups digits, so 1500000000 shows as "1,500,000,000" with the
            // current culture's separator, and 0 shows as "0".
            this.olvColumnStartAddress.AspectToStringConverter = delegate(object RowObject)
            {
                if (RowObject is UInt64)
                {
                    UInt64 addr = (UInt64)RowObject;

                    if (m_displayNumbersAsHex)
                    {
                        return addr.ToString("X2");
                    }
                    else
                    {
                        return addr.ToString("###,##0");
                    }
                }
                else
                {
                    return RowObject.ToString();
                }
            };

            this.olvColumnEndAddress.AspectToStringConverter = delegate(object RowObject)
            {
                if (RowObject is UInt64)
                {
                    UInt64 addr = (UInt64)RowObject;

                    if (m_displayNumbersAsHex)
                    {
                        return addr.ToString("X2");
                    }
                    else
                    {
                        return addr.ToString("###,##0");
                    }
                }
                else
                {
                    return RowObject.ToString();
                }
            };

            // Length follows the same hex or decimal choice as the addresses, so a 512-byte length
            // reads "200" in hex mode.
            this.olvColumnLength.AspectToStringConverter = delegate(object RowObject)
            {
                if (RowObject is UInt64)
                {
                    UInt64 addr = (UInt64)RowObject;

                    if (m_displayNumbersAsHex)
                    {
                        return addr.ToString("X2");
                    }
                    else
                    {
                        return addr.ToString("###,##0");
                    }
                }
                else
                {
                    return RowObject.ToString();
                }
            };
        }

        #endregion

        #region public functions

        /// <summary>
        /// Re-translates the captions and every entry in the tree, for use after the display
        /// language changes.
        /// </summary>
        public void ApplyLanguage()
        {
            ApplyNonStandardMessages();
        }

        #endregion

        #region Private Fuctions

        private void ApplyNonStandardMessages()
        {
            groupBoxNumberFormat.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Number Format");
            radioButtonDecimal.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--DiskMap-->Decimal");
            radioButtonHexadecimal.Text = Common_Globalization.CommonGlobalization.Instance.Translate("<!--DiskMap-->Hexadecimal");

            olvColumnName.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Name");
            olvColumnAddtlInfo.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Additional Info");
            olvColumnEndAddress.Text = Common_Globalization.CommonGlobalization.Instance.Translate("End Address");
            olvColumnStartAddress.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Start Address");
            olvColumnLength.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Length");

            // Only the roots are listed here; translateTreeViewObjects walks down into their
            // children.
            foreach (TreeNode<DiskMapEntry> dme in this.treeListView.Objects)
            {
                translateTreeViewObjects(dme);
            }

            // Rebuilds the rows so translated entry text is shown; true keeps the current
            // expansion and selection state.
            this.treeListView.RebuildAll(true);
        }

        /// <summary>
        /// Depth-first: each node's own data is translated before its children.
        /// </summary>
        private void translateTreeViewObjects(TreeNode<DiskMapEntry> dme)
        {
            dme.Data.TranslateToCurrentCulture();

            if(dme.hasChildren == true)
            {
                foreach(TreeNode<DiskMapEntry> node in dme.Children)
                {
                    translateTreeViewObjects(node);
                }
            }
        }

        private void OnGoToRequest(Int64 Address)
        {
            if (GoToRequested != null)
            {
                GoToRequested(this, new EventArgsLong(Address));
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// A null Parent makes a new root node; otherwise the entry is attached through
        /// Parent.AddChild. The new node is returned so callers can nest further entries under it.
        /// </summary>
        public TreeNode<DiskMapEntry> AddEntry(TreeNode<DiskMapEntry> Parent, String Name, UInt64 StartAddress, UInt64 Length, string AddtlInfo)
        {
            DiskMapEntry dme = new DiskMapEntry(Name, StartAddress, Length, AddtlInfo);

            if (Parent != null)
            {
                return Parent.AddChild(dme);
            }
            else
            {
                TreeNode<DiskMapEntry> node = new TreeNode<DiskMapEntry>(dme);
                rootObjects.Add(node);
                return node;
            }
        }

        /// <summary>
        /// Reassigning the list makes the view pick up roots added since the last call, and
        /// ExpandAll opens every level.
        /// </summary>
        public void ApplyChanges()
        {
            this.treeListView.Objects = rootObjects;
            this.treeListView.ExpandAll();
        }

        /// <summary>
        /// A new list is created rather than clearing the old one, so the view is given null and
        /// repainted until ApplyChanges hands it the new list.
        /// </summary>
        public void Clear()
        {
            this.rootObjects = new List<TreeNode<DiskMapEntry>>();
            this.treeListView.Objects = null;
            this.treeListView.Invalidate();
        }

        /// <summary>
        /// Builds a sample map under one 1,500,000,000-byte root entry and shows it.
        /// </summary>
        public void test()
        {
            TreeNode<DiskMapEntry> n1 = AddEntry(null, "Entire Disk", 0, 1500000000, "");
           AddEntry(n1, "MBR Record", 0, 512, "");
           AddEntry(n1, "Unused #1", 512, 1024, "");
            TreeNode<DiskMapEntry> n2 = AddEntry(n1, "Partition #1", 1024, 1024, "");
            AddEntry(n2, "Boot Sector", 1024, 256, "");
            AddEntry(n2, "Extended Boot Sector", 256, 512, "");
            n2 = AddEntry(n1, "Unused #2", 2048, 2048, "");
            n2 = AddEntry(n1, "Partition #2", 4096, 1024, "");

            ApplyChanges();
        }

        #endregion

        private void treeListView1_IsHyperlink(object sender, BrightIdeasSoftware.IsHyperlinkEventArgs e)
        {
            // The link text is the translated "Navigate To {0} Address" with the cell's displayed
            // text in {0}, so a hex start of 512 gives "Navigate To 200 Address" before
            // translation.
            e.Url = (String)(String.Format(Common_Globalization.CommonGlobalization.Instance.Translate("Navigate To {0} Address"), e.Text));
        }

        /// <summary>
        /// Picks the address from the clicked column. GoToAdd stays 0 for any other column. Values
        /// above Int64.MaxValue turn negative in the unchecked cast.
        /// </summary>
        private void treeListView1_HyperlinkClicked(object sender, BrightIdeasSoftware.HyperlinkClickedEventArgs e)
        {
            DiskMapEntry me = ((TreeNode<DiskMapEntry>)e.Item.RowObject).Data;

            UInt64 GoToAdd = 0;

            if (e.Column == olvColumnStartAddress)
            {
                GoToAdd = me.StartAddress;
            }
            else if (e.Column == olvColumnEndAddress)
            {
                GoToAdd = me.EndAddress;
            }
            OnGoToRequest((Int64)GoToAdd);
            // Marks the click as handled so the list view's own link handling does not run.
            e.Handled = true;
        }

        /// <summary>
        /// Both radio buttons share this handler. The flag is set from the Decimal button alone, so
        /// both events on a switch set the same value. Invalidate redraws so the converters run
        /// again.
        /// </summary>
        private void radioButtonDecimal_CheckedChanged(object sender, EventArgs e)
        {
            m_displayNumbersAsHex = (radioButtonDecimal.Checked == false);
            this.treeListView.Invalidate();
        }
    }
}
