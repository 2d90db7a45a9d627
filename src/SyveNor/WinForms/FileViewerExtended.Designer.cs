namespace SyveNor.WinForms
{
    partial class FileViewerExtended
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.objectListViewSelectionInfo = new BrightIdeasSoftware.ObjectListView();
            this.olvColumnName = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnAddress = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnValue = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnColor = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnRow = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnColumn = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnComment = new BrightIdeasSoftware.OLVColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripEnhancedMenuItem1 = new ToolStripEnhancedMenuItem();
            this.toolStripEnhancedMenuItem2 = new ToolStripEnhancedMenuItem();
            this.groupBox1 = new System.Windows.Forms.Panel();
            this.labelDisplayNumbersAs = new System.Windows.Forms.Label();
            this.radioButtonHexadecimal = new System.Windows.Forms.RadioButton();
            this.radioButtonDecimal = new System.Windows.Forms.RadioButton();
            this.fileViewer1 = new FileViewer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelName = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelSize = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.objectListViewSelectionInfo)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 197);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGrid1.Size = new System.Drawing.Size(289, 149);
            this.propertyGrid1.TabIndex = 3;
            this.propertyGrid1.ToolbarVisible = false;
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 194);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(289, 3);
            this.splitter1.TabIndex = 7;
            this.splitter1.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 30;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // objectListViewSelectionInfo
            // 
            this.objectListViewSelectionInfo.AllColumns.Add(this.olvColumnName);
            this.objectListViewSelectionInfo.AllColumns.Add(this.olvColumnAddress);
            this.objectListViewSelectionInfo.AllColumns.Add(this.olvColumnValue);
            this.objectListViewSelectionInfo.AllColumns.Add(this.olvColumnColor);
            this.objectListViewSelectionInfo.AllColumns.Add(this.olvColumnRow);
            this.objectListViewSelectionInfo.AllColumns.Add(this.olvColumnColumn);
            this.objectListViewSelectionInfo.AllColumns.Add(this.olvColumnComment);
            this.objectListViewSelectionInfo.BackColor = System.Drawing.SystemColors.Window;
            this.objectListViewSelectionInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnName,
            this.olvColumnAddress,
            this.olvColumnValue,
            this.olvColumnColor,
            this.olvColumnRow,
            this.olvColumnColumn,
            this.olvColumnComment});
            this.objectListViewSelectionInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.objectListViewSelectionInfo.GridLines = true;
            this.objectListViewSelectionInfo.Location = new System.Drawing.Point(0, 38);
            this.objectListViewSelectionInfo.Name = "objectListViewSelectionInfo";
            this.objectListViewSelectionInfo.ShowGroups = false;
            this.objectListViewSelectionInfo.Size = new System.Drawing.Size(289, 80);
            this.objectListViewSelectionInfo.TabIndex = 9;
            this.objectListViewSelectionInfo.UseCellFormatEvents = true;
            this.objectListViewSelectionInfo.UseCompatibleStateImageBehavior = false;
            this.objectListViewSelectionInfo.UseTranslucentSelection = true;
            this.objectListViewSelectionInfo.View = System.Windows.Forms.View.Details;
            this.objectListViewSelectionInfo.FormatCell += new System.EventHandler<BrightIdeasSoftware.FormatCellEventArgs>(this.objectListViewSelectionInfo_FormatCell);
            // 
            // olvColumnName
            // 
            this.olvColumnName.Text = "Position";
            // 
            // olvColumnAddress
            // 
            this.olvColumnAddress.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnAddress.Text = "Address";
            this.olvColumnAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // olvColumnValue
            // 
            this.olvColumnValue.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValue.Text = "Value";
            this.olvColumnValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // olvColumnColor
            // 
            this.olvColumnColor.Text = "Color";
            // 
            // olvColumnRow
            // 
            this.olvColumnRow.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnRow.Text = "Row";
            this.olvColumnRow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // olvColumnColumn
            // 
            this.olvColumnColumn.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnColumn.Text = "Column";
            this.olvColumnColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // olvColumnComment
            // 
            this.olvColumnComment.FillsFreeSpace = true;
            this.olvColumnComment.Text = "Comment";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripEnhancedMenuItem1,
            this.toolStripEnhancedMenuItem2});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(176, 70);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(175, 22);
            this.toolStripMenuItem1.Text = "Show Numbers as..";
            // 
            // toolStripEnhancedMenuItem1
            // 
            this.toolStripEnhancedMenuItem1.AssociatedEnumValue = null;
            this.toolStripEnhancedMenuItem1.CheckOnClick = true;
            this.toolStripEnhancedMenuItem1.Name = "toolStripEnhancedMenuItem1";
            this.toolStripEnhancedMenuItem1.RadioButtonGroupName = null;
            this.toolStripEnhancedMenuItem1.Size = new System.Drawing.Size(175, 22);
            this.toolStripEnhancedMenuItem1.Text = "Decimal";
            // 
            // toolStripEnhancedMenuItem2
            // 
            this.toolStripEnhancedMenuItem2.AssociatedEnumValue = null;
            this.toolStripEnhancedMenuItem2.Checked = true;
            this.toolStripEnhancedMenuItem2.CheckOnClick = true;
            this.toolStripEnhancedMenuItem2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripEnhancedMenuItem2.Name = "toolStripEnhancedMenuItem2";
            this.toolStripEnhancedMenuItem2.RadioButtonGroupName = null;
            this.toolStripEnhancedMenuItem2.Size = new System.Drawing.Size(175, 22);
            this.toolStripEnhancedMenuItem2.Text = "Hexadecimal";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelDisplayNumbersAs);
            this.groupBox1.Controls.Add(this.radioButtonHexadecimal);
            this.groupBox1.Controls.Add(this.radioButtonDecimal);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(289, 38);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.Text = "Display Numbers As...";
            this.groupBox1.Resize += new System.EventHandler(this.groupBox1_Resize);
            // 
            // labelDisplayNumbersAs
            // 
            this.labelDisplayNumbersAs.AutoSize = true;
            this.labelDisplayNumbersAs.Location = new System.Drawing.Point(3, 19);
            this.labelDisplayNumbersAs.Name = "labelDisplayNumbersAs";
            this.labelDisplayNumbersAs.Size = new System.Drawing.Size(97, 13);
            this.labelDisplayNumbersAs.TabIndex = 2;
            this.labelDisplayNumbersAs.Text = "Show numbers as: ";
            // 
            // radioButtonHexadecimal
            // 
            this.radioButtonHexadecimal.AutoSize = true;
            this.radioButtonHexadecimal.Checked = true;
            this.radioButtonHexadecimal.Location = new System.Drawing.Point(181, 17);
            this.radioButtonHexadecimal.Name = "radioButtonHexadecimal";
            this.radioButtonHexadecimal.Size = new System.Drawing.Size(86, 17);
            this.radioButtonHexadecimal.TabIndex = 1;
            this.radioButtonHexadecimal.TabStop = true;
            this.radioButtonHexadecimal.Text = "Hexadecimal";
            this.radioButtonHexadecimal.UseVisualStyleBackColor = true;
            this.radioButtonHexadecimal.CheckedChanged += new System.EventHandler(this.radioButtonDecimal_CheckedChanged);
            // 
            // radioButtonDecimal
            // 
            this.radioButtonDecimal.AutoSize = true;
            this.radioButtonDecimal.Location = new System.Drawing.Point(112, 17);
            this.radioButtonDecimal.Name = "radioButtonDecimal";
            this.radioButtonDecimal.Size = new System.Drawing.Size(63, 17);
            this.radioButtonDecimal.TabIndex = 0;
            this.radioButtonDecimal.Text = "Decimal";
            this.radioButtonDecimal.UseVisualStyleBackColor = true;
            this.radioButtonDecimal.CheckedChanged += new System.EventHandler(this.radioButtonDecimal_CheckedChanged);
            // 
            // fileViewer1
            // 
            this.fileViewer1.ColorMapName = null;
            this.fileViewer1.ColorMaps = null;
            this.fileViewer1.CurrentAddress = 0;
            this.fileViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileViewer1.FileName = null;
            this.fileViewer1.FileStream = null;
            this.fileViewer1.Location = new System.Drawing.Point(0, 118);
            this.fileViewer1.Name = "fileViewer1";
            this.fileViewer1.PixelsPerLine = PixelsPerLineEnum.Pixels_256;
            this.fileViewer1.PropertyGridVisible = true;
            this.fileViewer1.Size = new System.Drawing.Size(289, 76);
            this.fileViewer1.TabIndex = 5;
            this.fileViewer1.TileSize = new System.Drawing.Size(256, 256);
            this.fileViewer1.VisualizerMode = HexViewer.VisualizerDisplayMode.Linear;
            this.fileViewer1.ZoomFactor = 1;
            this.fileViewer1.CurrentLocationChanged += new System.EventHandler<LocationChangedEventArgs>(this.fileViewer1_CurrentLocationChanged);
            this.fileViewer1.HotLocationChanged += new System.EventHandler<LocationChangedEventArgs>(this.fileViewer1_HotLocationChanged);
            this.fileViewer1.LocationChanged += new System.EventHandler(this.fileViewer1_LocationChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelName,
            this.toolStripStatusLabelSize});
            this.statusStrip1.Location = new System.Drawing.Point(0, 346);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(289, 22);
            this.statusStrip1.TabIndex = 13;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabelName
            // 
            this.toolStripStatusLabelName.Name = "toolStripStatusLabelName";
            this.toolStripStatusLabelName.Size = new System.Drawing.Size(83, 17);
            this.toolStripStatusLabelName.Text = "No file is open";
            // 
            // toolStripStatusLabelSize
            // 
            this.toolStripStatusLabelSize.Name = "toolStripStatusLabelSize";
            this.toolStripStatusLabelSize.Size = new System.Drawing.Size(0, 17);
            // 
            // FileViewerExtended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fileViewer1);
            this.Controls.Add(this.objectListViewSelectionInfo);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.DoubleBuffered = true;
            this.Name = "FileViewerExtended";
            this.Size = new System.Drawing.Size(289, 368);
            this.VisibleChanged += new System.EventHandler(this.FileViewerExtended_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.objectListViewSelectionInfo)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private FileViewer fileViewer1;
        private System.Windows.Forms.Splitter splitter1;
        private BrightIdeasSoftware.ObjectListView objectListViewSelectionInfo;
        private BrightIdeasSoftware.OLVColumn olvColumnName;
        private BrightIdeasSoftware.OLVColumn olvColumnAddress;
        private BrightIdeasSoftware.OLVColumn olvColumnValue;
        private BrightIdeasSoftware.OLVColumn olvColumnColor;
        private BrightIdeasSoftware.OLVColumn olvColumnRow;
        private BrightIdeasSoftware.OLVColumn olvColumnColumn;
        private BrightIdeasSoftware.OLVColumn olvColumnComment;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private ToolStripEnhancedMenuItem toolStripEnhancedMenuItem1;
        private ToolStripEnhancedMenuItem toolStripEnhancedMenuItem2;
        private System.Windows.Forms.Panel groupBox1;
        private System.Windows.Forms.RadioButton radioButtonHexadecimal;
        private System.Windows.Forms.RadioButton radioButtonDecimal;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelName;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSize;
        private System.Windows.Forms.Label labelDisplayNumbersAs;
    }
}
