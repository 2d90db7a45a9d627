/*
 * Adds the file tools to the Tools menu and a version check to the Help menu. Most tools open
 * through ShowDataToolDialog as modal WPF windows owned by the main form. File Logical Operations
 * is different: its control is hosted in a plain window, and on OK its choices are read back and
 * passed to FileLogicalOperationsProcessor, which runs while the UI stays responsive. The version
 * check awaits ProgramVersionUpdate.CheckAsync both from the menu and once after start. The
 * userAsked flag decides whether the outcomes with nothing to download are reported.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Interop;
using Common_Globalization;
using Common_WPF_FileUtilities;
using Common_WPF_GUI_Controls;

namespace HexViewer
{
	/// <summary>
	/// Tools menu entries of the file tools (split, merge, random file, duplicates, logical
	/// operations between files) and Help ▸ Check for New Version, which the start also runs once a
	/// day (Settings.CheckForNewestVersionTimestamp).
	/// </summary>
	public partial class FormMain
	{
		private void InitializeFileTools()
		{
			CommonGlobalization cg = Controller.CG;
			toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				new ToolStripSeparator(),
				new ToolStripMenuItem(cg.Translate("&Split File..."), Properties.Resources.Split_Files_52, (s, e) => ShowDataToolDialog(new SplitFiles_WPF())),
				new ToolStripMenuItem(cg.Translate("&Merge Files..."), Properties.Resources.mergeFiles, (s, e) => ShowDataToolDialog(new FilesMergeDialog_WPF())),
				new ToolStripMenuItem(cg.Translate("Create &Random File..."), Properties.Resources.random2, (s, e) => ShowDataToolDialog(new CreateRandomFileDlg_WPF())),
				new ToolStripMenuItem(cg.Translate("Find &Duplicate Files..."), Properties.Resources.duplicates, (s, e) => ShowDataToolDialog(new FindDuplicateFiles_WPF())),
				new ToolStripMenuItem(cg.Translate("File &Logical Operations..."), Properties.Resources.Logic, (s, e) => ShowFileLogicalOperations()) });
			// Passing true makes the check also report "latest version" and "cannot check", not
			// only a newer version.
			helpToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(cg.Translate("Check for &New Version..."), null, async (s, e) => await CheckForNewVersion(true)));

			// Shown fires when the form first appears. The check runs only after at least a full
			// day: 23 hours gives 0.96 days and no check, while 25 hours gives 1.04 and a silent
			// check.
			Shown += async (s, e) =>
			{
				if ((DateTime.Now - Settings.Instance.CheckForNewestVersionTimestamp).TotalDays >= 1)
					await CheckForNewVersion(false);
			};
		}

		/// <summary>
		/// FileLogicalOperations is a UserControl: a plain window hosts it, and its
		/// DialogCloseRequest closes the window. On OK the operation runs and the output file is
		/// offered through FileCreatedDlg_WPF.
		/// </summary>
		private async void ShowFileLogicalOperations()
		{
			FileLogicalOperations control = new FileLogicalOperations();
			System.Windows.Window window = new System.Windows.Window()
			{
				Title = Controller.CG.Translate("File Logical Operations"),
				Content = control,
				SizeToContent = System.Windows.SizeToContent.WidthAndHeight,
				ResizeMode = System.Windows.ResizeMode.NoResize,
				WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
			};
			// Setting DialogResult on a window shown with ShowDialog closes it. This handler is
			// therefore what lets the control's own buttons end the modal loop and report OK or
			// Cancel.
			control.DialogCloseRequest += (s, e) => window.DialogResult = e.DialogResult;
			// CenterOwner needs an owner, and the WinForms main window is given through its
			// handle.
			new WindowInteropHelper(window).Owner = Handle;
			// ShowDialog returns bool?, so both false and null (closed from the title bar) count
			// as not OK.
			if (window.ShowDialog() != true)
				return;

			// The wait cursor stays for the whole awaited operation, and the finally block
			// restores it even when the operation throws.
			Cursor = Cursors.WaitCursor;
			try
			{
				TimeSpan elapsed;
				// A shift reads only the first file plus the shift options. Every other action
				// combines the first file with an optional second file.
				if (control.FileAction == BitwiseLogicalOperations.Logical_Shift)
				{
					// The bit count is the selected combo item's Content cast to int. The group
					// size is parsed from its Tag string.
					elapsed = await FileLogicalOperationsProcessor.ShiftAsync(control.InputFile1.FullName, control.File1StartAddress, control.File1EndAddress,
						control.OutputFile, control.SaveSelectedBytesOnly,
						control.radioButtonShiftLeft.IsChecked == true ? ShiftDirection.Left : ShiftDirection.Right,
						(int)((System.Windows.Controls.ComboBoxItem)control.comboBoxBitsToShift.SelectedItem).Content,
						int.Parse((string)((System.Windows.Controls.ComboBoxItem)control.comboBoxShiftGroupSize.SelectedItem).Tag),
						control.roateBits.IsChecked == true, control.radioButtonArithmeticShift.IsChecked == true);
				}
				else
				{
					// With no second file, a null name is passed along with its address range and
					// cycle flag.
					elapsed = await FileLogicalOperationsProcessor.CombineAsync(control.FileAction, control.InputFile1.FullName, control.File1StartAddress, control.File1EndAddress,
						control.InputFile2 == null ? null : control.InputFile2.FullName, control.File2StartAddress, control.File2Endddress, control.CycleFile2,
						control.OutputFile, control.SaveSelectedBytesOnly);
				}
				// This is reached only when the operation finished, so a failure never offers the
				// output file.
				FileCreatedDlg_WPF created = new FileCreatedDlg_WPF() { FileName = control.OutputFile };
				created.Message = string.Format(Controller.CG.Translate("File '{0}' was created in {1:N2} seconds."), control.OutputFile, elapsed.TotalSeconds);
				new WindowInteropHelper(created).Owner = Handle;
				created.ShowDialog();
			}
			catch (Exception ex)
			{
				LogServices.Log.LogThis("File logical operation failed: " + ex.Message, LogServices.eloglevel.error);
				MessageBox.Show(this, ex.Message, Controller.CG.Translate("File Logical Operations"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Shows NewVersionDownload_WPF when the version document names a newer version. Asked from
		/// the menu, it also says when there is none or the check could not run.
		/// </summary>
		private async Task CheckForNewVersion(bool userAsked)
		{
			// A null result means the check could not run. Otherwise IsNewerVersionAvailable
			// decides.
			ProgramVersionUpdate pvs = await ProgramVersionUpdate.CheckAsync();
			if (pvs != null && pvs.IsNewerVersionAvailable)
			{
				ShowNewVersionDownload(pvs);
			}
			else if (userAsked)
			{
				MessageBox.Show(this, Controller.CG.Translate(pvs == null ? "Cannot check for a newer version (no address set, or the server cannot be reached)." : "This is the latest version."),
					Controller.CG.Translate("Check for New Version"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void ShowNewVersionDownload(ProgramVersionUpdate pvs)
		{
			NewVersionDownload_WPF dialog = new NewVersionDownload_WPF() { Pvs = pvs };
			new WindowInteropHelper(dialog).Owner = Handle;
			dialog.ShowDialog();
		}
	}
}
