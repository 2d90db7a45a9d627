/*
 * Shows the active bookmark set from the PersistedBookmarks singleton in an ObjectListView, and
 * lets the user rename, edit, delete, jump to, copy and save bookmarks. The constructor first
 * activates a saved set that matches the main file's name or extension. It then binds the list to
 * that set's start-address list and installs per-column getters and putters. Actions report
 * outward by raising RedrawRequested when bookmarks or their drawing change, and ChangeSelection
 * when the user asks to go to a bookmark. SetupToolbar recomputes button states after most
 * actions, and closing only hides the panel unless Controller.ForcedClosing is set.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using WeifenLuo.WinFormsUI.Docking;
using Common_Globalization;
using System.ComponentModel;
using System.Drawing;

namespace HexViewer
  {
  public partial class BookmarksControl_dockable : DockContent
    {
    /// <summary>
    /// Backing field for FileLoaded; it is only stored and read back here.
    /// </summary>
    private bool m_FileLoaded;
    /// <summary>
    /// Raised after the active bookmarks or their look change so the host can repaint; the edit
    /// handler raises it with null arguments, so subscribers must accept null.
    /// </summary>
    public event RedrawRequestdHandler RedrawRequested;
    public event BookmarkDeletedHandler BookmarkDeleted;
    /// <summary>
    /// Raised by GotoSelectedBookmark with the selected bookmark and its stream name.
    /// </summary>
    public event ChangeSelectionHandler ChangeSelection;

    /// <summary>
    /// Holds the list reference that the view is bound to, taken from
    /// ActiveBookmarks.BookmarksByStartAddress.
    /// </summary>
    List<SyveNor.BookmarkItem> m_olvList;

    public delegate void RedrawRequestdHandler(EventArgs e);
    public delegate void BookmarkDeletedHandler(SyveNor.BookmarkEventArgs e);
    public delegate void ChangeSelectionHandler(SyveNor.BookmarkEventArgs e);

    public BookmarksControl_dockable()
      {
      InitializeComponent();
      SaveNonStandardDefaults();
      // Must run before the list is bound below, because loading a set replaces ActiveBookmarks
      // with a clone and binding first would show the previous set's list. RedrawRequested has no
      // subscribers yet at this point.
      LoadPersistedBookmarkSet();
      m_olvList = PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByStartAddress;
      objectListView1.Objects = m_olvList;

      // Define how columns show data in the control
      this.olvColumnColor.AspectGetter = delegate (Object x) { return System.Drawing.ColorTranslator.ToHtml(((SyveNor.BookmarkItem)x).BackgroundColor) ; };
      this.olvColumnName.AspectGetter = delegate (Object x) { return ((SyveNor.BookmarkItem)x).Name; };
      // The designer sets IsEditable = false on every column, so these putters only take effect if
      // cell editing is switched on.
      this.olvColumnComment.AspectPutter = delegate (Object rowObject, Object newValue)
        {
        ((SyveNor.BookmarkItem)rowObject).Comment = (string)newValue;
        };
      this.olvColumnName.AspectPutter = delegate (Object rowObject, Object newValue)
        {
        // Names are upper-cased and trimmed before any check, so "  abc " is stored and compared
        // as "ABC".
        string sNewName = ((string)newValue).ToUpper().Trim();
        if (sNewName == "")
          {
          // An empty name is rejected and the bookmark keeps its old name.
          MessageBox.Show(CommonGlobalization.Instance.Translate("Bookmark name cannot be empty. Please correct in order to save."),
                          CommonGlobalization.Instance.Translate("Cannot commit changes"), MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
          }

        // Comparing with the row's own name lets an unchanged name through the duplicate check; it
        // then falls to the else-if, which does nothing because the name has not changed.
        if (PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByName.ContainsKey(sNewName) && sNewName != ((SyveNor.BookmarkItem)rowObject).Name)
          {
          MessageBox.Show(string.Format(CommonGlobalization.Instance.Translate("Bookmark name {0} already exists. Please correct in order to save"), sNewName),
                          CommonGlobalization.Instance.Translate("Cannot commit changes"), MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
          }
        else if (sNewName != ((SyveNor.BookmarkItem)rowObject).Name &&
                 PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByName.Count > 0 &&
                 PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByStartAddress[0].StreamName == ((SyveNor.BookmarkItem)rowObject).StreamName)
          {
          // The rename only happens when the set is not empty and the row's stream matches the
          // stream of the first bookmark by start address; otherwise the edit is dropped without a
          // message. Removing the old key before renaming matters because the dictionary is keyed
          // by name: removing after renaming would look up the new key and leave the stale entry
          // behind.
          lock (((System.Collections.ICollection)PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByName).SyncRoot)
            {
            // Name has changed so remove old key from dictionary
            PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByName.Remove(((SyveNor.BookmarkItem)rowObject).Name);
            // Now change it
            ((SyveNor.BookmarkItem)rowObject).Name = sNewName;
            // Now add the new name to dictionary
            PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByName.Add(sNewName, (SyveNor.BookmarkItem)rowObject);
            }
          }
        };

      this.olvColumnSize.AspectGetter = delegate (Object x)
        {
        // Size counts both ends: start 0x10 and end 0x1F give 16 bytes.
        Int64 i64Size = ((SyveNor.BookmarkItem)x).EndAddress - ((SyveNor.BookmarkItem)x).StartAddress + 1;
        // The mode is chosen by comparing the combo text with the translated "Hexadecimal" string.
        // "X2" gives upper-case hex with at least two digits (16 gives "10", 5 gives "05"). The
        // decimal branch returns the Int64 itself rather than a string.
        if (toolStripComboBoxNumberFormat.Text == CommonGlobalization.Instance.Translate("<!--Bookmarks-->Hexadecimal"))
          {
          return i64Size.ToString("X2");
          }
        else
          {
          return i64Size;
          }
        };
      // Uses the same hex/decimal choice as the size column, so both columns always switch
      // together.
      this.olvColumnStartAddress.AspectGetter = delegate (Object x)
        {
        if (toolStripComboBoxNumberFormat.Text == CommonGlobalization.Instance.Translate("<!--Bookmarks-->Hexadecimal"))
          {
          return ((SyveNor.BookmarkItem)x).StartAddress.ToString("X2");
          }
        else
          {
          return ((SyveNor.BookmarkItem)x).StartAddress;
          }
        };
      this.olvColumnComment.AspectGetter = delegate (Object x) { return ((SyveNor.BookmarkItem)x).Comment; };
      // Shows only the file part of the stream path: "C:\data\a.bin" shows "a.bin". A null or
      // empty name is returned as it is.
      this.olvColumnFileName.AspectGetter = delegate (Object x)
        {
        string sEntireName = ((SyveNor.BookmarkItem)x).StreamName;
        if (!string.IsNullOrEmpty(sEntireName))
          {
          return System.IO.Path.GetFileName(sEntireName);
          }
        else
          {
          return sEntireName;
          }
        };
      
      }

    /// <summary>
    /// Picks a saved set for Settings.Instance.MainFileName. A FileName association equal to the
    /// file name wins and stops the scan. Otherwise the first FileExtension association in list
    /// order is used. Extensions include the leading dot (".bin"), and both comparisons are
    /// case-sensitive. With no main file or no match, ActiveBookmarks is left unchanged.
    /// </summary>
    public void LoadPersistedBookmarkSet()
      {
      //Determine if we should load a specific bookmarkset
      if (Settings.Instance.MainFileName != null)
        {
        string sFileName = System.IO.Path.GetFileName(Settings.Instance.MainFileName);
        string sExtension = System.IO.Path.GetExtension(Settings.Instance.MainFileName);

        // Extension matches are only collected during the scan, so a file-name match later in the
        // list still takes priority.
        List<PersistedBookmarksSet> sameExtBMSet = new List<PersistedBookmarksSet>();
        bool bExactNameMatchFound = false;
        foreach (PersistedBookmarksSet pbs in PersistedBookmarks.Instance.PersistedBookmarksSets)
          {
          {// If a bookmarkset should be associated with the loaded file , load it
          if (pbs.AssociationType == BookmarkSetAssociationType.FileName && pbs.AssociatedObject == sFileName)
            {
            LoadPersistedBookmarkSet(pbs);
            bExactNameMatchFound = true;
            break;
            }
          else
            { // If a bookmarkset should be associated with the extension of the loaded file , load it
            if (pbs.AssociationType == BookmarkSetAssociationType.FileExtension && pbs.AssociatedObject == sExtension)
              {
              sameExtBMSet.Add(pbs);
              }
            }
          }
          }
        if (!bExactNameMatchFound && sameExtBMSet.Count > 0)
          {
          LoadPersistedBookmarkSet(sameExtBMSet[0]);
          }
        }
      }

    /// <summary>
    /// Activates a clone of the saved set, so later edits do not touch the saved copy until it is
    /// saved again. SetupToolbar and a redraw follow.
    /// </summary>
    private void LoadPersistedBookmarkSet(PersistedBookmarksSet pbs)
      {
      // Note: persisted set contains deep copy of the bookmarks
      // that have not yet been bound to any file in the cases 
      // of bookmarks not being associated to a filename
      PersistedBookmarks.Instance.ActiveBookmarks = pbs.BookmarkSet.Clone();
      // Stamps every cloned bookmark with the open file's name; the rename check and
      // GotoSelectedBookmark both read StreamName.
      foreach (SyveNor.BookmarkItem b in PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByStartAddress)
        {
        b.StreamName = Settings.Instance.MainFileName;
        }

      SetupToolbar();
      if (RedrawRequested != null)
        {
        RedrawRequested(new EventArgs());
        }
      }

    /// <summary>
    /// Setting the value also refreshes the Save button, which is enabled only while the active set
    /// has bookmarks.
    /// </summary>
    public bool FileLoaded
      {
      set
        {
        m_FileLoaded = value;
        toolStripButtonSave.Enabled = PersistedBookmarks.Instance.ActiveBookmarks.Count > 0;
        }
      get
        {
        return m_FileLoaded;
        }
      }

    /// <summary>
    /// Registers a default message text under a key with CommonGlobalization.
    /// </summary>
    private void SaveNonStandardDefaults()
      {
      // Defaults to save for all programs:
      CommonGlobalization.Instance.addDefaultMessage("BookmarksControl_dockable.CannotBeEmptyMessage",
                                                     "Bookmark name cannot be empty. Please correct in order to save.");
      }

    /// <summary>
    /// Rebuilds the format combo and all captions in the current language. The combo holds
    /// Hexadecimal at index 0 and Decimal at index 1.
    /// </summary>
    public void ApplyLanguage()
      {
      toolStripLabelShowNumbersAs.Text = CommonGlobalization.Instance.Translate("Show bookmark numerics as:");
      // Add the items to the column and combo
      toolStripComboBoxNumberFormat.Items.Clear();
      toolStripComboBoxNumberFormat.Items.Clear();
      toolStripComboBoxNumberFormat.Items.Add(CommonGlobalization.Instance.Translate("<!--Bookmarks-->Hexadecimal"));
      toolStripComboBoxNumberFormat.Items.Add(CommonGlobalization.Instance.Translate("<!--Bookmarks-->Decimal"));
      // Clearing the items can reset the combo's text, so these headers may be replaced when index
      // 0 is selected at the end of this method.
      if (toolStripComboBoxNumberFormat.Text == CommonGlobalization.Instance.Translate("<!--Bookmarks-->Hexadecimal"))
        {
        olvColumnStartAddress.Text = CommonGlobalization.Instance.Translate("Start Address (Hex)");
        olvColumnSize.Text = CommonGlobalization.Instance.Translate("Size in Bytes (Hex)");
        }
      else
        {
        olvColumnStartAddress.Text = CommonGlobalization.Instance.Translate("Start Address (Dec)");
        olvColumnSize.Text = CommonGlobalization.Instance.Translate("Size in Bytes (Dec)");
        }

      olvColumnComment.Text = CommonGlobalization.Instance.Translate("Comment");
      olvColumnFileName.Text = CommonGlobalization.Instance.Translate("Stream Name");
      olvColumnName.Text = CommonGlobalization.Instance.Translate("Name");
      olvColumnColor.Text = CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Color");

      objectListView1.EmptyListMsg = CommonGlobalization.Instance.Translate("No Bookmarks defined");

      toolStripMenuItemDeleteBookmark.Text = CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->&Delete Selected Bookmark(s)");
      toolStripMenuItemEditBookmark.Text = CommonGlobalization.Instance.Translate("&Edit...");
      toolStripMenuItemGoTo.Text = CommonGlobalization.Instance.Translate("&Go To");

      toolStripButtonEdit.Text = CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Edit Selected Bookmark");
      toolStripButtonGoTo.Text = CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Go To Bookmarked Area");
      toolStripButtonRemove.Text = CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Delete Selected Bookmark(s)");
      toolStripButtonSave.Text = CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Save Current Bookmarks");
      toolStripButtonManageSets.Text = CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Manage Saved Bookmark Sets");

      // Overwrites the label text set at the start of this method; this later text is the one
      // shown.
      toolStripLabelShowNumbersAs.Text = CommonGlobalization.Instance.Translate("<!--BookmarksDlg-->Show Numeric properties as:");
      // Selecting index 0 (Hexadecimal) raises SelectedIndexChanged, which resets the headers and
      // re-reads the rows.
      toolStripComboBoxNumberFormat.SelectedIndex = 0;
      }

    public void CloseFile()
      {
      SetupToolbar();
      }

    /// <summary>
    /// Rebinds to the current ActiveBookmarks list, because the set may have been replaced since
    /// the last bind and the old reference would show stale rows.
    /// </summary>
    public void RefreshView()
      {
      m_olvList = PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByStartAddress;
      objectListView1.Objects = m_olvList;
      SetupToolbar();
      }

    /// <summary>
    /// Each selected bookmark is removed from the list bound to the view, and also from the active
    /// set by name and stream. The view is rebound after each removal. The selection returns to the
    /// old index, capped at the last row: index 3 with 3 rows left gives 2, and an empty list gives
    /// -1. The persisted bookmarks are saved once, after the loop.
    /// </summary>
    private void DeleteSelectedBookmarks()
      {
      int iStartSelectedIndex = objectListView1.SelectedIndex;
      objectListView1.SuspendLayout();
      foreach (SyveNor.BookmarkItem bi in objectListView1.SelectedObjects)
        {
        if (bi != null)
          {
          lock (((System.Collections.ICollection)PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByStartAddress).SyncRoot)
            {
            // Bind to latest objects as they may have changed due to deleting the main item
            ((List<SyveNor.BookmarkItem>)objectListView1.Objects).Remove(bi);
            objectListView1.Objects = (List<SyveNor.BookmarkItem>)objectListView1.Objects;
            PersistedBookmarks.Instance.ActiveBookmarks.Remove(bi.Name, bi.StreamName);
            }
          }
        // Selection, toolbar and redraw are refreshed inside the loop, once per removed bookmark.
        PersistedBookmarks.Instance.DisposeBrushesAndPens(true);

        objectListView1.SelectedIndex = Math.Min(iStartSelectedIndex, PersistedBookmarks.Instance.ActiveBookmarks.BookmarksByStartAddress.Count - 1);
        objectListView1.ResumeLayout();

        SetupToolbar();
        if (RedrawRequested != null)
          {
          RedrawRequested(new EventArgs());
          }
        }
      // Save off persisted bookmarks
      PersistedBookmarks.Instance.SavePerisitedBookmarks();
      }

    private void toolStripMenuItemDeleteBookmark_Click(object sender, EventArgs e)
      {
      DeleteSelectedBookmarks();
      }

    /// <summary>
    /// Delete and Copy need at least one selected row; Go To and Edit need a single SelectedObject.
    /// </summary>
    private void contextMenuStripBookmarks_Opening(object sender, CancelEventArgs e)
      {
      toolStripMenuItemDeleteBookmark.Enabled = objectListView1.SelectedObjects != null && objectListView1.SelectedObjects.Count > 0;
      toolStripMenuItemGoTo.Enabled = objectListView1.SelectedObject != null;
      toolStripMenuItemEditBookmark.Enabled = objectListView1.SelectedObject != null;
      copySelectedToClipboardToolStripMenuItem.Enabled = objectListView1.SelectedObjects.Count != 0;
      }

    private void toolStripMenuItemGoTo_Click(object sender, EventArgs e)
      {
      GotoSelectedBookmark();
      }

    private void objectListView1_DoubleClick(object sender, EventArgs e)
      {
      GotoSelectedBookmark();
      }

    /// <summary>
    /// Does nothing when no row is selected or no handler is attached.
    /// </summary>
    private void GotoSelectedBookmark()
      {
      SyveNor.BookmarkItem bi = (SyveNor.BookmarkItem)objectListView1.SelectedObject;
      if (bi != null)
        {
        SyveNor.BookmarkEventArgs args = new SyveNor.BookmarkEventArgs(bi.StreamName, bi);

        if (ChangeSelection != null)
          {
          ChangeSelection(args);
          }
        }
      }

    /// <summary>
    /// On OK the view re-reads every cell by reassigning Objects to itself.
    /// </summary>
    private void toolStripMenuItemEditBookmark_Click(object sender, EventArgs e)
      {
      SyveNor.BookmarkItem bi = (SyveNor.BookmarkItem)objectListView1.SelectedObject;

      if (bi != null)
        {
        EditBookmarkDlg ed = new EditBookmarkDlg(bi, PersistedBookmarks.Instance.ActiveBookmarks);
        if (ed.ShowDialog() == DialogResult.OK)
          {
          objectListView1.Objects = objectListView1.Objects; // force update
          if (RedrawRequested != null)
            {
            RedrawRequested(null);
            }
          }
        }
      }

    /// <summary>
    /// Hexadecimal is the starting display mode.
    /// </summary>
    private void BookmarksControl_dockable_Load(object sender, EventArgs e)
      {
      this.toolStripComboBoxNumberFormat.Text = CommonGlobalization.Instance.Translate("<!--Bookmarks-->Hexadecimal");
      SetupToolbar();
      }

    /// <summary>
    /// Save needs active bookmarks, Manage Sets needs saved sets, Go To and Edit need a selected
    /// index, and Remove needs selected objects.
    /// </summary>
    private void SetupToolbar()
      {
      toolStripButtonSave.Enabled = PersistedBookmarks.Instance.ActiveBookmarks.Count > 0;
      toolStripButtonManageSets.Enabled = PersistedBookmarks.Instance.PersistedBookmarksSets.Count > 0;
      toolStripButtonGoTo.Enabled = objectListView1.SelectedIndex >= 0;
      toolStripButtonEdit.Enabled = objectListView1.SelectedIndex >= 0;
      toolStripButtonRemove.Enabled = objectListView1.SelectedObjects != null && objectListView1.SelectedObjects.Count > 0;
      }

    /// <summary>
    /// A user close is cancelled and the panel is hidden instead, so the same instance can be shown
    /// again.
    /// </summary>
    private void BookmarksControl_dockable_FormClosing(object sender, FormClosingEventArgs e)
      {
      if (!Controller.ForcedClosing)
        {
        Hide();
        e.Cancel = true;
        }
      }

    private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
      {
      // Empties the active set, then unbinds the view by setting Objects to null.
      PersistedBookmarks.Instance.ActiveBookmarks.RemoveAll();
      objectListView1.Objects = null;
      if (RedrawRequested != null)
        {
        RedrawRequested(e);
        }
      }

    private void objectListView1_FormatCell(object sender, BrightIdeasSoftware.FormatCellEventArgs e)
      {
      SyveNor.BookmarkItem bi = (SyveNor.BookmarkItem)e.Model;

      // Index 5 is the Color column, by its position in the designer's column order.
      // UseCellFormatEvents is set in the designer, which enables this event. The cell gets a
      // rounded decoration filled with BackgroundColor at BackgroundAlpha, with a 2-pixel border
      // in the same colour at BorderAlpha.
      if (e.ColumnIndex == 5)
        {
        SolidBrush brushColor = new SolidBrush(Color.FromArgb(bi.BackgroundAlpha, bi.BackgroundColor));
        BrightIdeasSoftware.BorderDecoration br = new BrightIdeasSoftware.BorderDecoration(
          new Pen(new SolidBrush(Color.FromArgb(bi.BorderAlpha, bi.BackgroundColor)), 2), brushColor)
          {
          CornerRounding = 1,
          BoundsPadding = new System.Drawing.Size(0, -1)
          };
        e.SubItem.Decorations.Add(br);
        }
      }

    private void buttonSaveBookmarks_Click(object sender, EventArgs e)
      {
      // An empty set cannot be saved; a message is shown instead.
      if (PersistedBookmarks.Instance.ActiveBookmarks.Count == 0)
        {
        MessageBox.Show(CommonGlobalization.Instance.Translate("<!--Bookmarks-->There are no Bookmarks Created for this Document"),
                       CommonGlobalization.Instance.Translate("<!--Bookmarks-->Cannot Save"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
        }

      string sFileName = System.IO.Path.GetFileNameWithoutExtension(Settings.Instance.MainFileName);
      string sExtension = System.IO.Path.GetExtension(Settings.Instance.MainFileName);
      EditBookmarkSetDlg dlg = new EditBookmarkSetDlg();
      if (dlg.ShowDialog() == DialogResult.OK)
        {
        // Decides what the saved set is associated with, for a main file "C:\x\dump.bin":
        // FileExtension gives ".bin", FileName gives "dump.bin", and None gives an empty string.
        // The name without extension, "dump", remains only for any other association value.
        switch (dlg.AssociationType)
          {
          case BookmarkSetAssociationType.FileExtension:
            sFileName = sExtension;
            break;
          case BookmarkSetAssociationType.None:
            sFileName = "";
            break;
          case BookmarkSetAssociationType.FileName:
            sFileName = System.IO.Path.GetFileName(Settings.Instance.MainFileName);
            break;
          }
        PersistedBookmarks.Instance.AddCurrentToPersitedBookmarks(dlg.SetName, dlg.Description, dlg.AssociationType, sFileName);
        PersistedBookmarks.Instance.SavePerisitedBookmarks();
        }

      // Updated whether or not the dialog was confirmed.
      toolStripButtonManageSets.Enabled = PersistedBookmarks.Instance.PersistedBookmarksSets.Count > 0;
      }

    /// <summary>
    /// The dialog is opened only when saved sets exist. Its RefreshDisplayedBookmarks event is
    /// wired so that a set activated inside it shows in this list. On OK the saved sets are written
    /// back, and the toolbar is refreshed either way.
    /// </summary>
    private void buttonLoadBookmarks_Click(object sender, EventArgs e)
      {
      if (PersistedBookmarks.Instance.PersistedBookmarksSets.Count > 0)
        {
        LoadSavedBookmarksDlg dlg = new LoadSavedBookmarksDlg();
        dlg.RefreshDisplayedBookmarks += new LoadSavedBookmarksDlg.RefreshDisplayedBookmarksEventHandler(dlg_RefreshDisplayedBookmarks);

        if (dlg.ShowDialog() == DialogResult.OK)
          {
          PersistedBookmarks.Instance.SavePerisitedBookmarks();
          }
        SetupToolbar();
        }
      else
        {
        MessageBox.Show(CommonGlobalization.Instance.Translate(@"<!--Bookmarks-->There are no Saved Bookmarks to Load"), CommonGlobalization.Instance.Translate(@"<!--Bookmarks-->Cannot Load"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }

    /// <summary>
    /// Rebinds the view, then asks the host to repaint with the dialog's arguments.
    /// </summary>
    private void dlg_RefreshDisplayedBookmarks(EventArgs e)
      {
      RefreshView();
      if (RedrawRequested != null)
        {
        RedrawRequested(e);
        }
      }


    private void objectListView1_SelectedIndexChanged(object sender, EventArgs e)
      {
      SetupToolbar();
      }

    /// <summary>
    /// Updates the header texts, then reassigns Objects so the column getters run again with the
    /// new format.
    /// </summary>
    private void toolStripComboBoxNumberFormat_SelectedIndexChanged(object sender, EventArgs e)
      {
      if (toolStripComboBoxNumberFormat.Text == CommonGlobalization.Instance.Translate("<!--Bookmarks-->Hexadecimal"))
        {
        olvColumnStartAddress.Text = CommonGlobalization.Instance.Translate("Start Address (Hex)");
        olvColumnSize.Text = CommonGlobalization.Instance.Translate("Size in Bytes (Hex)");
        }
      else
        {
        olvColumnStartAddress.Text = CommonGlobalization.Instance.Translate("Start Address (Dec)");
        olvColumnSize.Text = CommonGlobalization.Instance.Translate("Size in Bytes (Dec)");
        }
      if (PersistedBookmarks.Instance.ActiveBookmarks != null)
        {
        objectListView1.SuspendLayout();
        objectListView1.Objects = objectListView1.Objects;
        objectListView1.ResumeLayout();
        }
      }

    private void copySelectedToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
      {
      // Copies the selected rows; the designer's IncludeColumnHeadersInCopy adds the column
      // headers.
      objectListView1.CopySelectionToClipboard();
      }

    private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
      {
      objectListView1.SelectAll();
      }

    }
  }
