using System;
using System.Drawing;
using System.Windows.Forms;
using SyveNor;
using WeifenLuo.WinFormsUI.Docking;

namespace HexViewer
{
	/// <summary>
	/// Bookmarks: Edit ▸ Add Bookmark names the selected range, the hex view highlights the
	/// bookmarked ranges, and View ▸ Bookmarks lists them (go to, edit, delete, save and load sets).
	/// A saved set that matches the name or extension of a file opened comes back with it.
	/// </summary>
	public partial class FormMain
	{
		private BookmarksControl_dockable m_Bookmarks;
		private ToolStripMenuItem bookmarksToolStripMenuItem;
		private ToolStripMenuItem addBookmarkToolStripMenuItem;

		private void InitializeBookmarks()
		{
			m_Bookmarks = new BookmarksControl_dockable();
			m_Bookmarks.ApplyLanguage();
			m_Bookmarks.RedrawRequested += e => m_HexView.Invalidate(true);
			m_Bookmarks.ChangeSelection += Bookmarks_ChangeSelection;

			bookmarksToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("&Bookmarks"), null, (s, e) => m_Bookmarks.Show(dockPanel, DockState.DockBottom));
			viewToolStripMenuItem.DropDownItems.Add(bookmarksToolStripMenuItem);
			addBookmarkToolStripMenuItem = new ToolStripMenuItem(Controller.CG.Translate("Add &Bookmark..."), null, (s, e) => AddBookmarkFromSelection()) { ShortcutKeys = Keys.Control | Keys.B };
			editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripSeparator(), addBookmarkToolStripMenuItem });

			m_HexView.ByteBackBrush = BookmarkBrushAt;
		}

		/// <summary>
		/// The bookmarks of the file closed go; the saved set matching the new file is loaded.
		/// </summary>
		private void BookmarksFileOpened()
		{
			BookmarksFileClosed();
			if (m_HexView.Data == null)
			{
				return;
			}
			m_Bookmarks.LoadPersistedBookmarkSet();
			m_Bookmarks.RefreshView();
			m_Bookmarks.FileLoaded = true;
			m_HexView.Invalidate(true);
		}

		/// <summary>
		/// Also called as the program ends, unless a window kept it open (e.Cancel).
		/// </summary>
		private void BookmarksFileClosed(FormClosingEventArgs e = null)
		{
			if (e != null && e.Cancel)
			{
				return;
			}
			PersistedBookmarks.Cleanup();
			m_Bookmarks.FileLoaded = false;
			m_Bookmarks.CloseFile();
		}

		/// <summary>
		/// Bookmarks the selected bytes (the byte at the caret when nothing is selected) with the
		/// default colour of the settings, then lets the user name it; Cancel takes it away again.
		/// </summary>
		private void AddBookmarkFromSelection()
		{
			if (m_HexView.Data == null || m_HexView.DataSize == 0)
			{
				return;
			}
			Bookmarks bookmarks = PersistedBookmarks.Instance.ActiveBookmarks;
			BookmarkItem bi;
			try
			{
				bi = bookmarks.Add("Bookmark_" + (bookmarks.Count + 1), Settings.Instance.MainFileName, m_HexView.SelectionStart,
					(int)Math.Min(m_HexView.SelectionLength, int.MaxValue), "", Settings.Instance.DefaultBookmarkColor, Settings.Instance.DefalutBookmarkAlpha);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Controller.CG.Translate("Add Bookmark"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			EditBookmarkDlg dlg = new EditBookmarkDlg(bi, bookmarks);
			if (dlg.ShowDialog(this) != DialogResult.OK)
			{
				bookmarks.Remove(bi.Name, bi.StreamName);
			}
			m_Bookmarks.RefreshView();
			m_Bookmarks.FileLoaded = true;
			m_HexView.Invalidate(true);
		}

		private void Bookmarks_ChangeSelection(BookmarkEventArgs e)
		{
			if (m_HexView.Data != null && e.StreamName == Settings.Instance.MainFileName)
			{
				m_HexView.Select(e.Bookmark.StartAddress, e.Bookmark.EndAddress - e.Bookmark.StartAddress + 1);
				m_HexView.Focus();
			}
		}

		/// <summary>
		/// The brush of the bookmark holding address, looked up among the bookmarks of the shown
		/// lines; null when the byte is not bookmarked.
		/// </summary>
		private Brush BookmarkBrushAt(long address)
		{
			long pageStart = m_HexView.TopLineIndex * m_HexView.BytesPerLine;
			BookmarkItem bi = PersistedBookmarks.Instance.ActiveBookmarks.GetBookmarkAtAddress(address, pageStart, m_HexView.ShownLines * m_HexView.BytesPerLine, Settings.Instance.MainFileName);
			if (bi == null)
			{
				return null;
			}
			SolidBrush brush = PersistedBookmarks.Instance.GetBookmarkBrush(bi);
			// The brush now has the edited colour; asking again must not replace (dispose) it.
			bi.NeedsCacheRefresh = false;
			return brush;
		}
	}
}
