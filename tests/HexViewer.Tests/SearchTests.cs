/*
 * Drives Edit ▸ Find and Tools ▸ Find in Files through the main window and their helpers.
 * SearchTests writes a small file of known layout, opens it in a shown FormMain for each test and
 * sets the search input. FindNext(true) or FindNext(false) then searches forward or backward from
 * the current selection, returning the match offset or -1. FormMain.FindInData is also called
 * directly on an engine holding edits. FindInFilesTests handles the static FindInFilesHelper
 * events. Its Scan starts a scan and blocks on an event that the completion handler sets. Both
 * classes are in one xUnit collection, so they never run in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common_Globalization;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    /// <summary>
    /// Edit ▸ Find as the main window runs it: the search input (HexOrTextInputBoxExtended) gives
    /// text, a hex sequence or a bit pattern, and Find Next / Find Previous search the open
    /// file's engine and select the match.
    /// </summary>
    [Collection("Settings.Instance")]
    public class SearchTests : IDisposable
    {
        private readonly string m_File = Path.GetTempFileName();
        private readonly FormMain m_Form;
        /// <summary>
        /// Copy of the file's bytes, used to work out expected offsets independently of the search
        /// under test.
        /// </summary>
        private readonly byte[] m_Data;

        public SearchTests()
        {
            if (CommonGlobalization.CultureName == null)
                CommonGlobalization.CultureName = "en-US";
            // Layout: "Hello" at 0 and "HELLO" at 7 in the 13 ASCII bytes, then UTF-16 "hello" as
            // 10 bytes at 13. Three 6-byte groups follow at 23, 29 and 35, so DE AD BE EF sits at
            // 25, 31 and 37. A5 3C 00 is at 41, for 44 bytes in all.
            List<byte> data = new List<byte>(Encoding.ASCII.GetBytes("Hello, HELLO "));
            data.AddRange(Encoding.Unicode.GetBytes("hello"));
            for (int i = 0; i < 3; i++)
                data.AddRange(new byte[] { 0x11, 0x11, 0xDE, 0xAD, 0xBE, 0xEF });
            data.AddRange(new byte[] { 0xA5, 0x3C, 0x00 });
            m_Data = data.ToArray();
            File.WriteAllBytes(m_File, m_Data);
            // xUnit builds a new instance for each test, so every test starts with a new form and
            // this file open.
            m_Form = new FormMain(null, null, false);
            m_Form.Show();
            m_Form.OpenFile(m_File, 0);
            TestSetup.WaitForHistogram(m_Form);
        }

        /// <summary>
        /// xUnit calls this after each test. The file is closed in the view before the form is
        /// disposed and the temp file deleted.
        /// </summary>
        public void Dispose()
        {
            TestSetup.WaitForHistogram(m_Form);
            m_Form.HexView.CloseFile();
            m_Form.Dispose();
            File.Delete(m_File);
        }

        /// <summary>
        /// Plain scan for the first offset at or after from where the pattern occurs, or -1. For DE
        /// AD BE EF from 0 it gives 25.
        /// </summary>
        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i + pattern.Length <= data.Length; i++)
                if (data.Skip(i).Take(pattern.Length).SequenceEqual(pattern))
                    return i;
            return -1;
        }

        [Fact]
        public void FindsTextInTheChosenEncodingWithAndWithoutCase()
        {
            m_Form.SearchInput.ViewMode = HexOrTextViewMode.Text;
            m_Form.SearchInput.Encoding = TextEncoding.ASCII;
            m_Form.SearchInput.SequenceToSearchFor = Encoding.ASCII.GetBytes("HELLO");
            m_Form.SearchInput.CaseSensitiveSearch = true;
            // The case-sensitive forward search skips "Hello" at 0 and stops at "HELLO" at 7,
            // selecting its 5 bytes.
            Assert.Equal(7, m_Form.FindNext(true));
            Assert.Equal(7, m_Form.HexView.SelectionStart);
            Assert.Equal(5, m_Form.HexView.SelectionLength);

            // Without case "HELLO" also matches "Hello", found backward from the match.
            m_Form.SearchInput.CaseSensitiveSearch = false;
            // Going backward from the selection at 7 without case, "HELLO" matches "Hello" at 0.
            Assert.Equal(0, m_Form.FindNext(false));
            // The input's case setting is written through to Settings.Instance.
            Assert.False(Settings.Instance.CaseSensitiveSearch);

            // In UTF-16 only the Unicode "hello" matches; case-sensitive "HELLO" does not.
            m_Form.SearchInput.Encoding = TextEncoding.Unicode;
            m_Form.SearchInput.SequenceToSearchFor = Encoding.Unicode.GetBytes("HELLO");
            // Forward from the selection at 0, the UTF-16 "HELLO" matches the 10-byte UTF-16
            // "hello" at 13 when case is ignored.
            Assert.Equal(13, m_Form.FindNext(true));
            Assert.Equal(10, m_Form.HexView.SelectionLength);
            Assert.Equal(TextEncoding.Unicode, Settings.Instance.SearchInMemoryTextEncoding);
            m_Form.SearchInput.CaseSensitiveSearch = true;
            // The search restarts from 0; with case on, no UTF-16 "HELLO" exists, so -1 is
            // returned and the status bar says so.
            m_Form.HexView.GoTo(0);
            Assert.Equal(-1, m_Form.FindNext(true));
            Assert.Equal("Not found.", m_Form.toolStripStatusLabelMain.Text);
        }

        [Fact]
        public void StepsThroughAHexSequenceForwardAndBack()
        {
            byte[] sequence = { 0xDE, 0xAD, 0xBE, 0xEF };
            int first = IndexOf(m_Data, sequence, 0);
            m_Form.SearchInput.ViewMode = HexOrTextViewMode.BinarySequence;
            m_Form.SearchInput.SequenceToSearchFor = sequence;

            // Forward steps give 25, 31, 37 and then -1.
            Assert.Equal(first, m_Form.FindNext(true));
            Assert.Equal(first + 6, m_Form.FindNext(true));
            Assert.Equal(first + 12, m_Form.FindNext(true));
            Assert.Equal(-1, m_Form.FindNext(true));
            // A failed search leaves the selection on the last match at 37, so the backward steps
            // give 31, 25 and then -1.
            Assert.Equal(first + 12, m_Form.HexView.SelectionStart);
            Assert.Equal(first + 6, m_Form.FindNext(false));
            Assert.Equal(first, m_Form.FindNext(false));
            Assert.Equal(-1, m_Form.FindNext(false));
        }

        [Fact]
        public void F3InTheWindowsKeyProcessingFindsTheNextMatch()
        {
            byte[] sequence = { 0xDE, 0xAD, 0xBE, 0xEF };
            m_Form.SearchInput.ViewMode = HexOrTextViewMode.BinarySequence;
            m_Form.SearchInput.SequenceToSearchFor = sequence;
            // 0x100 is the Windows WM_KEYDOWN message, here carrying F3 for the hex view's handle.
            Message key = Message.Create(m_Form.HexView.Handle, 0x100, (IntPtr)Keys.F3, IntPtr.Zero);
            // ProcessCmdKey is protected on Form, so it is called through reflection. It returns
            // true when the key was handled.
            object handled = typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(m_Form, new object[] { key, Keys.F3 });
            Assert.True((bool)handled);
            // With the caret at 0, F3 selects the first DE AD BE EF, at 25, with length 4.
            Assert.Equal(IndexOf(m_Data, sequence, 0), m_Form.HexView.SelectionStart);
            Assert.Equal(4, m_Form.HexView.SelectionLength);
        }

        [Fact]
        public void FindsABitPatternUnderItsMask()
        {
            m_Form.SearchInput.ViewMode = HexOrTextViewMode.BinaryPattern;
            // Find returns the first MaskedTextBox in the search input, searching depth-first.
            MaskedTextBox bits = Find<MaskedTextBox>(m_Form.SearchInput);
            // A5 = 10100101, then 0011 in the high half of the next byte (3C).
            bits.Text = "10100101 0011**** ******** ********";
            int expected = IndexOf(m_Data, new byte[] { 0xA5, 0x3C }, 0);
            Assert.Equal(expected, m_Form.FindNext(true));
            // The selection covers only the 2 bytes at 41 with fixed bits, not the two trailing
            // all-'*' groups.
            Assert.Equal(2, m_Form.HexView.SelectionLength);

            // A fixed bit that no byte there has: 0011 becomes 0111.
            bits.Text = "10100101 0111**** ******** ********";
            // GoTo(0) moves the start back, so the search covers the whole file again.
            m_Form.HexView.GoTo(0);
            Assert.Equal(-1, m_Form.FindNext(true));
        }

        [Fact]
        public void FindsAMatchAcrossEngineBlocksAndReadChunks()
        {
            // Larger than the in-memory limit, so the file is mapped; the edit splits its block.
            byte[] data = new byte[70000];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(i % 7);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, data);
            // The engine is used without a form, and FindInData is tested on it directly.
            IntervalDataBlocksWithHistory engine = new IntervalDataBlocksWithHistory();
            try
            {
                Assert.True(engine.LoadFromFile(file, 1, -1, null, true));
                engine.ReplaceDataBlock(30000, new byte[] { 0xF0, 0xF1 }, "edit");
                // Bytes 30000 and 30001 are replaced, and F0 F1 occurs nowhere else in the i % 7
                // data. The pattern therefore matches only at 29998, spanning both sides of the
                // edit.
                byte[] acrossEdit = { data[29998], data[29999], 0xF0, 0xF1, data[30002] };
                // Runs over 65536, where the search's second read begins.
                byte[] acrossChunk = { 0xAB, 0xCD, 0xEF };
                engine.ReplaceDataBlock(65534, acrossChunk, "edit");

                // Forward from 0 and backward from near the end both find 29998.
                Assert.Equal(29998, FormMain.FindInData(engine, acrossEdit, acrossEdit, null, 0, true));
                Assert.Equal(29998, FormMain.FindInData(engine, acrossEdit, acrossEdit, null, 69990, false));
                // Forward from 29999 gives -1: a match starting before the start offset is not
                // found.
                Assert.Equal(-1, FormMain.FindInData(engine, acrossEdit, acrossEdit, null, 29999, true));
                // The three bytes at 65534 to 65536 run over 65536, and the match is still found
                // in both directions.
                Assert.Equal(65534, FormMain.FindInData(engine, acrossChunk, acrossChunk, null, 0, true));
                Assert.Equal(65534, FormMain.FindInData(engine, acrossChunk, acrossChunk, null, 69997, false));
            }
            finally
            {
                engine.Close();
                File.Delete(file);
            }
        }

        /// <summary>
        /// Checks each child, then that child's descendants, before the next sibling, and returns
        /// null when none matches.
        /// </summary>
        internal static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    /// <summary>
    /// Tools ▸ Find in Files: FindInFilesHelper scans a folder tree by mask on its own thread, and
    /// the main window lists the matches and opens one.
    /// </summary>
    [Collection("Settings.Instance")]
    public class FindInFilesTests : IDisposable
    {
        /// <summary>
        /// A unique folder name keeps each test's tree apart from the others.
        /// </summary>
        private readonly string m_Root = Path.Combine(Path.GetTempPath(), "HexViewer.FindInFiles." + Guid.NewGuid().ToString("N"));
        private readonly List<string> m_Matches = new List<string>();
        private readonly ManualResetEvent m_Done = new ManualResetEvent(false);
        /// <summary>
        /// Written by the completion handler and read after m_Done has been waited on.
        /// </summary>
        private ScanCompletedEventArgs m_Completed;
        /// <summary>
        /// These flags make OnMatch cancel the scan or throw on the first match.
        /// </summary>
        private bool m_CancelOnMatch;
        private bool m_FailOnMatch;

        public FindInFilesTests()
        {
            // Tree: a.bin and b.txt at the root, sub/c.bin and sub/deeper/d.bin. "*.bin" matches
            // a.bin alone without subfolders and three files with them.
            Directory.CreateDirectory(Path.Combine(m_Root, "sub", "deeper"));
            File.WriteAllBytes(Path.Combine(m_Root, "a.bin"), new byte[] { 1 });
            File.WriteAllBytes(Path.Combine(m_Root, "b.txt"), new byte[] { 2 });
            File.WriteAllBytes(Path.Combine(m_Root, "sub", "c.bin"), new byte[] { 3 });
            File.WriteAllBytes(Path.Combine(m_Root, "sub", "deeper", "d.bin"), new byte[] { 4 });
            // The events are static, so Dispose must remove these handlers, or later scans would
            // still call this instance.
            FindInFilesHelper.MatchFound += OnMatch;
            FindInFilesHelper.ScanCompleted += OnCompleted;
        }

        public void Dispose()
        {
            FindInFilesHelper.MatchFound -= OnMatch;
            FindInFilesHelper.ScanCompleted -= OnCompleted;
            Directory.Delete(m_Root, true);
        }

        private void OnMatch(MatchFoundEventsArgs e)
        {
            // Matches arrive from the scan's own thread, hence the lock.
            lock (m_Matches)
                m_Matches.Add(Path.GetFileName(e.FileSpec));
            if (m_CancelOnMatch)
                FindInFilesHelper.CancelScan();
            if (m_FailOnMatch)
                throw new InvalidOperationException("match handler failed");
        }

        private void OnCompleted(ScanCompletedEventArgs e)
        {
            m_Completed = e;
            m_Done.Set();
        }

        private void Scan(string path, bool subfolders)
        {
            // Results are cleared and the event reset before the scan starts, so a previous
            // completion cannot end the wait. The wait gives up after ten seconds.
            m_Matches.Clear();
            m_Done.Reset();
            FindInFilesHelper.ScanFiles(path, "*.bin", subfolders, false);
            Assert.True(m_Done.WaitOne(10000));
            Assert.False(FindInFilesHelper.ScanInProgress);
        }

        [Fact]
        public void ListsTheFilesMatchingTheMaskWithAndWithoutSubfolders()
        {
            Scan(m_Root, false);
            Assert.Equal(new[] { "a.bin" }, m_Matches);
            Assert.Equal(ScanCompletionStyle.Normal, m_Completed.ScanCompletionStyle);
            Assert.Empty(m_Completed.Exceptions);

            Scan(m_Root, true);
            // Match order across folders is not fixed, so the names are sorted. ScannedFiles
            // counts the three .bin files, not b.txt.
            Assert.Equal(new[] { "a.bin", "c.bin", "d.bin" }, m_Matches.OrderBy(n => n));
            Assert.Equal(3, m_Completed.ScannedFiles);

            // A folder that does not exist is reported as an error of a completed scan.
            Scan(Path.Combine(m_Root, "missing"), true);
            Assert.Empty(m_Matches);
            Assert.NotEmpty(m_Completed.Exceptions);
            Assert.All(m_Completed.Exceptions, e => Assert.IsType<DirectoryNotFoundException>(e));
        }

        [Fact]
        public void CancelStopsTheScan()
        {
            // Cancelling inside the first match handler ends the scan with UserCancel after
            // exactly one match.
            m_CancelOnMatch = true;
            Scan(m_Root, true);
            Assert.Equal(ScanCompletionStyle.UserCancel, m_Completed.ScanCompletionStyle);
            Assert.Single(m_Matches);

            // An error that stops the scan ends it too, and is reported.
            m_CancelOnMatch = false;
            // The handler now throws on the first match, and that exception is the only one the
            // completed scan reports.
            m_FailOnMatch = true;
            Scan(m_Root, true);
            Assert.Equal("match handler failed", Assert.Single(m_Completed.Exceptions).Message);
        }

        [Fact]
        public void MainWindowListsTheMatchesAndOpensOne()
        {
            if (CommonGlobalization.CultureName == null)
                CommonGlobalization.CultureName = "en-US";
            using (FormMain form = new FormMain(null, null, false))
            {
                form.Show();
                m_Done.Reset();
                // The form's scan raises the same static events, so m_Done marks its end. The list
                // can fill after that, so messages are pumped until three rows appear or ten
                // seconds pass.
                form.StartFindInFiles(m_Root, "*.bin", true, false);
                Assert.True(m_Done.WaitOne(10000));
                DateTime until = DateTime.Now.AddSeconds(10);
                while (form.FindInFilesList.Items.Count < 3 && DateTime.Now < until)
                    Application.DoEvents();
                Assert.Equal(3, form.FindInFilesList.Items.Count);

                // Row 0's model object is its match. Selecting that row and opening the result
                // loads that file into the hex view.
                MatchFoundEventsArgs first = (MatchFoundEventsArgs)form.FindInFilesList.GetModelObject(0);
                form.FindInFilesList.Items[0].Selected = true;
                form.OpenFindInFilesResult();
                TestSetup.WaitForHistogram(form);
                Assert.Equal(first.FileSpec, form.HexView.FileSpec);

                // A folder that cannot be read is listed under the results.
                m_Done.Reset();
                // A new scan without subfolders on a missing folder lists the folder in the error
                // list and leaves the result list empty.
                form.StartFindInFiles(Path.Combine(m_Root, "missing"), "*.bin", false, false);
                Assert.True(m_Done.WaitOne(10000));
                until = DateTime.Now.AddSeconds(10);
                while (form.FindInFilesErrorList.Items.Count == 0 && DateTime.Now < until)
                    Application.DoEvents();
                Assert.Contains("missing", form.FindInFilesErrorList.Items[0].Text);
                Assert.Empty(form.FindInFilesList.Items);
            }
        }
    }
}
