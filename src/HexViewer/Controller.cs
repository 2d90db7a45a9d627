using Common_Globalization;
using LogServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace HexViewer
{
    /// <summary>
    /// Used to expose global public controls for an application. The application initializes it's primary controls and then exposes them to the library. This allows the
    /// library to managed the GUI and/or Log of the application
    /// </summary>
    static class Controller
    {
        public static string ApplicationName = SyveNor.Utils.AssemblyProduct;
        public static FormMain MainGuiForm = null;
        static CommonGlobalization m_CG;
        public static CommonGlobalization CG
        {
            get
            {
                return Common_Globalization.CommonGlobalization.Instance;
            }
        }

        /// <summary>
        /// One recorded debug event; a value type, so copies taken from the queue are independent
        /// of it.
        /// </summary>
        public struct DebugEventProperties
        {
            public DateTime timestamp;          // Date/time when the event was recorded
            public string Description;
        }

        // Queue to keep track of DebugEvents
        public static Queue<DebugEventProperties> DebugEvents = new Queue<DebugEventProperties>();

        /// <summary>
        /// Records a debug event, storing it into a list of debug events and purging this list, when it has historically too many entries, this is done to prevent that the application consumes too much memory.
        /// </summary>
        /// <param name="Message"></param>
        public static void RecordEvent(string Message)
        {

            // The cap check happens before enqueue and outside the lock, so the queue can briefly
            // hold 402 entries; it settles at 401 after the first trim, not 400.
            if (DebugEvents.Count > 400)
            {
                // Automaically remove stale record
                DebugEvents.Dequeue();
            }

            // Record the event in the log
            DebugEventProperties evTemp;
            evTemp = new DebugEventProperties();
            evTemp.timestamp = System.DateTime.Now;
            evTemp.Description = Message;

            // Only the enqueue is synchronized on the queue's SyncRoot; readers that enumerate
            // DebugEvents should take the same lock.
            lock (((System.Collections.ICollection)DebugEvents).SyncRoot)
            {
                DebugEvents.Enqueue(evTemp);
            }

        }


        private static bool m_ForcedClosing = false;
        public static bool ForcedClosing
        {
            get { return m_ForcedClosing; }
            set { m_ForcedClosing = value; }
        
        }

        /// <summary>
        /// Cleanup temporary files, all files matching the current guid received on start-up.
        /// </summary>
        public static void CleanupOnExit(string GUID)
        {
            // A null or empty GUID would make the pattern ".*" and match almost every file in the
            // working set, so nothing is deleted in that case.
            if (string.IsNullOrEmpty(GUID))
            {
                return;
            }

            string ws1 = SyveNor.Utils.getStoragePath(SyveNor.WorkPath.WorkingSet);
            try
            {
                
                // Load the directory info for the Working Set, delete each file that meets the GUID in the name
                DirectoryInfo d = new DirectoryInfo(ws1);

                // Only files whose name before the final extension equals the GUID are matched, in
                // the working set folder and all its subfolders.
                foreach (FileInfo myFile in d.GetFiles(GUID + ".*", SearchOption.AllDirectories))
                {

                    LogServices.Log.LogThis(string.Format("Deleting tmp file: '{0}' because of closing.", myFile.FullName), eloglevel.info);
                    // Each delete is guarded separately so a file that is locked or already gone
                    // does not stop the rest of the cleanup.
                    try
                    {
                        myFile.Delete();
                    }
                    catch (Exception ex)
                    {
                        if (Settings.Instance.VerboseLogging)
                            Log.LogThis(string.Format("Error cleaning temp file '{0}': {1}", myFile.FullName, ex.Message), eloglevel.info);
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing working set folder lands here; failures are logged only when verbose
                // logging is on.
                if (Settings.Instance.VerboseLogging)
                    Log.LogThis("Error cleaning temp files: " + ex.Message, eloglevel.info);
            }
        }

        /// <summary>
        /// Cleanup temporary files, any file older than the configured history will be removed.
        /// </summary>
        public static void CleanupWorkingSet()
        {

            string ws1 = SyveNor.Utils.getStoragePath(SyveNor.WorkPath.WorkingSet);
            try
            {
                // Load the directory info for the Working Set, delete each file that is older than the configured history
                DirectoryInfo d = new DirectoryInfo(ws1);

                // Every file in the working set and its subfolders is checked, whatever GUID it
                // carries, so this also removes leftovers from earlier sessions.
                foreach (FileInfo myFile in d.GetFiles("*.*", SearchOption.AllDirectories))
                {

                    DateTime dt = myFile.CreationTime;
                    // Temporary files share the log retention setting. Example: a file created 10
                    // days ago with a history of 7 days expired 3 days ago and is deleted.
                    dt = dt.AddDays(Convert.ToDouble(Settings.Instance.LogHistoryInDays));
                    // A negative difference means the expiry moment is already past; with a
                    // history of 0 every existing file qualifies.
                    if (dt.Subtract(DateTime.Now).TotalSeconds < 0)
                    {
                        LogServices.Log.LogThis(string.Format("Deleting tmp file: '{0}' because is older than {1} days.", myFile.FullName, Settings.Instance.LogHistoryInDays), eloglevel.info);
                        try
                        {
                            myFile.Delete();
                        }
                        catch (Exception ex)
                        {
                            if (Settings.Instance.VerboseLogging)
                                Log.LogThis(string.Format("Error cleaning temp file '{0}': {1}", myFile.FullName, ex.Message), eloglevel.info);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (Settings.Instance.VerboseLogging)
                    Log.LogThis("Error cleaning temp files: " + ex.Message, eloglevel.info);
            }

        }

        public static void CleanupLogFiles()
        {
            try
            {
                // Flushing first writes buffered entries out before old log files are enumerated
                // and deleted.
                LogServices.Log.Flush();
                // Only the top level of the log folder is scanned; subfolders are left untouched.
                string[] LogFiles = System.IO.Directory.GetFiles(SyveNor.Utils.getStoragePath(SyveNor.WorkPath.Log));
                for (int i = 0; i < LogFiles.Length; i++)
                {

                    DateTime dt = System.IO.File.GetCreationTime(LogFiles[i]);
                    dt = dt.AddDays(Convert.ToDouble(Settings.Instance.LogHistoryInDays));
                    if (dt.Subtract(System.DateTime.Now).TotalSeconds < 0)
                    {
                        LogServices.Log.LogThis(string.Format("Deleting log file: '{0}' because is older than {1} days.", LogFiles[i], Settings.Instance.LogHistoryInDays), eloglevel.info);
                        System.IO.File.Delete(LogFiles[i]);
                    }
                }
            }
            catch
            {
            }
        }


        public static void InitialzeLog()
        {
            string LogPath = SyveNor.Utils.getStoragePath(SyveNor.WorkPath.Log);

            // The log folder must exist before the log file path inside it is assigned.
            if (!System.IO.Directory.Exists(LogPath))
            {
                System.IO.Directory.CreateDirectory(LogPath);
            }

            Log LocalLog = new LogServices.Log();
            LocalLog.Init();

            // The file name carries the start date, e.g. a start on 5 March 2024 gives
            // "<ApplicationName>_Log20240305.txt"; a session running past midnight keeps writing
            // to this file.
            LogServices.Log.LogPath = Path.Combine(LogPath, ApplicationName + "_Log" + System.DateTime.Now.ToString("yyyyMMdd") + ".txt");
            LogServices.Log.Profile = LogServices.elogprofile.primary;
            LogServices.Log.ProcessName = "IMAP-Agent";
            LogServices.Log.LogLevel = LogServices.eloglevel.info;
            LogServices.Log.LogWhere = LogServices.elogwhere.file;
            LogServices.Log.LogName = Path.Combine(LogPath, ApplicationName + "_Log" + System.DateTime.Now.ToString("yyyyMMdd") + ".txt");
            LogServices.Log.LogQuotaFormat = LogServices.elogquotaformat.kbytes;
            // With the quota format set to kbytes, this limit is read as 2000 KB.
            LogServices.Log.LogSizeMax = 2000;
            LogServices.Log.LogPeriod = LogServices.elogperiod.none;
            LogServices.Log.LogNameFormat = LogServices.elognameformat.NameDate;
            // The header line marks each application start in the log, followed by the product
            // version.
            LogServices.Log.LogHeader(ApplicationName + " " + Application.ProductVersion + " Start", LogServices.elogheaderlevel.Level1);
        }
    }

}
