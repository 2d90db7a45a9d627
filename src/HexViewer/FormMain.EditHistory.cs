using System;
using System.Windows.Forms;
using SyveNor;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// The Edit History window: View menu entry; it lists every edit the engine of the opened file
	/// records, and its Undo and Redo run through that engine.
	/// </summary>
	public partial class FormMain
	{
		private EditHistory_dockable m_EditHistory;
		private ToolStripMenuItem editHistoryToolStripMenuItem;

		private void InitializeEditHistory()
		{
			m_EditHistory = new EditHistory_dockable();
			m_EditHistory.ApplyLanguage();
			m_EditHistory.UndoRedo += EditHistory_UndoRedo;

			editHistoryToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("Edit &History"), null, (s, e) => m_EditHistory.Show(dockPanel, DockState.DockBottom));
			viewToolStripMenuItem.DropDownItems.Add(editHistoryToolStripMenuItem);
		}

		/// <summary>
		/// A new file starts an empty history, fed by the engine the view loaded it into.
		/// </summary>
		private void EditHistoryFileOpened()
		{
			m_EditHistory.Cleanup();
			if (m_HexView.Data != null)
			{
				m_HexView.Data.HistoryChanged += e => m_EditHistory.AppendHistory(e.ActionItem);
			}
		}

		private void CloseEditHistory(FormClosingEventArgs e)
		{
			if (!e.Cancel)
			{
				m_EditHistory.Cleanup();
			}
		}

		/// <summary>
		/// Undoes or redoes the action through the engine and shows the result at its address; a
		/// failure goes back to the window in ReturnedError.
		/// </summary>
		private void EditHistory_UndoRedo(UndoRedoRequestEventArgs e)
		{
			try
			{
				m_HexView.Data.UndoRedo(e);
			}
			catch (Exception ex)
			{
				e.ReturnedError = ex;
			}
			m_HexView.RefreshView();
			m_HexView.GoTo(e.ActionItem.StartAddress);
		}
	}
}
