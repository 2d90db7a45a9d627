namespace SyveNor
{
  partial class Base64DialogCtl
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

    private void InitializeComponent()
    {
      this.radioButtonDecoding = new System.Windows.Forms.RadioButton();
      this.radioButtonEncoding = new System.Windows.Forms.RadioButton();
      this.timer1 = new System.Windows.Forms.Timer();
      this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
      this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
      this.linkLabelOpenFile = new System.Windows.Forms.LinkLabel();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.labeldstFile = new System.Windows.Forms.Label();
      this.buttonSelectDstFile = new System.Windows.Forms.Button();
      this.textBoxDstFile = new System.Windows.Forms.TextBox();
      this.panel5 = new System.Windows.Forms.Panel();
      this.panel4 = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.buttonSelectSourceFile = new System.Windows.Forms.Button();
      this.textBoxSrcFile = new System.Windows.Forms.TextBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.labelSrcFile = new System.Windows.Forms.Label();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.panelButtons = new System.Windows.Forms.Panel();
      this.groupBoxOperation = new System.Windows.Forms.GroupBox();
      this.statusStrip.SuspendLayout();
      this.panel5.SuspendLayout();
      this.panel4.SuspendLayout();
      this.panel3.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panelButtons.SuspendLayout();
      this.groupBoxOperation.SuspendLayout();
      this.SuspendLayout();
      // 
      // radioButtonDecoding
      // 
      this.radioButtonDecoding.AutoSize = true;
      this.radioButtonDecoding.Location = new System.Drawing.Point(166, 19);
      this.radioButtonDecoding.Name = "radioButtonDecoding";
      this.radioButtonDecoding.Size = new System.Drawing.Size(110, 17);
      this.radioButtonDecoding.TabIndex = 9;
      this.radioButtonDecoding.Text = "Base64 Decoding";
      this.radioButtonDecoding.UseVisualStyleBackColor = true;
      this.radioButtonDecoding.CheckedChanged += new System.EventHandler(this.radioButtonEncoding_CheckedChanged);
      // 
      // radioButtonEncoding
      // 
      this.radioButtonEncoding.AutoSize = true;
      this.radioButtonEncoding.Checked = true;
      this.radioButtonEncoding.Location = new System.Drawing.Point(31, 19);
      this.radioButtonEncoding.Name = "radioButtonEncoding";
      this.radioButtonEncoding.Size = new System.Drawing.Size(109, 17);
      this.radioButtonEncoding.TabIndex = 8;
      this.radioButtonEncoding.TabStop = true;
      this.radioButtonEncoding.Text = "Base64 Encoding";
      this.radioButtonEncoding.UseVisualStyleBackColor = true;
      this.radioButtonEncoding.CheckedChanged += new System.EventHandler(this.radioButtonEncoding_CheckedChanged);
      // 
      // timer1
      // 
      this.timer1.Interval = 120;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // linkLabelOpenFile
      // 
      this.linkLabelOpenFile.AutoSize = true;
      this.linkLabelOpenFile.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.linkLabelOpenFile.Location = new System.Drawing.Point(0, 200);
      this.linkLabelOpenFile.Name = "linkLabelOpenFile";
      this.linkLabelOpenFile.Size = new System.Drawing.Size(130, 13);
      this.linkLabelOpenFile.TabIndex = 14;
      this.linkLabelOpenFile.TabStop = true;
      this.linkLabelOpenFile.Text = "Click to open encoded file";
      this.linkLabelOpenFile.Visible = false;
      this.linkLabelOpenFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOpenFile_LinkClicked);
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new System.Drawing.Size(197, 17);
      this.toolStripStatusLabel1.Text = "File was succesfully Base64 encoded";
      this.toolStripStatusLabel1.Visible = false;
      // 
      // toolStripProgressBar1
      // 
      this.toolStripProgressBar1.AutoToolTip = true;
      this.toolStripProgressBar1.Name = "toolStripProgressBar1";
      this.toolStripProgressBar1.Size = new System.Drawing.Size(120, 16);
      this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      this.toolStripProgressBar1.Visible = false;
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.toolStripStatusLabel1});
      this.statusStrip.Location = new System.Drawing.Point(0, 213);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(450, 22);
      this.statusStrip.SizingGrip = false;
      this.statusStrip.TabIndex = 13;
      this.statusStrip.Text = "File was successflly Base64 encoded";
      // 
      // labeldstFile
      // 
      this.labeldstFile.AutoSize = true;
      this.labeldstFile.Dock = System.Windows.Forms.DockStyle.Top;
      this.labeldstFile.Location = new System.Drawing.Point(4, 4);
      this.labeldstFile.Name = "labeldstFile";
      this.labeldstFile.Size = new System.Drawing.Size(98, 13);
      this.labeldstFile.TabIndex = 3;
      this.labeldstFile.Text = "Encoded file name:";
      // 
      // buttonSelectDstFile
      // 
      this.buttonSelectDstFile.Dock = System.Windows.Forms.DockStyle.Right;
      this.buttonSelectDstFile.Location = new System.Drawing.Point(410, 4);
      this.buttonSelectDstFile.Name = "buttonSelectDstFile";
      this.buttonSelectDstFile.Size = new System.Drawing.Size(28, 20);
      this.buttonSelectDstFile.TabIndex = 2;
      this.buttonSelectDstFile.Text = "...";
      this.buttonSelectDstFile.UseVisualStyleBackColor = true;
      this.buttonSelectDstFile.Click += new System.EventHandler(this.buttonSelectDstFile_Click);
      // 
      // textBoxDstFile
      // 
      this.textBoxDstFile.AllowDrop = true;
      this.textBoxDstFile.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxDstFile.Location = new System.Drawing.Point(4, 4);
      this.textBoxDstFile.Name = "textBoxDstFile";
      this.textBoxDstFile.Size = new System.Drawing.Size(406, 20);
      this.textBoxDstFile.TabIndex = 1;
      this.textBoxDstFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxDstFile_DragDrop);
      this.textBoxDstFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBoxDstFile_DragEnter);
      // 
      // panel5
      // 
      this.panel5.Controls.Add(this.textBoxDstFile);
      this.panel5.Controls.Add(this.buttonSelectDstFile);
      this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel5.Location = new System.Drawing.Point(4, 17);
      this.panel5.Name = "panel5";
      this.panel5.Padding = new System.Windows.Forms.Padding(4);
      this.panel5.Size = new System.Drawing.Size(442, 28);
      this.panel5.TabIndex = 4;
      // 
      // panel4
      // 
      this.panel4.Controls.Add(this.panel5);
      this.panel4.Controls.Add(this.labeldstFile);
      this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel4.Location = new System.Drawing.Point(0, 115);
      this.panel4.Name = "panel4";
      this.panel4.Padding = new System.Windows.Forms.Padding(4);
      this.panel4.Size = new System.Drawing.Size(450, 56);
      this.panel4.TabIndex = 12;
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.textBoxSrcFile);
      this.panel3.Controls.Add(this.buttonSelectSourceFile);
      this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel3.Location = new System.Drawing.Point(4, 17);
      this.panel3.Name = "panel3";
      this.panel3.Padding = new System.Windows.Forms.Padding(4);
      this.panel3.Size = new System.Drawing.Size(442, 28);
      this.panel3.TabIndex = 4;
      // 
      // buttonSelectSourceFile
      // 
      this.buttonSelectSourceFile.Dock = System.Windows.Forms.DockStyle.Right;
      this.buttonSelectSourceFile.Location = new System.Drawing.Point(410, 4);
      this.buttonSelectSourceFile.Name = "buttonSelectSourceFile";
      this.buttonSelectSourceFile.Size = new System.Drawing.Size(28, 20);
      this.buttonSelectSourceFile.TabIndex = 2;
      this.buttonSelectSourceFile.Text = "...";
      this.buttonSelectSourceFile.UseVisualStyleBackColor = true;
      this.buttonSelectSourceFile.Click += new System.EventHandler(this.buttonSelectSourceFile_Click);
      // 
      // textBoxSrcFile
      // 
      this.textBoxSrcFile.AllowDrop = true;
      this.textBoxSrcFile.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxSrcFile.Location = new System.Drawing.Point(4, 4);
      this.textBoxSrcFile.Name = "textBoxSrcFile";
      this.textBoxSrcFile.Size = new System.Drawing.Size(406, 20);
      this.textBoxSrcFile.TabIndex = 1;
      this.textBoxSrcFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxDstFile_DragDrop);
      this.textBoxSrcFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.textBoxDstFile_DragEnter);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.panel3);
      this.panel2.Controls.Add(this.labelSrcFile);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel2.Location = new System.Drawing.Point(0, 59);
      this.panel2.Name = "panel2";
      this.panel2.Padding = new System.Windows.Forms.Padding(4);
      this.panel2.Size = new System.Drawing.Size(450, 56);
      this.panel2.TabIndex = 11;
      // 
      // labelSrcFile
      // 
      this.labelSrcFile.AutoSize = true;
      this.labelSrcFile.Dock = System.Windows.Forms.DockStyle.Top;
      this.labelSrcFile.Location = new System.Drawing.Point(4, 4);
      this.labelSrcFile.Name = "labelSrcFile";
      this.labelSrcFile.Size = new System.Drawing.Size(77, 13);
      this.labelSrcFile.TabIndex = 3;
      this.labelSrcFile.Text = "File to encode:";
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(367, 14);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 24);
      this.buttonCancel.TabIndex = 1;
      this.buttonCancel.Text = "&Close";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOK
      // 
      this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOK.Location = new System.Drawing.Point(228, 14);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 24);
      this.buttonOK.TabIndex = 0;
      this.buttonOK.Text = "&Encode";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // panelButtons
      // 
      this.panelButtons.Controls.Add(this.buttonCancel);
      this.panelButtons.Controls.Add(this.buttonOK);
      this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelButtons.Location = new System.Drawing.Point(0, 235);
      this.panelButtons.Name = "panelButtons";
      this.panelButtons.Size = new System.Drawing.Size(450, 41);
      this.panelButtons.TabIndex = 10;
      // 
      // groupBoxOperation
      // 
      this.groupBoxOperation.Controls.Add(this.radioButtonDecoding);
      this.groupBoxOperation.Controls.Add(this.radioButtonEncoding);
      this.groupBoxOperation.Dock = System.Windows.Forms.DockStyle.Top;
      this.groupBoxOperation.Location = new System.Drawing.Point(0, 0);
      this.groupBoxOperation.Name = "groupBoxOperation";
      this.groupBoxOperation.Size = new System.Drawing.Size(450, 59);
      this.groupBoxOperation.TabIndex = 15;
      this.groupBoxOperation.TabStop = false;
      this.groupBoxOperation.Text = "Operation";
      // 
      // Base64DialogCtl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.linkLabelOpenFile);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.panel4);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.panelButtons);
      this.Controls.Add(this.groupBoxOperation);
      this.Name = "Base64DialogCtl";
      this.Size = new System.Drawing.Size(450, 276);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.panel5.ResumeLayout(false);
      this.panel5.PerformLayout();
      this.panel4.ResumeLayout(false);
      this.panel4.PerformLayout();
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.panelButtons.ResumeLayout(false);
      this.groupBoxOperation.ResumeLayout(false);
      this.groupBoxOperation.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.RadioButton radioButtonDecoding;
    private System.Windows.Forms.RadioButton radioButtonEncoding;
    private System.Windows.Forms.Timer timer1;
    private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    private System.Windows.Forms.OpenFileDialog openFileDialog1;
    private System.Windows.Forms.LinkLabel linkLabelOpenFile;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.Label labeldstFile;
    private System.Windows.Forms.Button buttonSelectDstFile;
    private System.Windows.Forms.TextBox textBoxDstFile;
    private System.Windows.Forms.Panel panel5;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Button buttonSelectSourceFile;
    private System.Windows.Forms.TextBox textBoxSrcFile;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label labelSrcFile;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Panel panelButtons;
    private System.Windows.Forms.GroupBox groupBoxOperation;
  }
}
