/*
 * Tests the log viewer dialog and the ServerFileHelper log readers against temp files holding a
 * fixed set of log lines. OpenDialog writes those lines to a temp file, points
 * LogServices.Log.LogName at it and builds the dialog, handing back its LoggerViewer. Shown lists
 * the row numbers the viewer displays after filtering. The tests either append lines to
 * viewer.ViewedFile and call RefreshView, or call the reader functions directly with small batch
 * sizes. They then check the parsed columns, row numbering, filtering, list scrolling and the
 * completion flags passed to the reader callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common_Globalization;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    public class LogViewerTests
    {
        /// <summary>
        /// Each line is a timestamp, a level and a message, split by colons, and they become rows 1
        /// to 4 in this order. Rows 3 and 4 share "Opened file" for the text filter, and row 4
        /// holds the square brackets that the invalid-regex test matches.
        /// </summary>
        private static readonly string[] Lines =
        {
            "2026/12/13-10.00.00:info:HexViewer Start",
            "2026/12/13-10.00.01:error:Cannot open file /tmp/a.bin",
            "2026/12/13-10.00.02:info:Opened file: /tmp/b.bin",
            "2026/12/13-10.00.03:info:Opened file: /tmp/[x].txt",
        };

        public LogViewerTests()
        {
            // Sets a culture only when none is set yet, so one chosen by other tests stays in
            // place.
            if (CommonGlobalization.CultureName == null)
            {
                CommonGlobalization.CultureName = "en-US";
            }
        }

        /// <summary>The dialog opened on a log file with the given lines, as Help > Log Viewer opens it.</summary>
        private static LogViewerDlg OpenDialog(out LoggerViewer viewer)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, Lines);
            // The log name is set before the dialog is built, and the dialog's viewer then shows
            // this file's lines.
            LogServices.Log.LogName = file;
            LogViewerDlg dlg = new LogViewerDlg();
            // Single throws unless exactly one LoggerViewer sits directly among the dialog's
            // controls.
            viewer = dlg.Controls.OfType<LoggerViewer>().Single();
            return dlg;
        }

        private static int[] Shown(LoggerViewer viewer)
        {
            // Objects holds only the rows that pass the current filter, so this lists the visible
            // rows by their 1-based number.
            return viewer.Objects.Cast<RawListItem>().Select(line => line.RowNumber).ToArray();
        }

        [Fact]
        public void ShowsTheLogAndFiltersItByTextAndByRegularExpression()
        {
            using (LogViewerDlg dlg = OpenDialog(out LoggerViewer viewer))
            {
                Assert.Equal(new[] { 1, 2, 3, 4 }, Shown(viewer));
                // Rows are numbered from 1, so index 1 is the second line, the error line.
                RawListItem error = viewer.LoggerLines[1];
                Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 1), viewer.AllColumns[1].GetValue(error));
                Assert.Equal("error", viewer.AllColumns[2].GetValue(error));
                Assert.Equal("Cannot open file /tmp/a.bin", viewer.AllColumns[3].GetValue(error));

                TextBox filter = (TextBox)dlg.Controls.Find("textBoxFilter", true).Single();
                // The text filter ignores case: "OPENED FILE" matches "Opened file" in rows 3 and
                // 4 only.
                filter.Text = "OPENED FILE";
                Assert.Equal(new[] { 3, 4 }, Shown(viewer));

                // Ticking the only check box in panel1 switches the filter to regular expressions,
                // and the pattern then matches ":error:" in row 2 and the ".txt" ending of row 4.
                dlg.Controls.Find("panel1", true).Single().Controls.OfType<CheckBox>().Single().Checked = true;
                filter.Text = @"(:error:|\.txt$)";
                Assert.Equal(new[] { 2, 4 }, Shown(viewer));

                // A stack-trace line of a logged exception has a '-' before its first colon but no date.
                File.AppendAllLines(viewer.ViewedFile, new[] { @"   at Viewer.Load(String file-name) in C:\src\a.cs:line 5" });
                viewer.RefreshView();
                // A line without a date gives an empty string in the timestamp column, not a parse
                // error.
                Assert.Equal("", viewer.AllColumns[1].GetValue(viewer.LoggerLines[4]));
            }
        }

        [Fact]
        public void RefreshReadsOnlyTheLinesAddedSinceTheLastRead()
        {
            using (LogViewerDlg dlg = OpenDialog(out LoggerViewer viewer))
            {
                // More lines than one batch of the reader (100), numbered on from the first read.
                File.AppendAllLines(viewer.ViewedFile, Enumerable.Range(5, 150).Select(i => "2026/12/13-10.01.00:info:added " + i));
                // The filter is set before the refresh, and Shown afterwards lists exactly the new
                // rows 5 to 154.
                viewer.Filter = "added";
                viewer.RefreshView();

                Assert.Equal(Enumerable.Range(1, 154), viewer.LoggerLines.Select(line => line.RowNumber));
                // Index 3 is row 4, whose raw text is still kept after the added lines were read.
                Assert.Equal(Lines[3], viewer.LoggerLines[3].unParsedLine);
                Assert.Equal("2026/12/13-10.01.00:info:added 154", viewer.LoggerLines[153].unParsedLine);
                Assert.Equal(Enumerable.Range(5, 150), Shown(viewer));
            }
        }

        [Fact]
        public void FollowingTheNewestLineKeepsTheFirstRowInViewWhileAllRowsFit()
        {
            using (LogViewerDlg dlg = OpenDialog(out LoggerViewer viewer))
            {
                // Showing the dialog gives the list a window, and DoEvents handles the pending
                // messages before TopItemIndex is read. Four rows fit, so the top row stays at
                // index 0.
                dlg.Show();
                viewer.RefreshView();
                Application.DoEvents();
                Assert.Equal(0, viewer.TopItemIndex);
            }
        }

        [Fact]
        public void APatternThatIsNoRegularExpressionIsMatchedAsText()
        {
            using (LogViewerDlg dlg = OpenDialog(out LoggerViewer viewer))
            {
                viewer.UseRegExp = true;
                // "[x" is not a valid regular expression, so it is matched as plain text and found
                // only in row 4's "/tmp/[x].txt".
                viewer.Filter = "[x";
                Assert.Equal(new[] { 4 }, Shown(viewer));
            }
        }

        [Fact]
        public void OnlyTheLastBatchOfAReadIsReportedAsCompleted()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, Lines.Concat(new[] { "2026/12/13-10.00.04:info:last" }));
            List<bool> completed = new List<bool>();
            // Five lines read in batches of 2 give three callbacks (2, 2 and 1 lines), and only
            // the last one has done set.
            ServerFileHelper.ReadLogFile(file, -1, 2, out long size, out long streamSize, (list, done, ex) => completed.Add(done));
            Assert.Equal(new[] { false, false, true }, completed);

            completed.Clear();
            long lastStreamSize = 0;
            // With lastStreamSize at 0, the whole file counts as added, so the same three batches
            // come back.
            ServerFileHelper.ReadAddedLinesOfLogFile(file, -1, 2, out size, out streamSize, ref lastStreamSize, (list, done, ex) => completed.Add(done));
            Assert.Equal(new[] { false, false, true }, completed);
            File.Delete(file);
        }

        [Fact]
        public void AMissingLogFileIsReportedToTheCallback()
        {
            List<RawListItem> lines = new List<RawListItem>();
            Exception error = null;
            // The file sits in a freshly named folder that is never created, so it cannot exist.
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "log.txt");

            // The read still returns true. The failure reaches the callback as an IOException with
            // a null list, and size stays 0.
            Assert.True(ServerFileHelper.ReadLogFile(missing, -1, 100, out long size, out long streamSize,
                (list, completed, ex) => { lines = list; error = ex; }));
            Assert.Null(lines);
            Assert.IsAssignableFrom<IOException>(error);
            Assert.Equal(0, size);
        }
    }
}
