namespace SyveNor
{
    partial class ChartsExt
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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageHistogram = new System.Windows.Forms.TabPage();
            this.panelTop = new System.Windows.Forms.Panel();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.checkBoxUseLogarithmicScale = new System.Windows.Forms.CheckBox();
            this.checkBoxCumulative = new System.Windows.Forms.CheckBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.objectListViewDataLine = new BrightIdeasSoftware.ObjectListView();
            this.olvColumnValueDecChart = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnValueHexChart = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnValueAscChart = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnFrequenciesChart = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnCumulativeChart = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnProbabilityChart = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.tabPageData = new System.Windows.Forms.TabPage();
            this.objectListViewAllData = new BrightIdeasSoftware.ObjectListView();
            this.olvColumnValue = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnValueHex = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnValueAsc = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnOccurrences = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnCumulative = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnProbability = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copySelectionToClipbordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAllDataToClipboardCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAllDataAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.copyImageToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.objectListViewStatistics = new BrightIdeasSoftware.ObjectListView();
            this.olvColumnEntropy = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnAverage = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnMin = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnMax = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnSampleSize = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnUniqueValues = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.olvColumnFileType = ((BrightIdeasSoftware.OLVColumn)(new BrightIdeasSoftware.OLVColumn()));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panelStats = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chart1 = new SyveNor.Chart();
            this.tabControl1.SuspendLayout();
            this.tabPageHistogram.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.objectListViewDataLine)).BeginInit();
            this.tabPageData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.objectListViewAllData)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.objectListViewStatistics)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelStats.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageHistogram);
            this.tabControl1.Controls.Add(this.tabPageData);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(0, 0);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(330, 142);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageHistogram
            // 
            this.tabPageHistogram.Controls.Add(this.chart1);
            this.tabPageHistogram.Controls.Add(this.panelTop);
            this.tabPageHistogram.Controls.Add(this.panelBottom);
            this.tabPageHistogram.Location = new System.Drawing.Point(4, 22);
            this.tabPageHistogram.Name = "tabPageHistogram";
            this.tabPageHistogram.Padding = new System.Windows.Forms.Padding(4);
            this.tabPageHistogram.Size = new System.Drawing.Size(322, 116);
            this.tabPageHistogram.TabIndex = 0;
            this.tabPageHistogram.Text = "Histogram";
            this.tabPageHistogram.UseVisualStyleBackColor = true;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.trackBar1);
            this.panelTop.Controls.Add(this.checkBoxUseLogarithmicScale);
            this.panelTop.Controls.Add(this.checkBoxCumulative);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(4, 4);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(314, 21);
            this.panelTop.TabIndex = 5;
            // 
            // trackBar1
            // 
            this.trackBar1.BackColor = System.Drawing.SystemColors.Window;
            this.trackBar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.trackBar1.Location = new System.Drawing.Point(210, 0);
            this.trackBar1.Maximum = 64;
            this.trackBar1.Minimum = 1;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(120, 45);
            this.trackBar1.TabIndex = 4;
            this.toolTip1.SetToolTip(this.trackBar1, "Slide tho the right to magnify low frequency values.");
            this.trackBar1.TickFrequency = 8;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar1.Value = 1;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // checkBoxUseLogarithmicScale
            // 
            this.checkBoxUseLogarithmicScale.AutoSize = true;
            this.checkBoxUseLogarithmicScale.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkBoxUseLogarithmicScale.Location = new System.Drawing.Point(78, 0);
            this.checkBoxUseLogarithmicScale.Name = "checkBoxUseLogarithmicScale";
            this.checkBoxUseLogarithmicScale.Size = new System.Drawing.Size(132, 21);
            this.checkBoxUseLogarithmicScale.TabIndex = 3;
            this.checkBoxUseLogarithmicScale.Text = "Use Logarithmic Scale";
            this.checkBoxUseLogarithmicScale.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxUseLogarithmicScale.UseVisualStyleBackColor = true;
            this.checkBoxUseLogarithmicScale.CheckedChanged += new System.EventHandler(this.checkBoxUseLogarithmicScale_CheckedChanged);
            // 
            // checkBoxCumulative
            // 
            this.checkBoxCumulative.AutoSize = true;
            this.checkBoxCumulative.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkBoxCumulative.Location = new System.Drawing.Point(0, 0);
            this.checkBoxCumulative.Name = "checkBoxCumulative";
            this.checkBoxCumulative.Size = new System.Drawing.Size(78, 21);
            this.checkBoxCumulative.TabIndex = 2;
            this.checkBoxCumulative.Text = "Cumulative";
            this.checkBoxCumulative.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxCumulative.UseVisualStyleBackColor = true;
            this.checkBoxCumulative.CheckedChanged += new System.EventHandler(this.checkBoxCumulative_CheckedChanged);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.objectListViewDataLine);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(4, 63);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.panelBottom.Size = new System.Drawing.Size(314, 49);
            this.panelBottom.TabIndex = 1;
            // 
            // objectListViewDataLine
            // 
            this.objectListViewDataLine.AllColumns.Add(this.olvColumnValueDecChart);
            this.objectListViewDataLine.AllColumns.Add(this.olvColumnValueHexChart);
            this.objectListViewDataLine.AllColumns.Add(this.olvColumnValueAscChart);
            this.objectListViewDataLine.AllColumns.Add(this.olvColumnFrequenciesChart);
            this.objectListViewDataLine.AllColumns.Add(this.olvColumnCumulativeChart);
            this.objectListViewDataLine.AllColumns.Add(this.olvColumnProbabilityChart);
            this.objectListViewDataLine.AutoArrange = false;
            this.objectListViewDataLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.objectListViewDataLine.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnValueDecChart,
            this.olvColumnValueHexChart,
            this.olvColumnValueAscChart,
            this.olvColumnFrequenciesChart,
            this.olvColumnCumulativeChart,
            this.olvColumnProbabilityChart});
            this.objectListViewDataLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectListViewDataLine.EmptyListMsg = "No file is open";
            this.objectListViewDataLine.EmptyListMsgFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.objectListViewDataLine.FullRowSelect = true;
            this.objectListViewDataLine.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.objectListViewDataLine.IsSearchOnSortColumn = false;
            this.objectListViewDataLine.Location = new System.Drawing.Point(0, 0);
            this.objectListViewDataLine.MultiSelect = false;
            this.objectListViewDataLine.Name = "objectListViewDataLine";
            this.objectListViewDataLine.Scrollable = false;
            this.objectListViewDataLine.ShowGroups = false;
            this.objectListViewDataLine.ShowSortIndicators = false;
            this.objectListViewDataLine.Size = new System.Drawing.Size(314, 45);
            this.objectListViewDataLine.SortGroupItemsByPrimaryColumn = false;
            this.objectListViewDataLine.TabIndex = 1;
            this.objectListViewDataLine.UseCompatibleStateImageBehavior = false;
            this.objectListViewDataLine.UseOverlays = false;
            this.objectListViewDataLine.UseTranslucentSelection = true;
            this.objectListViewDataLine.View = System.Windows.Forms.View.Details;
            // 
            // olvColumnValueDecChart
            // 
            this.olvColumnValueDecChart.AspectName = "ValueDec";
            this.olvColumnValueDecChart.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueDecChart.IsEditable = false;
            this.olvColumnValueDecChart.Text = "Value (Dec)";
            this.olvColumnValueDecChart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueDecChart.Width = 70;
            // 
            // olvColumnValueHexChart
            // 
            this.olvColumnValueHexChart.AspectName = "ValueHex";
            this.olvColumnValueHexChart.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueHexChart.Text = "Value (Hex)";
            this.olvColumnValueHexChart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueHexChart.Width = 70;
            // 
            // olvColumnValueAscChart
            // 
            this.olvColumnValueAscChart.AspectName = "ValueAsc";
            this.olvColumnValueAscChart.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueAscChart.Text = "Value (Asc)";
            this.olvColumnValueAscChart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueAscChart.Width = 70;
            // 
            // olvColumnFrequenciesChart
            // 
            this.olvColumnFrequenciesChart.AspectName = "Frequencies";
            this.olvColumnFrequenciesChart.AspectToStringFormat = "{0:###,##0}";
            this.olvColumnFrequenciesChart.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnFrequenciesChart.IsEditable = false;
            this.olvColumnFrequenciesChart.Text = "Frequencies";
            this.olvColumnFrequenciesChart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnFrequenciesChart.Width = 110;
            // 
            // olvColumnCumulativeChart
            // 
            this.olvColumnCumulativeChart.AspectName = "CumulativeFrequencies";
            this.olvColumnCumulativeChart.AspectToStringFormat = "{0:###,##0}";
            this.olvColumnCumulativeChart.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnCumulativeChart.IsEditable = false;
            this.olvColumnCumulativeChart.Text = "Cumulative";
            this.olvColumnCumulativeChart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnCumulativeChart.Width = 110;
            // 
            // olvColumnProbabilityChart
            // 
            this.olvColumnProbabilityChart.AspectName = "Probability";
            this.olvColumnProbabilityChart.AspectToStringFormat = "{0:0.000000}";
            this.olvColumnProbabilityChart.FillsFreeSpace = true;
            this.olvColumnProbabilityChart.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnProbabilityChart.IsEditable = false;
            this.olvColumnProbabilityChart.Text = "Probability";
            this.olvColumnProbabilityChart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnProbabilityChart.Width = 100;
            // 
            // tabPageData
            // 
            this.tabPageData.Controls.Add(this.objectListViewAllData);
            this.tabPageData.Location = new System.Drawing.Point(4, 22);
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageData.Size = new System.Drawing.Size(322, 116);
            this.tabPageData.TabIndex = 1;
            this.tabPageData.Text = "Data";
            this.tabPageData.UseVisualStyleBackColor = true;
            // 
            // objectListViewAllData
            // 
            this.objectListViewAllData.AllColumns.Add(this.olvColumnValue);
            this.objectListViewAllData.AllColumns.Add(this.olvColumnValueHex);
            this.objectListViewAllData.AllColumns.Add(this.olvColumnValueAsc);
            this.objectListViewAllData.AllColumns.Add(this.olvColumnOccurrences);
            this.objectListViewAllData.AllColumns.Add(this.olvColumnCumulative);
            this.objectListViewAllData.AllColumns.Add(this.olvColumnProbability);
            this.objectListViewAllData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnValue,
            this.olvColumnValueHex,
            this.olvColumnValueAsc,
            this.olvColumnOccurrences,
            this.olvColumnCumulative,
            this.olvColumnProbability});
            this.objectListViewAllData.Cursor = System.Windows.Forms.Cursors.Default;
            this.objectListViewAllData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectListViewAllData.EmptyListMsg = "No file is open";
            this.objectListViewAllData.FullRowSelect = true;
            this.objectListViewAllData.Location = new System.Drawing.Point(3, 3);
            this.objectListViewAllData.Name = "objectListViewAllData";
            this.objectListViewAllData.ShowGroups = false;
            this.objectListViewAllData.Size = new System.Drawing.Size(316, 110);
            this.objectListViewAllData.TabIndex = 0;
            this.objectListViewAllData.UseCompatibleStateImageBehavior = false;
            this.objectListViewAllData.UseHotItem = true;
            this.objectListViewAllData.UseTranslucentHotItem = true;
            this.objectListViewAllData.UseTranslucentSelection = true;
            this.objectListViewAllData.View = System.Windows.Forms.View.Details;
            // 
            // olvColumnValue
            // 
            this.olvColumnValue.AspectName = "ValueDec";
            this.olvColumnValue.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValue.IsEditable = false;
            this.olvColumnValue.Text = "Value (Dec)";
            this.olvColumnValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValue.Width = 70;
            // 
            // olvColumnValueHex
            // 
            this.olvColumnValueHex.AspectName = "ValueHex";
            this.olvColumnValueHex.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueHex.Text = "Value (Hex)";
            this.olvColumnValueHex.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueHex.Width = 70;
            // 
            // olvColumnValueAsc
            // 
            this.olvColumnValueAsc.AspectName = "ValueAsc";
            this.olvColumnValueAsc.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueAsc.Text = "Value (Asc)";
            this.olvColumnValueAsc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnValueAsc.Width = 70;
            // 
            // olvColumnOccurrences
            // 
            this.olvColumnOccurrences.AspectName = "Frequencies";
            this.olvColumnOccurrences.AspectToStringFormat = "{0:###,##0}";
            this.olvColumnOccurrences.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnOccurrences.IsEditable = false;
            this.olvColumnOccurrences.Text = "Frequencies";
            this.olvColumnOccurrences.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnOccurrences.Width = 110;
            // 
            // olvColumnCumulative
            // 
            this.olvColumnCumulative.AspectName = "CumulativeFrequencies";
            this.olvColumnCumulative.AspectToStringFormat = "{0:###,##0}";
            this.olvColumnCumulative.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnCumulative.IsEditable = false;
            this.olvColumnCumulative.Text = "Cumulative";
            this.olvColumnCumulative.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnCumulative.Width = 110;
            // 
            // olvColumnProbability
            // 
            this.olvColumnProbability.AspectName = "Probability";
            this.olvColumnProbability.AspectToStringFormat = "{0:0.000000}";
            this.olvColumnProbability.FillsFreeSpace = true;
            this.olvColumnProbability.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnProbability.IsEditable = false;
            this.olvColumnProbability.Text = "Probability";
            this.olvColumnProbability.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnProbability.Width = 100;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copySelectionToClipbordToolStripMenuItem,
            this.copyAllDataToClipboardCSVToolStripMenuItem,
            this.saveAllDataAsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.copyImageToClipboardToolStripMenuItem,
            this.saveImageToolStripMenuItem,
            this.toolStripMenuItem2,
            this.selectAllToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(325, 148);
            // 
            // copySelectionToClipbordToolStripMenuItem
            // 
            this.copySelectionToClipbordToolStripMenuItem.Name = "copySelectionToClipbordToolStripMenuItem";
            this.copySelectionToClipbordToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copySelectionToClipbordToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            this.copySelectionToClipbordToolStripMenuItem.Text = "Copy Selection To Clipbord";
            this.copySelectionToClipbordToolStripMenuItem.Click += new System.EventHandler(this.copySelectionToClipbordToolStripMenuItem_Click);
            // 
            // copyAllDataToClipboardCSVToolStripMenuItem
            // 
            this.copyAllDataToClipboardCSVToolStripMenuItem.Name = "copyAllDataToClipboardCSVToolStripMenuItem";
            this.copyAllDataToClipboardCSVToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.C)));
            this.copyAllDataToClipboardCSVToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            this.copyAllDataToClipboardCSVToolStripMenuItem.Text = "Copy All Data To Clipboard (CSV)";
            this.copyAllDataToClipboardCSVToolStripMenuItem.Click += new System.EventHandler(this.copyAllDataToClipboardCSVToolStripMenuItem_Click);
            // 
            // saveAllDataAsToolStripMenuItem
            // 
            this.saveAllDataAsToolStripMenuItem.Name = "saveAllDataAsToolStripMenuItem";
            this.saveAllDataAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveAllDataAsToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            this.saveAllDataAsToolStripMenuItem.Text = "Save All Data As...";
            this.saveAllDataAsToolStripMenuItem.Click += new System.EventHandler(this.saveAllDataAsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(321, 6);
            // 
            // copyImageToClipboardToolStripMenuItem
            // 
            this.copyImageToClipboardToolStripMenuItem.Name = "copyImageToClipboardToolStripMenuItem";
            this.copyImageToClipboardToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt)
                        | System.Windows.Forms.Keys.C)));
            this.copyImageToClipboardToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            this.copyImageToClipboardToolStripMenuItem.Text = "Copy Image To Clipboard";
            this.copyImageToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyImageToClipboardToolStripMenuItem_Click);
            // 
            // saveImageToolStripMenuItem
            // 
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            this.saveImageToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt)
                        | System.Windows.Forms.Keys.S)));
            this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            this.saveImageToolStripMenuItem.Text = "Save Image  As...";
            this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(321, 6);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            this.selectAllToolStripMenuItem.Text = "Select All Data";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // objectListViewStatistics
            // 
            this.objectListViewStatistics.AllColumns.Add(this.olvColumnEntropy);
            this.objectListViewStatistics.AllColumns.Add(this.olvColumnAverage);
            this.objectListViewStatistics.AllColumns.Add(this.olvColumnMin);
            this.objectListViewStatistics.AllColumns.Add(this.olvColumnMax);
            this.objectListViewStatistics.AllColumns.Add(this.olvColumnSampleSize);
            this.objectListViewStatistics.AllColumns.Add(this.olvColumnUniqueValues);
            this.objectListViewStatistics.AllColumns.Add(this.olvColumnFileType);
            this.objectListViewStatistics.AutoArrange = false;
            this.objectListViewStatistics.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.objectListViewStatistics.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnEntropy,
            this.olvColumnAverage,
            this.olvColumnMin,
            this.olvColumnMax,
            this.olvColumnSampleSize,
            this.olvColumnUniqueValues,
            this.olvColumnFileType});
            this.objectListViewStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectListViewStatistics.EmptyListMsg = "No file is open";
            this.objectListViewStatistics.EmptyListMsgFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.objectListViewStatistics.FullRowSelect = true;
            this.objectListViewStatistics.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.objectListViewStatistics.IsSearchOnSortColumn = false;
            this.objectListViewStatistics.Location = new System.Drawing.Point(3, 23);
            this.objectListViewStatistics.MultiSelect = false;
            this.objectListViewStatistics.Name = "objectListViewStatistics";
            this.objectListViewStatistics.Scrollable = false;
            this.objectListViewStatistics.ShowGroups = false;
            this.objectListViewStatistics.ShowSortIndicators = false;
            this.objectListViewStatistics.Size = new System.Drawing.Size(324, 45);
            this.objectListViewStatistics.SortGroupItemsByPrimaryColumn = false;
            this.objectListViewStatistics.TabIndex = 2;
            this.objectListViewStatistics.UseCompatibleStateImageBehavior = false;
            this.objectListViewStatistics.UseOverlays = false;
            this.objectListViewStatistics.UseTranslucentSelection = true;
            this.objectListViewStatistics.View = System.Windows.Forms.View.Details;
            // 
            // olvColumnEntropy
            // 
            this.olvColumnEntropy.AspectName = "Entropy";
            this.olvColumnEntropy.AspectToStringFormat = "{0:0.000000}";
            this.olvColumnEntropy.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnEntropy.IsEditable = false;
            this.olvColumnEntropy.Text = "Entropy";
            this.olvColumnEntropy.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnEntropy.Width = 65;
            // 
            // olvColumnAverage
            // 
            this.olvColumnAverage.AspectName = "Average";
            this.olvColumnAverage.AspectToStringFormat = "{0:0.000000}";
            this.olvColumnAverage.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnAverage.IsEditable = false;
            this.olvColumnAverage.Text = "Average";
            this.olvColumnAverage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnAverage.Width = 70;
            // 
            // olvColumnMin
            // 
            this.olvColumnMin.AspectName = "Min";
            this.olvColumnMin.AspectToStringFormat = "{0:###,##0}";
            this.olvColumnMin.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnMin.IsEditable = false;
            this.olvColumnMin.Text = "Min Frequency";
            this.olvColumnMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnMin.Width = 100;
            // 
            // olvColumnMax
            // 
            this.olvColumnMax.AspectName = "Max";
            this.olvColumnMax.AspectToStringFormat = "{0:###,##0}";
            this.olvColumnMax.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnMax.IsEditable = false;
            this.olvColumnMax.Text = "Max  Frequency";
            this.olvColumnMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnMax.Width = 100;
            // 
            // olvColumnSampleSize
            // 
            this.olvColumnSampleSize.AspectName = "SampleSize";
            this.olvColumnSampleSize.AspectToStringFormat = "{0:###,##0}";
            this.olvColumnSampleSize.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnSampleSize.IsEditable = false;
            this.olvColumnSampleSize.Text = "Sample Size";
            this.olvColumnSampleSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnSampleSize.Width = 100;
            // 
            // olvColumnUniqueValues
            // 
            this.olvColumnUniqueValues.AspectName = "UniqueValuesCount";
            this.olvColumnUniqueValues.AspectToStringFormat = "{0:###,##0}";
            this.olvColumnUniqueValues.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnUniqueValues.IsEditable = false;
            this.olvColumnUniqueValues.Text = "Unique Values";
            this.olvColumnUniqueValues.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // olvColumnFileType
            // 
            this.olvColumnFileType.AspectName = "FileType";
            this.olvColumnFileType.FillsFreeSpace = true;
            this.olvColumnFileType.Text = "Guessed File Type";
            this.olvColumnFileType.Width = 100;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Info;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(324, 20);
            this.panel1.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "File Statistics";
            // 
            // panelStats
            // 
            this.panelStats.Controls.Add(this.objectListViewStatistics);
            this.panelStats.Controls.Add(this.panel1);
            this.panelStats.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStats.Location = new System.Drawing.Point(0, 142);
            this.panelStats.Name = "panelStats";
            this.panelStats.Padding = new System.Windows.Forms.Padding(3);
            this.panelStats.Size = new System.Drawing.Size(330, 71);
            this.panelStats.TabIndex = 4;
            // 
            // chart1
            // 
            this.chart1.BackColor = System.Drawing.Color.LightCyan;
            this.chart1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.chart1.Data = new long[] {
        ((long)(342)),
        ((long)(748)),
        ((long)(375)),
        ((long)(528)),
        ((long)(502)),
        ((long)(957)),
        ((long)(670)),
        ((long)(110)),
        ((long)(877)),
        ((long)(825)),
        ((long)(394)),
        ((long)(465)),
        ((long)(445)),
        ((long)(529)),
        ((long)(237)),
        ((long)(967)),
        ((long)(186)),
        ((long)(380)),
        ((long)(252)),
        ((long)(386)),
        ((long)(382)),
        ((long)(922)),
        ((long)(40)),
        ((long)(78)),
        ((long)(998)),
        ((long)(58)),
        ((long)(803)),
        ((long)(814)),
        ((long)(777)),
        ((long)(520)),
        ((long)(445)),
        ((long)(385)),
        ((long)(267)),
        ((long)(443)),
        ((long)(531)),
        ((long)(16)),
        ((long)(982)),
        ((long)(657)),
        ((long)(814)),
        ((long)(527)),
        ((long)(634)),
        ((long)(331)),
        ((long)(679)),
        ((long)(492)),
        ((long)(482)),
        ((long)(802)),
        ((long)(189)),
        ((long)(482)),
        ((long)(974)),
        ((long)(449)),
        ((long)(27)),
        ((long)(808)),
        ((long)(748)),
        ((long)(687)),
        ((long)(406)),
        ((long)(420)),
        ((long)(707)),
        ((long)(296)),
        ((long)(529)),
        ((long)(444)),
        ((long)(154)),
        ((long)(855)),
        ((long)(333)),
        ((long)(356)),
        ((long)(380)),
        ((long)(8)),
        ((long)(197)),
        ((long)(2)),
        ((long)(997)),
        ((long)(220)),
        ((long)(984)),
        ((long)(528)),
        ((long)(566)),
        ((long)(725)),
        ((long)(751)),
        ((long)(51)),
        ((long)(242)),
        ((long)(548)),
        ((long)(596)),
        ((long)(196)),
        ((long)(869)),
        ((long)(320)),
        ((long)(839)),
        ((long)(327)),
        ((long)(493)),
        ((long)(637)),
        ((long)(637)),
        ((long)(580)),
        ((long)(37)),
        ((long)(110)),
        ((long)(309)),
        ((long)(686)),
        ((long)(128)),
        ((long)(370)),
        ((long)(372)),
        ((long)(778)),
        ((long)(998)),
        ((long)(323)),
        ((long)(112)),
        ((long)(473)),
        ((long)(605)),
        ((long)(186)),
        ((long)(484)),
        ((long)(754)),
        ((long)(465)),
        ((long)(498)),
        ((long)(241)),
        ((long)(22)),
        ((long)(935)),
        ((long)(355)),
        ((long)(178)),
        ((long)(159)),
        ((long)(699)),
        ((long)(333)),
        ((long)(574)),
        ((long)(834)),
        ((long)(16)),
        ((long)(5)),
        ((long)(863)),
        ((long)(742)),
        ((long)(371)),
        ((long)(617)),
        ((long)(965)),
        ((long)(887)),
        ((long)(911)),
        ((long)(298)),
        ((long)(400)),
        ((long)(196)),
        ((long)(352)),
        ((long)(973)),
        ((long)(52)),
        ((long)(919)),
        ((long)(435)),
        ((long)(122)),
        ((long)(591)),
        ((long)(682)),
        ((long)(835)),
        ((long)(85)),
        ((long)(862)),
        ((long)(994)),
        ((long)(395)),
        ((long)(614)),
        ((long)(645)),
        ((long)(681)),
        ((long)(932)),
        ((long)(149)),
        ((long)(986)),
        ((long)(794)),
        ((long)(795)),
        ((long)(538)),
        ((long)(762)),
        ((long)(992)),
        ((long)(459)),
        ((long)(369)),
        ((long)(102)),
        ((long)(987)),
        ((long)(221)),
        ((long)(597)),
        ((long)(843)),
        ((long)(166)),
        ((long)(98)),
        ((long)(45)),
        ((long)(670)),
        ((long)(962)),
        ((long)(302)),
        ((long)(259)),
        ((long)(723)),
        ((long)(576)),
        ((long)(742)),
        ((long)(892)),
        ((long)(998)),
        ((long)(930)),
        ((long)(143)),
        ((long)(868)),
        ((long)(347)),
        ((long)(756)),
        ((long)(971)),
        ((long)(283)),
        ((long)(955)),
        ((long)(761)),
        ((long)(312)),
        ((long)(605)),
        ((long)(401)),
        ((long)(813)),
        ((long)(210)),
        ((long)(60)),
        ((long)(459)),
        ((long)(66)),
        ((long)(20)),
        ((long)(603)),
        ((long)(460)),
        ((long)(238)),
        ((long)(241)),
        ((long)(695)),
        ((long)(896)),
        ((long)(350)),
        ((long)(943)),
        ((long)(682)),
        ((long)(379)),
        ((long)(672)),
        ((long)(426)),
        ((long)(409)),
        ((long)(52)),
        ((long)(902)),
        ((long)(539)),
        ((long)(831)),
        ((long)(849)),
        ((long)(591)),
        ((long)(22)),
        ((long)(346)),
        ((long)(15)),
        ((long)(938)),
        ((long)(642)),
        ((long)(81)),
        ((long)(854)),
        ((long)(492)),
        ((long)(644)),
        ((long)(857)),
        ((long)(751)),
        ((long)(242)),
        ((long)(800)),
        ((long)(657)),
        ((long)(556)),
        ((long)(139)),
        ((long)(432)),
        ((long)(760)),
        ((long)(689)),
        ((long)(447)),
        ((long)(972)),
        ((long)(996)),
        ((long)(812)),
        ((long)(289)),
        ((long)(903)),
        ((long)(282)),
        ((long)(335)),
        ((long)(902)),
        ((long)(553)),
        ((long)(498)),
        ((long)(273)),
        ((long)(378)),
        ((long)(210)),
        ((long)(868)),
        ((long)(44)),
        ((long)(673)),
        ((long)(587)),
        ((long)(522)),
        ((long)(595)),
        ((long)(159)),
        ((long)(841)),
        ((long)(403)),
        ((long)(706)),
        ((long)(86)),
        ((long)(931)),
        ((long)(136)),
        ((long)(872)),
        ((long)(769))};
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart1.Location = new System.Drawing.Point(4, 25);
            this.chart1.Name = "chart1";
            this.chart1.ShowToolTip = false;
            this.chart1.Size = new System.Drawing.Size(314, 38);
            this.chart1.TabIndex = 0;
            this.chart1.ChartMouseMove += new System.EventHandler<SyveNor.ChartMouseMoveEventArgs>(this.chart1_ChartMouseMove);
            // 
            // ChartsExt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panelStats);
            this.MinimumSize = new System.Drawing.Size(330, 110);
            this.Name = "ChartsExt";
            this.Size = new System.Drawing.Size(330, 213);
            this.Load += new System.EventHandler(this.ChartsExt_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageHistogram.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.objectListViewDataLine)).EndInit();
            this.tabPageData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.objectListViewAllData)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.objectListViewStatistics)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelStats.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageHistogram;
        private System.Windows.Forms.Panel panelBottom;
        private BrightIdeasSoftware.ObjectListView objectListViewDataLine;
        private BrightIdeasSoftware.OLVColumn olvColumnValueDecChart;
        private BrightIdeasSoftware.OLVColumn olvColumnFrequenciesChart;
        private BrightIdeasSoftware.OLVColumn olvColumnProbabilityChart;
        private Chart chart1;
        private System.Windows.Forms.TabPage tabPageData;
        private BrightIdeasSoftware.ObjectListView objectListViewAllData;
        private BrightIdeasSoftware.OLVColumn olvColumnValue;
        private BrightIdeasSoftware.OLVColumn olvColumnOccurrences;
        private BrightIdeasSoftware.OLVColumn olvColumnProbability;
        private BrightIdeasSoftware.OLVColumn olvColumnCumulative;
        private BrightIdeasSoftware.OLVColumn olvColumnCumulativeChart;
        private System.Windows.Forms.CheckBox checkBoxCumulative;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copySelectionToClipbordToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyAllDataToClipboardCSVToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAllDataAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem copyImageToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.Panel panelTop;
        private BrightIdeasSoftware.ObjectListView objectListViewStatistics;
        private BrightIdeasSoftware.OLVColumn olvColumnEntropy;
        private BrightIdeasSoftware.OLVColumn olvColumnAverage;
        private BrightIdeasSoftware.OLVColumn olvColumnMin;
        private BrightIdeasSoftware.OLVColumn olvColumnMax;
        private BrightIdeasSoftware.OLVColumn olvColumnSampleSize;
        private BrightIdeasSoftware.OLVColumn olvColumnUniqueValues;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelStats;
        private BrightIdeasSoftware.OLVColumn olvColumnValueHexChart;
        private BrightIdeasSoftware.OLVColumn olvColumnValueAscChart;
        private BrightIdeasSoftware.OLVColumn olvColumnValueHex;
        private BrightIdeasSoftware.OLVColumn olvColumnValueAsc;
        private System.Windows.Forms.CheckBox checkBoxUseLogarithmicScale;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.ToolTip toolTip1;
        private BrightIdeasSoftware.OLVColumn olvColumnFileType;

    }
}
