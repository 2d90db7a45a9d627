/*
 * Shows the application's log file in a virtual list whose four columns are cut out of each raw
 * line by colon position. The user can filter the rows, and the selected row is shown in full in
 * the read-only box below the list. The dialog can also mail the log, with system details, to
 * support. The constructor builds the designer controls, then wires the log path and column
 * getters, then translates the visible texts. Lines are expected to hold a timestamp, a type and a
 * message separated by colons, with dots inside the time part.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace HexViewer
{
    public partial class LogViewerDlg : Form
    {
        public LogViewerDlg()
        {
            // InitializeLoggerViewer uses the designer-made columns and label, so it must follow
            // InitializeComponent; the translated texts set below then replace the designer's
            // defaults.
            InitializeComponent();
            InitializeLoggerViewer();
            panelButtons_Resize(null, null);

            // The application name is translated as well, then placed into the translated title
            // pattern.
            string title = string.Format(Common_Globalization.CommonGlobalization.Instance.Translate("'{0}' Log Viewer"),
                Common_Globalization.CommonGlobalization.Instance.Translate(Controller.ApplicationName));
            this.Text = title;
            buttonClose.Text = Common_Globalization.CommonGlobalization.Instance.Translate("&Close");

            labelFilter.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Filter:");
            // The viewer filters by regular expression when UseRegExp is set; this box sets it.
            CheckBox checkBoxRegExp = new CheckBox { Text = Common_Globalization.CommonGlobalization.Instance.Translate("Regular expression"), Dock = DockStyle.Right, AutoSize = true };
            checkBoxRegExp.CheckedChanged += (s, e) => this.loggerViewer1.UseRegExp = checkBoxRegExp.Checked;
            // Added after the filter box, it is docked before it, so the Fill-docked filter box
            // takes only the width the check box leaves.
            panel1.Controls.Add(checkBoxRegExp);
            olvColumnRowNumber.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Row #");
            olvColumnTimeStamp.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Timestamp");
            olvColumnType.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Type");
            olvColumnMessage.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Message");

        }

        /// <summary>
        /// Set on the first opening of the viewer's context menu and never reset for the life of
        /// the dialog.
        /// </summary>
        bool wasMenuAmmended = false;

        private void InitializeLoggerViewer()
        {
            string viewedFile = LogServices.Log.LogName;
            // The label and the viewer are both given the same log name, so what is shown matches
            // what is read.
            labelLogFileLocation.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Log File:") + " " + LogServices.Log.LogName;
            this.loggerViewer1.ViewedFile = viewedFile;


            // These turn on flushing and automatic refresh, which the designer left off; the
            // designer's 3000 ms minimum refresh interval still applies.
            this.loggerViewer1.FlushRequred = true;
            this.loggerViewer1.Autorefresh = true;
            this.loggerViewer1.FileChanged += loggerViewer1_FileChanged;
            this.loggerViewer1.OnContextMenuOpen += loggerViewer1_OnContextMenuOpen;

            {
                // AllColumns indexes follow the designer's add order: 0 row number, 1 timestamp, 2
                // type, 3 message. Reordering the columns there shifts which getter feeds which
                // column.
                this.loggerViewer1.AllColumns[0].AspectGetter = delegate(object x)
                {
                    return ((SyveNor.RawListItem)x).RowNumber;
                };



                loggerViewer1.CellToolTipGetter = delegate(BrightIdeasSoftware.OLVColumn col, object x)
                {
                    string unparsedLine = ((SyveNor.RawListItem)x).unParsedLine;
                    int indexOfFirstSeparator = unparsedLine.IndexOf(":");
                    if (indexOfFirstSeparator != -1)
                    {
                        try
                        {
                            // The second colon is looked for only in the six characters after the
                            // first, so a type of up to five letters is skipped. In "T:Error:disk
                            // full" this yields "disk full", while in "T:Warning:x" no colon lies
                            // in the window and "Warning:x" is returned. If fewer than six
                            // characters follow the first colon, the search throws and the catch
                            // returns the whole trimmed line, as for "T:ab".
                            int indexOfSecondSeparator = unparsedLine.IndexOf(":", indexOfFirstSeparator + 1, 6);
                            if (indexOfSecondSeparator != -1)
                                return unparsedLine.Substring(indexOfSecondSeparator + 1).Trim();
                            else
                                return unparsedLine.Substring(indexOfFirstSeparator + 1).Trim();
                        }
                        catch { return unparsedLine.Trim(); }
                    }
                    else
                        return unparsedLine.Trim();
                };


                // Returns a DateTime when the text before the first colon splits at its first
                // hyphen into a parsable date and time, else an empty string. Dots in the time
                // part become colons, so "12.30.45" parses as the TimeSpan 12:30:45.
                this.loggerViewer1.AllColumns[1].AspectGetter = delegate(object x)
                {
                    string unparsedLine = ((SyveNor.RawListItem)x).unParsedLine;
                    int indexOfFirstSeparator = unparsedLine.IndexOf(":");
                    if (indexOfFirstSeparator != -1)
                    {
                        string timestampString = unparsedLine.Substring(0, indexOfFirstSeparator);
                        int msIndexOfSeparator = timestampString.IndexOf("-");
                        if (msIndexOfSeparator != -1)
                        {
                            string datePart = timestampString.Substring(0, msIndexOfSeparator);
                            string timePart = timestampString.Substring(msIndexOfSeparator + 1);
                            timePart = timePart.Replace('.', ':');
                            DateTime date;
                            TimeSpan time;
                            if (DateTime.TryParse(datePart, out date) && TimeSpan.TryParse(timePart, out time))
                                return date.Add(time);
                        }
                    }
                    return "";
                };

                // Gives the text between the first and second colon, untrimmed, so "T:Info:x"
                // shows "Info"; a line without a colon gives an empty type.
                this.loggerViewer1.AllColumns[2].AspectGetter = delegate(object x)
                {
                    string[] rowParts = ((SyveNor.RawListItem)x).unParsedLine.Split(new char[] { ':' });
                    if (rowParts.Length > 1)
                        return rowParts[1];
                    return "";
                };
                // Derived exactly as the tooltip text above, so the tooltip and the message cell
                // agree.
                this.loggerViewer1.AllColumns[3].AspectGetter = delegate(object x)
                {
                    string unparsedLine = ((SyveNor.RawListItem)x).unParsedLine;
                    int indexOfFirstSeparator = unparsedLine.IndexOf(":");
                    if (indexOfFirstSeparator != -1)
                    {
                        try
                        {
                            int indexOfSecondSeparator = unparsedLine.IndexOf(":", indexOfFirstSeparator + 1, 6);
                            if (indexOfSecondSeparator != -1)
                                return unparsedLine.Substring(indexOfSecondSeparator + 1).Trim();
                            else
                                return unparsedLine.Substring(indexOfFirstSeparator + 1).Trim();
                        }
                        catch { return unparsedLine.Trim(); }
                    }
                    else
                        return unparsedLine.Trim();
                };


            }
        }



        void loggerViewer1_FileChanged(SyveNor.FileChangedEventArgs e)
        {
        }

        #region Replacement of languahe in Notifyed Event viwer context menu

        /// <summary>
        /// Only the first opening passes this check; later openings leave the flag as it is and do
        /// nothing.
        /// </summary>
        void loggerViewer1_OnContextMenuOpen(SyveNor.ContectMenuOpenEventArgs e)
        {
            if (!wasMenuAmmended)
            {
                wasMenuAmmended = true;
            }
        }

        #endregion



        void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each keystroke replaces the viewer's filter. Whether it is read as plain text or as a
        /// regular expression follows the check box added in the constructor.
        /// </summary>
        void textBoxFilter_TextChanged(object sender, EventArgs e)
        {
            this.loggerViewer1.Filter = textBoxFilter.Text;
        }

        private void panelButtons_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the detail box from the selected raw line. With no selection, or with fewer than
        /// three colon-separated parts, the box keeps its previous text.
        /// </summary>
        private void loggerViewer1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.loggerViewer1.SelectedObject != null)
            {
                SyveNor.RawListItem selectedObject = (SyveNor.RawListItem)this.loggerViewer1.SelectedObject;
                string[] splitRow = selectedObject.unParsedLine.Split(new char[] { ':' });
                if (splitRow.Length > 2)
                {
                    // Message text that contains colons was split as well, so parts 3 onward are
                    // joined back onto part 2 with ": ". For example, "T:Info:a:b" gives the
                    // message "a: b".
                    for (int i = 3; i < splitRow.Length; i++)
                    {
                        splitRow[2] = splitRow[2] + ": " + splitRow[i];
                    }
                    // The row number is grouped in thousands, so 12345 prints as 12,345 under a
                    // culture that uses commas.
                    textBox1.Text = string.Format("Row: {0:###,##0}; Time:{1}; {2}: \n{3}",
                        selectedObject.RowNumber, splitRow[0], splitRow[1], splitRow[2]);
                }
            }
        }



        /// <summary>
        /// Collects version, culture, path, OS and runtime details, the recent user actions, the
        /// usage count and the log text into one body, then hands it to the mail client's send
        /// dialog.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            SyveNor.MAPI map = new SyveNor.MAPI();
            map.AddRecipientTo("support@vendor.example");
            StringBuilder fullBody = new StringBuilder();
            fullBody.AppendLine(Application.ProductName + "' v. " + Application.ProductVersion);
            fullBody.AppendLine("Current Culture: " + Application.CurrentCulture.EnglishName);

            fullBody.AppendLine("Application Data Folder: " + Application.LocalUserAppDataPath);
            fullBody.AppendLine("Executable Path: " + Application.ExecutablePath);

            SyveNor.Utils.OSINFO osinfo = SyveNor.Utils.GetOperationgSystemInfo();
            fullBody.AppendLine("OS: " + osinfo.DescriptiveVersion.ToString());
            fullBody.AppendLine("IsWow64: " + osinfo.IsWow64.ToString());
            fullBody.AppendLine("IntPtrSize: " + osinfo.IntPtrSize.ToString());
            fullBody.AppendLine("Architecture: " + osinfo.Architecture.ToString());
            fullBody.AppendLine("Additional Info: " + osinfo.AddtlInfo.ToString());
            fullBody.AppendLine("Last Recorded Actions:");
            foreach (string action in LogServices.Log.Last30UserActions)
            {
                fullBody.AppendLine(action);
            }
            fullBody.AppendLine("\n");


            fullBody.Append("\n\nSystem Version: ");
            fullBody.Append(RuntimeEnvironment.GetSystemVersion());
            fullBody.Append('\n');

            fullBody.Append("Platform: ");
            fullBody.Append(Environment.OSVersion.Platform.ToString());
            fullBody.Append('\n');

            fullBody.Append("Service Pack: ");
            fullBody.Append(Environment.OSVersion.ServicePack.ToString());
            fullBody.Append('\n');

            fullBody.Append("Platform Version: ");
            fullBody.Append(Environment.OSVersion.VersionString);
            fullBody.Append('\n');

            fullBody.Append("Version: ");
            fullBody.Append(Environment.Version.ToString(4));
            fullBody.Append('\n');

            fullBody.Append("Usage Count: ");
            fullBody.Append(Settings.Instance.UsageCount);
            fullBody.Append('\n');

            try
            {
                // Log lines are copied until the first empty line or end of file. Any failure
                // while reading the log is swallowed, so the mail is still offered without it.
                fullBody.AppendLine("Log File Name:" + LogServices.Log.LogPath);
                fullBody.AppendLine("LogFile:");
                TextReader tr = new StreamReader(LogServices.Log.LogPath);
                string line = tr.ReadLine();
                while (!string.IsNullOrEmpty(line))
                {
                    fullBody.AppendLine(line);
                    line = tr.ReadLine();
                }
                tr.Close();
            }
            catch { }


            // Return codes above 1 are handled as failure; 0 and 1 end the method here.
            int errorCode = map.SendMailPopup("Binary Viewer Log File", fullBody.ToString());
            if(errorCode > 1)
            {
                // On failure the body, headed by instructions to send it by hand, is written to a
                // temporary .txt file, which is then opened for the user to copy.
                string fileName = Path.GetTempFileName() + ".txt" ;
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Log File couldn't be send via Mail client.");
                sb.AppendLine();
                sb.AppendLine("Please kindly copy this text, paste it to new e-email message and send it to address:");
                sb.AppendLine("support@vendor.example");
                sb.AppendLine();
                sb.AppendLine();
                fullBody.Insert(0, sb);
                sb.AppendLine();
                sb.AppendLine();
                File.WriteAllText(fileName, fullBody.ToString());
                SyveNor.Utils.OpenFile(fileName);
            }
        }
    }
}
