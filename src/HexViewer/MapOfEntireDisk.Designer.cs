namespace HexViewer
{
    partial class MapOfEntireDisk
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
            BrightIdeasSoftware.CellStyle cellStyle1 = new BrightIdeasSoftware.CellStyle();
            BrightIdeasSoftware.CellStyle cellStyle2 = new BrightIdeasSoftware.CellStyle();
            BrightIdeasSoftware.CellStyle cellStyle3 = new BrightIdeasSoftware.CellStyle();
            this.panelTop = new System.Windows.Forms.Panel();
            this.groupBoxNumberFormat = new System.Windows.Forms.GroupBox();
            this.radioButtonDecimal = new System.Windows.Forms.RadioButton();
            this.radioButtonHexadecimal = new System.Windows.Forms.RadioButton();
            this.treeListView = new BrightIdeasSoftware.TreeListView();
            this.olvColumnName = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnStartAddress = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnEndAddress = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnLength = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnAddtlInfo = new BrightIdeasSoftware.OLVColumn();
            this.hyperlinkStyle1 = new BrightIdeasSoftware.HyperlinkStyle();
            this.panelTop.SuspendLayout();
            this.groupBoxNumberFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.groupBoxNumberFormat);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(634, 44);
            this.panelTop.TabIndex = 1;
            // 
            // groupBoxNumberFormat
            // 
            this.groupBoxNumberFormat.Controls.Add(this.radioButtonDecimal);
            this.groupBoxNumberFormat.Controls.Add(this.radioButtonHexadecimal);
            this.groupBoxNumberFormat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxNumberFormat.Location = new System.Drawing.Point(0, 0);
            this.groupBoxNumberFormat.Name = "groupBoxNumberFormat";
            this.groupBoxNumberFormat.Size = new System.Drawing.Size(634, 44);
            this.groupBoxNumberFormat.TabIndex = 1;
            this.groupBoxNumberFormat.TabStop = false;
            this.groupBoxNumberFormat.Text = "Number Format";
            // 
            // radioButtonDecimal
            // 
            this.radioButtonDecimal.AutoSize = true;
            this.radioButtonDecimal.Location = new System.Drawing.Point(112, 19);
            this.radioButtonDecimal.Name = "radioButtonDecimal";
            this.radioButtonDecimal.Size = new System.Drawing.Size(63, 17);
            this.radioButtonDecimal.TabIndex = 1;
            this.radioButtonDecimal.Text = "Decimal";
            this.radioButtonDecimal.UseVisualStyleBackColor = true;
            this.radioButtonDecimal.CheckedChanged += new System.EventHandler(this.radioButtonDecimal_CheckedChanged);
            // 
            // radioButtonHexadecimal
            // 
            this.radioButtonHexadecimal.AutoSize = true;
            this.radioButtonHexadecimal.Checked = true;
            this.radioButtonHexadecimal.Location = new System.Drawing.Point(20, 19);
            this.radioButtonHexadecimal.Name = "radioButtonHexadecimal";
            this.radioButtonHexadecimal.Size = new System.Drawing.Size(86, 17);
            this.radioButtonHexadecimal.TabIndex = 0;
            this.radioButtonHexadecimal.TabStop = true;
            this.radioButtonHexadecimal.Text = "Hexadecimal";
            this.radioButtonHexadecimal.UseVisualStyleBackColor = true;
            this.radioButtonHexadecimal.CheckedChanged += new System.EventHandler(this.radioButtonDecimal_CheckedChanged);
            // 
            // treeListView
            // 
            this.treeListView.AllColumns.Add(this.olvColumnName);
            this.treeListView.AllColumns.Add(this.olvColumnStartAddress);
            this.treeListView.AllColumns.Add(this.olvColumnEndAddress);
            this.treeListView.AllColumns.Add(this.olvColumnLength);
            this.treeListView.AllColumns.Add(this.olvColumnAddtlInfo);
            this.treeListView.CheckBoxes = false;
            this.treeListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnName,
            this.olvColumnStartAddress,
            this.olvColumnEndAddress,
            this.olvColumnLength,
            this.olvColumnAddtlInfo});
            this.treeListView.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListView.FullRowSelect = true;
            this.treeListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.treeListView.Location = new System.Drawing.Point(0, 44);
            this.treeListView.Name = "treeListView";
            this.treeListView.OwnerDraw = true;
            this.treeListView.ShowGroups = false;
            this.treeListView.ShowSortIndicators = false;
            this.treeListView.Size = new System.Drawing.Size(634, 155);
            this.treeListView.SortGroupItemsByPrimaryColumn = false;
            this.treeListView.TabIndex = 0;
            this.treeListView.UseCompatibleStateImageBehavior = false;
            this.treeListView.UseHotItem = true;
            this.treeListView.UseHyperlinks = true;
            this.treeListView.UseTranslucentHotItem = true;
            this.treeListView.UseTranslucentSelection = true;
            this.treeListView.View = System.Windows.Forms.View.Details;
            this.treeListView.VirtualMode = true;
            this.treeListView.HyperlinkClicked += new System.EventHandler<BrightIdeasSoftware.HyperlinkClickedEventArgs>(this.treeListView1_HyperlinkClicked);
            this.treeListView.IsHyperlink += new System.EventHandler<BrightIdeasSoftware.IsHyperlinkEventArgs>(this.treeListView1_IsHyperlink);
            // 
            // olvColumnName
            // 
            this.olvColumnName.Text = "Name";
            this.olvColumnName.Width = 200;
            // 
            // olvColumnStartAddress
            // 
            this.olvColumnStartAddress.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnStartAddress.Hyperlink = true;
            this.olvColumnStartAddress.Text = "Start Address";
            this.olvColumnStartAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnStartAddress.Width = 100;
            // 
            // olvColumnEndAddress
            // 
            this.olvColumnEndAddress.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnEndAddress.Hyperlink = true;
            this.olvColumnEndAddress.Text = "End Address";
            this.olvColumnEndAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnEndAddress.Width = 100;
            // 
            // olvColumnLength
            // 
            this.olvColumnLength.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColumnLength.Text = "Length";
            this.olvColumnLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnLength.Width = 100;
            // 
            // olvColumnAddtlInfo
            // 
            this.olvColumnAddtlInfo.Text = "Additional Info";
            this.olvColumnAddtlInfo.Width = 299;
            // 
            // hyperlinkStyle1
            // 
            cellStyle1.Font = null;
            cellStyle1.ForeColor = System.Drawing.Color.Blue;
            this.hyperlinkStyle1.Normal = cellStyle1;
            cellStyle2.Font = null;
            cellStyle2.FontStyle = System.Drawing.FontStyle.Underline;
            this.hyperlinkStyle1.Over = cellStyle2;
            this.hyperlinkStyle1.OverCursor = System.Windows.Forms.Cursors.Hand;
            cellStyle3.Font = null;
            cellStyle3.ForeColor = System.Drawing.Color.Purple;
            this.hyperlinkStyle1.Visited = cellStyle3;
            // 
            // MapOfEntireDisk
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeListView);
            this.Controls.Add(this.panelTop);
            this.Name = "MapOfEntireDisk";
            this.Size = new System.Drawing.Size(634, 199);
            this.panelTop.ResumeLayout(false);
            this.groupBoxNumberFormat.ResumeLayout(false);
            this.groupBoxNumberFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private BrightIdeasSoftware.TreeListView treeListView;
        private BrightIdeasSoftware.OLVColumn olvColumnName;
        private BrightIdeasSoftware.OLVColumn olvColumnStartAddress;
        private BrightIdeasSoftware.OLVColumn olvColumnEndAddress;
        private BrightIdeasSoftware.OLVColumn olvColumnLength;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.GroupBox groupBoxNumberFormat;
        private System.Windows.Forms.RadioButton radioButtonDecimal;
        private System.Windows.Forms.RadioButton radioButtonHexadecimal;
        private BrightIdeasSoftware.HyperlinkStyle hyperlinkStyle1;
        private BrightIdeasSoftware.OLVColumn olvColumnAddtlInfo;

    }
}
