/*
 * Drives a dialog that splits one file either into a chosen number of near-equal parts or into
 * parts holding a chosen number of lines. When the source path, part count, mask or mode changes,
 * ShowDescription rebuilds the preview. In size mode it also recomputes the shorter and longer
 * part sizes into shared fields, and shows the first and last output names built by VerifyMask.
 * buttonOK_Click validates the inputs, turns those fields into a list of byte sizes and hands
 * SplitFile to the progress control. SplitFile then calls FilesSpiltAndMerge.SplitFileAsync with
 * either the sizes or the line count. Completion, errors and cancellation come back through the
 * progress control's completion event, which sets the status text.
 */
using Common_WPF_GUI_Controls;
using Microsoft.Win32;
using SyveNor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace HexViewer
{
	/// <summary>
	/// Interaction logic for SplitFiles_WPF.xaml
	/// </summary>
	public partial class SplitFiles_WPF : System.Windows.Window
	{
		/// <summary>
		/// These read and write a window's style bits through user32 at the GetWindowLong and
		/// SetWindowLong entry points, and only DisableMinMaxButtons uses them.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetWindowLong")]
		private extern static int GetWindowLongPtr(IntPtr hWnd,
			int nIndex);

		[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetWindowLong")]
		private extern static int SetWindowLongPtr(IntPtr hWnd,
			int nIndex, int dwNewLong);
		private const int GWL_STYLE = -16;
		private const int WS_MAXIMIZEBOX = 0x00010000;
		private const int WS_MINIMIZEBOX = 0x00020000;
		/// <summary>
		/// Holds the last part count entered, which is put back into the spinner whenever a new
		/// existing source file of at least two bytes is chosen.
		/// </summary>
		private int m_FilesAfterSplit = 2;
		private int m_MaxSplitFiles = 1000;
		/// <summary>
		/// Describes the current source path; the TextChaged handler sets it to null when the path
		/// names no existing file, and ShowDescription treats null as nothing to preview.
		/// </summary>
		private FileInfo m_FileInfo;
		/// <summary>
		/// Part layout for size mode, written by ShowDescription and read by buttonOK_Click to
		/// build the size list, so a split uses the layout from the last size-mode preview rather
		/// than recomputing it.
		/// </summary>
		private int m_ShorterFilesCount;
		private long m_ShorterFileSize;
		private int m_LongerFilesCount;
		private long m_LongerFileSize;

		public SplitFiles_WPF()
		{
			InitializeComponent();
			// Limits the spinner to 1..32767, so the (int) casts of its value elsewhere cannot
			// overflow.
			filesAfterSplit.Minimum = (BigInteger)1;
			filesAfterSplit.Maximum = (BigInteger)short.MaxValue;

			// Each edit of the source path re-reads the file's existence and size and refreshes
			// the preview.
			textBoxInputFile.TextChaged += this.TextBoxInputFile_TextChaged;

		}

		/// <summary>
		/// Locks or unlocks the inputs while a split runs; the Cancel button is not touched here,
		/// so a running operation can still be cancelled.
		/// </summary>
		private void EnableDisableButtons(bool isEnabled)
		{
			buttonOK.IsEnabled = isEnabled;
			textBoxInputFile.IsEnabled = isEnabled;
			textBoxOutputDirectory.IsEnabled = isEnabled;
			filesAfterSplit.IsEnabled = isEnabled;
			fileMask.IsEnabled = isEnabled;
		}

		private void DisableMinMaxButtons(System.Windows.Window window)
		{
			lock (window)
			{
				// The native handle exists only once the window has its source, and by Loaded it
				// does, which is why Window_Loaded makes this call.
				var handle = new WindowInteropHelper(window).Handle;
				var value = SplitFiles_WPF.GetWindowLongPtr(handle, GWL_STYLE);
				// Clears only the maximize and minimize box bits and keeps every other style bit.
				SplitFiles_WPF.SetWindowLongPtr(handle, GWL_STYLE, value & ~(WS_MAXIMIZEBOX | WS_MINIMIZEBOX));
			}
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is refused while a split runs; the user has to wait or cancel first.
			if (horizontalProgressDialog.IsOperationInProgress)
			{
				MessageBox.Show("Operation in progress.\n\nPlease wait till completion or cancel.",
					"Operation in progress", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				e.Cancel = true;
				return;
			}

		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			DisableMinMaxButtons(this);
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			if (horizontalProgressDialog.IsOperationInProgress)
			{
				if (MessageBox.Show("Do you want to cancel pending operation?", "Please confirm", MessageBoxButton.YesNo, MessageBoxImage.Question)
					== MessageBoxResult.Yes)
				{
					// Disabling the button stops a second cancel request while the first is
					// pending, and the new label shows that cancellation has started.
					buttonCancel.Content = "Cancel In Progress";
					buttonCancel.IsEnabled = false;
					horizontalProgressDialog.Cancel();
				}

			}
			else
			{
				buttonCancel.IsEnabled = false;
				Close();
			}
		}

		private async void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			var fileToSplit = textBoxInputFile.Text;
			var outputDirectory = textBoxOutputDirectory.Text;
			var mask = fileMask.Text;

			// The mask is checked before the inputs are disabled, so returning from this loop
			// needs no re-enable.
			var invalidFileNameChars = Path.GetInvalidFileNameChars();
			foreach (var c in invalidFileNameChars)
			{
				if (mask.Contains(c))
				{
					MessageBox.Show(string.Format("Mask contains invalid character: '{0}'. Only allowed characters are valid file name characters (no path or directory name are valid)", c));
					fileMask.Focus();
					fileMask.SelectAll();
					return;
				}
			}

			var currentCursor = this.Cursor;
			FileInfo fi;

			// Every return below passes through the finally block, which re-enables the inputs and
			// restores the cursor.
			EnableDisableButtons(false);
			try
			{

				try
				{
					if (string.IsNullOrWhiteSpace(fileToSplit))
					{
						ShowMessageAndSetFocus(textBoxInputFile, "Source file name is empty. Please correct.");
						return;
					}

					// Any exception from building or probing the FileInfo, such as one caused by a
					// malformed path, is reported as an invalid source file by the catch below.
					fi = new FileInfo(fileToSplit);
					if (!fi.Exists)
					{
						ShowMessageAndSetFocus(textBoxInputFile, "Source file does not exist. Please correct.");
						return;
					}

					if (fi.Length < 2)
					{
						ShowMessageAndSetFocus(textBoxInputFile, "Source file has to be at least 2 bytes long. Please correct.");
						return;
					}
				}
				catch
				{
					ShowMessageAndSetFocus(textBoxInputFile, "Source file is invalid. Please correct.");
					return;
				}

				try
				{
					// Trim makes a whitespace-only path count as empty; a null text would throw
					// here and be reported by the catch.
					if (string.IsNullOrEmpty(outputDirectory.Trim()))
					{
						ShowMessageAndSetFocus(textBoxOutputDirectory, "Split file directory cannot be empty. Please correct.");
						return;
					}

					var invalidPathChars = Path.GetInvalidPathChars();
					foreach (var c in invalidPathChars)
					{
						if (outputDirectory.IndexOf(c) != -1)
						{
							ShowMessageAndSetFocus(textBoxOutputDirectory, "Split file directory contains invalid characters. Please correct.");
							return;
						}

					}

					if (!Directory.Exists(outputDirectory))
					{
						ShowMessageAndSetFocus(textBoxOutputDirectory, "Split file directory does not exist. Please correct.");
						return;
					}
				}
				catch (Exception ex)
				{
					ShowMessageAndSetFocus(textBoxOutputDirectory, string.Format("Split file directory is invalid ({0}). Please correct.", ex));
					return;
				}

				// Size mode needs at least two parts, while lines mode needs at least one line per
				// part.
				if (radioButtonFileSizes.IsChecked == true && filesAfterSplit.Value < 2)
				{
					MessageBox.Show("Number of files after split has to be equal or greater than two.");
					EnableDisableButtons(true);
					filesAfterSplit.Focus();
					filesAfterSplit.SelectAll();
					return;
				}

				if (radioButtonLineNumbers.IsChecked == true && filesAfterSplit.Value < 1)
				{
					MessageBox.Show("Number of lines in the split file has to be equal or greater than one.");
					EnableDisableButtons(true);
					filesAfterSplit.Focus();
					filesAfterSplit.SelectAll();
					return;
				}

				// Builds the byte size of each part with the shorter parts first: a 10-byte file
				// in 3 parts gives [3, 3, 4], which sums to the file length.
				var sizes = new List<long>();
				for (var i = 0; i < m_ShorterFilesCount; ++i)
				{
					sizes.Add(m_ShorterFileSize);
				}

				for (var i = 0; i < m_LongerFilesCount; ++i)
				{
					sizes.Add(m_LongerFileSize);
				}

				buttonCancel.Content = "Cancel";
				horizontalProgressDialog.Visibility = Visibility.Visible;
				// Cleared so the finally block can tell whether a status message was written
				// during the run, and fall back to Ready otherwise.
				textBlockReady.Text = "";

				// A Progress<T> created here on the UI thread posts ReportProgress back to that
				// thread, so the handler can update controls.
				var progressIndicator = new System.Progress<Tuple<int, TimeSpan>>(ReportProgress);

				this.Cursor = Cursors.AppStarting;
				if (radioButtonFileSizes.IsChecked == true)
				{
					// The output path joins the directory with the mask text as typed, and the
					// size list lands in args[2], which selects SplitFile's list branch.
					var result = await horizontalProgressDialog.Run(SplitFile, fileToSplit, Path.Combine(outputDirectory, mask), sizes, progressIndicator); ;
				}
				else
				{
					// The lines mode passes the number of lines, so SplitFile takes its int branch.
					var result = await horizontalProgressDialog.Run(SplitFile, fileToSplit, Path.Combine(outputDirectory, mask), (int)filesAfterSplit.Value, progressIndicator); ;
				}
			}
			finally
			{
				EnableDisableButtons(true);

				horizontalProgressDialog.Visibility = Visibility.Collapsed;
				if (textBlockReady.Text == string.Empty)
				{
					textBlockReady.Text = "Ready";
				}
				this.Cursor = currentCursor;
			}
		}

		/// <summary>
		/// Handles validation failures after the inputs were disabled: it re-enables them, shows
		/// the message, then selects the offending field's text for editing.
		/// </summary>
		private void ShowMessageAndSetFocus(Common_WPF_GUI_Controls.WaterMarkedFileSelectorUserControl textBox, string message)
		{
			EnableDisableButtons(true);
			MessageBox.Show(message, "Cannot continue.", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			textBox.Focus();
			textBox.SelectAll();
		}

		/// <summary>
		/// The progress control calls this back with its cancellation token. The args follow the
		/// order in which buttonOK_Click passes them to Run: source path, output path with mask,
		/// then a size list or a line count, then the progress reporter.
		/// </summary>
		private async Task<object> SplitFile(CancellationToken ct, params object[] args)
		{
			// The type of the third argument picks the overload: a List<long> splits by byte
			// sizes, and anything else is unboxed as an int line count.
			if (args[2] is List<long>)
			{
				var elaspedTime = await FilesSpiltAndMerge.SplitFileAsync((string)args[0], (string)args[1], (List<long>)args[2], (System.Progress<Tuple<int, TimeSpan>>)args[3], ct);
				return elaspedTime;
			}
			else
			{
				var elaspedTime = await FilesSpiltAndMerge.SplitFileAsync((string)args[0], (string)args[1], (int)args[2], (System.Progress<Tuple<int, TimeSpan>>)args[3], ct);
				return elaspedTime;
			}

		}

		private void buttonSelectOutputFileName_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Maps the progress control's result to the status text; any result other than the three
		/// handled here leaves Ready.
		/// </summary>
		private void HorizontalProgressDialogUserControl_ActionCompleted(object sender, Common_WPF_GUI_Controls.ProgressDialogOperationCopletedEventArgs e)
		{
			horizontalProgressDialog.Visibility = Visibility.Collapsed;
			var msg = "Ready";
			switch (e.DialogResult)
			{
				case ProgressDlgResult.Error:
					if (e.Exception != null)
					{
						msg = string.Format("Operation ended with error: {0}", e.Exception.Message);
					}
					else
					{
						msg = "Operation ended with error.";
					}
					break;
				case ProgressDlgResult.Success:
					msg = string.Format("Completed successfully in {0:N2} seconds.", e.ElepsedTime.TotalSeconds);
					// On success a modal dialog is opened for the output directory before the
					// status text is set.
					var confirmDialog = new SplitFiles_ConfirmDlg_WPF() { DestinationDirectory = textBoxOutputDirectory.Text };
					confirmDialog.ShowDialog();
					break;
				case ProgressDlgResult.UserCancelled:
					msg = "Operation was canceled by the user.";
					break;
			}
			textBlockReady.Text = msg;
			// After an operation ends the button is relabelled Close, matching buttonCancel_Click,
			// which closes the window when nothing is in progress.
			buttonCancel.Content = "Close";
			EnableDisableButtons(true);
		}

		private void OrderedFileListSelectDialog_Loaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Item1 is the percent done and Item2 the estimated time left in whole seconds; for
		/// example, (42, 12.6 s) shows 42% and 13 seconds remaining.
		/// </summary>
		private void ReportProgress(Tuple<int, TimeSpan> value)
		{
			horizontalProgressDialog.ReportProgress(value.Item1,
							string.Format("{0:#0}%", value.Item1),
							string.Format("{0:N0} seconds remaining.", value.Item2.TotalSeconds));
		}

		private void TextBoxInputFile_TextChaged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			try
			{
				// A path that FileInfo rejects throws here, and the preview labels are then
				// hidden.
				m_FileInfo = new FileInfo(textBoxInputFile.Text);
			}
			catch
			{
				sourceFileSize.Visibility = Visibility.Hidden;
				fileSizeConstraint.Visibility = Visibility.Hidden;
				return;
			}

			if (m_FileInfo.Exists)
			{
				// Files under two bytes are rejected at once with a message, leaving the preview
				// hidden.
				if (m_FileInfo.Length < 2)
				{
					textBoxInputFile.SelectAll();
					textBoxInputFile.Focus();
					textBoxInputFile.Refresh();
					System.Threading.Thread.Sleep(0);
					fileSizeConstraint.Visibility = Visibility.Hidden;
					System.Threading.Thread.Sleep(10);
					sourceFileSize.Visibility = Visibility.Hidden;
					MessageBox.Show("Source file has to be larger than two bytes. Please select bigger file.", "File is too small", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					textBoxInputFile.Focus();
					return;
				}
				else
				{
					m_MaxSplitFiles = (int)Math.Min(m_FileInfo.Length, 1000);
					filesAfterSplit.IsEnabled = true;
					var flSize = m_FileInfo.Length;
					// Restores the last chosen part count for the new file before the preview is
					// rebuilt.
					filesAfterSplit.Value = (BigInteger)m_FilesAfterSplit;

					sourceFileSize.Visibility = Visibility.Visible;
					sourceFileSize.Text = string.Format("Source File Size: {0:N0} bytes.", flSize);
					fileSizeConstraint.Visibility = Visibility.Visible;
					ShowDescription(m_FilesAfterSplit);
				}
			}
			else
			{
				// A path to no existing file clears the file info, resets the count to 2 and
				// disables it until a usable file is chosen.
				m_FileInfo = null;
				filesAfterSplit.Value = (BigInteger)2;
				filesAfterSplit.IsEnabled = false;
				sourceFileSize.Visibility = Visibility.Hidden;
				fileSizeConstraint.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Refreshes the preview text; files is the part count in size mode, while lines mode reads
		/// the line count straight from the spinner.
		/// </summary>
		private void ShowDescription(int files)
		{
			if (m_FileInfo == null)
			{
				// Named elements are null until InitializeComponent assigns them, so a call raised
				// while the XAML is still loading is tolerated here.
				if (fileSizeConstraint != null)
				{
					fileSizeConstraint.Visibility = Visibility.Hidden;
				}
				return;
			}
			fileSizeConstraint.Visibility = Visibility.Visible;
			if (radioButtonFileSizes.IsChecked == true)
			{
				// Splits the length into files parts that differ by at most one byte: 10 bytes in
				// 3 parts gives size 3 with remainder 1, so one part of 4 and two parts of 3.
				m_ShorterFileSize = m_FileInfo.Length / files;
				m_LongerFilesCount = (int)(m_FileInfo.Length % files);
				m_LongerFileSize = m_ShorterFileSize + 1;
				m_ShorterFilesCount = files - m_LongerFilesCount;

				var const2 = "";
				if (m_LongerFilesCount > 0)
				{
					const2 = string.Format(" and {0:N0} files of size {1:N0}", m_LongerFilesCount, m_LongerFileSize);
				}

				var message = string.Format("Split will produce {0:N0} file(s) of size {1:N0}{2} byte(s).", m_ShorterFilesCount, m_ShorterFileSize, const2);
				var firstFileName = "";
				var lastFileName = "";

				// Output names are added only when VerifyMask yields a usable mask, which its
				// non-empty return signals.
				if (VerifyMask(fileMask.Text, 1, files, out firstFileName, out lastFileName) != string.Empty)
				{
					message = string.Format("{0} First file name will be '{1}' and last file name will be '{2}'.", message, firstFileName, lastFileName);
				}
				fileSizeConstraint.Text = message;
			}
			else
			{
				var message = string.Format("Split will produce series of files. All files but the last one will contain {0:N0} lines. The last file might (and probably will) contain lesser number of lines.", filesAfterSplit.Value);
				fileSizeConstraint.Text = message;
			}
		}

		private void fileMask_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			ShowDescription(m_FilesAfterSplit);
		}

		/// <summary>
		/// Builds the names of parts firstFileIndex and lastFileIndex from the mask and returns the
		/// mask actually used, or returns an empty string with empty names when no usable mask
		/// results.
		/// </summary>
		private string VerifyMask(string mask, int firstFileIndex, int lastFileIndex, out string firstFileName, out string lastFileName)
		{
			// A mask without a working index placeholder is repaired. For example, 'part.bin' has
			// no braces to strip, gets the placeholder before the dot as 'part_{0}.bin', and
			// indexes 1 and 3 then yield 'part_1.bin' and 'part_3.bin'.
			if (!IsValidMaskForFormatting(mask))
			{
				// Replace braces with underscores.
				mask = (string.Join("_", mask.Split(new char[] { '{', '}' })));
				// Find first "." and insert the index placeholder before it, or append it.
				var lastDotIndex = mask.IndexOf('.');
				if (lastDotIndex != -1)
				{
					mask = mask.Substring(0, lastDotIndex) + "_{0}" + mask.Substring(lastDotIndex);
				}
				else
				{
					mask = mask + "_{0}";
				}
			}

			if (!IsValidMaskForFormatting(mask))
			{
				firstFileName = lastFileName = "";
				return "";
			}

			var invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
			var fileName1 = String.Format(mask, firstFileIndex);
			// Characters not allowed in file names are replaced with underscores in the previewed
			// names only; the returned mask is left as it was.
			firstFileName = string.Join("_", fileName1.Split(invalidFileNameChars));
			var fileName2 = String.Format(mask, lastFileIndex);
			lastFileName = string.Join("_", fileName2.Split(invalidFileNameChars));

			return mask;
		}

		/// <summary>
		/// Returns true only when formatting with 1 and with 2 gives different text, which requires
		/// a placeholder that uses the argument. Malformed braces or an index above 0 make Format
		/// throw, and that counts as invalid.
		/// </summary>
		private bool IsValidMaskForFormatting(string mask)
		{
			try
			{
				return string.Format(mask, 1) != string.Format(mask, 2);
			}
			catch
			{
				return false;
			}
		}

		private void filesAfterSplit_ValueChanged(object sender, EventArgs e)
		{
			// Remembers the count so that a later source file or mask edit reuses it; the preview
			// is rebuilt here only in size mode.
			m_FilesAfterSplit = (int)filesAfterSplit.Value;
			if (radioButtonFileSizes.IsChecked == true)
			{
				ShowDescription(m_FilesAfterSplit);
			}
		}

		private void filesAfterSplit_LostFocus_1(object sender, RoutedEventArgs e)
		{

		}

		private void filesAfterSplit_ExitAttempt(object sender, KeyEventArgs e)
		{
			// The arrow keys step the spinner value by one in either direction.
			if (e.Key == Key.Up)
			{
				filesAfterSplit.Value++;
			}
			else if (e.Key == Key.Down)
			{
				filesAfterSplit.Value--;
			}
		}

		private void RadioButtonFileSizes_Checked(object sender, RoutedEventArgs e)
		{
			// Checked can fire while InitializeComponent is still creating controls, before these
			// labels are assigned, so the handler does nothing until both exist.
			if (textBlockNumberOfFiles != null && textBlockNumberOfLines != null)
			{
				ShowDescription((int)filesAfterSplit.Value);
				textBlockNumberOfFiles.Visibility = Visibility.Visible;
				textBlockNumberOfLines.Visibility = Visibility.Collapsed;
			}
		}

		private void RadioButtonNumberOfLines_Checked(object sender, RoutedEventArgs e)
		{
			if (textBlockNumberOfFiles != null && textBlockNumberOfLines != null)
			{
				// Rebuilds the preview for lines mode and shows the per-file line label in place
				// of the file count label.
				ShowDescription((int)filesAfterSplit.Value);
				textBlockNumberOfFiles.Visibility = Visibility.Collapsed;
				textBlockNumberOfLines.Visibility = Visibility.Visible;
			}

		}
	}
}
