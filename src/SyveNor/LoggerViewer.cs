/*
 * Shows a text log file as rows in a fast object list view, and reloads only the bytes added since
 * the last read when the same file is refreshed. Setting ViewedFile calls threadSafeRefresh, which
 * moves to the UI thread, resolves the path, and either rebuilds the line list through
 * ServerFileHelper.ReadLogFile or appends to it through ReadAddedLinesOfLogFile. ApplyFilter then
 * binds the view to all lines or to the filtered subset. With Autorefresh on, a FileSystemWatcher
 * on the file's size only raises a flag, and the timer does the actual refresh on the UI thread.
 * Results are reported through the FileChanged and FilteredLinesChanged events, and the context
 * menu adds font, page setup, printing, copy and select-all, with font and margins saved in
 * HexViewer.Settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using BrightIdeasSoftware;
using System.IO;
using System.Windows.Forms;

using SyveNor;
using Common_Globalization;
namespace SyveNor
{
    /// <summary>
    /// The control owns two lists, all lines and the filtered lines, and always hands one of them
    /// to SetObjects directly, so the view shows that list itself rather than a separate copy.
    /// </summary>
    public class LoggerViewer : FastObjectListView
    {

        /// <summary>
        /// Set by the watcher callback on a worker thread and read by timer1_Tick on the UI thread;
        /// it is cleared only while the control is visible, so a change seen while hidden still
        /// refreshes once the control is shown.
        /// </summary>
        private bool m_RefreshRequested = false;
        /// <summary>
        /// When true, the application's own log is flushed before each read so that its pending
        /// lines are already in the file being shown.
        /// </summary>
        private bool m_FlushRequred = false;

        private bool m_UseRegExp = false;


        private bool m_Autorefresh = false;
        private System.IO.FileSystemWatcher m_watcher;
        /// <summary>
        /// Rooted path of the file last read. ReadLogFileSmartWay compares it with the requested
        /// path to choose between a full reload and an incremental read, and SetAutorefresh builds
        /// the watcher from it. It is empty until the first read.
        /// </summary>
        private string m_CurrentLogFile = "";

        /// <summary>
        /// Position reached in the file. It is set after a full read and passed by ref to
        /// ReadAddedLinesOfLogFile so each incremental read carries on from there. It is reset to 0
        /// when the view is cleared.
        /// </summary>
        private long m_LastStreamSize = 0;
        /// <summary>
        /// When true, each line is also split on PreparseSeparator at load time and stored in
        /// preParsedLine.
        /// </summary>
        private bool m_preparse = false;

        /// <summary>
        /// Every line read from the current file, in file order; FilteredloggerLines below holds
        /// the subset that ApplyFilter selects from it.
        /// </summary>
        List<RawListItem> loggerLines = new List<RawListItem>();
        List<RawListItem> FilteredloggerLines = new List<RawListItem>();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// When true, every ApplyFilter call scrolls the view to the last row so new lines stay in
        /// sight; LoggerViewer_ColumnClick turns it on and off.
        /// </summary>
        private bool AllowLastRowView = true;

        /// <summary>
        /// Together with lastColClicked, this tracks the direction of the first column's sort so
        /// LoggerViewer_ColumnClick can tell which end holds the newest rows.
        /// </summary>
        private bool FirstColSortAsc = true;
        private int lastColClicked = -1;
        private ListViewPrinter listViewPrinter1;
        private System.Windows.Forms.ToolStripMenuItem pageSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PrintPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PrintToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorForPrint;
        private System.Windows.Forms.ToolStripMenuItem FontToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorForFont;
        private System.Windows.Forms.FontDialog fontDialog1;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;




        /// <summary>
        /// Unlike the container constructor, this one leaves HideSelection as it is, does not load
        /// the saved logger font and does not call OnAutoRefreshChanged.
        /// </summary>
        public LoggerViewer()
        {
            InitializeComponent();

            this.FullRowSelect = true;
            this.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(LoggerViewer_ColumnClick);
            this.Resize += new System.EventHandler(LoggerViewer_Resize);
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.ContextMenuStrip = this.contextMenuStrip1;
            InitializePrinter();

        }

        /// <summary>
        /// Returns the live list itself, so the caller sees later reads and anything it changes
        /// shows up in the unfiltered view.
        /// </summary>
        public List<RawListItem> LoggerLines
        {
            get { return loggerLines; }
        }


        private char m_preparseSeparator = ',';
        /// <summary>
        /// Only affects lines read after it changes; lines already loaded keep the preParsedLine
        /// they were split into.
        /// </summary>
        public char PreparseSeparator
        {
            get { return m_preparseSeparator; }
            set { m_preparseSeparator = value; }
        }

        public bool Preparse
        {
            get { return m_preparse; }
            set { m_preparse = value; }
        }


        /// <summary>
        /// Adding itself to the container ties its disposal to the host's components.
        /// </summary>
        public LoggerViewer(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();

            this.FullRowSelect = true;

            this.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(LoggerViewer_ColumnClick);

            this.Resize += new System.EventHandler(LoggerViewer_Resize);

            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.HideSelection = false;
            this.ContextMenuStrip = this.contextMenuStrip1;
            // m_Autorefresh is still false here, so this disables the timer and makes sure no
            // watcher exists.
            OnAutoRefreshChanged();

            InitializePrinter();
            // If the saved font cannot be read, the control keeps its default font.
            try
            {
                this.Font = HexViewer.Settings.Instance.getLoggerFont();
            }
            catch { }

        }





        /// <summary>
        /// Lets the host turn a raw line into clipboard text. With no handler the text is used
        /// unchanged; with several handlers only the last one's return value counts, as with any
        /// multicast delegate.
        /// </summary>
        public delegate string ParseRawDataHandler(ParseForClipboardEventArgs e);
        public event ParseRawDataHandler ClipboardRawDataParser;

        protected virtual string ParseLieForClipboard(string sText)
        {
            if (ClipboardRawDataParser != null)
            {
                //call the registered instance
                ParseForClipboardEventArgs e = new ParseForClipboardEventArgs(sText);
                return ClipboardRawDataParser(e);
            }
            else
            {
                return sText;
            }
        }


        public delegate void FilterStatusChangedHandler(FilteredLinesChangedEventArgs e);
        public event FilterStatusChangedHandler FilteredLinesChanged;

        /// <summary>
        /// Raised by every ApplyFilter call, with the status text, whether a filter is active and
        /// the filtered line count.
        /// </summary>
        protected virtual void OnFilteredLinesChanged(string Description, bool isFilterApplied, int FilterLineCount)
        {
            if (FilteredLinesChanged != null)
            {
                //call the registered instance
                FilteredLinesChangedEventArgs e = new FilteredLinesChangedEventArgs(Description, isFilterApplied, FilterLineCount);
                FilteredLinesChanged(e);
            }
        }



        public delegate void FileChangedHandler(FileChangedEventArgs e);
        public event FileChangedHandler FileChanged;


        /// <summary>
        /// Raised after each full or incremental read, with the bytes read, the refresh time and
        /// the total line count.
        /// </summary>
        protected virtual void OnFileChanged(long Size, string SizeDescription, DateTime TimeStamp, string RefreshStatusDescription, int TotalLines, string TotalLinesDescription, string FileName)
        {
            if (FileChanged != null)
            {
                //call the registered instance
                FileChangedEventArgs e = new FileChangedEventArgs(Size, SizeDescription, TimeStamp, RefreshStatusDescription, TotalLines, TotalLinesDescription, FileName);
                FileChanged(e);
            }
        }





        private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.CopySelectionToClipboard();
        }

        /// <summary>
        /// Selects every row of whichever list is bound: all lines when Filter is empty, otherwise
        /// the filtered subset.
        /// </summary>
        private void selectAllToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (Filter.Length == 0)
            {
                this.SelectedObjects = loggerLines;
            }
            else
            {
                this.SelectedObjects = FilteredloggerLines;
            }
        }

        /// <summary>
        /// Stretches the last column over the remaining client width, and only when the view holds
        /// more than 100 rows. For example, a client width of 800 with other columns of 150 and 200
        /// gives the last column 450.
        /// </summary>
        private void LoggerViewer_Resize(object sender, System.EventArgs e)
        {
            if (this.Items.Count > 100)
            {
                int lastcol = this.Columns.Count;

                int totalwidthofothercolumns = 0;

                for (int i = 0; i < lastcol - 1; i++)
                {
                    totalwidthofothercolumns += this.Columns[i].Width;
                }

                this.Columns[lastcol - 1].Width = this.ClientSize.Width - totalwidthofothercolumns;

            }
        }


        /// <summary>
        /// Runs on the UI thread at the designer interval of 3000 ms and reads the file only when
        /// the watcher has flagged a size change. Errors are logged and not thrown, so a failed
        /// read does not stop later ticks.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (m_FlushRequred)
                {
                    LogServices.Log.Flush();
                }
                if (m_RefreshRequested && this.Visible == true)
                {
                    threadSafeRefresh();

                }
            }
            catch (Exception ex)
            {
                LogServices.Log.LogThis("LogViewer: Coudn't refresh view: " + ex.Message, LogServices.eloglevel.error);
            }
            finally
            {
                if (this.Visible == true)
                {
                    m_RefreshRequested = false;
                }
            }

        }




        /// <summary>
        /// Clicking the first column again flips the assumed direction and shows the newest row
        /// only when that direction is ascending. From the start, clicks on column 0 give
        /// AllowLastRowView true, then false, then true. A click on any other column turns it off.
        /// </summary>
        private void LoggerViewer_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            if (e.Column == 0) //time column
            {
                if (lastColClicked == 0)
                {
                    AllowLastRowView = !FirstColSortAsc;
                    FirstColSortAsc = !FirstColSortAsc;
                }
                else
                {
                    AllowLastRowView = true;
                }
            }
            else
            {
                AllowLastRowView = false;
            }


            lastColClicked = e.Column;

        }



        public bool FlushRequred
        {
            get
            {
                return m_FlushRequred;
            }
            set
            {
                m_FlushRequred = value;
            }
        }



        private string m_Filter = "";
        /// <summary>
        /// Setting this filters the lines already loaded again straight away; the file is not read
        /// again.
        /// </summary>
        public string Filter
        {
            get
            {
                return m_Filter;
            }
            set
            {
                m_Filter = value;
                ApplyFilter();
            }
        }

        /// <summary>
        /// Like Filter, this filters the loaded lines again at once.
        /// </summary>
        public bool UseRegExp
        {
            get
            {
                return m_UseRegExp;
            }
            set
            {
                m_UseRegExp = value;
                ApplyFilter();
            }
        }

        string m_ViewedFile = "";
        /// <summary>
        /// A non-empty value reads the file and then starts or stops watching according to
        /// Autorefresh. An empty value stops watching, forgets the file and its read position, and
        /// empties both lists.
        /// </summary>
        public string ViewedFile
        {
            get
            {
                return m_ViewedFile;
            }
            set
            {
                if (value.Length > 0)
                {
                    m_ViewedFile = value;
                    // When this runs on the UI thread, the read sets m_CurrentLogFile to the
                    // resolved path before OnAutoRefreshChanged builds the watcher from it, so the
                    // order of these two calls matters.
                    threadSafeRefresh();
                    OnAutoRefreshChanged();

                }
                else //desable in this case
                {
                    m_ViewedFile = value;


                    if (m_watcher != null)
                    {
                        m_watcher.EnableRaisingEvents = false;
                        m_watcher.Dispose();
                        m_watcher = null;
                    }

                    m_CurrentLogFile = "";
                    m_LastStreamSize = 0;

                    // Only disposes the watcher; m_Autorefresh keeps its value, so choosing
                    // another file later restarts watching.
                    SetAutorefresh(false);

                    // The view is unbound before the lists are cleared and then bound again to the
                    // now empty list.
                    this.SetObjects(null);
                    loggerLines.Clear();
                    FilteredloggerLines.Clear();
                    lock (((System.Collections.ICollection)loggerLines).SyncRoot)
                    {
                        this.SetObjects(loggerLines);

                    }
                }

            }
        }



        public bool Autorefresh
        {
            get
            {
                return m_Autorefresh;
            }
            set
            {
                m_Autorefresh = value;
                // Starts or stops both the timer and the watcher to match the new value.
                OnAutoRefreshChanged();
            }
        }


        /// <summary>
        /// Refreshes synchronously on the caller's thread, without the thread check that
        /// threadSafeRefresh makes.
        /// </summary>
        public void RefreshView()
        {
            if (m_FlushRequred)
            {
                LogServices.Log.Flush();
            }
            ReadLogFileSmartWay(m_ViewedFile);
            ApplyFilter();
        }



        private int m_MinRefreshTimeInMs = 3000;
        public int MinRefreshTimeInMs
        {
            get
            {
                return m_MinRefreshTimeInMs;
            }
            set
            {
                m_MinRefreshTimeInMs = value;
            }
        }

        /// <summary>
        /// Passed as the line limit to both ServerFileHelper read calls, which decide what the
        /// default -1 means.
        /// </summary>
        private int m_MaxLinesToShow = -1;
        public int MaxLinesToShow
        {
            get
            {
                return m_MaxLinesToShow;
            }
            set
            {
                m_MaxLinesToShow = value;
            }
        }

        private delegate void threadSafeRefreshDelegate();
        /// <summary>
        /// Does nothing while the parent is being disposed. When called off the UI thread it
        /// re-queues itself on the parent with BeginInvoke, but only once the parent's handle
        /// exists. Otherwise it reads and filters at once.
        /// </summary>
        private void threadSafeRefresh()
        {
            if (this.Parent != null && (this.Parent.IsDisposed || this.Parent.Disposing))
            {
                //the parent is going away, nothing to refresh
            }
            else if (this.Parent != null && this.Parent.InvokeRequired == true)
            {
                if (this.Parent.IsHandleCreated)
                {
                    threadSafeRefreshDelegate threadSafeRefreshdelg = new threadSafeRefreshDelegate(threadSafeRefresh);

                    this.Parent.BeginInvoke(threadSafeRefreshdelg);
                }
            }
            else
            {

                ReadLogFileSmartWay(ViewedFile);


                ApplyFilter();

            }
        }




        /// <summary>
        /// Watcher errors are only logged; the watcher is not recreated here.
        /// </summary>
        void m_watcher_Error(object sender, System.IO.ErrorEventArgs e)
        {
            LogServices.Log.LogThis("Watcher Error: " + e.GetException().Message, LogServices.eloglevel.info);
        }


        /// <summary>
        /// Runs on a watcher thread, so it only raises the flag and leaves reading and UI work to
        /// timer1_Tick.
        /// </summary>
        void m_watcher_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            m_RefreshRequested = true;

        }


        /// <summary>
        /// With true and a known file, any previous watcher is disposed first so watchers never
        /// pile up, and then a new one is created for that directory and file name. With true and
        /// no file, nothing changes. With false, the current watcher is stopped and released.
        /// </summary>
        private void SetAutorefresh(bool status)
        {
            if (status == true)
            {
                if (m_CurrentLogFile != null)
                {
                    if (m_CurrentLogFile.Length > 0)
                    {

                        string sDir = System.IO.Path.GetDirectoryName(m_CurrentLogFile);
                        string sFile = System.IO.Path.GetFileName(m_CurrentLogFile);
                        SetAutorefresh(false);


                        m_watcher = new System.IO.FileSystemWatcher(sDir, sFile);
                        m_watcher.EnableRaisingEvents = false;
                        // Only size changes are reported, so a write that leaves the length
                        // unchanged does not trigger a refresh.
                        m_watcher.NotifyFilter = System.IO.NotifyFilters.Size;
                        m_watcher.Changed += new System.IO.FileSystemEventHandler(m_watcher_Changed);

                        m_watcher.Error += new System.IO.ErrorEventHandler(m_watcher_Error);

                        // Events are enabled only after both handlers are attached, so no change
                        // goes unhandled.
                        m_watcher.EnableRaisingEvents = true;

                    }
                }
            }
            else
            {
                if (m_watcher != null)
                {
                    m_watcher.EnableRaisingEvents = false;
                    m_watcher.Dispose();
                    m_watcher = null;
                }
            }
        }

        private void OnAutoRefreshChanged()
        {
            // Guards against a null path; before any file is read the path is empty rather than
            // null, and the timer is still switched.
            if (m_CurrentLogFile == null) //this means no file to display is selected yet
            {
                return;
            }

            timer1.Enabled = m_Autorefresh;
            SetAutorefresh(m_Autorefresh);

        }

        /// <summary>
        /// Rebuilds the filtered list from scratch on every call. An invalid regular expression
        /// falls back to a case-insensitive substring search for the same text; for example, with
        /// UseRegExp on, "[err" matches any line containing "[ERR" in any case. Without regular
        /// expressions, "error" matches "Error: disk".
        /// </summary>
        private void ApplyFilter()
        {
            System.Text.RegularExpressions.Regex RE = null;
            if (m_UseRegExp == true)
            {
                try
                {
                    RE = new System.Text.RegularExpressions.Regex(m_Filter);
                }
                catch
                {
                    RE = null;
                }
            }

            if (m_Filter.Length > 0)
            {
                FilteredloggerLines.Clear();

                for (int i = 0; i < loggerLines.Count; i++)
                {
                    if (m_UseRegExp == true && RE != null)
                    {
                        if (RE.IsMatch(loggerLines[i].unParsedLine))
                        {
                            FilteredloggerLines.Add(loggerLines[i]);
                        }
                    }
                    else
                    {
                        if (loggerLines[i].unParsedLine.ToUpper().Contains(m_Filter.ToUpper()))
                        {
                            FilteredloggerLines.Add(loggerLines[i]);

                        }
                    }
                }


                lock (((System.Collections.ICollection)FilteredloggerLines).SyncRoot)
                {
                    this.SetObjects(FilteredloggerLines);
                }
                // After rebinding, the view jumps to the last row while tailing, or to the top
                // after a first-column sort that put the newest rows first; in any other case the
                // scroll position is left alone.
                if (AllowLastRowView == true)
                {
                    this.TopItemIndex = FilteredloggerLines.Count - 1;
                }
                else
                {
                    if (lastColClicked == 0)
                    {
                        if (this.Items.Count > 0)
                        {
                            this.TopItemIndex = 0;
                        }

                    }

                }


                // The "###,##0" format groups thousands and still prints a zero: 1234 gives
                // "1,234" with the current culture's separator, and 0 gives "0".
                OnFilteredLinesChanged(CommonGlobalization.Instance.Translate("Filtered Lines:") + " " + FilteredloggerLines.Count.ToString("###,##0"), true, FilteredloggerLines.Count);



            }
            else
            {
                lock (((System.Collections.ICollection)loggerLines).SyncRoot)
                {
                    this.SetObjects(loggerLines);
                }

                if (AllowLastRowView == true)
                {
                    this.TopItemIndex = loggerLines.Count - 1;
                }
                else
                {
                    if (lastColClicked == 0)
                    {
                        if (this.Items.Count > 0)
                        {
                            this.TopItemIndex = 0;
                        }

                    }

                }

                OnFilteredLinesChanged(CommonGlobalization.Instance.Translate("No filter applied"), false, FilteredloggerLines.Count);
            }
        }

        /// <summary>
        /// LineNumber is 1-based, so the search starts at the line above it (index LineNumber-2)
        /// and walks back to the first line. It returns the trimmed field itemNo of the first line
        /// whose field is not empty. For example, with LineNumber 5, itemNo 1 and ',', index 3
        /// "a,,c" is skipped and index 2 "a,b ,c" gives "b". A LineNumber below 2 has no earlier
        /// line and gives "", as does an exception, which is logged.
        /// </summary>
        public string GetFirstNonEmpty(int LineNumber, int itemNo, char separator)
        {
            if (LineNumber < 2)
            {
                LogServices.Log.LogThis("Serious Error: GetFirstNonEmpty: LineNumber=" + LineNumber.ToString(), LogServices.eloglevel.info);
                return "";
            }
            try
            {
                for (int i = LineNumber - 2; i >= 0; i--)
                {
                    string[] smaller = loggerLines[i].unParsedLine.Split(separator);
                    if (smaller.Length > itemNo)
                    {
                        // The length is tested before trimming, so a field of spaces alone is
                        // returned as "".
                        if (smaller[itemNo].Length > 0)
                        {
                            return smaller[itemNo].Trim();
                        }
                    }

                }
            }
            catch (Exception ex2)
            {
                LogServices.Log.LogThis("Serious Error: GetFirstNonEmpty: LineNumber=" + LineNumber.ToString() + "; loggerLines.Count=" + loggerLines.Count.ToString() + "; Message=" + ex2.Message, LogServices.eloglevel.error);
                LogServices.Log.LogThis("Serious Error: GetFirstNonEmpty: itemNo=" + itemNo.ToString() + "; CallStack=" + ex2.StackTrace, LogServices.eloglevel.error);
            }

            return "";
        }



        /// <summary>
        /// Full reload: empties the line list, resolves a relative name against the application
        /// log's directory, reads the whole file through ReadLogCallBack, records the stream size
        /// for later incremental reads and raises FileChanged.
        /// </summary>
        private void ReadLogFileNew(string sFileName)
        {
            long bytesread = 0;
            string logSizeDescription = "";
            DateTime refreshtime = System.DateTime.Now;
            string refreshstatusdescription = "";
            long newlogStreamSize = 0;
            int totalLines = 0;
            string TotalLinesDescription = "";

            loggerLines.Clear();



            if (!Path.IsPathRooted(sFileName))  //this is a relative path, rather than a full path
            {
                sFileName = Path.GetDirectoryName(LogServices.Log.LogPath) + "\\" + sFileName;
            }

            // The resolved path is stored before reading, so the next refresh of the same file
            // goes through the incremental path.
            m_CurrentLogFile = sFileName;
            ServerFileHelper.ReadLogFile(sFileName, m_MaxLinesToShow, 100, out bytesread, out newlogStreamSize, ReadLogCallBack);
            m_LastStreamSize = newlogStreamSize;
            logSizeDescription = CommonGlobalization.Instance.Translate("File Size:") + " " + bytesread.ToString("###,##0") + " " + CommonGlobalization.Instance.Translate("Bytes");
            refreshtime = System.DateTime.Now;
            if (m_Autorefresh == true)
            {
                refreshstatusdescription = "Auto-Refreshed at:" + refreshtime.ToString(); 
            }
            else
            {
                refreshstatusdescription = "Refreshed at:" + refreshtime.ToString();
            }

            totalLines = loggerLines.Count;
            TotalLinesDescription = "Total Number Of Lines: " + loggerLines.Count.ToString("###,##0");

            OnFileChanged(bytesread, logSizeDescription, refreshtime, refreshstatusdescription, totalLines, TotalLinesDescription, sFileName);


        }


        /// <summary>
        /// Incremental batches number their rows from zero, so each one is shifted by the line
        /// count held when the batch arrives. For example, with 250 lines loaded, rows 0 to 9 of a
        /// batch become 250 to 259.
        /// </summary>
        private void ReadLogCallBackForPartial(System.Collections.Generic.List<RawListItem> RawList, bool Completed, Exception ex)
        {
            int lineOffsetNumber = loggerLines.Count; //batch lines are always from the beginning, and hence the row number starts at zero

            foreach (RawListItem item in RawList)
            {
                RawListItem rli = item;
                rli.RowNumber = item.RowNumber+lineOffsetNumber;
                if (m_preparse == true)
                {
                    rli.preParsedLine = item.unParsedLine.Split(m_preparseSeparator);
                }
                loggerLines.Add(rli);
            }
            
        }



        /// <summary>
        /// Used for full reads, where rows keep the numbers the helper gave them because the list
        /// starts empty.
        /// </summary>
        private void ReadLogCallBack(System.Collections.Generic.List<RawListItem> RawList, bool Completed, Exception ex)
        {
            foreach (RawListItem item in RawList)
            {
                if (m_preparse == true)
                {
                    RawListItem rli = item;
                    rli.preParsedLine = item.unParsedLine.Split(m_preparseSeparator);
                    loggerLines.Add(rli);
                }
                else
                {
                    loggerLines.Add(item);
                }
            }
        }



        private void ReadLogFile(string sFileName)
        {
            ReadLogFileNew(sFileName);


            return;

        }


        /// <summary>
        /// Incremental read: keeps the loaded lines, lets the helper continue from m_LastStreamSize
        /// and update it by ref, appends through ReadLogCallBackForPartial and raises FileChanged
        /// with the new totals.
        /// </summary>
        private void ReadLogFileRecentLinesNew(string sFileName)
        {
            long bytesread = 0;
            string logSizeDescription = "";
            DateTime refreshtime = System.DateTime.Now;
            string refreshstatusdescription = "";
            long newlogStreamSize = 0;
            int totalLines = 0;
            string TotalLinesDescription = "";

            if (!Path.IsPathRooted(sFileName))  //this is a relative path, rather than a full path
            {
                sFileName = Path.GetDirectoryName(LogServices.Log.LogPath) + "\\" + sFileName;
            }
            m_CurrentLogFile = sFileName;

            {
                ServerFileHelper.ReadAddedLinesOfLogFile(sFileName, m_MaxLinesToShow, 100, out bytesread, out newlogStreamSize, ref m_LastStreamSize, ReadLogCallBackForPartial);
                logSizeDescription = "File Size: " + bytesread.ToString("###,##0") + " bytes";
                refreshtime = System.DateTime.Now;
                if (m_Autorefresh == true)
                {
                    refreshstatusdescription = "Auto-Refreshed at:" + refreshtime.ToString();
                }
                else
                {
                    refreshstatusdescription = "Refreshed at:" + refreshtime.ToString();
                }

                totalLines = loggerLines.Count;
                TotalLinesDescription = "Total Number Of Lines: " + loggerLines.Count.ToString("###,##0");

                OnFileChanged(bytesread, logSizeDescription, refreshtime, refreshstatusdescription, totalLines, TotalLinesDescription, sFileName);


            }

        }

        private void ReadLogFileRecentLines(string sFileName)
        {
            ReadLogFileRecentLinesNew(sFileName);

        }


        private void ReadLogFileSmartWay(string FileName)
        {
            // A name that is not rooted is taken as relative to the directory of the application's own
            // log. For example, "old.log" becomes "<log dir>\old.log".
            if (!Path.IsPathRooted(FileName))  //this is a relative path, rather than a full path
            {
                FileName = Path.GetDirectoryName(LogServices.Log.LogPath) + "\\" + FileName;
            }

            {
                // The same resolved path as the last read gets only its new lines; any other path
                // is reloaded in full. For example, a first view of a.log reads it whole, later
                // refreshes add only its new lines, and switching to b.log clears and rereads.
                if (m_CurrentLogFile == FileName)
                {
                    ReadLogFileRecentLines(FileName);
                }
                else
                {
                    ReadLogFile(FileName);
                }
            }

        }



        /// <summary>
        /// Raised just before the context menu shows, with the menu strip, so the host can add or
        /// adjust items.
        /// </summary>
        public delegate void ContectMenuOpenHandler(ContectMenuOpenEventArgs e);
        public event ContectMenuOpenHandler OnContextMenuOpen;

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (OnContextMenuOpen != null)
            {
                //call the registered instance
                ContectMenuOpenEventArgs ea = new ContectMenuOpenEventArgs(this.contextMenuStrip1);
                OnContextMenuOpen(ea);
            }
        }


        #region INITIALIZATION OF THE PRINTER COMPONENT

        private void FontToolStripMenuItem_Click(object sender, EventArgs e)
        {

            ShowFontDialog();
        }


        /// <summary>
        /// The dialog opens with the saved font; if that font cannot be read, the dialog's own
        /// default is used. On OK the chosen font is saved and applied to the control.
        /// </summary>
        public void ShowFontDialog()
        {

            try
            {
                fontDialog1.Font = HexViewer.Settings.Instance.getLoggerFont();
            }
            catch
            {
            }


            if (fontDialog1.ShowDialog() == DialogResult.OK)
            {
                HexViewer.Settings.Instance.setLoggerFont(fontDialog1.Font);

                this.Font = fontDialog1.Font;
            }
        }




        /// <summary>
        /// Sets the printed header and footer text and the saved margins, then applies the block
        /// formats. The view is attached to the printer last, once its formatting is in place.
        /// </summary>
        void InitializePrinter()
        {
            this.listViewPrinter1.Header = "\t'" + System.Windows.Forms.Application.ProductName + "' Log Report";
            this.listViewPrinter1.Footer = "{1:f}\t\tPages #{0}";
            this.listViewPrinter1.IsListHeaderOnEachPage = true;

            int leftmargin = HexViewer.Settings.Instance.PagePrintPageSetupLeftMargin;
            int rightmargin = HexViewer.Settings.Instance.PagePrintPageSetupRightMargin;
            int topmargin = HexViewer.Settings.Instance.PagePrintPageSetupTopMargin;
            int bottommargin = HexViewer.Settings.Instance.PagePrintPageSetupBottomMargin;
            bool Landscape = HexViewer.Settings.Instance.PagePrintPageSetupLanscape;

            // Linking the dialog to the printer makes margin changes act on the printer's own page
            // settings.
            pageSetupDialog1.Document = this.listViewPrinter1;
            // Page settings cannot be read while no printer is installed (Mono throws), so the
            // saved margins are then left to PageSetup.
            if (this.listViewPrinter1.PrinterSettings.IsValid)
            {
                this.pageSetupDialog1.PageSettings.Margins.Left = leftmargin;
                this.pageSetupDialog1.PageSettings.Margins.Right = rightmargin;
                this.pageSetupDialog1.PageSettings.Margins.Top = topmargin;
                this.pageSetupDialog1.PageSettings.Margins.Bottom = bottommargin;
            }


            ApplyModernFormatting();
            this.listViewPrinter1.ListView = this;
        }




        /// <summary>
        /// Replaces the block formats and fonts that InitializeComponent set on the printer; for
        /// example, the 24-point Verdana header becomes 20-point bold Verdana. Because it is
        /// public, a host can apply it again later.
        /// </summary>
        public void ApplyModernFormatting()
        {
            this.listViewPrinter1.CellFormat = null;
            this.listViewPrinter1.ListFont = new Font("Ms Sans Serif", 9);
            this.listViewPrinter1.ListGridPen = new Pen(Color.DarkGray, 0.5f);
            this.listViewPrinter1.HeaderFormat = BrightIdeasSoftware.BlockFormat.Header(new Font("Verdana", 20, FontStyle.Bold));
            this.listViewPrinter1.HeaderFormat.BackgroundBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, 1, 1), Color.DarkBlue, Color.White, System.Drawing.Drawing2D.LinearGradientMode.Horizontal); ;
            this.listViewPrinter1.FooterFormat = BrightIdeasSoftware.BlockFormat.Footer();
            this.listViewPrinter1.FooterFormat.BackgroundBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, 1, 1), Color.White, Color.DarkBlue, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            this.listViewPrinter1.GroupHeaderFormat = BrightIdeasSoftware.BlockFormat.GroupHeader();
            this.listViewPrinter1.ListHeaderFormat = BrightIdeasSoftware.BlockFormat.ListHeader(new Font("Verdana", 12));
            this.listViewPrinter1.WatermarkFont = null;
            this.listViewPrinter1.WatermarkColor = Color.Empty;
        }

        #endregion


        private void PrintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listViewPrinter1.PrintWithDialog();

        }


        /// <summary>
        /// Prints through the print dialog; Print below sends to the printer with no dialog.
        /// </summary>
        public void PrintWith()
        {
            listViewPrinter1.PrintWithDialog();
        }

        public void Print()
        {
            listViewPrinter1.Print();

        }
        /// <summary>
        /// Loads the saved margins and orientation into the dialog and writes all five values back
        /// only when the user confirms. The values are in the hundredths of an inch used by
        /// Margins, and EnableMetric lets the dialog show them in millimetres.
        /// </summary>
        public void PageSetup()
        {
            int leftmargin = HexViewer.Settings.Instance.PagePrintPageSetupLeftMargin;
            int rightmargin = HexViewer.Settings.Instance.PagePrintPageSetupRightMargin;
            int topmargin = HexViewer.Settings.Instance.PagePrintPageSetupTopMargin;
            int bottommargin = HexViewer.Settings.Instance.PagePrintPageSetupBottomMargin;
            bool Landscape = HexViewer.Settings.Instance.PagePrintPageSetupLanscape;

            pageSetupDialog1.Document = this.listViewPrinter1;
            this.pageSetupDialog1.PageSettings.Margins.Left = leftmargin;
            this.pageSetupDialog1.PageSettings.Margins.Right = rightmargin;
            this.pageSetupDialog1.PageSettings.Margins.Top = topmargin;
            this.pageSetupDialog1.PageSettings.Margins.Bottom = bottommargin;
            this.pageSetupDialog1.PageSettings.Landscape = HexViewer.Settings.Instance.PagePrintPageSetupLanscape;

            this.pageSetupDialog1.EnableMetric = true;

            if (pageSetupDialog1.ShowDialog() == DialogResult.OK)
            {
                HexViewer.Settings.Instance.PagePrintPageSetupLeftMargin = pageSetupDialog1.PageSettings.Margins.Left;
                HexViewer.Settings.Instance.PagePrintPageSetupRightMargin = pageSetupDialog1.PageSettings.Margins.Right;
                HexViewer.Settings.Instance.PagePrintPageSetupTopMargin = pageSetupDialog1.PageSettings.Margins.Top;
                HexViewer.Settings.Instance.PagePrintPageSetupBottomMargin = pageSetupDialog1.PageSettings.Margins.Bottom;
                HexViewer.Settings.Instance.PagePrintPageSetupLanscape = pageSetupDialog1.PageSettings.Landscape;

            }

        }

        private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PageSetup();

        }

        private void PrintPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listViewPrinter1.PrintPreview();
        }

        #region Server Control properties
        /// <summary>
        /// The getter reports the font menu item's state; the separator next to it follows the same
        /// value.
        /// </summary>
        public bool AllowFontSelection
        {
            get
            {
                return FontToolStripMenuItem.Enabled;
            }
            set
            {
                FontToolStripMenuItem.Enabled = value;
                toolStripSeparatorForFont.Enabled = value;
            }
        }

        /// <summary>
        /// Enables or disables the print preview, print and page setup items and their separator
        /// together; the getter reports only the Print item.
        /// </summary>
        public bool AllowPrinting
        {
            get
            {
                return PrintToolStripMenuItem.Enabled;
            }
            set
            {
                PrintPreviewToolStripMenuItem.Enabled = value;
                PrintToolStripMenuItem.Enabled = value;
                pageSetupToolStripMenuItem.Enabled = value;
                toolStripSeparatorForPrint.Enabled = value;

            }
        }

        #endregion


        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the context menu strip and the timer, so disposing it also stops
            // further ticks.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.FontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorForFont = new System.Windows.Forms.ToolStripSeparator();
            this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PrintPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PrintToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorForPrint = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.listViewPrinter1 = new BrightIdeasSoftware.ListViewPrinter();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FontToolStripMenuItem,
            this.toolStripSeparatorForFont,
            this.pageSetupToolStripMenuItem,
            this.PrintPreviewToolStripMenuItem,
            this.PrintToolStripMenuItem,
            this.toolStripSeparatorForPrint,
            this.copyToolStripMenuItem,
            this.selectAllToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(246, 148);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // FontToolStripMenuItem
            // 
            this.FontToolStripMenuItem.Name = "FontToolStripMenuItem";
            this.FontToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.FontToolStripMenuItem.Text = "Font...";
            this.FontToolStripMenuItem.Click += new System.EventHandler(this.FontToolStripMenuItem_Click);
            // 
            // toolStripSeparatorForFont
            // 
            this.toolStripSeparatorForFont.Name = "toolStripSeparatorForFont";
            this.toolStripSeparatorForFont.Size = new System.Drawing.Size(242, 6);
            // 
            // pageSetupToolStripMenuItem
            // 
            this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            this.pageSetupToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.pageSetupToolStripMenuItem.Text = "Page Setup...";
            this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.pageSetupToolStripMenuItem_Click);
            // 
            // PrintPreviewToolStripMenuItem
            // 
            this.PrintPreviewToolStripMenuItem.Name = "PrintPreviewToolStripMenuItem";
            this.PrintPreviewToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.PrintPreviewToolStripMenuItem.Text = "Print Preview...";
            this.PrintPreviewToolStripMenuItem.Click += new System.EventHandler(this.PrintPreviewToolStripMenuItem_Click);
            // 
            // PrintToolStripMenuItem
            // 
            this.PrintToolStripMenuItem.Name = "PrintToolStripMenuItem";
            this.PrintToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.PrintToolStripMenuItem.Text = "Print...";
            this.PrintToolStripMenuItem.Click += new System.EventHandler(this.PrintToolStripMenuItem_Click);
            // 
            // toolStripSeparatorForPrint
            // 
            this.toolStripSeparatorForPrint.Name = "toolStripSeparatorForPrint";
            this.toolStripSeparatorForPrint.Size = new System.Drawing.Size(242, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.copyToolStripMenuItem.Text = "&Copy Selection to Clipboard";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.selectAllToolStripMenuItem.Text = "Select &All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 3000;
            // 
            // listViewPrinter1
            // 
            this.listViewPrinter1.CellFormat.CanWrap = true;
            this.listViewPrinter1.CellFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.listViewPrinter1.FooterFormat.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Italic);
            this.listViewPrinter1.GroupHeaderFormat.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold);
            this.listViewPrinter1.HeaderFormat.Font = new System.Drawing.Font("Verdana", 24F);
            this.listViewPrinter1.ListHeaderFormat.CanWrap = true;
            this.listViewPrinter1.ListHeaderFormat.Font = new System.Drawing.Font("Verdana", 12F);
            // 
            // LoggerViewer
            // 
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        #endregion
    }
}
