/*
 * Checks start-up behaviour against the per-run settings folder. Settings and recent files must
 * survive a save and a reload. A file held by another handle either opens read-only or fails
 * without leaving a trace. The log must write lines logged before its path was known. The storage
 * path falls back to an empty string when its folder cannot be made, and the working-set cleanup
 * deletes only files older than the log history.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common_Globalization;
using LogServices;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    // Settings.Instance is reset and reloaded here, so no other test class may touch it meanwhile.
    [CollectionDefinition("Settings reload", DisableParallelization = true)]
    public class SettingsReloadCollection { }

    /// <summary>
    /// Shares the non-parallel "Settings reload" collection with the dialog tests, so these tests
    /// run one at a time.
    /// </summary>
    [Collection("Settings reload")]
    public class StartupTests
    {
        [Fact]
        public void SettingsSurviveASaveAndAReload()
        {
            ushort bytesPerLine = Settings.Instance.BytesPerLine;
            int x = Settings.Instance.X;
            Endianness endianness = Settings.Instance.FirstColumnViewMode.Endianness;
            Settings.Instance.BytesPerLine = 32;
            Settings.Instance.X = 123;
            Settings.Instance.FirstColumnViewMode.Endianness = Endianness.Little;
            // Each append puts the path at the front, so after the reload the list starts with
            // second.bin, then first.bin.
            Settings.Instance.appendToMRU("/tmp/first.bin");
            Settings.Instance.appendToMRU("/tmp/second.bin");
            // Usage is read after the changes; the reload below must raise it by exactly one.
            long usage = Settings.Instance.UsageCount;
            Settings.SaveUserSettings();

            // Clearing Instance makes the next read load the file just saved.
            Settings.Instance = null;
            try
            {
                Assert.Equal(32, Settings.Instance.BytesPerLine);
                Assert.Equal(123, Settings.Instance.X);
                Assert.Equal(Endianness.LE, Settings.Instance.FirstColumnViewMode.Endianness);
                Assert.Equal(new[] { "/tmp/second.bin", "/tmp/first.bin" }, Settings.Instance.MRU.GetRange(0, 2).ToArray());
                Assert.Equal(usage + 1, Settings.Instance.UsageCount);
            }
            finally
            {
                // The settings file is the user's own: put back what the program will read.
                Settings.Instance.BytesPerLine = bytesPerLine;
                Settings.Instance.X = x;
                Settings.Instance.FirstColumnViewMode.Endianness = endianness;
                // The two appended paths are the first two entries, so removing that range leaves
                // the list as it was.
                Settings.Instance.MRU.RemoveRange(0, 2);
                Settings.SaveUserSettings();
            }
        }

        /// <summary>
        /// Opens a 3000-byte file through the main window while another handle holds it with the
        /// given sharing (FileShare.Read makes it read-only for the program); a message shown is
        /// closed; check is then given the window and the file's name.
        /// </summary>
        private static void OpenHeldFile(FileShare share, Action<FormMain, string> check)
        {
            if (CommonGlobalization.CultureName == null)
                CommonGlobalization.CultureName = "en-US";
            string file = Path.GetTempFileName();
            // 3000 zero bytes; the read-only check compares DataSize against this length.
            File.WriteAllBytes(file, new byte[3000]);
            // This second handle stays open while the program opens the file: FileShare.Read lets
            // others read but not write, and FileShare.None refuses any other open.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, share))
            using (FormMain form = new FormMain(null, null, false))
            using (Timer closeMessage = new Timer { Interval = 50 })
            {
                // Any message box the open shows would block OpenFile, so every 50 ms the timer
                // closes the first open form whose type name contains "MessageBox".
                closeMessage.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"))?.Close();
                closeMessage.Start();
                form.Show();
                form.OpenFile(file, 0);
                check(form, file);
                // The histogram worker must finish before the file is closed, since closing clears
                // the chart on this thread while the worker may still be filling it.
                TestSetup.WaitForHistogram(form);
                form.HexView.CloseFile();
            }
            // The holding stream and the window are disposed when the using block ends, so the
            // temporary file can be deleted here.
            File.Delete(file);
        }

        [Fact]
        public void ASmallFileThatCanOnlyBeReadOpens()
        {
            OpenHeldFile(FileShare.Read, (form, file) => Assert.Equal(3000, form.HexView.DataSize));
        }

        [Fact]
        public void AFileThatFailsToLoadIsNotShownNorAddedToRecentFiles()
        {
            // A failed load must leave no data, the bare application name as the title, the status
            // "Ready", and no entry in the recent-files list.
            OpenHeldFile(FileShare.None, (form, file) =>
            {
                Assert.Null(form.HexView.Data);
                Assert.Equal(Controller.ApplicationName, form.Text);
                Assert.Equal("Ready", form.toolStripStatusLabelMain.Text);
                Assert.DoesNotContain(file, Settings.Instance.MRU);
            });
        }

        [Fact]
        public void LoggedLineIsInTheLogFileAfterFlush()
        {
            string logFile = Path.Combine(Utils.getStoragePath(WorkPath.Log), "StartupTests_Log.txt");
            // Deleting first means the lines read below can only come from this run.
            File.Delete(logFile);
            // Logged before Init and before a path is set; the assertion below expects it to reach
            // the file once the path is known and the log is flushed.
            Log.LogThis("held until the log file is known", eloglevel.info);
            new Log().Init();
            Log.LogPath = logFile;
            Log.LogThis("second line", eloglevel.error);
            Log.Flush();

            string[] lines = File.ReadAllLines(logFile);
            // Each line is matched on its ":level:message" ending, so whatever comes before the
            // level does not matter.
            Assert.Contains(lines, l => l.EndsWith(":info:held until the log file is known"));
            Assert.Contains(lines, l => l.EndsWith(":error:second line"));
        }

        [Fact]
        public void StoragePathIsEmptyWhenTheFolderCannotBeCreated()
        {
            string path = Utils.getStoragePath(WorkPath.eDetachedLocalStorage);
            Assert.True(Directory.Exists(path));
            Directory.Delete(path, true);
            // A file placed at the folder's own path makes creating that folder fail.
            File.WriteAllText(path, "a file where the folder belongs");
            try
            {
                Assert.Equal("", Utils.getStoragePath(WorkPath.eDetachedLocalStorage));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CleanupWorkingSetRemovesOnlyExpiredFiles()
        {
            string ws = Utils.getStoragePath(WorkPath.WorkingSet);
            string expired = Utils.CreateTempFileName("WorkingSet", "-old", Guid.NewGuid().ToString());
            string fresh = Utils.CreateTempFileName("WorkingSet", "-new", Guid.NewGuid().ToString());
            File.WriteAllText(expired, "x");
            File.WriteAllText(fresh, "x");
            // One day past the retention, set as both the creation and the write time, so the file
            // counts as expired whichever time the cleanup checks.
            DateTime old = DateTime.Now.AddDays(-(Settings.Instance.LogHistoryInDays + 1));
            File.SetCreationTime(expired, old);
            File.SetLastWriteTime(expired, old);

            Controller.CleanupWorkingSet();

            // Confirms the temporary name was made inside the working-set folder, so the deletion
            // it saw shows that the cleanup reached that folder.
            Assert.StartsWith(ws, expired);
            Assert.False(File.Exists(expired));
            Assert.True(File.Exists(fresh));
            File.Delete(fresh);
        }
    }
}
