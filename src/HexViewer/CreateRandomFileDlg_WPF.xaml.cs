/*
 * A WPF dialog that takes a target path, a byte count and a low/high byte-value range, checks
 * them, and then writes a file of random bytes in the background through horizontalProgressDialog
 * while it shows progress. The click handler locks the inputs, confirms overwriting, checks for an
 * empty name, free space on the target drive and a 1 GiB threshold, then awaits
 * horizontalProgressDialog.Run with GenerateRandomFile as the work. The outcome is handled in
 * HorizontalProgressDialogUserControl_ActionCompleted, which sets the status text and deletes the
 * file after an error or cancel. m_currentFileName is shared by the click handler and that
 * completion handler, and the Close button also acts as Cancel while work runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Common_WPF_GUI_Controls;
using SyveNor;
using System.Runtime.InteropServices;
using Common_Extensions;
using System.IO;
using System.ComponentModel;

namespace HexViewer
{
	/// <summary>
	/// Interaction logic for CreateRandomFileDlg.xaml
	/// </summary>
	public partial class CreateRandomFileDlg_WPF : Window
	{
		/// <summary>
		/// Style index and bits used by DisableMinMaxButtons: clearing the two box bits from the
		/// GWL_STYLE value removes the maximize and minimize buttons from the title bar.
		/// </summary>
		private const int GWL_STYLE = -16;
		private const int WS_MAXIMIZEBOX = 0x00010000;
		private const int WS_MINIMIZEBOX = 0x00020000;

		/// <summary>
		/// User32 imports that read and write the window style; the style value travels as a 32-bit
		/// int.
		/// </summary>
		[DllImport ("User32.dll", EntryPoint = "GetWindowLong")]
		private static extern int GetWindowLongPtr (IntPtr hWnd, int nIndex);

		[DllImport ("User32.dll", EntryPoint = "SetWindowLong")]
		private static extern int SetWindowLongPtr (IntPtr hWnd, int nIndex, int dwNewLong);

		public CreateRandomFileDlg_WPF ()
		{
			this.InitializeComponent ();
			// Each generated value is one byte, so the range is held to 0..255 as a Byte type, and
			// the defaults cover the whole range.
			rangeValue.LowValueHeader = "Minimum:";
			rangeValue.HighValueHeader = "Maximum:";
			rangeValue.Minimum = 0;
			rangeValue.Maximum = 255;
			rangeValue.LowValue = 0;
			rangeValue.HighValue = 255;

			rangeValue.NumericType = typeof (Byte);
			rangeValue.PadLeft = false;
			rangeValue.OvertypeMode = false;
			rangeValue.Radix = 10;

			fileSizeTextBox.Value = 100;
			watermarkedTextBoxFileName.Watermark = "Enter full name of the file where result will be stored";

		}

		/// <summary>
		/// Needs a real window handle, which WPF only creates once the window is shown, so it is
		/// called from Window_Loaded.
		/// </summary>
		private void DisableMinMaxButtons (Window window)
		{
			lock (window)
			{
				var hwnd = new System.Windows.Interop.WindowInteropHelper (window).Handle;
				var value = GetWindowLongPtr (hwnd, GWL_STYLE);
				// Only bits 0x00010000 and 0x00020000 are masked out, and every other style bit is
				// kept as read.
				SetWindowLongPtr (hwnd, GWL_STYLE, (value & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
			}
		}

		private async void ButtonGenerateRandomFile_Click (object sender, RoutedEventArgs e)
		{
			// The outer finally re-enables these three inputs on every exit, including each early
			// return after a failed check below.
			buttonGenerateRandomFile.IsEnabled = false;
			fileSizeTextBox.IsEnabled = false;
			watermarkedTextBoxFileName.IsEnabled = false;

			try
			{
				// Trimmed, so a name of only spaces counts as empty.
				string fileName = watermarkedTextBoxFileName.Text.Trim ();

				//
				//Validate File Being Created.
				//
				if (File.Exists (fileName))
				{
					// An existing file is overwritten only if the user answers Yes; No returns
					// focus to the name box.
					if (MessageBox.Show ("Selected file already exists, do you want to overwrite it?", "File exists", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
					{
						FocusAndSelectWatermarkedTextBox ();
						return;
					}
				}
				else if (fileName == "")
				{
					// Reached only when no file of that name exists, so the empty-name check comes
					// after the existence check.
					FocusAndSelectWatermarkedTextBox ("Please select file name first", "Missing file name");
					return;
				}


				long size = fileSizeTextBox.Value;
				//
				//Validate size selected.
				//  
				try
				{
					// The drive is taken from fileName; a name that cannot be mapped to a ready
					// drive throws, and the catch blocks below report it and send focus back to
					// the name box.
					var driveName = new DriveInfo (fileName);
					if (size > driveName.AvailableFreeSpace)
					{
						MessageBox.Show (string.Format ("File size you selected is bigger than available disk space.\nAvailable disk space is: {0} bytes.\n\nPlease select smaller value and try again.", driveName.AvailableFreeSpace.ToString ("N0")), "File is too large.", MessageBoxButton.OK, MessageBoxImage.Information);
						FocusAndSelectFileSizeInputBox ();

						return;
					}
					else if (size > driveName.AvailableFreeSpace * 0.8)
					{
						MessageBox.Show (string.Format ("File size you selected is bigger than 80% of available disk space.\nAvailable disk space is: {0} bytes.\n\nPlease select smaller value and try again.", driveName.AvailableFreeSpace.ToString ("N0")), "File is too large.", MessageBoxButton.OK, MessageBoxImage.Information);
						FocusAndSelectFileSizeInputBox ();
						return;
					}

				}
				catch (ArgumentException)
				{
					FocusAndSelectWatermarkedTextBox (string.Format ("Drive name '{0}' is invalid.", Path.GetPathRoot (fileName)), "Invalid drive name");
					return;
				}
				catch (DriveNotFoundException)
				{
					FocusAndSelectWatermarkedTextBox (string.Format ("Drive name '{0}' does not exist. Please correct and try again.", Path.GetPathRoot (fileName)), "Invalid drive name");
					return;
				}
				catch (Exception)
				{
					FocusAndSelectWatermarkedTextBox ("Please correct file name and try again", "Invalid file name");
					return;
				}

				//
				//Warn if large file is about to be created.
				// 
				if (size > 1024L * 1024 * 1024)
				{
					if (MessageBox.Show ("You are about to create extremely large file. It may take long time to create it and you might use too much disk space.\n\nDo you want to continue?", "About to create large file", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
					{
						FocusAndSelectFileSizeInputBox ();
						return;
					}
				}

				//
				//Start creating file asynchronously.
				//
				try
				{
					// While the button reads Cancel, ButtonClose_Click checks
					// IsOperationInProgress to choose between cancelling and closing.
					buttonClose.Content = "Cancel";
					horizontalProgressDialog.Visibility = Visibility.Visible;
					textBlockReady.Text = "";
					// Kept so the completion handler can name the new file or delete a partial
					// one.
					m_currentFileName = fileName;
					var iniogressHorizontal = new Progress<Tuple<int, TimeSpan>> (ReportProgressViaProgressHorizontal);
					Cursor = Cursors.AppStarting;
					// The arguments go in the order fileName, size, LowValue, HighValue, progress,
					// and GenerateRandomFile reads them by index 0 to 4, so both must change
					// together.
					var timeElepsed = await horizontalProgressDialog.Run (GenerateRandomFile, fileName, size, rangeValue.LowValue, rangeValue.HighValue, iniogressHorizontal);
				}
				catch (Exception ex)
				{
					MessageBox.Show (string.Format ("Cannot create random file due to the following exception:\n{0}", ex.Message), "Error creating random file", MessageBoxButton.OK, MessageBoxImage.Information);
					return;
				}
				finally
				{
					// Status becomes "Ready" only if nothing else has filled the text cleared
					// before the run.
					m_currentFileName = "";
					horizontalProgressDialog.Visibility = Visibility.Hidden;
					if (textBlockReady.Text == "")
					{
						textBlockReady.Text = "Ready";
					}
					Cursor = Cursors.Arrow;
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show (string.Format ("Cannot create random file due to the following exception:\n{0}", ex.Message), "Error creating random file", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
			finally
			{
				buttonGenerateRandomFile.IsEnabled = true;
				fileSizeTextBox.IsEnabled = true;
				watermarkedTextBoxFileName.IsEnabled = true;
			}

		}

		/// <summary>
		/// Shows the optional message first, then re-enables the name box, which the click handler
		/// disabled, and selects its text so the user can correct it.
		/// </summary>
		private void FocusAndSelectWatermarkedTextBox (string message = "", string messageCaption = "")
		{
			if (!String.IsNullOrEmpty (message))
			{
				MessageBox.Show (message, messageCaption, MessageBoxButton.OK, MessageBoxImage.Information);
			}
			watermarkedTextBoxFileName.IsEnabled = true;
			watermarkedTextBoxFileName.SelectAll ();
			watermarkedTextBoxFileName.Focus ();
			return;
		}

		private void FocusAndSelectFileSizeInputBox ()
		{
			fileSizeTextBox.IsEnabled = true;
			fileSizeTextBox.SelectAll ();
			fileSizeTextBox.Focus ();
			return;
		}

		/// <summary>
		/// LowValue and HighValue arrive boxed as long, so they are unboxed to long before
		/// narrowing to int, because a direct int cast of a boxed long throws InvalidCastException;
		/// note that the progress object (index 4) is passed before them.
		/// </summary>
		private async Task<object> GenerateRandomFile (CancellationToken ct, params object [] args)
		{
			var result = await RandomFileGenerator.CreateRandomFile ((string)args [0], (long)args [1], (IProgress<Tuple<int, TimeSpan>>)args [4], (int)(long)args [2], (int)(long)args [3], ct);
			return result;
		}

		/// <summary>
		/// Item1 is the percentage and Item2 the time left; for (42, 1234 s) this shows "42%" and
		/// "1,234 seconds remaining."
		/// </summary>
		private void ReportProgressViaProgressHorizontal (Tuple<int, TimeSpan> value)
		{
			horizontalProgressDialog.ReportProgress (value.Item1, string.Format ("{0:#0}%", value.Item1), string.Format ("{0:###,##0} seconds remaining.", value.Item2.TotalSeconds));
		}

		private void Window_Closing (object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is refused while the progress control reports work in progress, so the user
			// has to wait or cancel first.
			if (horizontalProgressDialog.IsOperationInProgress)
			{
				MessageBox.Show ("Operation in progress.\n\nPlease wait till completion or cancel.", "Operation in progress", MessageBoxButton.OK, MessageBoxImage.Information);
				e.Cancel = true;
				return;
			}
		}

		/// <summary>
		/// While work runs, confirming disables the button and asks the progress control to cancel;
		/// the completion handler re-enables it and restores "Close".
		/// </summary>
		private void ButtonClose_Click (object sender, RoutedEventArgs e)
		{
			if (horizontalProgressDialog.IsOperationInProgress)
			{
				if (MessageBox.Show ("Do you want to cancel pending operation?", "Please confirm", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					buttonClose.Content = "Cancel In Progress";
					buttonClose.IsEnabled = false;
					horizontalProgressDialog.Cancel ();
				}
			}
			else
			{
				buttonClose.IsEnabled = false;
				Close ();
			}
		}

		/// <summary>
		/// Path of the file being generated, set before Run and reset to "" in the click handler's
		/// finally.
		/// </summary>
		private string m_currentFileName = "";

		private void HorizontalProgressDialogUserControl_ActionCompleted (object sender, ProgressDialogOperationCopletedEventArgs e)
		{
			horizontalProgressDialog.Visibility = Visibility.Hidden;
			string labelStatus = "Ready";
			// Maps the outcome to the status text shown after the run.
			switch (e.DialogResult)
			{
				case ProgressDlgResult.Error:
					if (e.Exception != null)
					{
						MessageBox.Show (e.Exception.Message, "Operation ended with the error", MessageBoxButton.OK, MessageBoxImage.Information);
						labelStatus = string.Format (" with error: {0}", e.Exception.Message);
					}
					else
					{
						labelStatus = "Operation with an error.";
					}
					// The partial file is removed after an error; a failed delete is ignored so
					// the status still updates.
					try
					{
						if (File.Exists (m_currentFileName))
						{
							File.Delete (m_currentFileName);
						}
					}
					catch
					{
					}

					break;
				case ProgressDlgResult.Success:
					labelStatus = string.Format ("Completed successfully in {0:N2} seconds.", e.ElepsedTime.TotalSeconds);
					// On success, opens a modal dialog naming the created file.
					new FileCreatedDlg_WPF { FileName = m_currentFileName }.ShowDialog ();
					break;
				case ProgressDlgResult.UserCancelled:
					labelStatus = "Operation was canceled by the user.";
					try
					{
						if (File.Exists (m_currentFileName))
						{
							File.Delete (m_currentFileName);
						}
					}
					catch
					{
					}
					break;
				default:
					break;
			}
			textBlockReady.Text = labelStatus;
			buttonClose.IsEnabled = true;
			buttonClose.Content = "Close";
		}

		private void Window_Loaded (object sender, RoutedEventArgs e)
		{
			// The window handle exists by the time Loaded fires, which DisableMinMaxButtons relies
			// on.
			DisableMinMaxButtons (this);
		}

	}
}
