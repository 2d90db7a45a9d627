/*
 * Base64-encodes or decodes one file into another from a small WPF dialog, running the work
 * through a progress-dialog control and reporting the outcome. Both action buttons first call
 * EncodeDecodeCommnonFileVerifiaction, which disables the inputs, checks the two paths and stores
 * the output path in m_DstFile. They then delete any existing output and hand Encode or Decode to
 * horizontalProgressDialog.Run, along with the trimmed paths and a progress reporter. The
 * completion handler sets the status text, removes the output after an error or cancel, re-enables
 * the inputs and, on success, shows the link that opens m_DstFile. Both the closing handler and
 * the cancel button check IsOperationInProgress before letting the window close.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Common_Globalization;
using SyveNor;
using System.IO;
using System.Runtime.InteropServices;
using Common_WPF_GUI_Controls;
using System.Threading.Tasks;
using System.Threading;
using System.ComponentModel;

namespace HexViewer
{
    public partial class Base64EncodeDecode_WPF : Window
    {
        #region Ctor and fields
        /// <summary>
        /// Set only after every check in EncodeDecodeCommnonFileVerifiaction passes, and it holds
        /// the untrimmed text box value. The hyperlink, the pre-run delete and the cleanup deletes
        /// in the completion handler all use it.
        /// </summary>
        private string m_DstFile = "";

        public Base64EncodeDecode_WPF() 
        {
            InitializeComponent();

            // Must come after InitializeComponent, because it writes to the controls created
            // there.
            this.ApplyLanguage();

            // The watermarks are assigned as literal text and are not passed through Translate the
            // way the labels are.
            textBoxInputFile.Watermark = "Enter full name of the file you want to encode or decode.";
            textBoxOutputFile.Watermark = "Enter full name of the file where result will be stored.";
        }
        #endregion


        #region Support for disabling minimize/maximize buttons
        /// <summary>
        /// Index -16 selects the window style word that GetWindowLong and SetWindowLong read and
        /// write.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000; //maximize button
        private const int WS_MINIMIZEBOX = 0x20000; //minimize button

        /// <summary>
        /// The style is exchanged as a 32-bit int, which holds both button bits.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLongPtr(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("User32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLongPtr(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Reads the current style, clears the two button bits and writes the result back, so all
        /// other style bits stay as they were. It needs a real window handle, which is why
        /// Window_Loaded calls it rather than the constructor.
        /// </summary>
        private void DisableMinMaxButtons(Window window)
        {
            lock (window)
            {
                IntPtr hwnd = new WindowInteropHelper(window).Handle;
                var value = GetWindowLongPtr(hwnd, GWL_STYLE);
                // For example, a style with both bits set (value & 0x30000 == 0x30000) has 0x10000
                // and 0x20000 masked out, so the title bar loses both buttons.
                SetWindowLongPtr(hwnd, GWL_STYLE, (int)(value & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
            }
        }
        #endregion


        #region Event handlers

        /// <summary>
        /// Opens the last validated output path. The completion handler makes the link visible only
        /// after a successful run.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            SyveNor.Utils.OpenWith(m_DstFile);
        }

        private void ApplyLanguage()
        {
            // Apply language to all dialog controls.
            this.Title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Base64 File Encode/Decode");
            buttonCancel.Content = CommonGlobalization.Instance.Translate("<!--FileUtils-->_Close");
            lableInputFile.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Input File");
            labelOutputFile.Text = CommonGlobalization.Instance.Translate("<!--FileUtils-->Output File");
            buttonEncode.Content = CommonGlobalization.Instance.Translate("<!--FileUtils-->Encode");
            buttonDecode.Content = CommonGlobalization.Instance.Translate("<!--FileUtils-->Decode");
        }

        /// <summary>
        /// Setting e.Cancel keeps the window open while the progress control reports a running
        /// operation; otherwise closing proceeds.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Check if close is possible during currently pending operation. 
            // Check if operation is pending here.
            if (horizontalProgressDialog.IsOperationInProgress)
            {
                MessageBox.Show("Operation in progress.\n\nPlease wait till completion or cancel.", "Operation in progress", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs once an operation ends. It sets the status text, cleans up the output on failure or
        /// cancel, and re-enables the inputs for the next run.
        /// </summary>
        private void HorizontalProgressDialogUserControl_ActionCompleted(object sender, ProgressDialogOperationCopletedEventArgs e)
        {
            // Handle completion. Inform the user about it using appropriate icon and text message.
            this.horizontalProgressDialog.Visibility = Visibility.Collapsed;
            // The link is hidden up front and shown again only in the Success branch, so it never
            // points at a deleted or partial file.
            this.hypetLinkedText.Visibility = Visibility.Hidden;
            string resultText = "Ready";
            // Handle the result of the operation.
            switch (e.DialogResult)
            {
                // The exception message is used when one is available; otherwise a generic error
                // text is shown.
                case ProgressDlgResult.Error:
                    // Operation completed with error. Inform the user.
                    if (e.Exception != null)
                    {
                        resultText = string.Format("Operation ended with error: {0}", e.Exception.Message);
                    }
                    else
                    {
                        resultText = "Operation ended with error.";
                    }
                    // Remove destination file
                    try
                    {
                        // Removes the partial output. Any failure to delete is swallowed so the
                        // status text and buttons are still restored.
                        if (File.Exists(m_DstFile))
                        {
                            File.Delete(m_DstFile);
                        }
                    }
                    catch { }
                    break;

                case ProgressDlgResult.Success:
                    // Success
                    double d = e.ElepsedTime.TotalSeconds;
                    // The cast binds before % and /, so whole seconds are split. For example,
                    // 125.7 s gives (int)d = 125, sec = 5 and min = 2, which reads "2 min 5 sec".
                    int sec = (int)d % 60;
                    int min = (int)d / 60;
                    // Under one minute only the seconds form is used; 42.9 s shows "42 sec".
                    if (min > 0)
                    {
                        resultText = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Operation completed successfully. It took {0:###,##0} min {1:N0} sec"), min, sec);
                    }
                    else
                    {
                        resultText = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Operation completed successfully. It took {0:N0} sec"), sec);
                    }
                    // This message box blocks until it is dismissed, and the link is made visible
                    // only afterwards.
                    MessageBox.Show("File was processed successfully.", "Completed", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    this.hypetLinkedText.Visibility = Visibility.Visible;
                    break;

                // Cancel is handled like an error: the output written so far is deleted.
                case ProgressDlgResult.UserCancelled:
                    resultText = "Operation was canceled by the user.";
                    // Remove destination file
                    try
                    {
                        if (File.Exists(m_DstFile))
                        {
                            File.Delete(m_DstFile);
                        }
                    }
                    catch { }
                    break;
            }
            // A result not matched by the switch leaves the default "Ready".
            this.textBlockReady.Text = resultText;
            // Restores the close caption as a literal string, without the Translate call used in
            // ApplyLanguage.
            this.buttonCancel.Content = "Close";
            this.buttonCancel.IsEnabled = true;

            this.DisableEnableButtons(true);
        }


        /// <summary>
        /// Does double duty. While an operation runs it requests cancellation; otherwise it closes
        /// the dialog.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel currently running operation if it is neccessary, Close dialog otherwise.
            if (horizontalProgressDialog.IsOperationInProgress)
            {
                if (MessageBox.Show("Do you want to cancel pending operation?", "Please confirm", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The button stays disabled until the completion handler re-enables it and
                    // restores its caption.
                    this.buttonCancel.Content = "Cancel In Progress";
                    this.buttonCancel.IsEnabled = false;
                    // Only signals cancellation. The cleanup and UI reset happen when the
                    // completion handler sees UserCancelled.
                    horizontalProgressDialog.Cancel();
                }
            }
            else
            {
                this.buttonCancel.IsEnabled = false;
                this.Close();
            }
        }

        private async void buttonEncode_Click(object sender, RoutedEventArgs e)
        {
            // The cursor is saved so the catch and finally blocks can put it back.
            var cursor = Cursor;
            try
            {
                // On success this leaves the inputs disabled. On failure the verifier has either
                // re-enabled them or, if an operation was already running, never disabled them.
                if (EncodeDecodeCommnonFileVerifiaction(this.textBoxInputFile.Text, this.textBoxOutputFile.Text) == false)
                {
                    return;
                }

                this.horizontalProgressDialog.Visibility = Visibility.Visible;
                this.textBlockReady.Text = "";
                this.buttonCancel.Content = "Cancel";

                var progressA = new Progress<Tuple<int, TimeSpan>>(ReportProgress);

                // Clears the output so the encoder starts with no file. If the file existed,
                // VerifyFile has already asked the user to confirm overwriting it.
                if (File.Exists(m_DstFile))
                {
                    File.Delete(m_DstFile);
                }
                // The paths are trimmed here but were validated untrimmed. Encode unpacks the
                // three trailing arguments by position: input, output, progress.
                var elapsedTime = await horizontalProgressDialog.Run(Encode, this.textBoxInputFile.Text.Trim(), this.textBoxOutputFile.Text.Trim(), progressA);
            }
            catch (Exception ex)
            {
                this.Cursor = cursor;
                MessageBox.Show(string.Format("Error encoding file due to the following error:\n{0}", ex.Message), "Error encoding file", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                // Also runs after success, so the progress control is collapsed even if the
                // completion handler has not yet done so.
                horizontalProgressDialog.Visibility = Visibility.Collapsed;
                // Puts back "Ready" when the status was cleared above and not set by the
                // completion handler, for example after an exception.
                if (this.textBlockReady.Text == "") { this.textBlockReady.Text = "Ready"; }
                this.Cursor = cursor;
            }
        }

        /// <summary>
        /// Runs in this order: busy check, disable inputs, input check, same-file check, output
        /// check, then store the output path. Every failure after the disable re-enables the inputs
        /// and focuses the offending box.
        /// </summary>
        private bool EncodeDecodeCommnonFileVerifiaction(string inputFileName, string outputFileName)
        {
            // Check if any operation is in progress... If yes return
            if (this.horizontalProgressDialog.IsOperationInProgress)
            {
                return false;
            }
            // Make link invisible
            this.hypetLinkedText.Visibility = Visibility.Hidden;
            // Disable all buttons
            this.DisableEnableButtons(false);

            // Verify if source file exists
            if (VerifyFile(inputFileName, true) == false)
            {
                this.DisableEnableButtons(true);
                this.textBoxInputFile.Focus();
                this.textBoxInputFile.SelectAll();
                return false;
            }

            // Check that both source and destination files are different.
            string dstFileUPP = "";
            // The input has already passed File.Exists, so resolving it is expected to succeed.
            // Upper-casing the full paths makes "a.txt" and "A.TXT" in the same folder count as
            // the same file.
            string srcFileUPP = new FileInfo(inputFileName).FullName.ToUpper();
            // If the output name cannot be resolved, dstFileUPP stays "" and cannot match.
            // VerifyFile then reports the bad name with its own message.
            try
            {
                dstFileUPP = new FileInfo(outputFileName).FullName.ToUpper();
            }
            catch { }

            if (dstFileUPP == srcFileUPP)
            {
                // Source file name is equal to destination file name. We cannot continue.
                string msg = CommonGlobalization.Instance.Translate("<!--FileUtils-->Destination file name cannot be identical to source file name");
                string title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Enable buttons 
                this.DisableEnableButtons(true);
                this.textBoxOutputFile.Focus();
                this.textBoxOutputFile.SelectAll();
                return false;
            }

            // Verify that destination file can be opened for writing (es found or created)
            if (VerifyFile(outputFileName, false) == false)
            {
                this.DisableEnableButtons(true);
                this.textBoxOutputFile.Focus();
                this.textBoxOutputFile.SelectAll();
                return false;
            }
            // Save destination file name for further usage
            m_DstFile = outputFileName;

            return true;
        }

        /// <summary>
        /// Item1 is the percent done and Item2 the estimated time remaining. Progress&lt;T&gt; was
        /// created on the UI thread, so this callback runs there and can touch the controls.
        /// </summary>
        private void ReportProgress(Tuple<int, TimeSpan> value)
        {
            double d = value.Item2.TotalSeconds;
            // Uses the same split as the completion handler; 45 s of remaining time gives "45
            // seconds remaining".
            int sec = (int)d % 60;
            int min = (int)d / 60;
            string timeRemaining;
            if (min > 0)
            {
                timeRemaining = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->{0:N0} min {1:N0} seconds remaining."), min, sec);
            }
            else
            {
                timeRemaining = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->{0:N0} seconds remaining."), sec);
            }
            // The format "{0:#0}%" always prints at least one digit, so 0 shows "0%" and 7 shows
            // "7%".
            this.horizontalProgressDialog.ReportProgress(value.Item1, string.Format("{0:#0}%", value.Item1), timeRemaining);
        }

        /// <summary>
        /// Adapts Base64Async.Encode to the delegate shape that Run takes. The casts depend on the
        /// argument order used at the Run call and throw if that order changes.
        /// </summary>
        private async Task<object> Encode(CancellationToken ct, params object[] args)
        {
            return await Base64Async.Encode((string)args[0], (string)args[1], (IProgress<Tuple<int, TimeSpan>>)args[2], ct);
        }
        
        private async Task<object> Decode(CancellationToken ct, params object[] args)
        {
            return await Base64Async.Decode((string)args[0], (string)args[1], (IProgress<Tuple<int, TimeSpan>>)args[2], ct);
        }
        /// <summary>
        /// Mirrors the encode handler but first samples the input, so that an obviously non-Base64
        /// file is rejected before any output is touched.
        /// </summary>
        private async void buttonDecode_Click(object sender, RoutedEventArgs e)
        {
            var cursor = Cursor;
            try
            {
                if (EncodeDecodeCommnonFileVerifiaction(this.textBoxInputFile.Text, this.textBoxOutputFile.Text) == false)
                {
                    return;
                }

                // Opens the untrimmed text box path asynchronously, with read sharing so other
                // readers are not blocked.
                using (var sourceStream = new FileStream(textBoxInputFile.Text, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true))
                {
                    byte[] buffer = new byte[4096];
                    // Only this single read is inspected, so at most the first 4096 bytes are
                    // checked and the rest of the file is not.
                    int readCount = await sourceStream.ReadAsync(buffer, 0, buffer.Length);
                    // Verify the check bytes are within valid range.
                    for (int i = 0; i < readCount; i++)
                    {
                        // Control bytes below 0x20 are rejected, except tab, CR and LF, which
                        // Base64 text may contain as whitespace along with space.
                        if ((buffer[i] < 0x20 && buffer[i] != 0x09 && buffer[i] != 0x0a && buffer[i] != 0x0d) || buffer[i] > 0x7e)
                        {
                            // Any byte above 0x7E also ends up here; for example, 0x80 falls
                            // outside printable ASCII.
                            MessageBox.Show("Input file does not appear to be Base-64 encrypted file. It contains characters with codes out of valid range.", "Cannot continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                            // The verifier left the inputs disabled, so this early return has to
                            // re-enable them itself.
                            this.DisableEnableButtons(true);
                            this.textBoxInputFile.Focus();
                            this.textBoxInputFile.SelectAll();
                            return;
                        }
                    }
                }

                this.horizontalProgressDialog.Visibility = Visibility.Visible;
                this.textBlockReady.Text = "";
                this.buttonCancel.Content = "Cancel";

                var progressA = new Progress<Tuple<int, TimeSpan>>(ReportProgress);

                if (File.Exists(m_DstFile))
                {
                    File.Delete(m_DstFile);
                }
                var elapsedTime = await horizontalProgressDialog.Run(Decode, this.textBoxInputFile.Text.Trim(), this.textBoxOutputFile.Text.Trim(), progressA);
            }
            catch (Exception ex)
            {
                this.Cursor = cursor;
                MessageBox.Show(string.Format("Error encoding file due to the following error:\n{0}",  ex.Message), "Error encoding file", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                horizontalProgressDialog.Visibility = Visibility.Collapsed;
                if (this.textBlockReady.Text == "") { this.textBlockReady.Text = "Ready"; }
                this.Cursor = cursor;
            }
        }
        #endregion Event handlers


        #region General methods

        /// <summary>
        /// For the input, checks that the name is non-empty and the file exists. For the output,
        /// checks the characters in the name, then confirms the file can be written or created.
        /// Each failure shows its own message box and returns false.
        /// </summary>
        private bool VerifyFile(string fileName, bool isInputFile)
        {
            // If this is an input file check that the file name is not empty and that such file exists
            if (isInputFile)
            {
                // Only the exact empty string is caught here. A whitespace-only name falls through
                // to File.Exists, which returns false for it.
                if (fileName == "")
                {
                    string msg = CommonGlobalization.Instance.Translate("<!--FileUtils-->Source file cannot be empty. Please populate.");
                    string title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                    MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                if (System.IO.File.Exists(fileName) == false)
                {
                    string msg = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Specified source file '{0}' does not exist"), fileName);
                    string title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                    MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

            }
            else // Verify that destination file can be opened for writing
            {
                // First of all make sure that destination file name is not empty
                if (fileName == "")
                {
                    string msg = CommonGlobalization.Instance.Translate("<!--FileUtils-->Destination file cannot be empty. Please populate.");
                    string title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                    MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                // Verify that destination file name does not contain any invlaid characters
                string fn = System.IO.Path.GetFileName(fileName);

                // Only the file-name part is checked here. Problems in the folder part surface
                // through FileInfo or Create below.
                if (fn.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                {
                    string msg = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Destination file name '{0}' contains invalid characters."), fn);
                    string title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                    MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                try
                {
                    // A malformed path makes the FileInfo constructor throw, which the outer catch
                    // reports as an invalid output name.
                    FileInfo destinationFileInfo = new FileInfo(fileName);
                    // Check if destionation file already exists
                    if (destinationFileInfo.Exists)
                    {
                        // Answering No returns false without showing any further message.
                        if (MessageBox.Show("Output File already exists.\nDo you want to overwrite it?", "File already exists", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        {
                            return false;
                        }
                        else
                        {
                            try
                            {
                                // The existing output is only checked for writing here; it is
                                // deleted just before the operation starts.
                                using (destinationFileInfo.Open(FileMode.Open, FileAccess.Write))
                                {
                                }
                            }
                            catch (Exception ex2)
                            {
                                // Fires when the existing file cannot be opened for writing, for
                                // example when it is read-only or locked.
                                MessageBox.Show(string.Format("Cannot overwrite existing file.\n{0}", ex2.Message), "Cannot overwrite", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Try to create new file
                        try
                        {
                            // Creating and then deleting the file proves the folder is writable
                            // without leaving an empty file behind.
                            using (var fs = destinationFileInfo.Create())
                            {
                            }
                            destinationFileInfo.Delete();
                        }
                        catch (Exception ex1)
                        {
                            MessageBox.Show(string.Format("Cannot create output file.\n{0}", ex1.Message), "Cannot continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Output file name is invalid.\n{0}", ex.Message), "Cannot continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            // All passed
            return true;
        }

        /// <summary>
        /// Toggles the two path boxes and the two action buttons. The cancel button is managed
        /// separately by its own handler and the completion handler.
        /// </summary>
        private void DisableEnableButtons(bool isEnabled)
        {
            this.textBoxInputFile.IsEnabled = isEnabled;
            this.textBoxOutputFile.IsEnabled = isEnabled;
            this.buttonEncode.IsEnabled = isEnabled;
            this.buttonDecode.IsEnabled = isEnabled;
        }

        /// <summary>
        /// The window handle exists by the time Loaded fires, so the style change made here takes
        /// effect.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Disable both minimize and maximize buttons
            DisableMinMaxButtons(this);
        }
        #endregion General methods
    }
}
