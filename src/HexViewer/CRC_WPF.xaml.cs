/*
 * Computes CRC-16 values over one of three inputs, chosen by the selected tab: a file on disk,
 * text encoded with a chosen encoding, or a typed hex string. Text and hex are computed
 * synchronously in buttonOK_Click and written straight into their result controls. A file is
 * handed to horizontalProgressDialog.Run, which runs CalculateCrc16ForFile, forwards progress
 * through ReportProgress and delivers the result in
 * HorizontalProgressDialogUserControl_ActionCompleted. While that job runs, the file inputs and
 * other tabs are locked, and both the cancel button and window closing check
 * IsOperationInProgress. Text-change handlers keep the length info lines and a hex preview tooltip
 * current.
 */
using Common_Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace HexViewer
{ /// <summary>
  /// Interaction logic for CRC_WPF.xaml
  /// </summary>
    public partial class CRC_WPF : Window
    {
        /// <summary>
        /// Win32 style index and style bits used by DisableMinMaxButtons; clearing the two bits
        /// removes the title-bar minimize and maximize buttons.
        /// </summary>
        const int GWL_STYLE = -16;
        const int WS_MAXIMIZEBOX = 0x10000; // maximize button
        const int WS_MINIMIZEBOX = 0x20000; // minimize button

        /// <summary>
        /// Bound to the 32-bit GetWindowLong and SetWindowLong entry points; the style value is
        /// handled as an int.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLongPtr(IntPtr hWnd, int nIndex);
        [DllImport("User32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLongPtr(IntPtr hWnd, int nIndex, int dwNewLong);

        public CRC_WPF()
        {
            InitializeComponent();
        }

        private void DisableMinMaxButtons(Window window)
        {
            lock (window)
            {
                // The handle is IntPtr.Zero until the native window exists, which is why this is
                // called from Window_Loaded rather than the constructor.
                var hWnd = new WindowInteropHelper(window).Handle;

                var nCurrentStyle = GetWindowLongPtr(hWnd, GWL_STYLE);

                // Read-modify-write keeps every other style bit and clears only the maximize and
                // minimize bits.
                SetWindowLongPtr(hWnd, GWL_STYLE,
                    nCurrentStyle & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // While the file job runs, Cancel asks for confirmation and requests cancellation
            // instead of closing. The button is disabled so the request cannot be repeated;
            // buttonOK_Click's finally block re-enables it and sets it back to "Close" once the
            // awaited Run returns.
            if (horizontalProgressDialog.IsOperationInProgress)
            {
                if (MessageBox.Show("Do you want to cancel pending operation?",
                    "Please confirm", MessageBoxButton.YesNo, MessageBoxImage.Question)
                     == MessageBoxResult.Yes)
                {
                    buttonCancel.Content = "Cancel In Progress";
                    buttonCancel.IsEnabled = false;

                    horizontalProgressDialog.Cancel();
                }
            }
            else
            {
                // With nothing running, Window_Closing does not block this Close.
                buttonCancel.IsEnabled = false;
                this.Close();
            }
        }

        /// <summary>
        /// Invoked through the Progress&lt;T&gt; created in buttonOK_Click. Item1 is the percentage
        /// and Item2 the remaining time; for example (42, 90.4 s) shows "42%" and "90 seconds
        /// remaining.", and 1234.5 s shows "1,235 seconds remaining." with the culture's group
        /// separator.
        /// </summary>
        private void ReportProgress(Tuple<int, TimeSpan> value)
        {
            horizontalProgressDialog.ReportProgress(value.Item1,
                string.Format("{0:#0}%", value.Item1),
                string.Format("{0:###,##0} seconds remaining.", value.Item2.TotalSeconds));
        }

        /// <summary>
        /// Run invokes this with args in the order buttonOK_Click passes them: the file name, the
        /// set of CRC16Type to compute, and the progress sink. Cancellation and errors are reported
        /// here in a message box and not rethrown, so in those cases the method returns null. The
        /// Success branch of ActionCompleted skips a null result.
        /// </summary>
        private async Task<object> CalculateCrc16ForFile(CancellationToken ct, params object[] args)
        {
            Dictionary<CRC16Type, uint> result = null;

            try
            {
                string fileName = (string)args[0];
                HashSet<CRC16Type> crcTypes = (HashSet<CRC16Type>)args[1];
                IProgress<Tuple<int, TimeSpan>> progress = (IProgress<Tuple<int, TimeSpan>>)args[2];

                // The stream is disposed after the awaited computation finishes or throws.
                using (FileStream fs = File.OpenRead(fileName))
                {
                    result = await fs.Crc16(crcTypes, ct, progress);
                }
            }
            catch (OperationCanceledException)
            {
                MessageBox.Show("Operation canceled by the user",
                        "Operation canceled by the user", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot calculate CRC-16 due to the following error:\n\r\n\r" + ex.Message,
                     "Cannot calculate CRC-16", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return result;
        }

        /// <summary>
        /// async void click handler. The file branch awaits the progress dialog, while the text and
        /// hex branches compute on the UI thread. The finally block restores the OK and Cancel
        /// buttons on every path, including the early return for a missing file.
        /// </summary>
        private async void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Cursor originalCursor = this.Cursor;
            try
            {
                // Created on the UI thread, so ReportProgress callbacks are posted back to that
                // thread.
                Progress<Tuple<int, TimeSpan>> progress = new Progress<Tuple<int, TimeSpan>>(ReportProgress);

                this.Cursor = Cursors.AppStarting;
                TabItem tabItem = (TabItem)tabControl.SelectedItem;

                Byte[] bytes = null;

                // The branch is chosen by the x:Name of the selected TabItem; a name matching no
                // case computes nothing.
                switch (tabItem.Name)
                {
                    case ("tabItemFile"):
                        // The cursor is restored here because the finally block does not restore
                        // it; finally still re-enables OK and writes "Ready".
                        if (!File.Exists(textBoxInputFile.FileName))
                        {
                            this.Cursor = originalCursor;
                            MessageBox.Show("Please select file name first.", "Missing or invalid file name",
                                                                MessageBoxButton.OK, MessageBoxImage.Asterisk);

                            textBoxInputFile.Focus();
                            textBoxInputFile.SelectAll();
                            return;
                        }

                        buttonOK.IsEnabled = false;
                        buttonCancel.Content = "Cancel";
                        // Emptied so the finally block writes "Ready" unless another message has
                        // been placed here by then.
                        textBlockReady.Text = "";

                        // Clears previous results and locks the file inputs and the other tabs.
                        // These are unlocked in ActionCompleted, not in the finally block.
                        crcTypesForFile.ResetValues();
                        crcTypesForFile.IsEnabled = false;
                        textBoxInputFile.IsEnabled = false;
                        tabItemHex.IsEnabled = false;
                        tabItemText.IsEnabled = false;

                        horizontalProgressDialog.ReportProgress(0, "", "");
                        horizontalProgressDialog.Visibility = Visibility.Visible;

                        // The await ends when the job ends. The CRC values themselves are written
                        // by ActionCompleted from the operation result.
                        TimeSpan completeLength = await horizontalProgressDialog.Run(CalculateCrc16ForFile,
                                                                textBoxInputFile.FileName, crcTypesForFile.CheckedTypes, progress);
                        break;
                    case ("tabItemText"):

                        // The Content string of the selected combo item selects the encoding,
                        // using the same names as refreshInfoText.
                        switch ((string)((ComboBoxItem)comboBoxEncoding.SelectedValue).Content)
                        {
                            case "Ascii":
                                bytes = Encoding.ASCII.GetBytes(textBoxText.Text);
                                break;
                            case "Unicode":
                                bytes = Encoding.Unicode.GetBytes(textBoxText.Text);
                                break;
                            case "UTF7":
                                bytes = Encoding.UTF7.GetBytes(textBoxText.Text);
                                break;
                            case "UTF8":
                                bytes = Encoding.UTF8.GetBytes(textBoxText.Text);
                                break;
                            case "UTF32":
                                bytes = Encoding.UTF32.GetBytes(textBoxText.Text);
                                break;
                            case "BE_Unicode":
                                bytes = Encoding.BigEndianUnicode.GetBytes(textBoxText.Text);
                                break;
                        }

                        crcTypesForText.SetResults(bytes.Crc16(crcTypesForText.CheckedTypes));
                        break;
                    case ("tabItemHex"):

                        // Any exception from the hex conversion or the CRC call lands in the catch
                        // below and is shown in a message box.
                        bytes = textBoxHex.Text.HexStringToBinary();
                        crcTypesForHex.SetResults(bytes.Crc16(crcTypesForHex.CheckedTypes));
                        break;
                }
                this.Cursor = originalCursor;
            }
            catch (Exception ex)
            {
                // The normal-path cursor restore was skipped by the exception, so it is done here.
                this.Cursor = originalCursor;
                MessageBox.Show("Cannot calculate CRC-16 due to the following error:\n\r\n\r" + ex.Message,
                                            "Cannot calculate CRC-16", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                buttonOK.IsEnabled = true;
                buttonCancel.Content = "Close";
                buttonCancel.IsEnabled = true;

                // Leaves any message other than an empty one, such as the cancellation note, in
                // place.
                if (textBlockReady.Text == "") textBlockReady.Text = "Ready";
            }
        }

        /// <summary>
        /// Runs when the progress control finishes the file job. It undoes the locking done in the
        /// tabItemFile branch and routes the outcome: errors are shown, results are written into
        /// crcTypesForFile, and a cancellation is noted in the status line.
        /// </summary>
        private void HorizontalProgressDialogUserControl_ActionCompleted(object sender, Common_WPF_GUI_Controls.ProgressDialogOperationCopletedEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            horizontalProgressDialog.Visibility = System.Windows.Visibility.Hidden;
            crcTypesForFile.IsEnabled = true;
            textBoxInputFile.IsEnabled = true;
            tabItemHex.IsEnabled = true;
            tabItemText.IsEnabled = true;

            switch (e.DialogResult)
            {
                case Common_WPF_GUI_Controls.ProgressDlgResult.CanNotStart_OperationInProgress:
                case Common_WPF_GUI_Controls.ProgressDlgResult.Error:
                    if (e.Exception != null)
                    {
                        MessageBox.Show(e.Exception.Message);
                    }
                    break;
                case Common_WPF_GUI_Controls.ProgressDlgResult.Success:
                    // OperationResult is what CalculateCrc16ForFile returned, which is null after
                    // an error or cancellation caught there.
                    Dictionary<CRC16Type, uint> result = e.OperationResult as Dictionary<CRC16Type, uint>;
                    if (result != null)
                    {
                        crcTypesForFile.SetResults(result);
                    }
                    break;
                case Common_WPF_GUI_Controls.ProgressDlgResult.UserCancelled:
                    textBlockReady.Text = "Operation canceled by the user";
                    break;
            }
        }

        private void textBoxText_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            refreshInfoText();
        }

        private void comboBoxEncoding_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            refreshInfoText();
        }

        /// <summary>
        /// Builds the info line (character count and encoded byte count) and a hex dump tooltip of
        /// the text encoded with the selected encoding.
        /// </summary>
        private void refreshInfoText()
        {
            // Change handlers can fire before the text box field is assigned, so the method does
            // nothing until then.
            if (textBoxText == null)
            {
                return;
            }

            string text = "";
            if (textBoxText.Text.Length == 1)
            {
                text = "Text length: 1 character; ";
            }
            else
            {
                text = string.Format("Text length: {0:N0} characters; ", textBoxText.Text.Length);
            }

            int length = 0;

            string cbText = (string)((ComboBoxItem)comboBoxEncoding.SelectedValue).Content;
            byte[] bytes = null;

            switch (cbText)
            {
                case "Ascii":
                    bytes = Encoding.ASCII.GetBytes(textBoxText.Text);
                    length = bytes.Length;
                    break;
                case "Unicode":
                    bytes = Encoding.Unicode.GetBytes(textBoxText.Text);
                    length = bytes.Length;
                    break;
                case "UTF7":
                    bytes = Encoding.UTF7.GetBytes(textBoxText.Text);
                    length = bytes.Length;
                    break;
                case "UTF8":
                    bytes = Encoding.UTF8.GetBytes(textBoxText.Text);
                    length = bytes.Length;
                    break;
                case "UTF32":
                    bytes = Encoding.UTF32.GetBytes(textBoxText.Text);
                    length = bytes.Length;
                    break;
                case "BE_Unicode":
                    bytes = Encoding.BigEndianUnicode.GetBytes(textBoxText.Text);
                    length = bytes.Length;
                    break;

            }

            // The dump is capped at 256 bytes, printed 16 per line as dash-separated hex. For
            // example, 40 bytes give lines = 2 full lines of 16 and bytesInLastLine = 8 on a third
            // line with no trailing newline.
            int cbMax = Math.Min(bytes.Length, 256);
            if (cbMax > 0)
            {
                StringBuilder sb = new StringBuilder();
                // The header line appears only when the dump is truncated.
                if (bytes.Length > 256)
                {
                    sb.AppendLine(string.Format("First {0} bytes:", cbMax));
                }
                int lines = cbMax >> 4;
                int bytesInLastLine = cbMax % 16;

                for (int i = 0; i < lines; i++)
                {
                    sb.AppendLine(BitConverter.ToString(bytes, i * 16, 16));
                }

                if (bytesInLastLine > 0)
                {
                    sb.Append(BitConverter.ToString(bytes, lines * 16, bytesInLastLine));
                }

                textBoxTooltipDynamicText.Text = sb.ToString();

                // length equals bytes.Length here, and the singular is used for exactly one byte.
                if (length == 1)
                {
                    text += "1 byte";
                }
                else {
                    text += string.Format("{0:N0} bytes", length);
                }
            }
            else {
                // Zero encoded bytes replace both the tooltip and the whole info line, including
                // the character count.
                textBoxTooltipDynamicText.Text = "String is empty";
                text = "String is empty";
            }

            textBlockTextInfo.Text = text;
        }

        /// <summary>
        /// Removes every character that is not a hex digit or a space, then counts the digits.
        /// Replace drops all occurrences of an offending character. Assigning Text re-raises this
        /// handler, and that second pass does the counting on the cleaned text.
        /// </summary>
        private void textBoxHex_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            string text = textBoxHex.Text;
            bool clean = false;
            int cb = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if ("01234567890ABCDEFabcdef ".LastIndexOf(text[i]) == -1)
                {
                    text = text.Replace(text[i].ToString(), "");
                    clean = true;
                }
                else {
                    if (text[i] != ' ')
                        cb++;
                }
            }

            if (clean)
            {
                textBoxHex.Text = text;
                return;
            }

            // Byte count is the digit count halved and rounded up: 5 digits give 1 + 2 = 3 bytes,
            // and 4 digits give 0 + 2 = 2. Spaces are not counted.
            int boundLength = (cb & 1) + (cb >> 1);

            if (boundLength == 1)
            {
                textBlockHexInfo.Text = "Length = 1 byte";
            }
            else {
                textBlockHexInfo.Text = string.Format("Length = {0:N0} bytes", boundLength);
            }
        }

        private void textBoxHex_TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
        }

        private void textBoxHex_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Blocks typed characters other than 0-9 and A-F in either case. Pasted text does not pass
        /// through this handler and is filtered by textBoxHex_TextChanged instead.
        /// </summary>
        private void textBoxHex_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            char c = char.ToUpper(e.Text[0]);
            if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F'))
            {
                e.Handled = false;
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The FileInfo constructor throws on malformed path text; the catch then clears the info
        /// line instead of failing.
        /// </summary>
        private void textBoxInputFile_TextChaged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                FileInfo fi = new FileInfo(textBoxInputFile.Text);
                textBlockFileInfo.Text = fi.Exists ? string.Format("File size: {0:N0} bytes", fi.Length) : "";
            }
            catch { textBlockFileInfo.Text = ""; }
        }

        /// <summary>
        /// Loaded fires after the native window handle exists, which DisableMinMaxButtons needs.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisableMinMaxButtons(this);
        }

        /// <summary>
        /// Refuses to close while the file job runs; the user has to wait for it to finish or
        /// cancel it first.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (horizontalProgressDialog.IsOperationInProgress)
            {
                MessageBox.Show("Operation in progress.\n\nPlease wait till completion or cancel.",
                                "Operation in progress",
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                e.Cancel = true;
                return;
            }
        }
    }
}
