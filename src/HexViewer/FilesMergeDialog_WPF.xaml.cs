/*
 * Runs a WPF dialog that collects an ordered list of source files and a destination path, checks
 * the destination, and then merges the files in the background through a progress control that
 * shows percent done and time left. The OK handler does the checks, stores the destination in
 * m_currentFileName and awaits horizontalProgressDialog.Run with MergeFiles and a packed argument
 * array. ReportProgress relays updates to the control. The ActionCompleted handler sets the status
 * text and deletes the destination file at m_currentFileName after an error or cancellation. The
 * window cannot be closed while an operation runs.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Interop;


namespace HexViewer
{
	/// <summary>
	/// Interaction logic for FilesMergeDialog_WPF.xaml
	/// </summary>
	public partial class FilesMergeDialog_WPF : Window
	{
		#region Constructor and Member Variables
		public FilesMergeDialog_WPF()
		{
			InitializeComponent();
			this.mergedFileNameTextBox.Watermark = "Enter full name of the file where result will be stored";
		}
		#endregion

		#region member variables
		/// <summary>
		/// Destination path of the merge that is running, kept so the completion handler can delete
		/// a partial output file; it is reset to empty in the OK handler's finally block.
		/// </summary>
		string m_currentFileName = "";
		#endregion

		#region WINAPI
		/// <summary>
		/// Win32 style index and bit masks; clearing the two bits removes the maximize and minimize
		/// buttons from the native window.
		/// </summary>
		private const int GWL_STYLE = -16;
		private const int WS_MAXIMIZEBOX = 0x10000; // maximize button
		private const int WS_MINIMIZEBOX = 0x20000; // minimize button
		[DllImport("User32.dll", EntryPoint = "GetWindowLong")] // Get the current value of window
		private static extern int GetWindowLongPtr(IntPtr hWnd, int nIndex);
		[DllImport("User32.dll", EntryPoint = "SetWindowLong")] // Change window to disable minimize and maximize buttons
		private static extern int SetWindowLongPtr(IntPtr hWnd, int nIndex, int dwNewLong);

		/// <summary>
		/// Reads the current style word, clears both button bits and writes it back, so every other
		/// style bit is kept; it runs from Window_Loaded, when the window already has a native
		/// handle.
		/// </summary>
		private void DisableMinMaxButtons(Window window)
		{
			lock (window)
			{
				IntPtr hWnd = new WindowInteropHelper(window).Handle;
				var value = GetWindowLongPtr(hWnd, GWL_STYLE);
				SetWindowLongPtr(hWnd, GWL_STYLE, (value & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Raw text of the destination box; it is not trimmed, and only the emptiness check trims
		/// it.
		/// </summary>
		public string DestinationFile
		{
			get { return this.mergedFileNameTextBox.Text; }
			set { this.mergedFileNameTextBox.Text = value; }
		}

		/// <summary>
		/// The files are merged in the order this collection enumerates them.
		/// </summary>
		public SyveNor.FileInfoCollection SourceFileNames
		{
			get { return this.selectedFilesControl.FileInfoCollection; }
		}
		#endregion

		#region Events
		private void OrderedFileListSelectDialog_Loaded(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Handles the Click event of the buttonCancel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			// While a merge runs, Cancel asks for confirmation and then disables itself so
			// cancellation is requested once; the completion handler enables it again.
			if (this.horizontalProgressDialog.IsOperationInProgress)
			{
				if (MessageBox.Show(
					"Do you want to cancel pending operation?",
					"Please confirm",
					 MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					this.buttonCancel.Content = "Cancel In Progress";
					this.buttonCancel.IsEnabled = false;
					this.horizontalProgressDialog.Cancel();
				}
			}
			else
			{
				this.buttonCancel.IsEnabled = false;
				this.Close();
			}
		}

		/// <summary>
		/// Handles the Click event of the buttonOK control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private async void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Input.Cursor currentCursor = this.Cursor;
			this.DialogResult = null;
			var fileCollection = this.SourceFileNames;
			// Input is locked for the whole handler; the outer finally unlocks it on every exit,
			// including the early returns after a failed check.
			EnableDisableButtons(false);

			try
			{
				List<string> sourceFileNames = new List<string>();
				long totalBytesToCopy = 0;
				// Sizes are summed for progress reporting, e.g. files of 100, 200 and 300 bytes
				// give 600.
				foreach (var h in fileCollection)
				{
					sourceFileNames.Add(h.FileInfo.FullName);
					totalBytesToCopy += h.Length;
				}

				if (sourceFileNames.Count <= 1)
				{
					MessageBox.Show("You need to have at least two files selected for merging.", "Cannot Continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					e.Handled = true;
					return;
				}
				if (this.DestinationFile.Trim() == "")
				{
					MessageBox.Show("Destination file cannot be empty. Please enter correct file name.", "Cannot Continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					SetFocusToMergedFileName();
					e.Handled = true;
					return;
				}

				string mergedFilePath = "";
				try
				{
					// GetDirectoryName can throw for malformed paths, so that case is reported as
					// an invalid directory rather than reaching the outer catch.
					mergedFilePath = Path.GetDirectoryName(this.DestinationFile);
				}
				catch
				{
					MessageBox.Show("Destination directory is invalid (contains invalid characters).", "Cannot Continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					SetFocusToMergedFileName();
					return;
				}

				if (mergedFilePath.IndexOfAny(Path.GetInvalidPathChars()) != -1)
				{
					MessageBox.Show("Destination directory is invalid (contains invalid characters).", "Cannot Continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					SetFocusToMergedFileName();
					return;
				}

				// The file name part is checked against the stricter file-name character set,
				// which also rejects separators that are legal in the directory part.
				if (Path.GetFileName(this.DestinationFile).IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
				{
					MessageBox.Show("Destination file name is invalid (contains invalid characters).", "Cannot Continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					SetFocusToMergedFileName();
					return;
				}

				if (!Directory.Exists(mergedFilePath))
				{
					if (MessageBox.Show(
						string.Format("Destination directory does not exist. Do you want to create it?"),
						"Select",
						MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					{
						try
						{
							Directory.CreateDirectory(mergedFilePath);
						}
						catch
						{
							MessageBox.Show("Cannot create destination directory.", "Cannot Continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
							SetFocusToMergedFileName();
							return;
						}
					}
					else
					{
						SetFocusToMergedFileName();
						return;
					}
				}

				// Full paths are compared in upper case, so "c:\a.bin" and "C:\A.BIN" count as the
				// same file, and relative names are resolved before comparing; this stops the
				// output from overwriting one of its inputs.
				string tmpMerged = new FileInfo(this.DestinationFile).FullName.ToUpper();
				foreach (var src in sourceFileNames)
				{
					string tmpSrc = new FileInfo(src).FullName.ToUpper();
					if (tmpMerged == tmpSrc)
					{
						MessageBox.Show("Destination file cannot belong to source files list. Please change destination file name.", "Cannot Continue", MessageBoxButton.OK, MessageBoxImage.Asterisk);
						SetFocusToMergedFileName();
						return;
					}
				}

				// An existing destination is deleted first; if that fails, the file is most likely
				// locked and the merge does not start.
				if (File.Exists(this.DestinationFile))
				{
					try
					{
						File.Delete(this.DestinationFile);
					}
					catch
					{
						MessageBox.Show("Cannot create destination file. Possibly file is in use by another program.", "Cannot complete task", MessageBoxButton.OK, MessageBoxImage.Asterisk);
						return;
					}
				}

				try
				{
					this.buttonCancel.Content = "Cancel";
					this.horizontalProgressDialog.Visibility = System.Windows.Visibility.Visible;
					this.textBlockReady.Text = "";
					m_currentFileName = this.DestinationFile;
					// Progress<T> is created on the UI thread, so ReportProgress callbacks run
					// there; the argument array that follows must keep the order list,
					// destination, total bytes, progress, because MergeFiles unpacks it by
					// position.
					Progress<Tuple<int, TimeSpan>> progressIndicator = new Progress<Tuple<int, TimeSpan>>(ReportProgress);
					this.Cursor = System.Windows.Input.Cursors.AppStarting;
					
					//	this is the line that runs in the background
					TimeSpan elapsedTime = await this.horizontalProgressDialog.Run(MergeFiles, 
						new object[] { sourceFileNames, this.DestinationFile, totalBytesToCopy, progressIndicator });
				}
				catch (Exception ex)
				{
					// Errors thrown by Run restore the cursor and are shown here; the finally
					// block still resets the shared state.
					this.Cursor = currentCursor;
					MessageBox.Show(string.Format("Error merging files due to the following error:\n{0}", ex.Message),
						"Error merging files", MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				finally
				{
					m_currentFileName = "";
					this.horizontalProgressDialog.Visibility = System.Windows.Visibility.Hidden;
					// "Ready" is written only if nothing has set a status since the text was
					// cleared before the run.
					if (this.textBlockReady.Text == "")
					{
						this.textBlockReady.Text= "Ready";
					}
					this.Cursor = currentCursor;
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Cannot merge files due to the following exception:\n{0}", ex.Message),
					"Error creating random file", MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}
			finally
			{
				EnableDisableButtons(true);
			}
		}

		void SetFocusToMergedFileName()
		{
			this.mergedFileNameTextBox.IsEnabled = true;
			this.mergedFileNameTextBox.Focus();
			this.mergedFileNameTextBox.SelectAll();
		}
		void EnableDisableButtons(bool isEnabled)
		{
			this.buttonOK.IsEnabled = isEnabled;
			this.buttonSelectOutputFileName.IsEnabled = isEnabled;
			this.selectedFilesControl.IsEnabled = isEnabled;
			this.mergedFileNameTextBox.IsEnabled = isEnabled;
		}

		/// <summary>
		/// Unpacks the arguments by position and casts them; a change in their order makes the cast
		/// throw. The elapsed time is returned boxed as the task result.
		/// </summary>
		async Task<object> MergeFiles(CancellationToken ct, params object[] args)
		{
			System.TimeSpan elapsedTime = await SyveNor.FilesSpiltAndMerge.MergeFilesAsync(
					(List<string>)args[0], (string)args[1], (long)args[2], (IProgress<Tuple<int, TimeSpan>>)args[3], ct);
			return elapsedTime;
		}

		private void ReportProgress(Tuple<int, TimeSpan> value)
		{
			// Percent and remaining seconds are formatted for display, e.g. 42 and 1234.6 seconds
			// give "42%" and "1,235 seconds remaining.".
			this.horizontalProgressDialog.ReportProgress(value.Item1, String.Format("{0:#0}%", value.Item1), 
				String.Format("{0:###,##0} seconds remaining.", value.Item2.TotalSeconds));
		}

		private void buttonSelectOutputFileName_Click(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
			saveDialog.Filter = "All files (*.*)|*.*";
			saveDialog.Title = "Select Output File";
			// Lets the user name a file that does not exist yet.
			saveDialog.CheckFileExists = false;
			var result = saveDialog.ShowDialog();
			if (result.HasValue && result.Value == true)
			{
				this.mergedFileNameTextBox.Text = saveDialog.FileName;
			}
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is refused while a merge runs, so the background work is not orphaned.
			if (this.horizontalProgressDialog.IsOperationInProgress)
			{
				MessageBox.Show("Operation in progress.\n\nPlease wait till completion or cancel.", "Operation in progress",
					MessageBoxButton.OK, MessageBoxImage.Asterisk);
				e.Cancel = true;
				return;
			}
		}

		void HorizontalProgressDialogUserControl_ActionCompleted(object sender, Common_WPF_GUI_Controls.ProgressDialogOperationCopletedEventArgs e)
		{
			this.horizontalProgressDialog.Visibility = System.Windows.Visibility.Hidden;
			string status = "Ready";
			// Error and UserCancelled both delete the partial output and ignore failures to delete
			// it; only Success shows a confirmation box.
			switch (e.DialogResult)
			{
				case Common_WPF_GUI_Controls.ProgressDlgResult.Error:
					if (e.Exception != null)
					{
						status = string.Format("Operation ended with error: {0}", e.Exception.Message);
					}
					else
					{
						status = "Operation ended with error.";
					}
					try
					{
						if (File.Exists(m_currentFileName))
						{
							File.Delete(m_currentFileName);
						}
					}
					catch { }
					break;

				case Common_WPF_GUI_Controls.ProgressDlgResult.Success:
					// Elapsed time is shown with two decimals, e.g. 3.456 seconds gives "3.46".
					status = string.Format("Completed successfully in {0:###,##0.00} seconds.", e.ElepsedTime.TotalSeconds);

					MessageBox.Show("Files were merged successfully.", "Merged file created", MessageBoxButton.OK, MessageBoxImage.Asterisk);

					break;

				case Common_WPF_GUI_Controls.ProgressDlgResult.UserCancelled:
					status = "Operation was canceled by the user.";
					try
					{
						if (File.Exists(m_currentFileName))
						{
							File.Delete(m_currentFileName);
						}
					}
					catch { }
					break;
			}

			this.textBlockReady.Text = status;
			// Restores the idle state: Cancel now reads "Close" and all inputs are enabled again.
			this.buttonCancel.Content = "Close";
			this.selectedFilesControl.IsEnabled = true;
			this.mergedFileNameTextBox.IsEnabled = true;
			this.buttonSelectOutputFileName.IsEnabled = true;
			this.buttonOK.IsEnabled = true;
			this.buttonCancel.IsEnabled = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			DisableMinMaxButtons(this);
		}
		#endregion
	}
}
