namespace HexViewer
{
    partial class LogViewerDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogViewerDlg));
            this.labelLogFileLocation = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.textBoxFilter = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelFilter = new System.Windows.Forms.Label();
            this.loggerViewer1 = new SyveNor.LoggerViewer(this.components);
            this.olvColumnRowNumber = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnTimeStamp = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnType = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnMessage = new BrightIdeasSoftware.OLVColumn();
            this.panelButtons.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loggerViewer1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelLogFileLocation
            // 
            this.labelLogFileLocation.AutoEllipsis = true;
            this.labelLogFileLocation.AutoSize = true;
            this.labelLogFileLocation.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelLogFileLocation.Location = new System.Drawing.Point(10, 10);
            this.labelLogFileLocation.Name = "labelLogFileLocation";
            this.labelLogFileLocation.Padding = new System.Windows.Forms.Padding(4, 0, 4, 4);
            this.labelLogFileLocation.Size = new System.Drawing.Size(55, 17);
            this.labelLogFileLocation.TabIndex = 1;
            this.labelLogFileLocation.Text = "Log File:";
            this.labelLogFileLocation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.button1);
            this.panelButtons.Controls.Add(this.textBox1);
            this.panelButtons.Controls.Add(this.buttonClose);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(10, 248);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new System.Windows.Forms.Padding(5);
            this.panelButtons.Size = new System.Drawing.Size(605, 101);
            this.panelButtons.TabIndex = 2;
            this.panelButtons.Resize += new System.EventHandler(this.panelButtons_Resize);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(285, 70);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(185, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "Send Log File To Support";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBox1.Location = new System.Drawing.Point(5, 5);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(595, 59);
            this.textBox1.TabIndex = 1;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(524, 70);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "&Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // textBoxFilter
            // 
            this.textBoxFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxFilter.Location = new System.Drawing.Point(38, 6);
            this.textBoxFilter.Name = "textBoxFilter";
            this.textBoxFilter.Size = new System.Drawing.Size(561, 20);
            this.textBoxFilter.TabIndex = 1;
            this.textBoxFilter.TextChanged += new System.EventHandler(this.textBoxFilter_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxFilter);
            this.panel1.Controls.Add(this.labelFilter);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(10, 27);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(6);
            this.panel1.Size = new System.Drawing.Size(605, 32);
            this.panel1.TabIndex = 3;
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelFilter.Location = new System.Drawing.Point(6, 6);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.labelFilter.Size = new System.Drawing.Size(32, 17);
            this.labelFilter.TabIndex = 2;
            this.labelFilter.Text = "Filter:";
            // 
            // loggerViewer1
            // 
            this.loggerViewer1.AllColumns.Add(this.olvColumnRowNumber);
            this.loggerViewer1.AllColumns.Add(this.olvColumnTimeStamp);
            this.loggerViewer1.AllColumns.Add(this.olvColumnType);
            this.loggerViewer1.AllColumns.Add(this.olvColumnMessage);
            this.loggerViewer1.AllowFontSelection = true;
            this.loggerViewer1.AllowPrinting = true;
            this.loggerViewer1.Autorefresh = false;
            this.loggerViewer1.CheckBoxes = false;
            this.loggerViewer1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnRowNumber,
            this.olvColumnTimeStamp,
            this.olvColumnType,
            this.olvColumnMessage});
            this.loggerViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loggerViewer1.Filter = "";
            this.loggerViewer1.FlushRequred = false;
            this.loggerViewer1.FullRowSelect = true;
            this.loggerViewer1.Location = new System.Drawing.Point(10, 59);
            this.loggerViewer1.MaxLinesToShow = -1;
            this.loggerViewer1.MinRefreshTimeInMs = 3000;
            this.loggerViewer1.Name = "loggerViewer1";
            this.loggerViewer1.Preparse = false;
            this.loggerViewer1.PreparseSeparator = ',';
            this.loggerViewer1.ShowGroups = false;
            this.loggerViewer1.Size = new System.Drawing.Size(605, 189);
            this.loggerViewer1.TabIndex = 0;
            this.loggerViewer1.UseCompatibleStateImageBehavior = false;
            this.loggerViewer1.UseRegExp = false;
            this.loggerViewer1.View = System.Windows.Forms.View.Details;
            this.loggerViewer1.ViewedFile = "";
            this.loggerViewer1.VirtualMode = true;
            this.loggerViewer1.FileChanged += new SyveNor.LoggerViewer.FileChangedHandler(this.loggerViewer1_FileChanged);
            this.loggerViewer1.OnContextMenuOpen += new SyveNor.LoggerViewer.ContectMenuOpenHandler(this.loggerViewer1_OnContextMenuOpen);
            this.loggerViewer1.SelectedIndexChanged += new System.EventHandler(this.loggerViewer1_SelectedIndexChanged);
            // 
            // olvColumnRowNumber
            // 
            this.olvColumnRowNumber.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnRowNumber.Text = "Row #";
            this.olvColumnRowNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnRowNumber.Width = 44;
            // 
            // olvColumnTimeStamp
            // 
            this.olvColumnTimeStamp.Text = "Timestamp";
            this.olvColumnTimeStamp.Width = 144;
            // 
            // olvColumnType
            // 
            this.olvColumnType.Text = "Type";
            // 
            // olvColumnMessage
            // 
            this.olvColumnMessage.Text = "Message";
            this.olvColumnMessage.Width = 666;
            // 
            // LogViewerDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(625, 359);
            this.Controls.Add(this.loggerViewer1);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelLogFileLocation);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogViewerDlg";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Binary Viewer Log File";
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loggerViewer1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SyveNor.LoggerViewer loggerViewer1;
        private System.Windows.Forms.Label labelLogFileLocation;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonClose;
        private BrightIdeasSoftware.OLVColumn olvColumnRowNumber;
        private BrightIdeasSoftware.OLVColumn olvColumnTimeStamp;
        private BrightIdeasSoftware.OLVColumn olvColumnType;
        private BrightIdeasSoftware.OLVColumn olvColumnMessage;
        private System.Windows.Forms.TextBox textBoxFilter;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
    }
}
