/*
 * Runs a WPF dialog that encrypts or decrypts a file with a password and a chosen algorithm. A
 * button click runs EncryptDecryptCommonFile, which checks the input and output paths and the
 * password and deletes any existing output. It then hands Encrypt or Decrypt to the horizontal
 * progress control, together with an encryptor picked from the combo box text. Progress arrives
 * through ReportProgress, and the control's completion event sets the status text, removes partial
 * output after an error or cancellation, and re-enables the inputs. The last requested action and
 * the accepted output path are kept in fields so the completion handler can act on them.
 */
using SyveNor;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using Common_WPF_GUI_Controls;
using Common_Globalization;

namespace HexViewer
{
    // Interaction logic for EncryptDecryptFile_WPF.xaml
    public partial class EncryptDecryptFile_WPF : Window
    {
        /// <summary>
        /// Win32 index of the window style value, and the style bits for the maximize and minimize
        /// boxes, used by DisableMinMaxButtons.
        /// </summary>
        const int GWL_STYLE = -16;
        const int WS_MAXIMIZEBOX = 0x10000;
        const int WS_MINIMIZEBOX = 0x20000;

        /// <summary>
        /// Bound to the GetWindowLong and SetWindowLong entry points of User32, which read and
        /// write the style as an int.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLongPtr(IntPtr hWnd, int nIndex);

        [DllImport("User32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLongPtr(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Set by the encrypt or decrypt click before work starts; the completion handler reads it
        /// to decide whether a cryptographic error should trigger the not-encrypted check.
        /// </summary>
        private EncryptionDecryptionAction m_LastAction;
        /// <summary>
        /// Output path accepted by the last successful validation; it is deleted before a run and
        /// again after an error or cancellation.
        /// </summary>
        private string m_DstFile = "";

        public EncryptDecryptFile_WPF()
        {
            InitializeComponent();
            // Hint text shown while the path boxes are empty.
            inputFileNameTextBox.Watermark = "Enter source file name for the operation.";
            outputFileNameTextBox.Watermark = "Enter name of the file result will be stored.";
        }
        /// <summary>
        /// The native window handle exists only once the window is loaded, so the style change is
        /// made here rather than in the constructor.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisableMinMaxButtons(this);
        }
        /// <summary>
        /// Turns the input controls on or off as a group; the cancel button is left out so a
        /// running operation can still be cancelled or the window closed.
        /// </summary>
        private void DisableEnableButtons(bool isEnabled)
        {
            inputFileNameTextBox.IsEnabled=isEnabled;
            outputFileNameTextBox.IsEnabled = isEnabled;
            comboBoxAlgorithm.IsEnabled=isEnabled;
            buttonMoreInfo.IsEnabled=isEnabled;
            passwordBox.IsEnabled=isEnabled;
            buttonEncrypt.IsEnabled=isEnabled;
            buttonDecrypt.IsEnabled = isEnabled;
            buttonShowPassword.IsEnabled=isEnabled;
        }
        /// <summary>
        /// Reads the window style, clears the maximize and minimize box bits, and writes the value
        /// back; all other style bits stay as they were.
        /// </summary>
        private void DisableMinMaxButtons(Window window)
        {
            lock (window)
            {
                IntPtr hwnd = new WindowInteropHelper(window).Handle;
                var value = GetWindowLongPtr(hwnd, GWL_STYLE);
                SetWindowLongPtr(hwnd, GWL_STYLE, (value & ~WS_MAXIMIZEBOX) & ~WS_MINIMIZEBOX);
            }
        }
        /// <summary>
        /// Records the action before starting so the completion handler knows an encryption was
        /// run.
        /// </summary>
        private async void buttonEncrypt_Click(object sender, RoutedEventArgs e)
        {
            m_LastAction = EncryptionDecryptionAction.Encrypt;
            await EncryptDecryptCommonFile(true);
        }
        /// <summary>
        /// Shared by both buttons: inputs are disabled first, and most failed checks re-enable them
        /// before returning, while a started run leaves re-enabling to the completion event
        /// handler. Checks go in order: paths, a non-empty password, a minimum input size for
        /// decryption, removal of any existing output, and then the run itself.
        /// </summary>
        private async Task EncryptDecryptCommonFile(bool isThisEncryption)
        {
            // Saved so the finally block can restore the cursor in every outcome.
            Cursor currentCursor = this.Cursor;
            try
            {
                DisableEnableButtons(false);

                if (!EncodeDecodeCommnonFileVerifiaction(inputFileNameTextBox.Text, outputFileNameTextBox.Text))
                {
                    return;
                }
                // An empty password stops the run before any file is touched.
                if (passwordBox.Password == "")
                {
                    _ = System.Windows.MessageBox.Show("Please enter password.", "Missing password", MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk);
                    DisableEnableButtons(true);
                    passwordBox.Focus();
                    return;
                }
                FileInfo info = new FileInfo(inputFileNameTextBox.Text);
                // A file under 4 bytes is refused only for decryption; for example, a 3-byte file
                // stops here with a message, while encryption accepts any length.
                if (!isThisEncryption && info.Length < 4)
                {
                    _ = System.Windows.MessageBox.Show("Input file you selected cannot represent encrypted file. File is to small.", "Cannot continue", MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk);
                    DisableEnableButtons(true);
                    inputFileNameTextBox.Focus();
                    return;
                }
                // Existing output that the user agreed to overwrite during validation is removed
                // before the run; if the removal throws, the run is not started.
                try
                {
                    if (File.Exists(m_DstFile))
                    {
                        File.Delete(m_DstFile);
                    }
                }
                catch (Exception ex)
                {
                    _ = System.Windows.MessageBox.Show($"Cannot overwrite existing file.\n{ex.Message}", "Cannot overwrite", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    DisableEnableButtons(true);
                    return;
                }
                // Shows the progress control and clears the status text; the finally block writes
                // Ready only if nothing else has filled it in the meantime.
                horizontalProgressDialog.Visibility = Visibility.Visible;
                textBlockReady.Text = "";
                if (isThisEncryption)
                {
                    buttonCancel.Content = "Cancel Encryption";
                }
                else
                {
                    buttonCancel.Content = "Cancel Decryption";
                }
                // Progress<T> posts each report to the context it was created on, here the UI
                // thread, so ReportProgress can update controls directly.
                Progress<Tuple<int, TimeSpan>> progressIndocator = new Progress<Tuple<int, TimeSpan>>(ReportProgress);
                BaseEncryption enc = GetEncryptor();
                if (isThisEncryption)
                {
                    // The argument array order must match the casts in Encrypt and Decrypt:
                    // encryptor, source path, destination path, password, progress reporter.
                    await horizontalProgressDialog.Run(Encrypt, new object[] { GetEncryptor(), inputFileNameTextBox.Text, outputFileNameTextBox.Text, passwordBox.Password, progressIndocator });
                }
                else
                {
                    await horizontalProgressDialog.Run(Decrypt, new object[] { GetEncryptor(), inputFileNameTextBox.Text, outputFileNameTextBox.Text, passwordBox.Password, progressIndocator });
                }
            }
            catch (CryptographicException)
            {
            }
            catch (Exception ex)
            {
                // Other exceptions from validation or the run are shown in a message specific to
                // encryption or decryption.
                this.Cursor = currentCursor;
                if (isThisEncryption)
                {
                    _ = System.Windows.MessageBox.Show($"Error encrypting file due to the following error:\n{ex.Message}", "Error encrypting file", MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk);
                }
                else
                {
                    _ = System.Windows.MessageBox.Show($"Error decrypting file due to the following error:\n{ex.Message}", "Error decrypting file", MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);

                }
            }
            finally
            {
                // Runs in every case, hiding the progress control and restoring the cursor.
                horizontalProgressDialog.Visibility = Visibility.Collapsed;
                if (textBlockReady.Text == "")
                {
                    textBlockReady.Text = "Ready";
                }
                this.Cursor = currentCursor;
            }
        }

        /// <summary>
        /// Returns false without any message when an operation is already running. Otherwise it
        /// checks the source, then the destination, then rejects identical paths, focusing and
        /// selecting the offending box on failure. On success it stores the destination in
        /// m_DstFile, which later deletions rely on.
        /// </summary>
        private bool EncodeDecodeCommnonFileVerifiaction(string inputFileName, string outputFileName)
        {
            if (this.horizontalProgressDialog.IsOperationInProgress)
            {
                return false;
            }
            this.DisableEnableButtons(false);
            if (!VerifyFile(inputFileName, true))
            {
                DisableEnableButtons(true);
                inputFileNameTextBox.Focus();
                inputFileNameTextBox.SelectAll();
                return false;
            }
            if (!VerifyFile(outputFileName, false))
            {
                DisableEnableButtons(true);
                outputFileNameTextBox.Focus();
                outputFileNameTextBox.SelectAll();
                return false;
            }
            // Full paths are upper-cased so that, for example, c:\Data\a.bin and C:\DATA\A.BIN
            // count as the same file; relative names are first resolved against the current
            // directory.
            var dstFile = new FileInfo(outputFileName).FullName.ToUpper();
            var srcFile = new FileInfo(inputFileName).FullName.ToUpper();
            if (dstFile == srcFile)
            {
                var msg3 = CommonGlobalization.Instance.Translate("<!--FileUtils-->Destination file name cannot be identical to source file name");
                var title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                _ = System.Windows.MessageBox.Show(msg3, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                DisableEnableButtons(true);
                outputFileNameTextBox.Focus();
                outputFileNameTextBox.SelectAll();
                return false;
            }
            // Stored only after every check passes, so a destination that failed validation is not
            // the one deleted later.
            m_DstFile = outputFileName;
            return true;
        }

        /// <summary>
        /// For a source, requires a non-empty name of an existing file. For a destination, requires
        /// a non-empty name whose file-name part has no invalid characters, and then tests access:
        /// an existing file is opened for writing after the user confirms overwrite, and a missing
        /// file is created and deleted again. Each failure shows its own message and returns false.
        /// </summary>
        private bool VerifyFile(string fileName, bool isInputFile)
        {
            if (isInputFile)
            {
                if (fileName == "")
                {
                    var msg1 = CommonGlobalization.Instance.Translate("<!--FileUtils-->Source file cannot be empty. Please populate.");
                    var title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                    _ = System.Windows.MessageBox.Show(msg1, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                if (!File.Exists(fileName))
                {
                    var msg2 = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Specified source file '{0}' does not exist"), fileName);
                    var title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                    _ = System.Windows.MessageBox.Show(msg2, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            else
            {
                if (fileName == "")
                {
                    var msg1 = CommonGlobalization.Instance.Translate("<!--FileUtils-->Destination file cannot be empty. Please populate.");
                    var title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                    _ = System.Windows.MessageBox.Show(msg1, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                // Only the last path segment is checked here; problems in the directory part
                // surface as exceptions from the FileInfo calls below.
                string fileNameOnly = Path.GetFileName(fileName);
                if (fileNameOnly.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    var msg1 = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Destination file name '{0}' contains invalid characters."), fileNameOnly);
                    var title = CommonGlobalization.Instance.Translate("<!--FileUtils-->Cannot continue");
                    _ = System.Windows.MessageBox.Show(msg1, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                try
                {
                    FileInfo fiOut = new FileInfo(fileName);
                    if (fiOut.Exists)
                    {
                        var result = System.Windows.MessageBox.Show("Output File already exists.\nDo you want to overwrite it?", "File already exists", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result == MessageBoxResult.No)
                        {
                            return false;
                        }
                        try
                        {
                            // Opening with write access and closing at once tests that the file
                            // can be overwritten, without changing its content.
                            using (fiOut.Open(FileMode.Open, FileAccess.Write))
                            {
                            };
                        }
                        catch (Exception ex)
                        {
                            _ = System.Windows.MessageBox.Show($"Cannot overwrite existing file.\n{ex.Message}", "Cannot overwrite", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Creating an empty file and deleting it again tests that the target
                            // folder accepts the new name.
                            using (fiOut.Create())
                            {
                            };
                            fiOut.Delete();
                        }
                        catch (Exception ex)
                        {
                            _ = System.Windows.MessageBox.Show($"Cannot create output file.\n{ex.Message}", "Cannot continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _ = System.Windows.MessageBox.Show($"Output file name is invalid.\n{ex.Message}", "Cannot continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Splits the remaining time into whole minutes and seconds; for example, 125.7 seconds is
        /// truncated to 125, giving 2 min 5 seconds, while 59 seconds uses the seconds-only form.
        /// The percentage is passed both as the bar value and as its label.
        /// </summary>
        private void ReportProgress(Tuple<int, TimeSpan> value)
        {
            long time = (long)value.Item2.TotalSeconds;
            long sec = time % 60;
            long min = time / 60;
            string message;
            if (min > 0)
            {
                message = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->{0:###,##0} min {1:###,##0} seconds remaining."), min, sec);
            }
            else
            {
                message = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->{0:###,##0} seconds remaining."), sec);
            }
            this.horizontalProgressDialog.ReportProgress(value.Item1, $"{value.Item1:#0}%", message);
        }

        private async void buttonDecrypt_Click(object sender, RoutedEventArgs e)
        {
            this.m_LastAction = EncryptionDecryptionAction.Decrypt;
            await EncryptDecryptCommonFile(false);

        }

        /// <summary>
        /// Raised by the progress control when a run ends. It builds the status text for the
        /// result, deletes partial output after an error or cancellation, and restores the inputs,
        /// with the cancel button turned into Close.
        /// </summary>
        private void HorizontalProgressDialogUserControl_ActionCompleted(object sender, ProgressDialogOperationCopletedEventArgs e)
        {
            this.horizontalProgressDialog.Visibility = Visibility.Collapsed;
            string completionMessage = "Ready";
            switch (e.DialogResult)
            {
                case ProgressDlgResult.Error:
                    if (e.Exception != null)
                    {
                        string excpMsg = e.Exception.Message;
                        // Drops one trailing CRLF before the message is embedded in the status
                        // text.
                        if (excpMsg.EndsWith("\r\n"))
                        {
                            excpMsg = excpMsg.Substring(0, excpMsg.Length - 2);
                        }
                        // A cryptographic failure while decrypting may mean the input was never
                        // encrypted, so the input file's statistics are compared with
                        // size-dependent limits to choose which message to show.
                        if (e.Exception is CryptographicException && m_LastAction == EncryptionDecryptionAction.Decrypt)
                        {
                            using (var stats = new SyveNor.FileStats(inputFileNameTextBox.Text, 1, 1048576))
                            {
                                double minEntropy = 0.90;
                                decimal minAverage = 0;
                                double minUniqueCount = 1;
                                // Limits rise with file size; files under 1024 bytes keep the
                                // defaults above, which require only entropy of 0.90 and a unique
                                // value count of at least one. For example, a 5000-byte file falls
                                // in the second band and needs a unique value count of at least
                                // 240, an average of at least 122 and entropy of at least 0.90.
                                if (stats.Size >= 1024)
                                {
                                    if (stats.Size < 2048)
                                    {
                                        minUniqueCount = 230;
                                        minAverage = 120;
                                        minEntropy = 0.90;
                                    }
                                    else if (stats.Size < 8192)
                                    {
                                        minUniqueCount = 240;
                                        minAverage = 122;
                                        minEntropy = 0.90;
                                    }
                                    else if (stats.Size < 16384)
                                    {
                                        minUniqueCount = 256;
                                        minAverage = 125;
                                        minEntropy = 0.99;
                                    }
                                    else if (stats.Size < 32768)
                                    {
                                        minUniqueCount = 256;
                                        minAverage = 126;
                                        minEntropy = 0.99;
                                    }
                                    else
                                    {
                                        minUniqueCount = 256;
                                        minAverage = 126;
                                        minEntropy = 0.999;
                                    }
                                }
                                // Falling below any one of the three limits is enough to report
                                // the file as likely not encrypted.
                                if (stats.GlobalStats.Entropy < minEntropy || stats.GlobalStats.UniqueValuesCount < minUniqueCount || stats.GlobalStats.Average < minAverage)
                                {
                                    _ = System.Windows.MessageBox.Show("File appears to be not encrypted. Are you sure, that input file you selected is encrypted?", "Error decrypting file.", MessageBoxButton.OK,
                                                                           MessageBoxImage.Asterisk);
                                    completionMessage = "Operation ended with error. Input file appears to be not encrypted.";
                                }
                                else
                                {
                                    completionMessage = $"Operation ended with error; please check the password and encryption type: {excpMsg}";
                                }
                            }
                        }
                        else
                        {
                            completionMessage = $"Operation ended with error; please check the password and encryption type: {excpMsg}";
                        }
                    }
                    else
                    {
                        completionMessage = "Operation ended with error.";
                    }
                    // Deletion errors are ignored here, because the status message already reports
                    // the failure.
                    try
                    {
                        if (File.Exists(m_DstFile))
                        {
                            File.Delete(m_DstFile);
                        }
                    }
                    catch
                    {

                    }
                    break;

                case ProgressDlgResult.Success:
                    // Same split as ReportProgress; for example, 3725 seconds gives 62 min 5 sec.
                    long time = (long)e.ElepsedTime.TotalSeconds;
                    int sec = (int)time % 60;
                    int min = (int)time / 60;
                    if (min > 0)
                    {
                        completionMessage = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Operation completed successfully. It took {0:###,##0} min {1:###,##0} sec"), min, sec);
                    }
                    else
                    {
                        completionMessage = string.Format(CommonGlobalization.Instance.Translate("<!--FileUtils-->Operation completed successfully. It took {0:###,##0} sec"), sec);

                    }
                    _ = System.Windows.MessageBox.Show("File was processed successfully.", "Completed", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;

                // Cancellation also removes whatever partial output was written.
                case ProgressDlgResult.UserCancelled:
                    completionMessage = "Operation was canceled by the user.";
                    try
                    {
                        if (File.Exists(m_DstFile))
                        {
                            File.Delete(m_DstFile);
                        }
                    }
                    catch
                    {

                    }
                    break;
            }
            // Applied after every result, including the default Ready for any result value not
            // handled above.
            textBlockReady.Text = completionMessage;
            this.buttonCancel.Content = "Close";
            this.buttonCancel .IsEnabled = true;
            this.DisableEnableButtons(true);
        }

        /// <summary>
        /// While a run is active, asks for confirmation and then disables the button until the
        /// completion handler re-enables it as Close; otherwise it closes the window.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            if(this.horizontalProgressDialog.IsOperationInProgress)
            {
                var res = System.Windows.MessageBox.Show("Do you want to cancel pending operation?", "Please confirm", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if(res==MessageBoxResult.Yes)
                {
                    buttonCancel.Content = "Cancel In Progress";
                    buttonCancel.IsEnabled = false;
                    this.horizontalProgressDialog.Cancel();
                }
            }
            else
            {
                buttonCancel.IsEnabled = false;
                this.Close();
            }
        }

        /// <summary>
        /// Unpacks the argument array built in EncryptDecryptCommonFile, so the index order is
        /// fixed by that caller. The token comes from the progress control, so its Cancel reaches
        /// the encryptor.
        /// </summary>
        private async Task<object> Encrypt(CancellationToken ct, params object[] args)
        {
            return await ((BaseEncryption)(args[0])).EncryptAsync((string)args[1], (string)args[2], (string)args[3], (IProgress<Tuple<int, TimeSpan>>)args[4], ct);
        }
        private async Task<object> Decrypt(CancellationToken ct, params object[] args)
        {
            return await ((BaseEncryption)(args[0])).DecryptAsync((string)args[1], (string)args[2], (string)args[3], (IProgress<Tuple<int, TimeSpan>>)args[4], ct);
        }
        /// <summary>
        /// Chooses the encryptor by the combo box's displayed text; text that matches none of the
        /// five names returns null.
        /// </summary>
        private BaseEncryption GetEncryptor()
        {
            BaseEncryption enc = null;
            if (this.comboBoxAlgorithm.Text == "AES")
            {
                enc = AES.Create();
            }
            else if (this.comboBoxAlgorithm.Text == "DES")
            {
                enc = SyveNor.DES.Create();
            }
            else if (this.comboBoxAlgorithm.Text == "RC2")
            {
                enc = Rc2.Create();
            }
            else if (this.comboBoxAlgorithm.Text == "Rijndael")
            {
                enc = SyveNor.Rijndael.Create();
            }
            else if (this.comboBoxAlgorithm.Text == "Triple DES")
            {
                enc = TripleDes.Create();
            }
            return enc;
        }
        /// <summary>
        /// Pressing the button swaps the password box for a text block that holds the plain
        /// password; releasing it swaps them back and clears the text block.
        /// </summary>
        private void buttonShowPassword_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.textBlockPlainText.Text = this.passwordBox.Password;
            this.passwordBox.Visibility = Visibility.Collapsed;
            this.textBlockPlainText.Visibility = Visibility.Visible;
        }

        private void buttonShowPassword_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.passwordBox.Visibility = Visibility.Visible;
            this.textBlockPlainText.Visibility = Visibility.Collapsed;
            this.textBlockPlainText.Text = "";
        }

        /// <summary>
        /// Blocks closing while a run is active; the user must wait for it to finish or cancel it
        /// first.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this.horizontalProgressDialog.IsOperationInProgress)
            {
                _ = System.Windows.MessageBox.Show("Operation in progress.\n\nPlease wait till completion or cancel.", "Operation in progress", MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk);
                e.Cancel = true;
                return;
            }
        }
        /// <summary>
        /// A single info window, recreated when the earlier one is no longer connected to a
        /// presentation source, for example after it has been closed.
        /// </summary>
        EncryptDecryptFileAlgoInfo_WPF dlg;
        private void buttonMoreInfo_Click(object sender, RoutedEventArgs e)
        {
            if (dlg == null || PresentationSource.FromVisual(dlg) == null)
            {
                dlg = new EncryptDecryptFileAlgoInfo_WPF();
            }
            dlg.Show();
            // Calls the selection handler directly so the window just shown displays the current
            // algorithm; the handler ignores its null arguments.
            this.comboBoxAlgorithm_SelectionChanged(null, null);
            dlg.BringIntoView();
            if (dlg.WindowState != WindowState.Normal)
            {
                dlg.WindowState = WindowState.Normal;
            }
            // Setting Topmost on and then off brings the window to the front without keeping it
            // above other windows.
            dlg.Topmost = true;
            dlg.Topmost = false;
        }

        private void comboBoxAlgorithm_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Updates the info window only while it is open. The index order must match the order of
        /// the combo box items, and an index outside 0 to 4 leaves the window's content unchanged.
        /// </summary>
        private void comboBoxAlgorithm_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dlg != null && PresentationSource.FromVisual(dlg) != null)
            {
                switch (this.comboBoxAlgorithm.SelectedIndex)
                {
                    case 0:
                        dlg.ShowInfo(EncryptDecryptFileAlgoInfo_WPF.EncriptionAlgo.AES);
                        break;
                    case 1:
                        dlg.ShowInfo(EncryptDecryptFileAlgoInfo_WPF.EncriptionAlgo.DES);
                        break;
                    case 2:
                        dlg.ShowInfo(EncryptDecryptFileAlgoInfo_WPF.EncriptionAlgo.RC2);
                        break;
                    case 3:
                        dlg.ShowInfo(EncryptDecryptFileAlgoInfo_WPF.EncriptionAlgo.Rijndael);
                        break;
                    case 4:
                        dlg.ShowInfo(EncryptDecryptFileAlgoInfo_WPF.EncriptionAlgo.TripeDES);
                        break;
                }
                dlg.BringIntoView();
                if (dlg.WindowState != WindowState.Normal)
                {
                    dlg.WindowState = WindowState.Normal;
                }
                dlg.Topmost = true;
                dlg.Topmost = false;
            }
        }
    }
}
