/*
 * Shows a dockable list of a document's edit actions and drives undo and redo over it.
 * AppendHistory adds ActionItem entries to a HistoryVirtualDataSource that feeds a virtual
 * ObjectListView. CurrentPosition marks the last applied entry, and the row colours, tooltips and
 * Undo/Redo button states all follow from it. Undo and redo do not touch the document here: they
 * raise UndoRedo with the affected item and move CurrentPosition unless the handler returns an
 * error. The byte columns show hex previews that open HistoryDetailsViewDlg, either from memory or
 * from a file in the undo working set, and ApplyLanguage fills in the user-facing text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrightIdeasSoftware;
using System.IO;
using SyveNor;
using Common_Globalization;

namespace HexViewer
{
    /// <summary>
    /// Closing only hides this dock window unless a forced close is under way, so its history
    /// survives being shown again.
    /// </summary>
    public class EditHistory_dockable : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// Replaced as a whole by the History setter. Its object indexes are the index space
        /// CurrentPosition counts in.
        /// </summary>
        HistoryVirtualDataSource m_History;
        int CurrentPosition = -1;  //When value is -1, then undo has been done until the the first
                                   //When value is equal to m_History.Objects.Count - 1 then we are at the end.
                                   //When value is currentPosition +1 it means to do a redo.
                                   //when value is >= currentPosition we need to delete all records

        string m_UndoTooltp = "";
        /// <summary>
        /// These display strings stay empty until ApplyLanguage runs, so tooltips and error
        /// messages before that are blank. m_CantUndo and m_CantRedo are format strings whose {0}
        /// gets the handler's error message.
        /// </summary>
        string m_ClickToSeeInserted  = "";
        string m_ClickToSeeRemoved = "";
        string m_LastRowTooltip  = "";
        string m_NotApplicable = "";
        string m_CantUndo = "";
        string m_CantRedo = "";

        /// <summary>
        /// Controls built by InitializeComponent; components owns the context menu and tooltip so
        /// Dispose can release them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private BrightIdeasSoftware.VirtualObjectListView virtualObjectListView1;
        private BrightIdeasSoftware.OLVColumn olvColumnAction;
        private BrightIdeasSoftware.OLVColumn olvColumnTime;
        private BrightIdeasSoftware.OLVColumn olvColumnNewValue;
        private BrightIdeasSoftware.OLVColumn olvColumnOldValue;
        private BrightIdeasSoftware.OLVColumn olvColumnAddress;
        private BrightIdeasSoftware.OLVColumn olvColumnLength;
        private BrightIdeasSoftware.OLVColumn olvColumnRow;
        private BrightIdeasSoftware.OLVColumn olvColumnStream;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonRedo;
        private System.Windows.Forms.Button buttonUndo;
        private System.Windows.Forms.ComboBox comboBoxNumberFormat;
        private System.Windows.Forms.Label labelShowNumbersAs;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem viewRemovedBytesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewInsertedBytesToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;

        public EditHistory_dockable()
        {
            // Must come first: every delegate below and the History setter use controls created
            // here.
            InitializeComponent();

            // Installs an empty data source, so m_History is never null after construction.
            History = new List<ActionItem>();//Load initial as empty

            comboBoxNumberFormat.Items.Add("Decimal");
            comboBoxNumberFormat.Items.Add("Hexadecimal");
            // Selecting index 1 raises SelectedIndexChanged, which applies the X8 formats to the
            // Address and Length columns.
            comboBoxNumberFormat.SelectedIndex = 1;

            // Here's where things get fancy: we need to make a delegate that
            // will create a tool tip for us. Our delegate takes a cell as input,
            // and returns whatever we want to appear in the tool tip.
            this.virtualObjectListView1.CellToolTipGetter = delegate (OLVColumn col, Object x)
            {
                // Tooltip order matters: a byte-column cell whose bytes were spilled to a file
                // gets the "click to see" hint even on the current row. Other cells of the current
                // row get the last-row hint.
                ActionItem entry = (ActionItem)x;
                if (col == olvColumnNewValue && entry.NewValuesFileName != null)
                    return m_ClickToSeeInserted;

                if (col == olvColumnOldValue && entry.OldValuesFileName != null)
                    return m_ClickToSeeRemoved;

                if (m_History.GetObjectIndex(entry) == CurrentPosition)
                    return m_LastRowTooltip;

                return null;
            };

            //This will return row number
            olvColumnRow.AspectGetter = delegate (Object x)
            {
                // Shows a 1-based action number, so index 0 displays as 1 and matches the "#" in
                // the Undo tooltip.
                return virtualObjectListView1.VirtualListDataSource.GetObjectIndex(x) + 1;
            };

            olvColumnNewValue.AspectGetter = delegate (Object x)
            {
                ActionItem entry = (ActionItem)x;

                // With no new bytes the cell shows the not-applicable text, and the column-wide
                // Hyperlink flag is switched off.
                if (entry.NewValues == null)
                {
                    olvColumnNewValue.Hyperlink = false;
                    return m_NotApplicable;
                }

                // Each byte becomes two hex digits and a space, so bytes 0x0A and 0xFF give "0A FF
                // ".
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                foreach (byte b in entry.NewValues)
                {
                    sb.Append(string.Format("{0}", b.ToString("X2")));
                    sb.Append(" ");
                }

                // A file name means more bytes exist than NewValues holds, so "..." marks the
                // preview as partial.
                if (entry.NewValuesFileName != null)
                {
                    sb.Append("...");
                    olvColumnNewValue.Hyperlink = true;
                }
                else
                {
                    olvColumnNewValue.Hyperlink = true;
                }

                return sb.ToString();
            };

            olvColumnOldValue.AspectGetter = delegate (Object x)
            {
                // Mirrors the new-value getter for OldValues and OldValuesFileName.
                ActionItem entry = (ActionItem)x;

                if (entry.OldValues == null)
                {
                    olvColumnOldValue.Hyperlink = false;
                    olvColumnOldValue.Hyperlink = false;
                    return m_NotApplicable;
                }

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                foreach (byte b in entry.OldValues)
                {
                    sb.Append(string.Format("{0}", b.ToString("X2")));
                    sb.Append(" ");
                }

                if (entry.OldValuesFileName != null)
                {
                    sb.Append("...");
                    olvColumnOldValue.Hyperlink = true;
                }
                else
                {
                    olvColumnOldValue.Hyperlink = true;
                }

                return sb.ToString();
            };

            virtualObjectListView1.RowFormatter = delegate (OLVListItem olvi)
            {
                ActionItem entry = (ActionItem)olvi.RowObject;
                // Rows after CurrentPosition have been undone and can be redone, so they are
                // greyed. With CurrentPosition 2, rows 3 and up are grey.
                int objIndex = m_History.GetObjectIndex(entry);
                if (objIndex > CurrentPosition)
                {
                    olvi.BackColor = Color.LightGray;
                    return;
                }

                // The current row, the next one Undo would revert, gets a yellow background and a
                // red border with rounded corners.
                if (objIndex == CurrentPosition)
                {
                    olvi.BackColor = Color.LightYellow;
                    RowBorderDecoration rbd = new RowBorderDecoration();
                    rbd.BorderPen = Pens.Red;
                    rbd.CornerRounding = 5.0f;
                    olvi.Decorations.Add(rbd);
                }

                return;
            };
        }
        

        /// <summary>
        /// Adds a new action as the newest applied entry.
        /// </summary>
        public void AppendHistory(ActionItem ai)
        {
            // Drops every entry after CurrentPosition first, so redo is no longer possible once a
            // new edit arrives. The index stays fixed because each removal shifts later items
            // down. With 5 entries and CurrentPosition 2, index 3 is removed twice, leaving 3
            // entries. After the append there are 4 and CurrentPosition is 3.
            int currentCount = m_History.Objects.Count;
            for (int i = CurrentPosition + 1; i< currentCount ; ++i)
            {
                m_History.Objects.RemoveAt(CurrentPosition + 1);
            }

            m_History.AppendObject(ai);
            ++CurrentPosition;

            // The virtual list must be told its new size before EnsureVisible can scroll to the
            // appended last row.
            virtualObjectListView1.UpdateVirtualListSize();
            virtualObjectListView1.EnsureVisible(m_History.GetObjectCount() - 1);

            buttonUndo.Enabled = true;
            // The tooltip shows the 1-based number of the action Undo would revert. With
            // CurrentPosition 3 it ends in "4".
            toolTip1.SetToolTip(buttonUndo, this.m_UndoTooltp + (CurrentPosition + 1).ToString());
            buttonRedo.Enabled = false;
            virtualObjectListView1.Invalidate();
        }

        /// <summary>
        /// Resets to an empty history: a new data source, no current entry, and both buttons
        /// disabled.
        /// </summary>
        public void Cleanup()
        {
            History = new List<ActionItem>(); //New history should clear additional edit info
            virtualObjectListView1.Invalidate();
            CurrentPosition = -1;
            buttonRedo.Enabled = false;
            buttonUndo.Enabled = false;
        }
    
        /// <summary>
        /// A subscriber performs the real undo or redo for UndoRedoRequestEventArgs.Item and
        /// reports failure through ReturnedError.
        /// </summary>
        public delegate void UndoRequestedHandler(UndoRedoRequestEventArgs e);
        public event UndoRequestedHandler UndoRedo;

        public void ApplyLanguage()
        {
            // The "<!--History-->" prefix is part of each lookup text passed to Translate.
            m_UndoTooltp = CommonGlobalization.Instance.Translate("<!--History-->Undo Edit Action #");
            m_ClickToSeeInserted = CommonGlobalization.Instance.Translate("<!--History-->Click to see inserted bytes");
            m_ClickToSeeRemoved = CommonGlobalization.Instance.Translate("<!--History-->Click to see removed bytes");
            m_LastRowTooltip = CommonGlobalization.Instance.Translate("<!--History-->This row shows the last edit action information");
            m_NotApplicable = CommonGlobalization.Instance.Translate("<!--History-->Not Applicable");
            m_CantUndo = CommonGlobalization.Instance.Translate("<!--History-->Cannot do 'Undo' due to the following error:\n {0}");
            m_CantRedo  = CommonGlobalization.Instance.Translate("<!--History-->Cannot do 'Redo' due to the following error:\n {0}");

            this.Text = CommonGlobalization.Instance.Translate("<!--History-->Edit History");
            
            virtualObjectListView1.EmptyListMsg = CommonGlobalization.Instance.Translate("<!--History-->Document was not modified");

            olvColumnRow.Text = CommonGlobalization.Instance.Translate("<!--History-->Action #");
            olvColumnStream.Text = CommonGlobalization.Instance.Translate("<!--History-->Stream");
            olvColumnAction.Text = CommonGlobalization.Instance.Translate("<!--History-->Action");
            olvColumnTime.Text = CommonGlobalization.Instance.Translate("<!--History-->Time");
            olvColumnAddress.Text = CommonGlobalization.Instance.Translate("<!--History-->Address");
            olvColumnLength.Text = CommonGlobalization.Instance.Translate("<!--History-->Length");
            olvColumnNewValue.Text = CommonGlobalization.Instance.Translate("<!--History-->New Content");
            olvColumnOldValue.Text = CommonGlobalization.Instance.Translate("<!--History-->Old Content");

            viewRemovedBytesToolStripMenuItem.Text = CommonGlobalization.Instance.Translate("<!--History-->View Removed Bytes");
            viewInsertedBytesToolStripMenuItem.Text = CommonGlobalization.Instance.Translate("<!--History-->View Inserted Bytes");

            labelShowNumbersAs.Text = CommonGlobalization.Instance.Translate("<!--History-->Show Numbers as:");

            buttonRedo.Text = CommonGlobalization.Instance.Translate("<!--History-->Redo");
            buttonUndo.Text = CommonGlobalization.Instance.Translate("<!--History-->Undo");

            // Rebuilding the items clears the selection. Setting index 1 then raises
            // SelectedIndexChanged, so the address and length columns go back to hexadecimal even
            // if decimal had been chosen.
            comboBoxNumberFormat.Items.Clear();
            comboBoxNumberFormat.Items.Add(CommonGlobalization.Instance.Translate("<!--History-->Decimal"));
            comboBoxNumberFormat.Items.Add(CommonGlobalization.Instance.Translate("<!--History-->Hexadecimal"));
            comboBoxNumberFormat.SelectedIndex = 1;
        }
        /// <summary>
        /// Write-only: wraps the given list in a new HistoryVirtualDataSource and makes it the list
        /// view's source. The previous source is simply replaced.
        /// </summary>
        private List<ActionItem> History
        {
            set
            {
                m_History = new HistoryVirtualDataSource(virtualObjectListView1, value);
                virtualObjectListView1.VirtualListDataSource = m_History;
            }
        }

        /// <summary>
        /// Edit ▸ Undo and Redo: what the Undo and Redo buttons do, whether the window shows or not.
        /// </summary>
        public void Undo() { buttonUndo_Click(this, EventArgs.Empty); }
        /// <summary>
        /// Calling the click handlers directly keeps the menu commands and the buttons on the same
        /// code path and guards.
        /// </summary>
        public void Redo() { buttonRedo_Click(this, EventArgs.Empty); }

        /// <summary>
        /// Reverts the action at CurrentPosition and moves the marker one step back.
        /// </summary>
        private void buttonUndo_Click(object sender, EventArgs e)
        {
            // With CurrentPosition -1 everything is already undone and the click does nothing.
            if (CurrentPosition >= 0)
            {
                //Do an undo
                if (UndoRedo != null)
                {
                    ActionItem ai = (ActionItem)m_History.GetNthObject(CurrentPosition);
                    UndoRedoRequestEventArgs urea = new UndoRedoRequestEventArgs(UndoRedoAction.Undo, ai);
                    UndoRedo(urea);
                    // On error CurrentPosition and the buttons stay unchanged, so the list still
                    // shows the action as applied. With no subscriber the position moves without
                    // any document change.
                    if (urea.ReturnedError != null)
                    {
                        MessageBox.Show(string.Format(m_CantUndo, urea.ReturnedError.Message));
                        return;
                    }
                }

                // Example: CurrentPosition 0 becomes -1, Undo is disabled, and no row is scrolled
                // to.
                --CurrentPosition;
                if (CurrentPosition == -1)
                {
                    buttonUndo.Enabled = false;
                }
                buttonRedo.Enabled = true;

                virtualObjectListView1.UpdateVirtualListSize();
                if (CurrentPosition >= 0)
                {
                    //Though "virtualObjectListView1.GetItemCount()" should give the number of item count,
                    // for some reason it doesn't and it needs to be done with GetObjectCount
                    this.virtualObjectListView1.EnsureVisible(Math.Min(m_History.GetObjectCount() - 1, CurrentPosition));
                }
                virtualObjectListView1.Invalidate();
            }
        }

        /// <summary>
        /// Re-applies the entry just after CurrentPosition, that is, the first grey row.
        /// </summary>
        private void buttonRedo_Click(object sender, EventArgs e)
        {
            // Nothing to redo when CurrentPosition already points at the last entry, index Count -
            // 1.
            if (CurrentPosition < m_History.Objects.Count-1)
            {
                    //Do a redo
                if (UndoRedo != null)
                {
                    ActionItem ai = (ActionItem)m_History.GetNthObject(CurrentPosition+1);
                    UndoRedoRequestEventArgs urea = new UndoRedoRequestEventArgs(UndoRedoAction.Redo, ai);
                    UndoRedo(urea);

                    // As with undo, a reported error leaves CurrentPosition and the buttons as
                    // they were.
                    if (urea.ReturnedError != null)
                    {
                        MessageBox.Show(string.Format(m_CantRedo, urea.ReturnedError.Message));
                        return;
                    }
                }

                ++CurrentPosition;
                // Reaching the last entry disables Redo. With 4 entries that happens when
                // CurrentPosition becomes 3.
                if (CurrentPosition == m_History.Objects.Count - 1)
                {
                    buttonRedo.Enabled = false;
                }
                this.buttonUndo.Enabled = true;
                virtualObjectListView1.UpdateVirtualListSize();
                // Scrolls to the last row of the list, not to the row just redone.
                this.virtualObjectListView1.EnsureVisible(this.m_History.GetObjectCount() - 1);
                virtualObjectListView1.Invalidate();
            }
        }

        /// <summary>
        /// Undo is anchored to the right, so it slides left as the panel narrows. At the designer
        /// sizes its left edge is panel width minus 204. The combo box (right edge 224) hides at a
        /// panel width of 428 or less, and the label (right edge about 108) hides at 312 or less.
        /// </summary>
        private void panelButtons_Resize(object sender, EventArgs e)
        {
            comboBoxNumberFormat.Visible = (comboBoxNumberFormat.Left + comboBoxNumberFormat.Width) < buttonUndo.Left;
            labelShowNumbersAs.Visible= (labelShowNumbersAs.Left + labelShowNumbersAs.Width) < buttonUndo.Left;
        }

        /// <summary>
        /// Records which cell was clicked last, so the hyperlink handler knows the row and whether
        /// the old or new bytes column was hit.
        /// </summary>
        enum ClickedColumn { OldValue, NewValue, SomethingElese };
        int m_ClickedRowIndex = -1;
        ClickedColumn m_clickedColumn = ClickedColumn.SomethingElese;
        /// <summary>
        /// Relies on m_ClickedRowIndex and m_clickedColumn as stored by
        /// virtualObjectListView1_CellClick. Clicks on other columns open nothing.
        /// </summary>
        private void virtualObjectListView1_HyperlinkClicked(object sender, HyperlinkClickedEventArgs e)
        {
            if (m_ClickedRowIndex != -1 && m_clickedColumn != ClickedColumn.SomethingElese)
            {
                ActionItem ai = (ActionItem)m_History.GetNthObject(m_ClickedRowIndex);
                string filename = null;
                switch (m_clickedColumn)
                {
                    case ClickedColumn.OldValue:
                        filename = ai.OldValuesFileName;
                        break;

                    case ClickedColumn.NewValue:
                        filename = ai.NewValuesFileName;
                        break;
                }
                // The threshold is the edit's Length, not the size of either byte array. Above 32
                // bytes the content is read from the undo working set when it was spilled there
                // (nothing is shown if that file is absent); bytes never spilled are in memory.
                if (ai.Length <= 32 || filename == null)
                {
                    //Small sizes are difficult to deal with a file, so we send it inmemory
                    HistoryDetailsViewDlg hdvd = new HistoryDetailsViewDlg(ai, comboBoxNumberFormat.SelectedIndex == 1, 
                        (m_clickedColumn==ClickedColumn.NewValue));
                    hdvd.ShowDialog();
                }
                else
                {
                    // Spilled content lives under the undo working-set folder and is found by the
                    // stored file name.
                    string pathToFile = Path.Combine(Utils.getStoragePath(WorkPath.WorkingSet_Undo), filename);
                    if (File.Exists(pathToFile))
                    {
                        HistoryDetailsViewDlg hdvd = new HistoryDetailsViewDlg(ai, pathToFile, 
                            comboBoxNumberFormat.SelectedIndex == 1,
                            (m_clickedColumn == ClickedColumn.NewValue));
                        hdvd.ShowDialog();
                    }
                }
            }
        }

        private void virtualObjectListView1_CellClick(object sender, CellClickEventArgs e)
        {
            // Stored for virtualObjectListView1_HyperlinkClicked and ShowRemovedBytes, which read
            // it instead of the current selection.
            m_ClickedRowIndex = e.RowIndex;
            if (e.Column == olvColumnOldValue)
                m_clickedColumn = ClickedColumn.OldValue;
            else if( e.Column == olvColumnNewValue)
                m_clickedColumn = ClickedColumn.NewValue;
            else
                m_clickedColumn = ClickedColumn.SomethingElese;
        }

        private void comboBoxNumberFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 shows decimal with group separators, so 1234567 appears as "1,234,567" (the
            // separator follows the current culture). Index 1 pads to eight hex digits, so 255
            // appears as "000000FF". Any other index keeps the current formats but still rebuilds.
            switch (comboBoxNumberFormat.SelectedIndex)
            {
                case 0:
                    olvColumnAddress.AspectToStringFormat = "{0:###,##0}";
                    olvColumnLength.AspectToStringFormat = "{0:###,##0}";
                    break;
                case 1:
                    olvColumnAddress.AspectToStringFormat = "{0:X8}";
                    olvColumnLength.AspectToStringFormat = "{0:X8}";
                    break;
            }
            // Rebuilding the columns makes the visible cells pick up the new AspectToStringFormat.
            virtualObjectListView1.RebuildColumns();
        }

        /// <summary>
        /// Acts on the selected row rather than the last clicked cell. It prefers the spilled file
        /// and falls back to OldValues in memory when there is no file name. If the named file is
        /// missing, nothing is shown.
        /// </summary>
        private void viewRemovedBytesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActionItem ai = (ActionItem)virtualObjectListView1.SelectedObject;
            if (ai == null)
                return;
            if (ai.OldValuesFileName == null)
            {
                if (ai.OldValues != null)
                {
                    HistoryDetailsViewDlg memoryDlg = new HistoryDetailsViewDlg(ai, comboBoxNumberFormat.SelectedIndex == 1, false);
                    memoryDlg.ShowDialog();
                }
                return;
            }
            string pathToFile = Path.Combine(Utils.getStoragePath(WorkPath.WorkingSet_Undo), ai.OldValuesFileName);
            if (File.Exists(pathToFile))
            {               
                HistoryDetailsViewDlg hdvd = new HistoryDetailsViewDlg(ai, pathToFile, 
                    comboBoxNumberFormat.SelectedIndex == 1, false);
                hdvd.ShowDialog();
            }
        }

        /// <summary>
        /// Uses the last clicked cell and always reads from the working-set file, with no in-memory
        /// branch and no Length check. A dialog appears only when the file exists.
        /// </summary>
        private void ShowRemovedBytes()
        {
            ActionItem ai = (ActionItem)m_History.GetNthObject(m_ClickedRowIndex);
            string filename = null;
            switch (m_clickedColumn)
            {
                case ClickedColumn.OldValue:
                    filename = ai.OldValuesFileName;
                    break;

                case ClickedColumn.NewValue:
                    filename = ai.NewValuesFileName;
                    break;
            }
            string pathToFile = Path.Combine(Utils.getStoragePath(WorkPath.WorkingSet_Undo), filename);
            if (File.Exists(pathToFile))
            {
                HistoryDetailsViewDlg hdvd = new HistoryDetailsViewDlg(ai, pathToFile, 
                    comboBoxNumberFormat.SelectedIndex == 1,  
                    (m_clickedColumn == ClickedColumn.NewValue));
                hdvd.ShowDialog();
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Mirrors the removed-bytes handler for NewValues and NewValuesFileName, with the dialog
        /// set to show inserted bytes.
        /// </summary>
        private void viewInsertedBytesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActionItem ai = (ActionItem)virtualObjectListView1.SelectedObject;
            if (ai == null)
                return;
            if (ai.NewValuesFileName == null)
            {
                if (ai.NewValues != null)
                {
                    HistoryDetailsViewDlg memoryDlg = new HistoryDetailsViewDlg(ai, comboBoxNumberFormat.SelectedIndex == 1, true);
                    memoryDlg.ShowDialog();
                }
                return;
            }
            string pathToFile = Path.Combine(Utils.getStoragePath(WorkPath.WorkingSet_Undo), ai.NewValuesFileName);
            if (File.Exists(pathToFile))
            {
                HistoryDetailsViewDlg hdvd = new HistoryDetailsViewDlg(ai, pathToFile, 
                    comboBoxNumberFormat.SelectedIndex == 1, true);
                hdvd.ShowDialog();
            }
        }

        /// <summary>
        /// Enables each item only when the selected row has its bytes, either in memory or in a
        /// file. With no selection, both items keep whatever state they had before.
        /// </summary>
        private void contextMenuStrip1_Opening_1(object sender, CancelEventArgs e)
        {
            if (virtualObjectListView1.SelectedObject != null)
            {
                ActionItem ai = (ActionItem)virtualObjectListView1.SelectedObject;
                viewInsertedBytesToolStripMenuItem.Enabled = (ai.NewValuesFileName != null || ai.NewValues != null);
                viewRemovedBytesToolStripMenuItem.Enabled =  (ai.OldValuesFileName != null || ai.OldValues != null);
            }
        }

        private void EditHistory_dockable_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close and hiding keeps the window object and its history alive, so it
            // can be shown again. Only a forced close lets it really close.
            if (!Controller.ForcedClosing)
            {
                Hide();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Releases the designer components container, which includes the context menu and tooltip,
        /// before the base class tears down the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AspectName binds the Stream, Action, Time, Address and Length columns to ActionItem
        /// properties by name. The row and byte columns rely on the AspectGetters set in the
        /// constructor. UseHyperlinks must stay on for the byte columns' Hyperlink flag to raise
        /// HyperlinkClicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditHistory_dockable));
            this.virtualObjectListView1 = new BrightIdeasSoftware.VirtualObjectListView();
            this.olvColumnRow = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnStream = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnAction = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnTime = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnAddress = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnLength = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnNewValue = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnOldValue = new BrightIdeasSoftware.OLVColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewRemovedBytesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewInsertedBytesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.comboBoxNumberFormat = new System.Windows.Forms.ComboBox();
            this.labelShowNumbersAs = new System.Windows.Forms.Label();
            this.buttonRedo = new System.Windows.Forms.Button();
            this.buttonUndo = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.virtualObjectListView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // virtualObjectListView1
            // 
            this.virtualObjectListView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.virtualObjectListView1.AllColumns.Add(this.olvColumnRow);
            this.virtualObjectListView1.AllColumns.Add(this.olvColumnStream);
            this.virtualObjectListView1.AllColumns.Add(this.olvColumnAction);
            this.virtualObjectListView1.AllColumns.Add(this.olvColumnTime);
            this.virtualObjectListView1.AllColumns.Add(this.olvColumnAddress);
            this.virtualObjectListView1.AllColumns.Add(this.olvColumnLength);
            this.virtualObjectListView1.AllColumns.Add(this.olvColumnNewValue);
            this.virtualObjectListView1.AllColumns.Add(this.olvColumnOldValue);
            this.virtualObjectListView1.AllowColumnReorder = true;
            this.virtualObjectListView1.CheckBoxes = false;
            this.virtualObjectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnRow,
            this.olvColumnStream,
            this.olvColumnAction,
            this.olvColumnTime,
            this.olvColumnAddress,
            this.olvColumnLength,
            this.olvColumnNewValue,
            this.olvColumnOldValue});
            this.virtualObjectListView1.ContextMenuStrip = this.contextMenuStrip1;
            this.virtualObjectListView1.Cursor = System.Windows.Forms.Cursors.Default;
            this.virtualObjectListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.virtualObjectListView1.EmptyListMsg = "Document was not modified";
            this.virtualObjectListView1.EmptyListMsgFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.virtualObjectListView1.FullRowSelect = true;
            this.virtualObjectListView1.HideSelection = false;
            this.virtualObjectListView1.Location = new System.Drawing.Point(0, 0);
            this.virtualObjectListView1.Name = "virtualObjectListView1";
            this.virtualObjectListView1.ShowGroups = false;
            this.virtualObjectListView1.ShowSortIndicators = false;
            this.virtualObjectListView1.Size = new System.Drawing.Size(560, 218);
            this.virtualObjectListView1.SortGroupItemsByPrimaryColumn = false;
            this.virtualObjectListView1.TabIndex = 0;
            this.virtualObjectListView1.UseCompatibleStateImageBehavior = false;
            this.virtualObjectListView1.UseHotItem = true;
            this.virtualObjectListView1.UseHyperlinks = true;
            this.virtualObjectListView1.UseTranslucentHotItem = true;
            this.virtualObjectListView1.UseTranslucentSelection = true;
            this.virtualObjectListView1.View = System.Windows.Forms.View.Details;
            this.virtualObjectListView1.VirtualMode = true;
            this.virtualObjectListView1.CellClick += new System.EventHandler<BrightIdeasSoftware.CellClickEventArgs>(this.virtualObjectListView1_CellClick);
            this.virtualObjectListView1.HyperlinkClicked += new System.EventHandler<BrightIdeasSoftware.HyperlinkClickedEventArgs>(this.virtualObjectListView1_HyperlinkClicked);
            // 
            // olvColumnRow
            // 
            this.olvColumnRow.Text = "Action #";
            // 
            // olvColumnStream
            // 
            this.olvColumnStream.AspectName = "StreamName";
            this.olvColumnStream.Text = "Stream";
            // 
            // olvColumnAction
            // 
            this.olvColumnAction.AspectName = "ActionType";
            this.olvColumnAction.Text = "Action";
            this.olvColumnAction.Width = 80;
            // 
            // olvColumnTime
            // 
            this.olvColumnTime.AspectName = "ActionTimestamp";
            this.olvColumnTime.Text = "Time";
            this.olvColumnTime.Width = 120;
            // 
            // olvColumnAddress
            // 
            this.olvColumnAddress.AspectName = "StartAddress";
            this.olvColumnAddress.AspectToStringFormat = "{0:X8}";
            this.olvColumnAddress.AutoCompleteEditorMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.olvColumnAddress.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnAddress.Text = "Address";
            this.olvColumnAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnAddress.Width = 100;
            // 
            // olvColumnLength
            // 
            this.olvColumnLength.AspectName = "Length";
            this.olvColumnLength.AspectToStringFormat = "{0:X8}";
            this.olvColumnLength.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnLength.Text = "Length";
            this.olvColumnLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnLength.Width = 100;
            // 
            // olvColumnNewValue
            // 
            this.olvColumnNewValue.Hyperlink = true;
            this.olvColumnNewValue.Text = "New Value";
            this.olvColumnNewValue.Width = 140;
            // 
            // olvColumnOldValue
            // 
            this.olvColumnOldValue.Hyperlink = true;
            this.olvColumnOldValue.Text = "Old Value";
            this.olvColumnOldValue.Width = 140;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewRemovedBytesToolStripMenuItem,
            this.viewInsertedBytesToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(184, 48);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening_1);
            // 
            // viewRemovedBytesToolStripMenuItem
            // 
            this.viewRemovedBytesToolStripMenuItem.Name = "viewRemovedBytesToolStripMenuItem";
            this.viewRemovedBytesToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.viewRemovedBytesToolStripMenuItem.Text = "View Removed Bytes";
            this.viewRemovedBytesToolStripMenuItem.Click += new System.EventHandler(this.viewRemovedBytesToolStripMenuItem_Click);
            // 
            // viewInsertedBytesToolStripMenuItem
            // 
            this.viewInsertedBytesToolStripMenuItem.Name = "viewInsertedBytesToolStripMenuItem";
            this.viewInsertedBytesToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.viewInsertedBytesToolStripMenuItem.Text = "View Inserted Bytes";
            this.viewInsertedBytesToolStripMenuItem.Click += new System.EventHandler(this.viewInsertedBytesToolStripMenuItem_Click);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.comboBoxNumberFormat);
            this.panelButtons.Controls.Add(this.labelShowNumbersAs);
            this.panelButtons.Controls.Add(this.buttonRedo);
            this.panelButtons.Controls.Add(this.buttonUndo);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 218);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(560, 44);
            this.panelButtons.TabIndex = 1;
            this.panelButtons.Resize += new System.EventHandler(this.panelButtons_Resize);
            // 
            // comboBoxNumberFormat
            // 
            this.comboBoxNumberFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNumberFormat.FormattingEnabled = true;
            this.comboBoxNumberFormat.Location = new System.Drawing.Point(114, 11);
            this.comboBoxNumberFormat.Name = "comboBoxNumberFormat";
            this.comboBoxNumberFormat.Size = new System.Drawing.Size(110, 21);
            this.comboBoxNumberFormat.TabIndex = 4;
            this.comboBoxNumberFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxNumberFormat_SelectedIndexChanged);
            // 
            // labelShowNumbersAs
            // 
            this.labelShowNumbersAs.AutoSize = true;
            this.labelShowNumbersAs.Location = new System.Drawing.Point(12, 14);
            this.labelShowNumbersAs.Name = "labelShowNumbersAs";
            this.labelShowNumbersAs.Size = new System.Drawing.Size(96, 13);
            this.labelShowNumbersAs.TabIndex = 3;
            this.labelShowNumbersAs.Text = "Show Numbers as:";
            // 
            // buttonRedo
            // 
            this.buttonRedo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRedo.Image = global::HexViewer.Properties.Resources.edit_redo_7;
            this.buttonRedo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonRedo.Location = new System.Drawing.Point(457, 8);
            this.buttonRedo.Name = "buttonRedo";
            this.buttonRedo.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.buttonRedo.Size = new System.Drawing.Size(76, 24);
            this.buttonRedo.TabIndex = 1;
            this.buttonRedo.Text = "Redo";
            this.buttonRedo.UseVisualStyleBackColor = true;
            this.buttonRedo.Click += new System.EventHandler(this.buttonRedo_Click);
            // 
            // buttonUndo
            // 
            this.buttonUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonUndo.Image = global::HexViewer.Properties.Resources.edit_undo_7__2_;
            this.buttonUndo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonUndo.Location = new System.Drawing.Point(356, 8);
            this.buttonUndo.Name = "buttonUndo";
            this.buttonUndo.Size = new System.Drawing.Size(76, 24);
            this.buttonUndo.TabIndex = 0;
            this.buttonUndo.Text = "Undo";
            this.buttonUndo.UseVisualStyleBackColor = true;
            this.buttonUndo.Click += new System.EventHandler(this.buttonUndo_Click);
            // 
            // EditHistory_dockable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 262);
            this.Controls.Add(this.virtualObjectListView1);
            this.Controls.Add(this.panelButtons);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditHistory_dockable";
            this.Text = "Edit History";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditHistory_dockable_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.virtualObjectListView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
