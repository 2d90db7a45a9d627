/*
 * Builds its layout in code: a details list filled from the sets of PersistedBookmarks.Instance,
 * where each row's Tag holds its set, and a button bar along the bottom. The selection decides
 * which buttons are enabled. Load and double-click share one path, while Edit and Delete change
 * the persisted sets and then rebuild the list from the singleton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Common_Globalization;

namespace HexViewer
{
    /// <summary>
    /// Lists the saved bookmark sets. Load makes the selected set the active bookmarks of the open
    /// file (a copy, so the saved set is kept) and asks the bookmarks window to show them through
    /// RefreshDisplayedBookmarks; Edit opens EditBookmarkSetDlg on the set; Delete removes it. The
    /// caller saves the sets when the dialog ends with OK.
    /// </summary>
    public class LoadSavedBookmarksDlg : Form
    {
        /// <summary>
        /// The event carries no bookmarks, so a subscriber reads
        /// PersistedBookmarks.Instance.ActiveBookmarks itself after it fires.
        /// </summary>
        public delegate void RefreshDisplayedBookmarksEventHandler(EventArgs e);
        public event RefreshDisplayedBookmarksEventHandler RefreshDisplayedBookmarks;

        private ListView listViewSets;
        private Button buttonLoad;
        private Button buttonEdit;
        private Button buttonDelete;
        private Button buttonOK;
        private Button buttonCancel;

        public LoadSavedBookmarksDlg()
        {
            CommonGlobalization cg = CommonGlobalization.Instance;
            Text = cg.Translate("<!--Bookmarks-->Saved Bookmark Sets");
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(640, 300);

            // With MultiSelect off, SelectedSet only needs the first selected item, and
            // HideSelection false keeps the row highlighted while a button has the focus.
            listViewSets = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Dock = DockStyle.Fill };
            listViewSets.Columns.Add(cg.Translate("Name"), 140);
            listViewSets.Columns.Add(cg.Translate("<!--Bookmarks-->Association"), 110);
            listViewSets.Columns.Add(cg.Translate("<!--Bookmarks-->Associated File/Extension"), 130);
            listViewSets.Columns.Add(cg.Translate("<!--Bookmarks-->Bookmarks"), 70);
            listViewSets.Columns.Add(cg.Translate("<!--Bookmarks-->Created"), 120);
            listViewSets.Columns.Add(cg.Translate("Description"), 160);
            listViewSets.SelectedIndexChanged += (s, e) => SetupButtons();
            // A double-click bypasses buttonLoad's Enabled state, which is why LoadSelectedSet
            // repeats the same checks that SetupButtons applies.
            listViewSets.DoubleClick += (s, e) => LoadSelectedSet();

            buttonLoad = new Button { Text = cg.Translate("<!--Bookmarks-->&Load"), Location = new Point(8, 8) };
            buttonEdit = new Button { Text = cg.Translate("&Edit..."), Location = new Point(88, 8) };
            buttonDelete = new Button { Text = cg.Translate("&Delete"), Location = new Point(168, 8) };
            // OK and Cancel are anchored right so they stay at the right edge when this sizable
            // window is widened; the panel's starting width gives the anchors their distance.
            buttonOK = new Button { Text = cg.Translate("&OK"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(476, 8) };
            buttonCancel = new Button { Text = cg.Translate("&Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(556, 8) };
            buttonLoad.Click += (s, e) => LoadSelectedSet();
            buttonEdit.Click += buttonEdit_Click;
            buttonDelete.Click += buttonDelete_Click;

            Panel panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40, Width = ClientSize.Width };
            panelButtons.Controls.AddRange(new Control[] { buttonLoad, buttonEdit, buttonDelete, buttonOK, buttonCancel });
            // The fill list is added before the bottom panel, which puts the panel further back in
            // the z-order, so it is docked first and the list fills only the space above it.
            Controls.Add(listViewSets);
            Controls.Add(panelButtons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;

            // Called last because FillList ends in SetupButtons, which needs the buttons to exist.
            FillList();
        }

        private PersistedBookmarksSet SelectedSet
        {
            // Null when no row is selected; otherwise the set that FillList stored in the row's
            // Tag.
            get { return listViewSets.SelectedItems.Count == 0 ? null : (PersistedBookmarksSet)listViewSets.SelectedItems[0].Tag; }
        }

        private void FillList()
        {
            listViewSets.Items.Clear();
            foreach (PersistedBookmarksSet pbs in PersistedBookmarks.Instance.PersistedBookmarksSets)
            {
                // Column order matches the headers above; the "g" format gives the creation time
                // as a short date and time in the current culture.
                ListViewItem item = new ListViewItem(new string[] { pbs.SetName, pbs.AssociationTypeDesc, pbs.AssociatedObject, pbs.Count.ToString(), pbs.CreationTime.ToString("g"), pbs.SetDescription });
                item.Tag = pbs;
                listViewSets.Items.Add(item);
            }
            SetupButtons();
        }

        private void SetupButtons()
        {
            // Load also needs an open file, because the loaded bookmarks are bound to the main
            // file's name; Edit and Delete work without one.
            buttonLoad.Enabled = SelectedSet != null && Settings.Instance.IsFileOpen;
            buttonEdit.Enabled = SelectedSet != null;
            buttonDelete.Enabled = SelectedSet != null;
        }

        /// <summary>
        /// The copy's bookmarks are bound to the open file, as when a set loads automatically.
        /// </summary>
        private void LoadSelectedSet()
        {
            PersistedBookmarksSet pbs = SelectedSet;
            if (pbs == null || pbs.BookmarkSet == null || !Settings.Instance.IsFileOpen)
                return;

            PersistedBookmarks.Instance.ActiveBookmarks = pbs.BookmarkSet.Clone();
            foreach (SyveNor.BookmarkItem b in PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByStartAddress)
                b.StreamName = Settings.Instance.MainFileName;
            PersistedBookmarks.Instance.DisposeBrushesAndPens(true);

            // The event is raised only when there is a subscriber, so invoking it never hits a
            // null delegate.
            if (RefreshDisplayedBookmarks != null)
                RefreshDisplayedBookmarks(new EventArgs());
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            PersistedBookmarksSet pbs = SelectedSet;
            if (pbs != null)
            {
                // The name is captured first because the dialog edits pbs in place, and a rename
                // can only be detected by comparing against the name it had before.
                string oldName = pbs.SetName;
                EditBookmarkSetDlg dlg = new EditBookmarkSetDlg(pbs);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The sets are indexed by name when they load, so a renamed set is saved and
                    // the sets loaded again; the active bookmarks stay.
                    if (pbs.SetName != oldName)
                    {
                        // The active bookmarks are held in a local across the reload and then
                        // handed to the instance that Instance returns afterwards.
                        SyveNor.Bookmarks active = PersistedBookmarks.Instance.ActiveBookmarks;
                        PersistedBookmarks.Instance.SavePerisitedBookmarks();
                        PersistedBookmarks.Instance = null;
                        PersistedBookmarks.Instance.ActiveBookmarks = active;
                    }
                    // Rebuilding the rows shows the edited values and clears the selection, so the
                    // buttons stay disabled until a row is chosen again.
                    FillList();
                }
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            PersistedBookmarksSet pbs = SelectedSet;
            // Short-circuits so no question is asked when nothing is selected; the set is removed
            // only on Yes.
            if (pbs != null &&
                MessageBox.Show(this, string.Format(CommonGlobalization.Instance.Translate("<!--Bookmarks-->Delete saved Bookmark Set '{0}'?"), pbs.SetName),
                                CommonGlobalization.Instance.Translate("Please Confirm"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Removal is by set name, so any other set with the same name would be affected
                // too.
                PersistedBookmarks.Instance.RemovePersistedBookmarks(pbs.SetName);
                FillList();
            }
        }
    }
}
