/*
 * Runs a wildcard file-name search over a folder tree on a background thread and reports the
 * results through static events. ScanFiles starts a thread in SearchKicker. SearchKicker resets
 * the shared counters, runs the kernel32 walk on Windows NT or the Directory-based walk elsewhere,
 * and then raises ScanCompleted. Both walks recurse folder by folder, raise MatchFound for each
 * match and ScanProgress at most once per throttle interval, and add errors to a shared list
 * instead of throwing. The counters, the error list and the cancel flag are static and shared by
 * every scan; CancelScan sets the volatile flag, and the walks check it between entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace HexViewer
{
    public static partial class FindInFilesHelper
    {
        /// <summary>
        /// Set by CancelScan and cleared at the start of each scan; volatile so the worker thread
        /// sees a change made on another thread.
        /// </summary>
        static private volatile bool m_CancelRequest;
        /// <summary>
        /// Number of folder walks currently on the stack: each recursive call adds one on entry and
        /// removes one on exit, so it stays above zero while a walk is running.
        /// </summary>
        static private volatile int m_SearchInProgress;
        /// <summary>
        /// The same list instance is handed to ScanCompletedEventArgs, so the next scan clears its
        /// contents rather than creating a new list.
        /// </summary>
        static private List<Exception> m_Exceptions;
        static private DateTime m_ScanStartTime;
        static private int m_ScannedFiles;
        static private int m_MatchedFiles;
        /// <summary>
        /// Minimum milliseconds between two ScanProgress events; the static constructor sets it to
        /// 200.
        /// </summary>
        static private int m_ProgressThrottleTime;
        /// <summary>
        /// Time of the last ScanProgress event; each walk compares it with the throttle before
        /// raising another.
        /// </summary>
        static private DateTime m_LastProgressReportedTime;

        #region events

        public delegate void ScanCompletedRequestHandler(ScanCompletedEventArgs e);
        public delegate void MatchFoundRequestHandler(MatchFoundEventsArgs e);
        public delegate void ScanProgressRequestHandler(SearchFileProgressEventArgs e);

        #endregion

        static FindInFilesHelper()
        {
            m_CancelRequest = false;
            m_SearchInProgress = 0;
            m_Exceptions = new List<Exception>();
            m_ScanStartTime = System.DateTime.Now;
            m_ScannedFiles = 0;
            m_MatchedFiles = 0;
            m_ProgressThrottleTime = 200;
            m_LastProgressReportedTime = DateTime.Now;
        }

        /// <summary>
        /// Only sets the flag; the running walk stops at its next check, and SearchKicker then
        /// reports UserCancel.
        /// </summary>
        static public void CancelScan()
        {
            m_CancelRequest = true;
        }

        static public Boolean IsCancelRequested()
        {
            return m_CancelRequest;
        }

        /// <summary>
        /// Returns at once: the scan runs on a new thread, and its results arrive only through the
        /// events, which are raised on that thread.
        /// </summary>
        static public void ScanFiles(string Path, string Mask, bool IncludeSubfolders, bool ScanADS)
        {
            // See this link:
            // http://www.codeproject.com/Tips/95019/Passing-Parameters-to-Threads-in-C.aspx
            ParameterizedThreadStart start = new ParameterizedThreadStart(SearchKicker);
            Thread thread = new Thread(start);
            // The four arguments are packed in the order SearchKicker unpacks them: path, mask,
            // subfolder flag, stream flag.
            thread.Start(new object[] { Path, Mask, IncludeSubfolders, ScanADS });
        }

        /// <summary>
        /// Reads the walk counter, which drops back to zero when the outermost walk returns.
        /// </summary>
        static public bool ScanInProgress
        {
            get { return (m_SearchInProgress > 0); }
        }

        /// <summary>
        /// Entry point of the worker thread; it clears the counters and the error list before the
        /// scan and raises ScanCompleted after it, also when an error stops the scan.
        /// </summary>
        static private void SearchKicker(Object parameters)
        {
            try
            {
                // Reset the cancel flag
                m_CancelRequest = false;

                // Initialize member variables
                m_Exceptions.Clear();
                m_ScannedFiles = 0;
                m_MatchedFiles = 0;
                m_ScanStartTime = System.DateTime.Now;

                // Do the actual work here
                if (parameters is object[])
                {
                    // Reached only when the argument is an object array; any other argument ends
                    // the thread without scanning and without raising ScanCompleted.
                    object[] parameterArray;

                    parameterArray = (object[])parameters;
                    // kernel32's FindFirstFile exists only on Windows; elsewhere the managed walk runs.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        ScanFilesWithinThreadUsingAPIs((string)parameterArray[0], (string)parameterArray[1], (Boolean)parameterArray[2], (Boolean)parameterArray[3]);
                    else
                        ScanFilesWithinThread((string)parameterArray[0], (string)parameterArray[1], (Boolean)parameterArray[2], (Boolean)parameterArray[3]);
                    // The flag is read after the walk has returned, so a cancel that arrives
                    // during the last folder still reports UserCancel.
                    if (m_CancelRequest)
                    {
                        OnScanCompleted(ScanCompletionStyle.UserCancel);
                    } 
                    else
                    {
                        OnScanCompleted(ScanCompletionStyle.Normal);
                    }
                }
            }
            catch (System.Exception e)
            {
                // An error that stops the scan ends it as a finished one: no folder stays counted
                // as running, and the error is reported with the others. A ScanCompleted handler
                // that fails again is not retried.
                m_SearchInProgress = 0;
                m_Exceptions.Add(e);
                try
                {
                    OnScanCompleted(ScanCompletionStyle.Normal);
                }
                catch (System.Exception)
                {
                }
            }
        }


        /// <summary>
        /// Walks one folder with FindFirstFile/FindNextFile; it recurses into each subfolder as
        /// soon as it meets it, depth-first, before going on with the rest of the current folder.
        /// </summary>
        static public void ScanFilesWithinThreadUsingAPIs(string Path, string Mask, bool IncludeSubfolders, bool ScanADS)
        {
            IntPtr InvalidHandleValue = new IntPtr(-1);

            // Check if cancel was requested
            if (m_CancelRequest)
            {
                // Returns before the counter increment, so the matching decrement at the end is
                // skipped as well.
                return;
            }

            // We just added a new thread
            m_SearchInProgress++;

            // Need to check if we need to add a \\?\ prefix to allow for globalization
            if (!Path.StartsWith(@"\\?\"))
            {
                // The \\?\ prefix lets the API accept paths longer than MAX_PATH; \\server\share
                // becomes \\?\UNC\server\share\ and C:\data becomes \\?\C:\data\.
                if (Path.StartsWith(@"\\"))
                {
                    Path = @"\\?\UNC\" + Path.Substring(2) + (Path.EndsWith(@"\") ? "" : @"\");
                }
                else
                {
                    Path = @"\\?\" + Path + (Path.EndsWith(@"\") ? "" : @"\");
                }
            }

            // Need to make sure to add a trailing slash if one doesn't exist
            if (!Path.EndsWith(@"\"))
            {
                // Covers a path that already had the \\?\ prefix but no trailing separator.
                Path = Path + @"\";
            }

            // Start file enumeration
            WIN32_FIND_DATA win32FindData;
            // Appending * lists every entry; the mask is applied later by IsMatchRegex, so
            // subfolders are found whatever the mask is.
            SafeFindHandle hFile = FindFirstFile(Path + @"*", out win32FindData);
            if (!hFile.IsInvalid)
            {
                do
                {
                    if ((win32FindData.dwFileAttributes & FileAttributes.Directory) != 0)
                    {
                        // Skips the entries for the folder itself and its parent, which would
                        // otherwise recurse without end.
                        if (win32FindData.cFileName != "." && win32FindData.cFileName != "..")
                        {
                            if (m_CancelRequest)
                            {
                                break;
                            }

                            // this is the folder we care about
                            if (IncludeSubfolders)
                            {
                                // The child path already carries the prefix and ends in a
                                // separator, so the recursive call leaves it as it is.
                                ScanFilesWithinThreadUsingAPIs(Path + win32FindData.cFileName + @"\", Mask, IncludeSubfolders, ScanADS);
                            }
                        }
                    }
                    else
                    {
                        // Every file counts as scanned, whether or not its name matches.
                        ++m_ScannedFiles;

                        if (IsMatchRegex(win32FindData.cFileName, Mask))
                        {
                            if (m_CancelRequest)
                            {
                                break;
                            }

                            ++m_MatchedFiles;
                            // The location is 0 because only the name is matched, not the file's
                            // content.
                            OnMatchFound(Path + win32FindData.cFileName, (Int64)0, win32FindData);
                            if (ScanADS)
                            {
                                // Streams are examined only for files whose name matched.
                                ScanStreams(Path + win32FindData.cFileName, win32FindData);
                            }
                            if (m_CancelRequest)
                            {
                                break;
                            }
                        }

                        // This is the file we might care about
                        if (System.DateTime.Now.Subtract(m_LastProgressReportedTime).TotalMilliseconds
                            > m_ProgressThrottleTime)
                        {
                            // With the 200 ms throttle, a file checked 150 ms after the last
                            // report raises no event; one checked at 250 ms raises one and
                            // restarts the interval.
                            m_LastProgressReportedTime = System.DateTime.Now;
                            // Progress carries the bare name, not the full path.
                            OnScanProgress(win32FindData.cFileName, m_ScannedFiles, m_MatchedFiles);
                        }

                        if (m_CancelRequest)
                        {
                            break;
                        }
                    }
                }
                while (FindNextFile(hFile, out win32FindData));
            }
            else
            {
                // Read straight after the failed FindFirstFile so the code belongs to that call;
                // an unreadable folder is recorded and the walk goes on with its siblings.
                int hr = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                System.ComponentModel.Win32Exception e = new System.ComponentModel.Win32Exception(hr);
                if (Path.StartsWith(@"\\?\"))
                {
                    // Strips the four-character \\?\ prefix; for a UNC folder the UNC\ part
                    // remains, as in UNC\server\share\.
                    e.Source = Path.Substring(4, Path.Length - 4);
                }
                else
                {
                    e.Source = Path;
                }
                m_Exceptions.Add(e);
            }

            // This folder is done
            m_SearchInProgress--;
        }

        /// <summary>
        /// Reports each alternate data stream of a matching file as a match of its own,
        /// "file:stream:$DATA"; a file whose streams cannot be listed adds one error.
        /// </summary>
        static private void ScanStreams(string FileName, WIN32_FIND_DATA findFileInfo)
        {
            try
            {
                foreach (SyveNor.StreamInfo stream in SyveNor.ADS.GetStreams(FileName))
                {
                    // Only alternate streams are reported, since the main stream was already
                    // reported as the file itself.
                    if (stream.Type == SyveNor.FileStreamType.Alternate)
                    {
                        OnMatchFound(FileName + stream.Name, (Int64)0, findFileInfo);
                    }
                }
            }
            catch (Exception e)
            {
                // Streams reported before the failure are not withdrawn.
                m_Exceptions.Add(e);
            }
        }

        /// <summary>
        /// Escapes the mask, then turns the escaped ? into . and the escaped * into .*, anchored
        /// and case-insensitive: *.t?t gives ^.*\.t.t$, which matches Notes.TXT but not
        /// notes.txt.bak. A mask with no wildcards must equal the whole name.
        /// </summary>
        private static bool IsMatchRegex(string str, string mask)
        {
            string wildcard_q_escape = System.Text.RegularExpressions.Regex.Escape("?");
            string wildcard_star_escape = System.Text.RegularExpressions.Regex.Escape("*");
            mask = System.Text.RegularExpressions.Regex.Escape(mask);
            mask = mask.Replace(wildcard_q_escape, ".");
            mask = "^" + mask.Replace(wildcard_star_escape, ".*") + "$";
            // A new Regex is built on every call, once per file checked.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(mask, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return regex.IsMatch(str);
        }

        /// <summary>
        /// Managed walk: reports the matching files of the folder first, then recurses into its
        /// subfolders one after another.
        /// </summary>
        static public void ScanFilesWithinThread(string Path, string Mask, bool IncludeSubfolders, bool ScanADS)
        {
            // Starts empty so that a failed GetFiles leaves nothing to loop over and the walk
            // still goes on to the subfolders.
            string[] Files = new string[0];

            // We just added a new thread
            m_SearchInProgress++;

            try
            {
                // Filtering is left to Directory.GetFiles and its own wildcard rules, not
                // IsMatchRegex.
                Files = Directory.GetFiles(Path, Mask, System.IO.SearchOption.TopDirectoryOnly);
            }
            catch (Exception e)
            {
                m_Exceptions.Add(e);
            }

            foreach (string FileName in Files)
            {
                // Update count
                ++m_ScannedFiles;

                // Directory.GetFiles listed only the files that match the mask
                ++m_MatchedFiles;
                // An empty find record is passed, so handlers get no attributes, times or size
                // from this walk.
                OnMatchFound(FileName, (Int64)0, new WIN32_FIND_DATA());

                if (System.DateTime.Now.Subtract(m_LastProgressReportedTime).TotalMilliseconds
                    > m_ProgressThrottleTime)
                {
                    m_LastProgressReportedTime = System.DateTime.Now;
                    OnScanProgress(FileName, m_ScannedFiles, m_MatchedFiles);
                }

                // Cancel ends the file loop; the subfolder loop below checks the flag again before
                // each folder.
                if (m_CancelRequest)
                {
                    break;
                }
            }

            if (IncludeSubfolders)
            {
                string[] Directories = new string[0];

                try
                {
                    // Lists every subfolder, regardless of the mask.
                    Directories = Directory.GetDirectories(Path);
                }
                catch (Exception e)
                {
                    m_Exceptions.Add(e);
                }

                foreach (string Directory in Directories)
                {
                    if (m_CancelRequest)
                    {
                        break;
                    }

                    ScanFilesWithinThread(Directory, Mask, IncludeSubfolders, ScanADS);
                }
            }

            // This thread is done
            m_SearchInProgress--;
        }

        #region scan events
        static public event ScanCompletedRequestHandler ScanCompleted;
        /// <summary>
        /// Raised once per scan from SearchKicker on the worker thread; the arguments carry the
        /// shared error list, the time since m_ScanStartTime and the scanned count, not the matched
        /// count.
        /// </summary>
        static public void OnScanCompleted(ScanCompletionStyle CompletionStyle)
        {
            if (ScanCompleted != null)
            {
                ScanCompletedEventArgs args = new ScanCompletedEventArgs(m_Exceptions,
                                                                         CompletionStyle,
                                                                         m_ScanStartTime,
                                                                         m_ScannedFiles);
                ScanCompleted(args);
            }
        }

        static public event MatchFoundRequestHandler MatchFound;
        /// <summary>
        /// LocationFound is passed through unchanged; every caller here passes 0.
        /// </summary>
        static public void OnMatchFound(string FileName, Int64 LocationFound, WIN32_FIND_DATA findFileInfo)
        {
            if (MatchFound != null)
            {
                MatchFoundEventsArgs args = new MatchFoundEventsArgs(FileName, LocationFound, findFileInfo);

                // Checked after the arguments are built but before handlers run, so no match, not
                // even a stream match, is delivered once cancel has been requested.
                if (IsCancelRequested())
                {
                    return;
                }

                MatchFound(args);
            }
        }

        static public event ScanProgressRequestHandler ScanProgress;
        /// <summary>
        /// The walks call this only after the throttle interval has passed; handlers run on the
        /// worker thread.
        /// </summary>
        static public void OnScanProgress(string FileName, Int32 ScannedFiles, int MatchedFiles)
        {
            if (ScanProgress != null)
            {
                SearchFileProgressEventArgs args = new SearchFileProgressEventArgs(FileName, ScannedFiles, MatchedFiles);
                ScanProgress(args);
            }
        }
        #endregion
    }
}
