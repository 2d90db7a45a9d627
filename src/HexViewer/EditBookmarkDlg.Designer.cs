namespace HexViewer
{
    partial class EditBookmarkDlg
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditBookmarkDlg));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxBookmarkName = new System.Windows.Forms.TextBox();
            this.labelBookmarkName = new System.Windows.Forms.Label();
            this.labelComment = new System.Windows.Forms.Label();
            this.textBoxBookmarkComment = new System.Windows.Forms.TextBox();
            this.labelStartAddressDesc = new System.Windows.Forms.Label();
            this.labelLengthDesc = new System.Windows.Forms.Label();
            this.labelStreamOrFileName = new System.Windows.Forms.Label();
            this.labelStartAddress = new System.Windows.Forms.Label();
            this.labelLength = new System.Windows.Forms.Label();
            this.labelStreamName = new System.Windows.Forms.Label();
            this.labelBackgroundColor = new System.Windows.Forms.Label();
            this.buttonSelectColor = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.panelBackgroundColor = new System.Windows.Forms.Panel();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.labelAlpha = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(183, 190);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(278, 190);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // textBoxBookmarkName
            // 
            this.textBoxBookmarkName.Location = new System.Drawing.Point(123, 10);
            this.textBoxBookmarkName.Name = "textBoxBookmarkName";
            this.textBoxBookmarkName.Size = new System.Drawing.Size(234, 20);
            this.textBoxBookmarkName.TabIndex = 2;
            // 
            // labelBookmarkName
            // 
            this.labelBookmarkName.AutoSize = true;
            this.labelBookmarkName.Location = new System.Drawing.Point(12, 12);
            this.labelBookmarkName.Name = "labelBookmarkName";
            this.labelBookmarkName.Size = new System.Drawing.Size(89, 13);
            this.labelBookmarkName.TabIndex = 3;
            this.labelBookmarkName.Text = "Bookmark Name:";
            // 
            // labelComment
            // 
            this.labelComment.AutoSize = true;
            this.labelComment.Location = new System.Drawing.Point(12, 40);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(54, 13);
            this.labelComment.TabIndex = 4;
            this.labelComment.Text = "Comment:";
            // 
            // textBoxBookmarkComment
            // 
            this.textBoxBookmarkComment.Location = new System.Drawing.Point(123, 38);
            this.textBoxBookmarkComment.Name = "textBoxBookmarkComment";
            this.textBoxBookmarkComment.Size = new System.Drawing.Size(234, 20);
            this.textBoxBookmarkComment.TabIndex = 5;
            // 
            // labelStartAddressDesc
            // 
            this.labelStartAddressDesc.AutoSize = true;
            this.labelStartAddressDesc.Location = new System.Drawing.Point(12, 68);
            this.labelStartAddressDesc.Name = "labelStartAddressDesc";
            this.labelStartAddressDesc.Size = new System.Drawing.Size(73, 13);
            this.labelStartAddressDesc.TabIndex = 6;
            this.labelStartAddressDesc.Text = "Start Address:";
            // 
            // labelLengthDesc
            // 
            this.labelLengthDesc.AutoSize = true;
            this.labelLengthDesc.Location = new System.Drawing.Point(12, 96);
            this.labelLengthDesc.Name = "labelLengthDesc";
            this.labelLengthDesc.Size = new System.Drawing.Size(43, 13);
            this.labelLengthDesc.TabIndex = 7;
            this.labelLengthDesc.Text = "Length:";
            // 
            // labelStreamOrFileName
            // 
            this.labelStreamOrFileName.AutoSize = true;
            this.labelStreamOrFileName.Location = new System.Drawing.Point(12, 124);
            this.labelStreamOrFileName.Name = "labelStreamOrFileName";
            this.labelStreamOrFileName.Size = new System.Drawing.Size(95, 13);
            this.labelStreamOrFileName.TabIndex = 8;
            this.labelStreamOrFileName.Text = "Stream/File Name:";
            // 
            // labelStartAddress
            // 
            this.labelStartAddress.Location = new System.Drawing.Point(123, 66);
            this.labelStartAddress.Name = "labelStartAddress";
            this.labelStartAddress.Size = new System.Drawing.Size(230, 23);
            this.labelStartAddress.TabIndex = 9;
            // 
            // labelLength
            // 
            this.labelLength.Location = new System.Drawing.Point(123, 94);
            this.labelLength.Name = "labelLength";
            this.labelLength.Size = new System.Drawing.Size(230, 20);
            this.labelLength.TabIndex = 10;
            // 
            // labelStreamName
            // 
            this.labelStreamName.Location = new System.Drawing.Point(123, 122);
            this.labelStreamName.Name = "labelStreamName";
            this.labelStreamName.Size = new System.Drawing.Size(234, 20);
            this.labelStreamName.TabIndex = 11;
            // 
            // labelBackgroundColor
            // 
            this.labelBackgroundColor.AutoSize = true;
            this.labelBackgroundColor.Location = new System.Drawing.Point(14, 152);
            this.labelBackgroundColor.Name = "labelBackgroundColor";
            this.labelBackgroundColor.Size = new System.Drawing.Size(95, 13);
            this.labelBackgroundColor.TabIndex = 13;
            this.labelBackgroundColor.Text = "Background Color:";
            // 
            // buttonSelectColor
            // 
            this.buttonSelectColor.Location = new System.Drawing.Point(183, 147);
            this.buttonSelectColor.Name = "buttonSelectColor";
            this.buttonSelectColor.Size = new System.Drawing.Size(26, 22);
            this.buttonSelectColor.TabIndex = 14;
            this.buttonSelectColor.Text = "...";
            this.toolTip1.SetToolTip(this.buttonSelectColor, "Select Background Color");
            this.buttonSelectColor.UseVisualStyleBackColor = true;
            this.buttonSelectColor.Click += new System.EventHandler(this.buttonSelectColor_Click);
            // 
            // panelBackgroundColor
            // 
            this.panelBackgroundColor.Location = new System.Drawing.Point(123, 148);
            this.panelBackgroundColor.Name = "panelBackgroundColor";
            this.panelBackgroundColor.Size = new System.Drawing.Size(62, 20);
            this.panelBackgroundColor.TabIndex = 15;
            this.panelBackgroundColor.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panelBackgroundColor.DoubleClick += new System.EventHandler(this.buttonSelectColor_Click);
            // 
            // trackBar1
            // 
            this.trackBar1.LargeChange = 32;
            this.trackBar1.Location = new System.Drawing.Point(264, 137);
            this.trackBar1.Maximum = 255;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(89, 45);
            this.trackBar1.SmallChange = 4;
            this.trackBar1.TabIndex = 32;
            this.trackBar1.TickFrequency = 32;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // labelAlpha
            // 
            this.labelAlpha.AutoSize = true;
            this.labelAlpha.Location = new System.Drawing.Point(223, 152);
            this.labelAlpha.Name = "labelAlpha";
            this.labelAlpha.Size = new System.Drawing.Size(37, 13);
            this.labelAlpha.TabIndex = 33;
            this.labelAlpha.Text = "Alpha:";
            // 
            // EditBookmarkDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(369, 226);
            this.Controls.Add(this.labelAlpha);
            this.Controls.Add(this.trackBar1);
            this.Controls.Add(this.panelBackgroundColor);
            this.Controls.Add(this.buttonSelectColor);
            this.Controls.Add(this.labelBackgroundColor);
            this.Controls.Add(this.labelStreamName);
            this.Controls.Add(this.labelLength);
            this.Controls.Add(this.labelStartAddress);
            this.Controls.Add(this.labelStreamOrFileName);
            this.Controls.Add(this.labelLengthDesc);
            this.Controls.Add(this.labelStartAddressDesc);
            this.Controls.Add(this.textBoxBookmarkComment);
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.labelBookmarkName);
            this.Controls.Add(this.textBoxBookmarkName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditBookmarkDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Bookmark";
            this.Load += new System.EventHandler(this.EditBookmarkDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBoxBookmarkName;
        private System.Windows.Forms.Label labelBookmarkName;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.TextBox textBoxBookmarkComment;
        private System.Windows.Forms.Label labelStartAddressDesc;
        private System.Windows.Forms.Label labelLengthDesc;
        private System.Windows.Forms.Label labelStreamOrFileName;
        private System.Windows.Forms.Label labelStartAddress;
        private System.Windows.Forms.Label labelLength;
        private System.Windows.Forms.Label labelStreamName;
        private System.Windows.Forms.Label labelBackgroundColor;
        private System.Windows.Forms.Button buttonSelectColor;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Panel panelBackgroundColor;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Label labelAlpha;
    }
}
