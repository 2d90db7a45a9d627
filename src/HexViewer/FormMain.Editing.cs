using System;
using System.IO;
using System.Windows.Forms;
using Common_Globalization;
using LogServices;
using SyveNor;

namespace HexViewer
{
	/// <summary>
	/// Editing the main file: File ▸ Save and Save As, Edit ▸ Undo, Redo, Cut, Copy, Paste and Delete (the
	/// hex view does the work and handles the same keys itself), the INS/OVR mode in the status
	/// strip, and FileWasEditedDlg before a modified file is closed or replaced.
	/// </summary>
	public partial class FormMain
	{
		private ToolStripMenuItem saveToolStripMenuItem;
		private ToolStripMenuItem saveAsToolStripMenuItem;
		private ToolStripStatusLabel toolStripStatusLabelEditMode;

		private void InitializeEditing()
		{
			CommonGlobalization cg = Controller.CG;

			saveToolStripMenuItem = new ToolStripMenuItem(cg.Translate("&Save"), null, (s, e) => SaveMainFile(false, true)) { ShortcutKeys = Keys.Control | Keys.S };
			saveAsToolStripMenuItem = new ToolStripMenuItem(cg.Translate("Save &As..."), null, (s, e) => SaveMainFile(true, true));
			int index = fileToolStripMenuItem.DropDownItems.IndexOf(recentFilesToolStripMenuItem) + 1;
			fileToolStripMenuItem.DropDownItems.Insert(index, saveAsToolStripMenuItem);
			fileToolStripMenuItem.DropDownItems.Insert(index, saveToolStripMenuItem);
			fileToolStripMenuItem.DropDownOpening += (s, e) => saveToolStripMenuItem.Enabled = saveAsToolStripMenuItem.Enabled = m_HexView.Data != null && Settings.Instance.IsFileOpen;

			// The view handles these keys itself, so text boxes elsewhere keep theirs: the menu
			// only shows them.
			ToolStripMenuItem cut = new ToolStripMenuItem(cg.Translate("Cu&t"), null, (s, e) => m_HexView.CutSelection()) { ShortcutKeyDisplayString = "Ctrl+X" };
			ToolStripMenuItem copy = new ToolStripMenuItem(cg.Translate("&Copy"), null, (s, e) => m_HexView.CopySelection()) { ShortcutKeyDisplayString = "Ctrl+C" };
			ToolStripMenuItem paste = new ToolStripMenuItem(cg.Translate("&Paste"), null, (s, e) => m_HexView.Paste()) { ShortcutKeyDisplayString = "Ctrl+V" };
			ToolStripMenuItem delete = new ToolStripMenuItem(cg.Translate("&Delete"), null, (s, e) => m_HexView.DeleteSelection()) { ShortcutKeyDisplayString = "Del" };
			editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripSeparator(), cut, copy, paste, delete });
			// Undo and Redo step through the Edit History window's list, so both stay in step.
			editToolStripMenuItem.DropDownItems.Insert(0, new ToolStripSeparator());
			editToolStripMenuItem.DropDownItems.Insert(0, new ToolStripMenuItem(cg.Translate("&Redo"), null, (s, e) => m_EditHistory.Redo()) { ShortcutKeys = Keys.Control | Keys.Y });
			editToolStripMenuItem.DropDownItems.Insert(0, new ToolStripMenuItem(cg.Translate("&Undo"), null, (s, e) => m_EditHistory.Undo()) { ShortcutKeys = Keys.Control | Keys.Z });
			editToolStripMenuItem.DropDownOpening += (s, e) =>
			{
				cut.Enabled = delete.Enabled = m_HexView.CanEdit && m_HexView.DataSize > 0;
				copy.Enabled = m_HexView.Data != null && m_HexView.DataSize > 0;
				paste.Enabled = m_HexView.CanEdit && Settings.Instance.ClibboardContent != null;
			};

			toolStripStatusLabelEditMode = new ToolStripStatusLabel { BorderSides = ToolStripStatusLabelBorderSides.Left };
			toolStripStatusLabelEditMode.Click += (s, e) => m_HexView.ToggleEditMode();
			statusStripMain.Items.Add(toolStripStatusLabelEditMode);
			m_HexView.EditModeChanged += (s, e) => UpdateEditModeStatus();
			m_HexView.CaretPositionChanged += (s, e) => UpdateEditModeStatus();
			UpdateEditModeStatus();
		}

		private void UpdateEditModeStatus()
		{
			toolStripStatusLabelEditMode.Text = m_HexView.Data == null ? "" : (m_HexView.CanEdit ? Settings.Instance.EditMode.ToString() : Controller.CG.Translate("Read only"));
		}

		/// <summary>
		/// Writes the edited bytes to the main file, or to a file chosen with Save As; reload shows
		/// the saved file afresh (its bytes unchanged, a new history). False when nothing was saved.
		/// </summary>
		private bool SaveMainFile(bool saveAs, bool reload)
		{
			m_HexView.EndEdit();
			if (m_HexView.Data == null || !Settings.Instance.IsFileOpen)
			{
				return false;
			}
			string fileName = Settings.Instance.MainFileName;
			if (saveAs)
			{
				using (SaveFileDialog dlg = new SaveFileDialog())
				{
					dlg.InitialDirectory = Path.GetDirectoryName(fileName);
					dlg.FileName = Path.GetFileName(fileName);
					if (dlg.ShowDialog(this) != DialogResult.OK)
					{
						return false;
					}
					fileName = dlg.FileName;
				}
			}
			else if (!Settings.Instance.Dirty)
			{
				return true;
			}
			long caret = m_HexView.CaretAddress;
			try
			{
				Cursor = Cursors.WaitCursor;
				m_HexView.Data.SaveAs(fileName);
			}
			catch (Exception ex)
			{
				Log.LogThis("Cannot save " + fileName + ": " + ex.Message, eloglevel.error);
				MessageBox.Show(this, string.Format(Controller.CG.Translate("File '{0}' cannot be saved.\n\n{1}"), fileName, ex.Message), Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			Log.LogThis("Saved file: " + fileName, eloglevel.info);
			Settings.Instance.Dirty = false;
			if (reload)
			{
				OpenFile(fileName, caret);
			}
			return true;
		}

		/// <summary>
		/// Before the open file is closed or replaced: when it was modified, FileWasEditedDlg asks
		/// whether to save it first (OK), drop the changes (Ignore) or keep it open (Abort). True
		/// when the file may go; its read-only state goes with it (the next file's load decides again).
		/// </summary>
		private bool ConfirmCloseModifiedFile()
		{
			bool close = AskToSaveModifiedFile();
			if (close)
			{
				Settings.Instance.EditingSuspended = false;
			}
			return close;
		}

		private bool AskToSaveModifiedFile()
		{
			m_HexView.EndEdit();
			if (!Settings.Instance.IsFileOpen || !Settings.Instance.Dirty)
			{
				return true;
			}
			using (FileWasEditedDlg dlg = new FileWasEditedDlg())
			{
				switch (dlg.ShowDialog(this))
				{
					case DialogResult.OK:
						return SaveMainFile(false, false);
					case DialogResult.Ignore:
						Settings.Instance.Dirty = false;
						return true;
					default:
						return false;
				}
			}
		}
	}
}
