/*
 * Drives the main form's Edit History window end to end. Each test edits the open document through
 * Data (the view's engine), then reads the window back through Rows and through the Undo and Redo
 * buttons, which Find locates by walking the form's control tree. The constructor writes a fresh
 * temp file, opens it and shows the window from the View menu, so every test starts with an empty
 * history. Dispose waits, closes the file and deletes it. Expected contents are built from
 * Original with Splice, repeating each edit step by step.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Common_Globalization;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    /// <summary>
    /// The Edit History window as the main window joins it: a 256-byte file (0..255) is opened,
    /// edited through the view's engine, and undone and redone from the window's buttons.
    /// </summary>
    public class EditHistoryTests : IDisposable
    {
        /// <summary>
        /// Byte i holds value i, so any shift caused by an insert or a removal shows up as a wrong
        /// value at that offset.
        /// </summary>
        private static readonly byte[] Original = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
        private readonly string m_File = Path.GetTempFileName();
        private readonly FormMain m_Form;

        public EditHistoryTests()
        {
            // Sets a culture only when none is set, so a culture chosen earlier in the run is
            // kept.
            if (CommonGlobalization.CultureName == null)
                CommonGlobalization.CultureName = "en-US";
            File.WriteAllBytes(m_File, Original);
            m_Form = new FormMain(null, null, false);
            m_Form.Show();
            m_Form.OpenFile(m_File, 0);
            TestSetup.WaitForHistogram(m_Form);
            // Strips '&' mnemonic markers before comparing the caption. Single throws unless
            // exactly one View menu item matches, and clicking it opens the history window.
            m_Form.viewToolStripMenuItem.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text.Replace("&", "") == "Edit History").PerformClick();
        }

        public void Dispose()
        {
            TestSetup.WaitForHistogram(m_Form);
            // The file is closed through the view before the form is disposed and the temp file is
            // deleted.
            m_Form.HexView.CloseFile();
            m_Form.Dispose();
            File.Delete(m_File);
        }

        /// <summary>
        /// Depth-first search of the control tree. A control of type T that fails match is still
        /// searched into. Returns the first hit in Controls order, or null when nothing under
        /// parent matches.
        /// </summary>
        private static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = (c as T != null && match((T)c)) ? (T)c : Find(c, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        private IntervalDataBlocksWithHistory Data
        {
            get { return m_Form.HexView.Data; }
        }

        private byte[] Shown()
        {
            ByteType[] types;
            // Reads the whole document as the engine currently presents it; the byte types are
            // discarded.
            return Data.GetValues(0, Data.Size, out types);
        }

        private ActionItem[] Rows()
        {
            // Takes the first VirtualObjectListView under the main form as the history list and
            // reads its rows, in list order, through the virtual data source.
            AbstractVirtualListDataSource source = Find<VirtualObjectListView>(m_Form, l => true).VirtualListDataSource;
            return Enumerable.Range(0, source.GetObjectCount()).Select(i => (ActionItem)source.GetNthObject(i)).ToArray();
        }

        private Button Undo
        {
            // Looked up anew on each use, so Enabled always reflects the button's current state.
            get { return Find<Button>(m_Form, b => b.Text == "Undo"); }
        }

        private Button Redo
        {
            get { return Find<Button>(m_Form, b => b.Text == "Redo"); }
        }

        /// <summary>
        /// Keeps source[0..at), adds insert, then skips remove bytes. For example, Splice(Original,
        /// 0x10, 0, 0xAA, 0xBB, 0xCC) gives 0x00..0x0F, AA BB CC, 0x10..0xFF: 259 bytes.
        /// </summary>
        private static byte[] Splice(byte[] source, int at, int remove, params byte[] insert)
        {
            return source.Take(at).Concat(insert).Concat(source.Skip(at + remove)).ToArray();
        }

        [Fact]
        public void EditsAreListedInOrderAndUndoneAndRedoneFromTheWindow()
        {
            Data.AddDataBlock(0x10, new byte[] { 0xAA, 0xBB, 0xCC }, ByteType.Inserted, 1, "insert");
            byte[] inserted = Splice(Original, 0x10, 0, 0xAA, 0xBB, 0xCC);
            // Offset 0x20 is counted in the 259-byte document after the insert, so the bytes
            // overwritten are the original 0x1D and 0x1E.
            Data.ReplaceDataBlock(0x20, new byte[] { 0x11, 0x22 }, "overwrite");
            byte[] replaced = Splice(inserted, 0x20, 2, 0x11, 0x22);
            // Removes 40 bytes from the 259-byte document, leaving 219.
            Data.RemoveDataBlock(0x40, 40, "remove");
            Assert.Equal(Splice(replaced, 0x40, 40), Shown());

            ActionItem[] rows = Rows();
            Assert.Equal(new[] { ActionType.Insert, ActionType.Replace, ActionType.Remove }, rows.Select(r => r.ActionType).ToArray());
            Assert.Equal(new long[] { 0x10, 0x20, 0x40 }, rows.Select(r => r.StartAddress).ToArray());
            Assert.Equal(new long[] { 3, 2, 40 }, rows.Select(r => r.Length).ToArray());

            // The two undos take back the removal and then the overwrite, newest first, leaving
            // the document as it was right after the insert.
            Undo.PerformClick();
            Undo.PerformClick();
            Assert.Equal(inserted, Shown());
            Assert.Equal(inserted.Length, m_Form.HexView.DataSize);
            // Redo re-applies only the overwrite. The removal stays undone and redoable, which is
            // why Redo is still enabled.
            Redo.PerformClick();
            Assert.Equal(replaced, Shown());
            Assert.True(Redo.Enabled);
        }

        [Fact]
        public void AnEditAfterAnUndoDropsTheUndoneRowsAndOpeningAFileEmptiesTheList()
        {
            // Both inserts go at offset 0, so afterwards the document starts 2, 1.
            Data.AddDataBlock(0, new byte[] { 1 }, ByteType.Inserted, 1, "first");
            Data.AddDataBlock(0, new byte[] { 2 }, ByteType.Inserted, 1, "second");
            Undo.PerformClick();
            // This new edit discards the undone "second" row, so the list holds 1 then 3 and
            // nothing is left to redo.
            Data.AddDataBlock(0, new byte[] { 3 }, ByteType.Inserted, 1, "third");

            Assert.Equal(new byte[] { 1, 3 }, Rows().Select(r => r.NewValues[0]).ToArray());
            Assert.False(Redo.Enabled);
            Undo.PerformClick();
            Undo.PerformClick();
            // Two undos remove both remaining inserts, restoring the file content and leaving
            // nothing to undo.
            Assert.Equal(Original, Shown());
            Assert.False(Undo.Enabled);

            Data.AddDataBlock(0, new byte[] { 4 }, ByteType.Inserted, 1, "before reopening");
            // The file on disk still holds Original because nothing was saved. Reopening it clears
            // the history, including the "before reopening" edit.
            m_Form.OpenFile(m_File, 0);
            TestSetup.WaitForHistogram(m_Form);
            Assert.Empty(Rows());
            Assert.False(Undo.Enabled);
            Data.AddDataBlock(0, new byte[] { 5 }, ByteType.Inserted, 1, "in the file opened again");
            // Edits made after reopening are listed again, starting from a single row.
            Assert.Single(Rows());
        }

        [Fact]
        public void AFailedUndoIsReportedAndLeavesTheEditApplied()
        {
            Data.RemoveDataBlock(0x10, 40, "remove");
            ActionItem removal = Rows().Single();
            // Deletes the stored copy of the removed bytes, so undoing the removal has nothing to
            // restore from.
            File.Delete(Path.Combine(Utils.getStoragePath(WorkPath.Storage), removal.OldValuesFileName));

            bool reported = false;
            // A Windows Forms timer ticks on the UI thread. The message box raised during the Undo
            // click pumps messages, so a tick can find it by its type name and close it, letting
            // PerformClick return.
            Timer closeMessage = new Timer { Interval = 50 };
            closeMessage.Tick += (s, e) =>
            {
                Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (message != null)
                {
                    reported = true;
                    message.Close();
                }
            };
            closeMessage.Start();
            Undo.PerformClick();
            closeMessage.Dispose();

            Assert.True(reported);
            // The removal is still in effect and still undoable, and no redo has been made
            // available.
            Assert.Equal(Splice(Original, 0x10, 40), Shown());
            Assert.True(Undo.Enabled);
            Assert.False(Redo.Enabled);
        }

        [Fact]
        public void DetailsShowTheInsertedBytesAndTheSpilledRemovedBytes()
        {
            Data.ReplaceDataBlock(0x08, new byte[] { 0xEE, 0xFF }, "overwrite");
            Data.RemoveDataBlock(0x80, 40, "remove");
            ActionItem[] rows = Rows();

            // For the overwrite row, the details view holds exactly the two bytes written.
            using (HistoryDetailsViewDlg inserted = new HistoryDetailsViewDlg(rows[0], true, true))
            {
                inserted.Show();
                IntervalDataBlocksWithHistory shown = Find<VerySimpleListView>(inserted, v => true).Data;
                ByteType[] types;
                Assert.Equal(new byte[] { 0xEE, 0xFF }, shown.GetValues(0, shown.Size, out types));
            }

            // The 40 removed bytes are read from the row's old-values file in the undo working-set
            // folder, and the dialog is given that path.
            string spilled = Path.Combine(Utils.getStoragePath(WorkPath.WorkingSet_Undo), rows[1].OldValuesFileName);
            using (HistoryDetailsViewDlg removed = new HistoryDetailsViewDlg(rows[1], spilled, true, false))
            {
                removed.Show();
                IntervalDataBlocksWithHistory shown = Find<VerySimpleListView>(removed, v => true).Data;
                ByteType[] types;
                // The expected bytes are original offsets 0x80..0xA7, because the earlier two-byte
                // overwrite did not change the document length.
                Assert.Equal(Original.Skip(0x80).Take(40).ToArray(), shown.GetValues(0, shown.Size, out types));
            }
        }
    }
}
