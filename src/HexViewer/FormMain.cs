using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Common_Globalization;
using LogServices;
using SyveNor;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// The main window: a menu strip, a docking panel for the views and tool windows, and a status
	/// strip. Features add their menu items, windows and handlers in their own partial files
	/// (FormMain.&lt;Feature&gt;.cs) and a one-line call in the hook methods below.
	/// </summary>
	public partial class FormMain : Form, IMainForm
	{
		public DockPanel dockPanel;
		public MenuStrip menuStripMain;
		public ToolStripMenuItem fileToolStripMenuItem;
		public ToolStripMenuItem editToolStripMenuItem;
		public ToolStripMenuItem viewToolStripMenuItem;
		public ToolStripMenuItem toolsToolStripMenuItem;
		public ToolStripMenuItem helpToolStripMenuItem;
		public ToolStripMenuItem openToolStripMenuItem;
		public ToolStripMenuItem recentFilesToolStripMenuItem;
		public ToolStripMenuItem exitToolStripMenuItem;
		public StatusStrip statusStripMain;
		public ToolStripStatusLabel toolStripStatusLabelMain;

		private readonly string m_Arg0;
		private readonly bool m_ShowSplash;

		public FormMain(string arg0, string arg1, bool showSplash)
		{
			m_Arg0 = arg0;
			m_ShowSplash = showSplash;

			InitializeComponent();

			StartPosition = FormStartPosition.Manual;
			Bounds = new Rectangle(Settings.Instance.X, Settings.Instance.Y, Settings.Instance.Width, Settings.Instance.Height);

			// Features: create their menu items and windows here, one call each.
			InitializeFeatures();
		}

		private void InitializeComponent()
		{
			CommonGlobalization cg = Controller.CG;

			menuStripMain = new MenuStrip { Name = "menuStripMain" };
			fileToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&File"));
			editToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&Edit"));
			viewToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&View"));
			toolsToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&Tools"));
			helpToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&Help"));
			menuStripMain.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, editToolStripMenuItem, viewToolStripMenuItem, toolsToolStripMenuItem, helpToolStripMenuItem });

			openToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&Open..."), null, openToolStripMenuItem_Click) { ShortcutKeys = Keys.Control | Keys.O };
			recentFilesToolStripMenuItem = new ToolStripMenuItem(cg.Translate("Recent &Files"));
			exitToolStripMenuItem = new ToolStripMenuItem(cg.Translate("E&xit"), null, (s, e) => Close());
			fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { openToolStripMenuItem, recentFilesToolStripMenuItem, new ToolStripSeparator(), exitToolStripMenuItem });

			statusStripMain = new StatusStrip { Name = "statusStripMain" };
			toolStripStatusLabelMain = new ToolStripStatusLabel(cg.Translate("Ready")) { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
			statusStripMain.Items.Add(toolStripStatusLabelMain);

			dockPanel = new DockPanel { Name = "dockPanel", Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow };
			dockPanel.Theme = new DockPanelTheme();
			// Under Mono the auto-hide strip spans the whole panel (its region is not applied)
			// and would hide the dock windows in front of it, so it goes to the back.
			foreach (Control control in dockPanel.Controls)
			{
				if (control is AutoHideStripBase)
				{
					control.SendToBack();
				}
			}

			Controls.Add(dockPanel);
			Controls.Add(statusStripMain);
			Controls.Add(menuStripMain);
			MainMenuStrip = menuStripMain;
			Text = Controller.ApplicationName;
			Utils.SetIcon(this);
			UpdateRecentFiles();

			Shown += FormMain_Shown;
			FormClosing += FormMain_FormClosing;
		}

		/// <summary>
		/// Hook: each feature adds the one call that creates its menu items and windows.
		/// </summary>
		private void InitializeFeatures()
		{
			InitializeHexView();
			InitializeInspectorAndHistogram();
			InitializeDataTools();
			InitializeLogViewer();
			InitializeFileTools();
			InitializeFileProperties();
			InitializeEditHistory();
			InitializeBookmarks();
			InitializeSettings();
			InitializeMappedStructures();
			InitializeSearch();
			InitializeFindInFiles();
			InitializeDrives();
			InitializeEditing();
			InitializeVisualizer();
		}

		/// <summary>
		/// Hook: each feature adds the one call that may keep the open file (e.Cancel), e.g. to save
		/// its changes, before another file replaces it.
		/// </summary>
		private void BeforeFileReplaced(CancelEventArgs e)
		{
			e.Cancel = e.Cancel || !ConfirmCloseModifiedFile();
		}

		/// <summary>
		/// Hook: each feature adds the one call that shows the file just opened.
		/// </summary>
		private void AfterFileOpened(string fileName, long address)
		{
			LoadFileIntoHexView(fileName, address);
			InspectorAndHistogramFileOpened(fileName);
			FilePropertiesFileOpened(fileName);
			EditHistoryFileOpened();
			BookmarksFileOpened();
			MappedStructuresFileOpened(fileName);
			DrivesFileOpened(fileName);
			VisualizerFileOpened(fileName);
		}

		/// <summary>
		/// Hook: each feature adds the one call that may keep the window open (e.Cancel) or release
		/// the open file before the program ends.
		/// </summary>
		private void BeforeMainFormClosing(FormClosingEventArgs e)
		{
			e.Cancel = e.Cancel || !ConfirmCloseModifiedFile();
			CloseHexViewOnExit(e);
			FilePropertiesClosing(e);
			CloseEditHistory(e);
			BookmarksFileClosed(e);
			CloseMappedStructures(e);
			CloseFindInFiles(e);
			CloseVisualizerOnExit(e);
		}

		private void FormMain_Shown(object sender, EventArgs e)
		{
			if (m_ShowSplash)
			{
				NewSplash.Fadeout();
			}
			if (!string.IsNullOrEmpty(m_Arg0))
			{
				OpenFile(m_Arg0, 0);
			}
		}

		/// <summary>
		/// Makes fileName the main file: records it in the settings (name, open flag, a new GUID
		/// for its temporary files) and shows it in the title; once it has loaded, it goes to the
		/// recent files.
		/// </summary>
		public void OpenFile(string fileName, long address)
		{
			if (!File.Exists(fileName) && !fileName.StartsWith(Settings.PHYSICAL_DRIVE_SIG) && !fileName.StartsWith(Settings.VOLUME_SIG) && fileName.LastIndexOf(':') < 2)
			{
				Log.LogThis("Cannot open file, it does not exist: " + fileName, eloglevel.error);
				MessageBox.Show(this, string.Format(Controller.CG.Translate("File '{0}' does not exist."), fileName), Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (Settings.Instance.IsFileOpen)
			{
				CancelEventArgs replacing = new CancelEventArgs();
				BeforeFileReplaced(replacing);
				if (replacing.Cancel)
				{
					return;
				}
			}

			if (File.Exists(fileName))
			{
				fileName = Path.GetFullPath(fileName);
			}
			string previousGuid = Settings.Instance.MainFileGuid;
			Settings.Instance.MainFileName = fileName;
			Settings.Instance.IsFileOpen = true;
			Settings.Instance.Dirty = false;
			Settings.Instance.MainFileGuid = Guid.NewGuid().ToString();

			Text = Path.GetFileName(fileName) + " - " + Controller.ApplicationName;
			toolStripStatusLabelMain.Text = fileName;
			Log.LogThis("Opened file: " + fileName, eloglevel.info);
			Log.AddTraceAction("Open file " + fileName);

			AfterFileOpened(fileName, address);
			if (Settings.Instance.IsFileOpen)
			{
				Settings.Instance.appendToMRU(fileName);
				UpdateRecentFiles();
			}

			// The previous file's temporary files go once the new file has replaced it.
			Controller.CleanupOnExit(previousGuid);
		}

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				if (Settings.Instance.IsFileOpen)
				{
					dlg.InitialDirectory = Path.GetDirectoryName(Settings.Instance.MainFileName);
				}
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					OpenFile(dlg.FileName, 0);
				}
			}
		}

		private void UpdateRecentFiles()
		{
			recentFilesToolStripMenuItem.DropDownItems.Clear();
			foreach (string fileName in Settings.Instance.MRU)
			{
				string name = fileName;
				recentFilesToolStripMenuItem.DropDownItems.Add(name, null, (s, a) => OpenFile(name, 0));
			}
			recentFilesToolStripMenuItem.Enabled = Settings.Instance.MRU.Count > 0;
		}

		public void EnableInteractions()
		{
			menuStripMain.Enabled = true;
			dockPanel.Enabled = true;
		}

		public void DisableInteractions()
		{
			menuStripMain.Enabled = false;
			dockPanel.Enabled = false;
		}

		private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			BeforeMainFormClosing(e);
			if (e.Cancel)
			{
				return;
			}

			// From here on the dock windows close instead of hiding.
			Controller.ForcedClosing = true;

			Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
			Settings.Instance.X = bounds.X;
			Settings.Instance.Y = bounds.Y;
			Settings.Instance.Width = bounds.Width;
			Settings.Instance.Height = bounds.Height;
			try
			{
				Settings.SaveUserSettings();
			}
			catch (Exception ex)
			{
				Log.LogThis("Cannot save user settings: " + ex.Message, eloglevel.error);
			}

			Log.LogThis(Controller.ApplicationName + " closing", eloglevel.info);
			Controller.CleanupOnExit(Settings.Instance.MainFileGuid);
			Controller.CleanupWorkingSet();
			Controller.CleanupLogFiles();
		}
	}
}
