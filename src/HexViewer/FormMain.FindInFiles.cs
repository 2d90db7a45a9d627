/*
 * Runs a background file search and shows its matches in a dockable window that holds a results
 * list, an error list hidden until needed, a status line and a Cancel button. FindInFilesHelper is
 * static and raises its events on the scan's thread. Matches go into a locked pending list, which
 * a UI timer moves into the results, while progress and completion are posted to the UI thread
 * with BeginInvoke. StartFindInFiles clears the lists and starts the timer before the scan starts.
 * Completion stops the timer and flushes the last batch, so every match reaches the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Common_Globalization;
using LogServices;
using SyveNor;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// Tools ▸ Find in Files: asks for a folder, a file mask, subfolders and alternate data streams
	/// (kept in the settings), runs FindInFilesHelper in the background and lists the matching
	/// files as they arrive in the Find in Files window, with progress and Cancel; a double click
	/// (or Enter) opens the file.
	/// </summary>
	public partial class FormMain
	{
		private DockContent m_FindInFilesWindow;
		private VirtualObjectListView m_FindInFilesList;
		private SyveNor.ExampleVirtualDataSource m_FindInFilesSource;
		/// <summary>
		/// Rows of the results view. They are changed only on the UI thread: at start, on timer
		/// ticks and in the posted completion.
		/// </summary>
		private readonly List<MatchFoundEventsArgs> m_FindInFilesResults = new List<MatchFoundEventsArgs>();
		/// <summary>
		/// Shared between the scan thread, which adds, and the UI thread, which drains. Every
		/// access locks this list itself.
		/// </summary>
		private readonly List<MatchFoundEventsArgs> m_FindInFilesPending = new List<MatchFoundEventsArgs>();
		private VirtualObjectListView m_FindInFilesErrorList;
		/// <summary>
		/// Errors of the last completed scan, backing the error list.
		/// </summary>
		private readonly List<Exception> m_FindInFilesErrors = new List<Exception>();
		private Label m_FindInFilesStatus;
		private Button m_FindInFilesCancel;
		/// <summary>
		/// A WinForms timer, so its Tick runs on the UI thread. 500 ms means two flushes a second.
		/// </summary>
		private readonly Timer m_FindInFilesTimer = new Timer { Interval = 500 };

		/// <summary>
		/// The results list of Find in Files.
		/// </summary>
		internal VirtualObjectListView FindInFilesList
		{
			get { return m_FindInFilesList; }
		}

		/// <summary>
		/// The folders the last scan could not read, shown under the results when there are any.
		/// </summary>
		internal VirtualObjectListView FindInFilesErrorList
		{
			get { return m_FindInFilesErrorList; }
		}

		private void InitializeFindInFiles()
		{
			CommonGlobalization cg = Controller.CG;
			m_FindInFilesList = new VirtualObjectListView { Dock = DockStyle.Fill, FullRowSelect = true, MultiSelect = false, View = View.Details };
			// The row number is the place in the list, whatever the order (the data source never sorts "Row").
			m_FindInFilesList.Columns.Add(new OLVColumn { Text = "Row", Width = 50 });
			// The first cell shows the display position plus one, so row index 0 reads "1", after
			// any sort.
			m_FindInFilesList.FormatRow += (s, e) => e.Item.SubItems[0].Text = (e.RowIndex + 1).ToString();
			m_FindInFilesList.Columns.Add(new OLVColumn { Text = cg.Translate("File"), Width = 220, AspectGetter = o => Path.GetFileName(((MatchFoundEventsArgs)o).FileSpec) });
			m_FindInFilesList.Columns.Add(new OLVColumn { Text = cg.Translate("Folder"), Width = 500, AspectGetter = o => Path.GetDirectoryName(((MatchFoundEventsArgs)o).FileSpec) });
			// Kept in a field because each flush calls its ReSort.
			m_FindInFilesSource = new SyveNor.ExampleVirtualDataSource(m_FindInFilesList, m_FindInFilesResults);
			m_FindInFilesList.VirtualListDataSource = m_FindInFilesSource;
			m_FindInFilesList.ItemActivate += (s, e) => OpenFindInFilesResult();
			m_FindInFilesTimer.Tick += (s, e) => FlushFindInFilesMatches();
			// Starts hidden. Only a completed scan with errors shows it.
			m_FindInFilesErrorList = new VirtualObjectListView { Dock = DockStyle.Bottom, Height = 80, FullRowSelect = true, View = View.Details, Visible = false };
			m_FindInFilesErrorList.Columns.Add(new OLVColumn { Text = cg.Translate("Error"), Width = 720, AspectGetter = o => ((Exception)o).Message });
			m_FindInFilesErrorList.VirtualListDataSource = new HexViewer.ExampleVirtualDataSource(m_FindInFilesErrorList, m_FindInFilesErrors);

			m_FindInFilesStatus = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
			m_FindInFilesCancel = new Button { Text = cg.Translate("&Cancel"), Dock = DockStyle.Right, Enabled = false };
			// Cancel only asks the helper to stop. The completion event then disables the button.
			m_FindInFilesCancel.Click += (s, e) => FindInFilesHelper.CancelScan();
			Panel top = new Panel { Dock = DockStyle.Top, Height = 28, Padding = new Padding(2) };
			top.Controls.Add(m_FindInFilesStatus);
			top.Controls.Add(m_FindInFilesCancel);

			// The Fill list is added before the Bottom and Top controls, so those dock first and
			// take their space, and the list fills the rest.
			m_FindInFilesWindow = new DockContent { Text = cg.Translate("Find in Files"), HideOnClose = true };
			m_FindInFilesWindow.Controls.Add(m_FindInFilesList);
			m_FindInFilesWindow.Controls.Add(m_FindInFilesErrorList);
			m_FindInFilesWindow.Controls.Add(top);

			FindInFilesHelper.MatchFound += FindInFiles_MatchFound;
			FindInFilesHelper.ScanProgress += FindInFiles_ScanProgress;
			FindInFilesHelper.ScanCompleted += FindInFiles_ScanCompleted;
			// The helper's events are static and would keep reaching this form after disposal, so
			// the handlers are removed here.
			Disposed += (s, e) =>
			{
				m_FindInFilesTimer.Dispose();
				FindInFilesHelper.MatchFound -= FindInFiles_MatchFound;
				FindInFilesHelper.ScanProgress -= FindInFiles_ScanProgress;
				FindInFilesHelper.ScanCompleted -= FindInFiles_ScanCompleted;
			};

			toolsToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(cg.Translate("Find in F&iles..."), null, (s, e) => ShowFindInFilesDialog()) { ShortcutKeys = Keys.Control | Keys.Shift | Keys.F });
		}

		private void ShowFindInFilesDialog()
		{
			CommonGlobalization cg = Controller.CG;
			// Only one scan runs at a time.
			if (FindInFilesHelper.ScanInProgress)
			{
				MessageBox.Show(this, cg.Translate("A search is still running."), Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			Settings s = Settings.Instance;
			using (Form dlg = new Form())
			{
				// The current directory is the fallback when no folder has been saved yet.
				TextBox path = new TextBox { Text = s.SearchInFilesPath ?? Environment.CurrentDirectory, Location = new Point(100, 12), Width = 300 };
				Button browse = new Button { Text = "...", Location = new Point(405, 11), Width = 30 };
				TextBox mask = new TextBox { Text = s.SearchInFilesFileMask, Location = new Point(100, 42), Width = 150 };
				CheckBox subfolders = new CheckBox { Text = cg.Translate("Include subfolders"), Checked = s.SearchInFilesIcludeDirectories, Location = new Point(100, 72), AutoSize = true };
				CheckBox ads = new CheckBox { Text = cg.Translate("Include alternate data streams"), Checked = s.SearchInFilesIncludeADS, Location = new Point(100, 97), AutoSize = true };
				Button ok = new Button { Text = cg.Translate("&Find"), DialogResult = DialogResult.OK, Location = new Point(279, 130) };
				Button cancel = new Button { Text = cg.Translate("&Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(360, 130) };
				browse.Click += (sender, e) =>
				{
					using (FolderBrowserDialog folder = new FolderBrowserDialog { SelectedPath = path.Text })
					{
						if (folder.ShowDialog(dlg) == DialogResult.OK)
						{
							path.Text = folder.SelectedPath;
						}
					}
				};
				dlg.Text = cg.Translate("Find in Files");
				dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
				dlg.MinimizeBox = dlg.MaximizeBox = dlg.ShowInTaskbar = false;
				dlg.StartPosition = FormStartPosition.CenterParent;
				dlg.ClientSize = new Size(445, 165);
				dlg.Controls.AddRange(new Control[] {
					new Label { Text = cg.Translate("Folder:"), Location = new Point(10, 15), AutoSize = true }, path, browse,
					new Label { Text = cg.Translate("File mask:"), Location = new Point(10, 45), AutoSize = true }, mask,
					subfolders, ads, ok, cancel });
				dlg.AcceptButton = ok;
				dlg.CancelButton = cancel;
				// Cancel leaves the saved settings as they were.
				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// The settings are written only when Find is chosen. The scan then takes its
				// arguments from them.
				s.SearchInFilesPath = path.Text;
				s.SearchInFilesFileMask = mask.Text;
				s.SearchInFilesIcludeDirectories = subfolders.Checked;
				s.SearchInFilesIncludeADS = ads.Checked;
			}
			StartFindInFiles(s.SearchInFilesPath, s.SearchInFilesFileMask, s.SearchInFilesIcludeDirectories, s.SearchInFilesIncludeADS);
		}

		/// <summary>
		/// Empties the list, shows the window and starts the scan; the results come through the
		/// helper's events.
		/// </summary>
		internal void StartFindInFiles(string path, string mask, bool includeSubfolders, bool scanADS)
		{
			m_FindInFilesResults.Clear();
			// Cleared under the same lock the scan thread uses when it adds a match.
			lock (m_FindInFilesPending)
			{
				m_FindInFilesPending.Clear();
			}
			// The view drops its old rows and shows zero.
			m_FindInFilesList.UpdateVirtualListSize();
			m_FindInFilesStatus.Text = string.Format(Controller.CG.Translate("Searching {0} for {1}..."), path, mask);
			m_FindInFilesCancel.Enabled = true;
			m_FindInFilesWindow.Show(dockPanel, DockState.DockBottom);
			// The timer starts before the scan, so matches found early are flushed too.
			m_FindInFilesTimer.Start();
			FindInFilesHelper.ScanFiles(path, mask, includeSubfolders, scanADS);
		}

		/// <summary>
		/// Raised on the scan's thread: the match waits in a queue that a timer of the UI thread
		/// empties into the list twice a second, so a burst of matches costs one list update.
		/// </summary>
		private void FindInFiles_MatchFound(MatchFoundEventsArgs e)
		{
			lock (m_FindInFilesPending)
			{
				m_FindInFilesPending.Add(e);
			}
		}

		private void FlushFindInFilesMatches()
		{
			lock (m_FindInFilesPending)
			{
				// An idle tick returns without re-sorting or touching the view.
				if (m_FindInFilesPending.Count == 0)
				{
					return;
				}
				// Matches are copied and cleared inside the lock, so none added in between is
				// lost. The sort and the view update run after the lock is released, so the scan
				// thread is not held up.
				m_FindInFilesResults.AddRange(m_FindInFilesPending);
				m_FindInFilesPending.Clear();
			}
			m_FindInFilesSource.ReSort();
			m_FindInFilesList.UpdateVirtualListSize();
		}

		private void FindInFiles_ScanProgress(SearchFileProgressEventArgs e)
		{
			// The event arrives on the scan thread. Only the status update is posted to the UI.
			PostToUI(() => m_FindInFilesStatus.Text = string.Format(Controller.CG.Translate("Searching: {0} files, {1} found - {2}"), e.ScannedFilesCount, e.MatchedFiles, e.FileName));
		}

		private void FindInFiles_ScanCompleted(ScanCompletedEventArgs e)
		{
			CommonGlobalization cg = Controller.CG;
			// The helper clears its error list at the next start, so the errors are taken now.
			List<Exception> errors = new List<Exception>(e.Exceptions);
			foreach (Exception error in errors)
			{
				Log.LogThis("Find in files: " + error.Message, eloglevel.error);
			}
			// For example, 1200 files in 3.46 s gives "Done: 1200 files searched in 3.5 s." A user
			// cancel uses "Cancelled" instead.
			string text = string.Format(cg.Translate(e.ScanCompletionStyle == ScanCompletionStyle.UserCancel ? "Cancelled: {0} files searched in {1:0.0} s." : "Done: {0} files searched in {1:0.0} s."), e.ScannedFiles, e.ScanDuration.TotalSeconds);
			if (errors.Count > 0)
			{
				// Only the first error's message goes into the status line. The error list below
				// shows all of them.
				text += " " + string.Format(cg.Translate("{0} error(s): {1}"), errors.Count, errors[0].Message);
			}
			PostToUI(() =>
			{
				// The timer is stopped first so no tick follows. The flush then picks up matches
				// queued after the last tick.
				m_FindInFilesTimer.Stop();
				FlushFindInFilesMatches();
				m_FindInFilesStatus.Text = string.Format(cg.Translate("{0} found. "), m_FindInFilesResults.Count) + text;
				m_FindInFilesCancel.Enabled = false;
				m_FindInFilesErrors.Clear();
				m_FindInFilesErrors.AddRange(errors);
				m_FindInFilesErrorList.UpdateVirtualListSize();
				m_FindInFilesErrorList.Visible = errors.Count > 0;
			});
		}

		private void PostToUI(MethodInvoker action)
		{
			// BeginInvoke needs a window handle. Calls made before the handle exists or while the
			// form is going away are dropped.
			if (IsHandleCreated && !IsDisposed && !Disposing)
			{
				BeginInvoke(action);
			}
		}

		internal void OpenFindInFilesResult()
		{
			// Null when nothing is selected. A match opens at the address where it was found.
			MatchFoundEventsArgs match = m_FindInFilesList.SelectedObject as MatchFoundEventsArgs;
			if (match != null)
			{
				OpenFile(match.FileSpec, match.LocationFound);
			}
		}

		/// <summary>
		/// A scan still running stops when the program closes.
		/// </summary>
		private void CloseFindInFiles(FormClosingEventArgs e)
		{
			// The scan is stopped only when the close goes ahead, not when another window
			// cancelled it.
			if (!e.Cancel)
			{
				FindInFilesHelper.CancelScan();
			}
		}
	}
}
