using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace HexViewer
  {
  partial class BookmarksControl_dockable
    {
    private System.ComponentModel.IContainer components = null;

    // Designer method to free resources
    protected override void Dispose(bool disposing)
      {
      if (disposing && (components != null))
        {
        components.Dispose();
        }
      base.Dispose(disposing);
      }

    private void InitializeComponent()
      {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookmarksControl_dockable));
      this.objectListView1 = new BrightIdeasSoftware.ObjectListView();
      this.olvColumnName = new BrightIdeasSoftware.OLVColumn();
      this.olvColumnFileName = new BrightIdeasSoftware.OLVColumn();
      this.olvColumnStartAddress = new BrightIdeasSoftware.OLVColumn();
      this.olvColumnSize = new BrightIdeasSoftware.OLVColumn();
      this.olvColumnComment = new BrightIdeasSoftware.OLVColumn();
      this.olvColumnColor = new BrightIdeasSoftware.OLVColumn();
      this.contextMenuStripBookmarks = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemGoTo = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItemEditBookmark = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemDeleteBookmark = new System.Windows.Forms.ToolStripMenuItem();
      this.copySelectedToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.panel1 = new System.Windows.Forms.Panel();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.toolStripButtonGoTo = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonManageSets = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.toolStripLabelShowNumbersAs = new System.Windows.Forms.ToolStripLabel();
      this.toolStripComboBoxNumberFormat = new System.Windows.Forms.ToolStripComboBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).BeginInit();
      this.contextMenuStripBookmarks.SuspendLayout();
      this.panel1.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // objectListView1
      // 
      this.objectListView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
      this.objectListView1.AllColumns.Add(this.olvColumnName);
      this.objectListView1.AllColumns.Add(this.olvColumnFileName);
      this.objectListView1.AllColumns.Add(this.olvColumnStartAddress);
      this.objectListView1.AllColumns.Add(this.olvColumnSize);
      this.objectListView1.AllColumns.Add(this.olvColumnComment);
      this.objectListView1.AllColumns.Add(this.olvColumnColor);
      this.objectListView1.Columns.AddRange(new ColumnHeader[] {
            this.olvColumnName,
            this.olvColumnFileName,
            this.olvColumnStartAddress,
            this.olvColumnSize,
            this.olvColumnComment,
            this.olvColumnColor});
      this.objectListView1.ContextMenuStrip = this.contextMenuStripBookmarks;
      this.objectListView1.Cursor = System.Windows.Forms.Cursors.Default;
      this.objectListView1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.objectListView1.EmptyListMsg = "No Bookmarks defined";
      this.objectListView1.EmptyListMsgFont = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
      this.objectListView1.FullRowSelect = true;
      this.objectListView1.HideSelection = false;
      this.objectListView1.IncludeColumnHeadersInCopy = true;
      this.objectListView1.Location = new System.Drawing.Point(0, 38);
      this.objectListView1.Name = "objectListView1";
      this.objectListView1.ShowGroups = false;
      this.objectListView1.Size = new System.Drawing.Size(729, 120);
      this.objectListView1.TabIndex = 0;
      this.objectListView1.UseCellFormatEvents = true;
      this.objectListView1.UseCompatibleStateImageBehavior = false;
      this.objectListView1.UseExplorerTheme = true;
      this.objectListView1.UseHotItem = true;
      this.objectListView1.View = System.Windows.Forms.View.Details;
      this.objectListView1.FormatCell += new System.EventHandler<BrightIdeasSoftware.FormatCellEventArgs>(this.objectListView1_FormatCell);
      this.objectListView1.SelectedIndexChanged += new System.EventHandler(this.objectListView1_SelectedIndexChanged);
      this.objectListView1.DoubleClick += new System.EventHandler(this.objectListView1_DoubleClick);
      // 
      // olvColumnName
      // 
      this.olvColumnName.IsEditable = false;
      this.olvColumnName.Text = "Name";
      this.olvColumnName.Width = 80;
      // 
      // olvColumnFileName
      // 
      this.olvColumnFileName.IsEditable = false;
      this.olvColumnFileName.Text = "Stream Name";
      this.olvColumnFileName.Width = 170;
      // 
      // olvColumnStartAddress
      // 
      this.olvColumnStartAddress.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.olvColumnStartAddress.IsEditable = false;
      this.olvColumnStartAddress.Text = "Start Address";
      this.olvColumnStartAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.olvColumnStartAddress.Width = 114;
      // 
      // olvColumnSize
      // 
      this.olvColumnSize.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.olvColumnSize.IsEditable = false;
      this.olvColumnSize.Text = "Size in Bytes";
      this.olvColumnSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.olvColumnSize.Width = 93;
      // 
      // olvColumnComment
      // 
      this.olvColumnComment.IsEditable = false;
      this.olvColumnComment.Text = "Commnet";
      this.olvColumnComment.Width = 120;
      // 
      // olvColumnColor
      // 
      this.olvColumnColor.FillsFreeSpace = true;
      this.olvColumnColor.IsEditable = false;
      this.olvColumnColor.Text = "Color";
      this.olvColumnColor.Width = 80;
      // 
      // contextMenuStripBookmarks
      // 
      this.contextMenuStripBookmarks.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuItemGoTo,
            this.toolStripMenuItem1,
            this.toolStripMenuItemEditBookmark,
            this.toolStripMenuItemDeleteBookmark,
            this.copySelectedToClipboardToolStripMenuItem,
            this.toolStripMenuItem2,
            this.selectAllToolStripMenuItem});
      this.contextMenuStripBookmarks.Name = "contextMenuStripBookmarks";
      this.contextMenuStripBookmarks.Size = new Size(249, 126);
      this.contextMenuStripBookmarks.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripBookmarks_Opening);
      // 
      // toolStripMenuItemGoTo
      // 
      this.toolStripMenuItemGoTo.Name = "toolStripMenuItemGoTo";
      this.toolStripMenuItemGoTo.Size = new Size(248, 22);
      this.toolStripMenuItemGoTo.Text = "&Go To";
      this.toolStripMenuItemGoTo.Click += new System.EventHandler(this.toolStripMenuItemGoTo_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new Size(245, 6);
      // 
      // toolStripMenuItemEditBookmark
      // 
      this.toolStripMenuItemEditBookmark.Name = "toolStripMenuItemEditBookmark";
      this.toolStripMenuItemEditBookmark.Size = new Size(248, 22);
      this.toolStripMenuItemEditBookmark.Text = "&Edit...";
      this.toolStripMenuItemEditBookmark.Click += new System.EventHandler(this.toolStripMenuItemEditBookmark_Click);
      // 
      // toolStripMenuItemDeleteBookmark
      // 
      this.toolStripMenuItemDeleteBookmark.Name = "toolStripMenuItemDeleteBookmark";
      this.toolStripMenuItemDeleteBookmark.ShortcutKeys = Keys.Delete;
      this.toolStripMenuItemDeleteBookmark.Size = new Size(248, 22);
      this.toolStripMenuItemDeleteBookmark.Text = "&Delete Selected Bookmark(s)";
      this.toolStripMenuItemDeleteBookmark.Click += new System.EventHandler(this.toolStripMenuItemDeleteBookmark_Click);
      // 
      // copySelectedToClipboardToolStripMenuItem
      // 
      this.copySelectedToClipboardToolStripMenuItem.Name = "copySelectedToClipboardToolStripMenuItem";
      this.copySelectedToClipboardToolStripMenuItem.Size = new Size(248, 22);
      this.copySelectedToClipboardToolStripMenuItem.Text = "Copy Selected to Clipboard";
      this.copySelectedToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copySelectedToClipboardToolStripMenuItem_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new Size(245, 6);
      // 
      // selectAllToolStripMenuItem
      // 
      this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
      this.selectAllToolStripMenuItem.Size = new Size(248, 22);
      this.selectAllToolStripMenuItem.Text = "Select All";
      this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.toolStrip1);
      this.panel1.Cursor = System.Windows.Forms.Cursors.Default;
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(729, 38);
      this.panel1.TabIndex = 1;
      // 
      // toolStrip1
      // 
      this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonGoTo,
            this.toolStripButtonEdit,
            this.toolStripButtonRemove,
            this.toolStripSeparator2,
            this.toolStripButtonSave,
            this.toolStripSeparator1,
            this.toolStripButtonManageSets,
            this.toolStripSeparator3,
            this.toolStripLabel1,
            this.toolStripLabelShowNumbersAs,
            this.toolStripComboBoxNumberFormat});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(729, 39);
      this.toolStrip1.TabIndex = 4;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // toolStripButtonGoTo
      // 
      this.toolStripButtonGoTo.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButtonGoTo.Image = (Image)resources.GetObject("toolStripButtonGoTo.Image");
      this.toolStripButtonGoTo.ImageTransparentColor = Color.Magenta;
      this.toolStripButtonGoTo.Name = "toolStripButtonGoTo";
      this.toolStripButtonGoTo.Size = new System.Drawing.Size(36, 36);
      this.toolStripButtonGoTo.Text = "Go To Bookmarked Area";
      this.toolStripButtonGoTo.Click += new System.EventHandler(this.toolStripMenuItemGoTo_Click);
      // 
      // toolStripButtonEdit
      // 
      this.toolStripButtonEdit.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButtonEdit.Image = (Image)resources.GetObject("toolStripButtonEdit.Image");
      this.toolStripButtonEdit.ImageTransparentColor = Color.Magenta;
      this.toolStripButtonEdit.Name = "toolStripButtonEdit";
      this.toolStripButtonEdit.Size = new System.Drawing.Size(36, 36);
      this.toolStripButtonEdit.Text = "Edit Selected Bookmark";
      this.toolStripButtonEdit.Click += new System.EventHandler(this.toolStripMenuItemEditBookmark_Click);
      // 
      // toolStripButtonRemove
      // 
      this.toolStripButtonRemove.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButtonRemove.Image = (Image)resources.GetObject("toolStripButtonRemove.Image");
      this.toolStripButtonRemove.ImageTransparentColor = Color.Magenta;
      this.toolStripButtonRemove.Name = "toolStripButtonRemove";
      this.toolStripButtonRemove.Size = new System.Drawing.Size(36, 36);
      this.toolStripButtonRemove.Text = "Delete Selected Bookmarks Bookmark(s)";
      this.toolStripButtonRemove.Click += new System.EventHandler(this.toolStripMenuItemDeleteBookmark_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
      // 
      // toolStripButtonSave
      // 
      this.toolStripButtonSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButtonSave.Image = (Image)resources.GetObject("toolStripButtonSave.Image");
      this.toolStripButtonSave.ImageTransparentColor = Color.Magenta;
      this.toolStripButtonSave.Name = "toolStripButtonSave";
      this.toolStripButtonSave.Size = new System.Drawing.Size(36, 36);
      this.toolStripButtonSave.Text = "Save Current Bookmarks";
      this.toolStripButtonSave.Click += new System.EventHandler(this.buttonSaveBookmarks_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
      this.toolStripSeparator1.Visible = false;
      // 
      // toolStripButtonManageSets
      // 
      this.toolStripButtonManageSets.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.toolStripButtonManageSets.Image = (Image)resources.GetObject("toolStripButtonManageSets.Image");
      this.toolStripButtonManageSets.ImageTransparentColor = Color.Magenta;
      this.toolStripButtonManageSets.Name = "toolStripButtonManageSets";
      this.toolStripButtonManageSets.Size = new System.Drawing.Size(36, 36);
      this.toolStripButtonManageSets.Text = "Manage Saved Bookmark Sets";
      this.toolStripButtonManageSets.Click += new System.EventHandler(this.buttonLoadBookmarks_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
      this.toolStripSeparator3.Visible = false;
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.AutoSize = false;
      this.toolStripLabel1.Name = "toolStripLabel1";
      this.toolStripLabel1.Size = new System.Drawing.Size(66, 36);
      // 
      // toolStripLabelShowNumbersAs
      // 
      this.toolStripLabelShowNumbersAs.Name = "toolStripLabelShowNumbersAs";
      this.toolStripLabelShowNumbersAs.Size = new System.Drawing.Size(162, 36);
      this.toolStripLabelShowNumbersAs.Text = "Show bookmark numerics as:";
      // 
      // toolStripComboBoxNumberFormat
      // 
      this.toolStripComboBoxNumberFormat.DropDownStyle = ComboBoxStyle.DropDownList;
      this.toolStripComboBoxNumberFormat.Name = "toolStripComboBoxNumberFormat";
      this.toolStripComboBoxNumberFormat.Size = new System.Drawing.Size(121, 39);
      this.toolStripComboBoxNumberFormat.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxNumberFormat_SelectedIndexChanged);
      // 
      // BookmarksControl_dockable
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(729, 158);
      this.Controls.Add(this.objectListView1);
      this.Controls.Add(this.panel1);
      this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.Icon = (Icon)resources.GetObject("$this.Icon");
      this.Name = "BookmarksControl_dockable";
      this.Text = "Bookmarks";
      this.FormClosing += new FormClosingEventHandler(this.BookmarksControl_dockable_FormClosing);
      this.Load += new System.EventHandler(this.BookmarksControl_dockable_Load);
      ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).EndInit();
      this.contextMenuStripBookmarks.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);

      }

    private BrightIdeasSoftware.ObjectListView objectListView1;
    private BrightIdeasSoftware.OLVColumn olvColumnName;
    private BrightIdeasSoftware.OLVColumn olvColumnFileName;
    private BrightIdeasSoftware.OLVColumn olvColumnStartAddress;
    private BrightIdeasSoftware.OLVColumn olvColumnSize;
    private BrightIdeasSoftware.OLVColumn olvColumnComment;
    private BrightIdeasSoftware.OLVColumn olvColumnColor;
    private ContextMenuStrip contextMenuStripBookmarks;
    private ToolStripMenuItem toolStripMenuItemEditBookmark;
    private ToolStripMenuItem toolStripMenuItemDeleteBookmark;
    private ToolStripMenuItem toolStripMenuItemGoTo;
    private Panel panel1;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolTip toolTip1;
    private ToolStrip toolStrip1;
    private ToolStripButton toolStripButtonGoTo;
    private ToolStripButton toolStripButtonEdit;
    private ToolStripButton toolStripButtonRemove;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton toolStripButtonSave;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton toolStripButtonManageSets;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripLabel toolStripLabelShowNumbersAs;
    private ToolStripComboBox toolStripComboBoxNumberFormat;
    private ToolStripLabel toolStripLabel1;
    private ToolStripMenuItem copySelectedToClipboardToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem2;
    private ToolStripMenuItem selectAllToolStripMenuItem;
    }
  }
