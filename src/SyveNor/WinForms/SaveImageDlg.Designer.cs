namespace SyveNor.WinForms
{
    partial class SaveImageDlg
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveImageDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.radioButtonSaveVisible = new System.Windows.Forms.RadioButton();
            this.radioButtonSaveEntireImage = new System.Windows.Forms.RadioButton();
            this.radioButtonSaveSection = new System.Windows.Forms.RadioButton();
            this.labelMaximumRow = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownStartValue = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numericUpDownEndValue = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.panelSelectRange = new System.Windows.Forms.Panel();
            this.panelWarning = new System.Windows.Forms.Panel();
            this.groupBoxWarning = new System.Windows.Forms.GroupBox();
            this.labelWarning1 = new System.Windows.Forms.Label();
            this.labelWarning0 = new System.Windows.Forms.Label();
            this.labelWarning2 = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartValue)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndValue)).BeginInit();
            this.panelSelectRange.SuspendLayout();
            this.panelWarning.SuspendLayout();
            this.groupBoxWarning.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(6, 6);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 20, 0, 20);
            this.label1.Size = new System.Drawing.Size(247, 53);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please select what part of image you want to save.";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonCancel);
            this.panel2.Controls.Add(this.buttonOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(6, 249);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(485, 43);
            this.panel2.TabIndex = 2;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(375, 11);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(254, 11);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // radioButtonSaveVisible
            // 
            this.radioButtonSaveVisible.AutoSize = true;
            this.radioButtonSaveVisible.Checked = true;
            this.radioButtonSaveVisible.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonSaveVisible.Location = new System.Drawing.Point(6, 59);
            this.radioButtonSaveVisible.Name = "radioButtonSaveVisible";
            this.radioButtonSaveVisible.Padding = new System.Windows.Forms.Padding(20, 2, 0, 2);
            this.radioButtonSaveVisible.Size = new System.Drawing.Size(485, 21);
            this.radioButtonSaveVisible.TabIndex = 3;
            this.radioButtonSaveVisible.TabStop = true;
            this.radioButtonSaveVisible.Text = "Only visible portion of the image";
            this.radioButtonSaveVisible.UseVisualStyleBackColor = true;
            this.radioButtonSaveVisible.CheckedChanged += new System.EventHandler(this.radioButtonSave_CheckedChanged);
            // 
            // radioButtonSaveEntireImage
            // 
            this.radioButtonSaveEntireImage.AutoSize = true;
            this.radioButtonSaveEntireImage.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonSaveEntireImage.Location = new System.Drawing.Point(6, 80);
            this.radioButtonSaveEntireImage.Name = "radioButtonSaveEntireImage";
            this.radioButtonSaveEntireImage.Padding = new System.Windows.Forms.Padding(20, 2, 0, 2);
            this.radioButtonSaveEntireImage.Size = new System.Drawing.Size(485, 21);
            this.radioButtonSaveEntireImage.TabIndex = 4;
            this.radioButtonSaveEntireImage.Text = "Entire image";
            this.radioButtonSaveEntireImage.UseVisualStyleBackColor = true;
            // 
            // radioButtonSaveSection
            // 
            this.radioButtonSaveSection.AutoSize = true;
            this.radioButtonSaveSection.Dock = System.Windows.Forms.DockStyle.Top;
            this.radioButtonSaveSection.Location = new System.Drawing.Point(6, 101);
            this.radioButtonSaveSection.Name = "radioButtonSaveSection";
            this.radioButtonSaveSection.Padding = new System.Windows.Forms.Padding(20, 2, 0, 2);
            this.radioButtonSaveSection.Size = new System.Drawing.Size(485, 21);
            this.radioButtonSaveSection.TabIndex = 5;
            this.radioButtonSaveSection.Text = "Section of the image";
            this.radioButtonSaveSection.UseVisualStyleBackColor = true;
            this.radioButtonSaveSection.CheckedChanged += new System.EventHandler(this.radioButtonSave_CheckedChanged);
            // 
            // labelMaximumRow
            // 
            this.labelMaximumRow.AutoSize = true;
            this.labelMaximumRow.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMaximumRow.Location = new System.Drawing.Point(8, 36);
            this.labelMaximumRow.Name = "labelMaximumRow";
            this.labelMaximumRow.Padding = new System.Windows.Forms.Padding(1);
            this.labelMaximumRow.Size = new System.Drawing.Size(184, 15);
            this.labelMaximumRow.TabIndex = 9;
            this.labelMaximumRow.Text = "Maximum row number is 123,456,789";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Location = new System.Drawing.Point(8, 21);
            this.label4.Name = "label4";
            this.label4.Padding = new System.Windows.Forms.Padding(1);
            this.label4.Size = new System.Drawing.Size(297, 15);
            this.label4.TabIndex = 8;
            this.label4.Text = "Please enter start and end row of selection you want to save.";
            // 
            // numericUpDownStartValue
            // 
            this.numericUpDownStartValue.Location = new System.Drawing.Point(306, 52);
            this.numericUpDownStartValue.Name = "numericUpDownStartValue";
            this.numericUpDownStartValue.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownStartValue.TabIndex = 10;
            this.numericUpDownStartValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownStartValue.ThousandsSeparator = true;
            this.numericUpDownStartValue.ValueChanged += new System.EventHandler(this.numericUpDownStartValue_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(234, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Start row:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numericUpDownEndValue);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.labelMaximumRow);
            this.groupBox1.Controls.Add(this.numericUpDownStartValue);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(24, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(8);
            this.groupBox1.Size = new System.Drawing.Size(437, 117);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            // 
            // numericUpDownEndValue
            // 
            this.numericUpDownEndValue.Location = new System.Drawing.Point(306, 80);
            this.numericUpDownEndValue.Name = "numericUpDownEndValue";
            this.numericUpDownEndValue.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownEndValue.TabIndex = 12;
            this.numericUpDownEndValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownEndValue.ThousandsSeparator = true;
            this.numericUpDownEndValue.ValueChanged += new System.EventHandler(this.numericUpDownEndValue_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(234, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "End row:";
            // 
            // panelSelectRange
            // 
            this.panelSelectRange.Controls.Add(this.groupBox1);
            this.panelSelectRange.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSelectRange.Location = new System.Drawing.Point(6, 132);
            this.panelSelectRange.Name = "panelSelectRange";
            this.panelSelectRange.Padding = new System.Windows.Forms.Padding(24, 0, 24, 0);
            this.panelSelectRange.Size = new System.Drawing.Size(485, 117);
            this.panelSelectRange.TabIndex = 11;
            // 
            // panelWarning
            // 
            this.panelWarning.Controls.Add(this.groupBoxWarning);
            this.panelWarning.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelWarning.Location = new System.Drawing.Point(6, 15);
            this.panelWarning.Name = "panelWarning";
            this.panelWarning.Padding = new System.Windows.Forms.Padding(24, 0, 24, 0);
            this.panelWarning.Size = new System.Drawing.Size(485, 117);
            this.panelWarning.TabIndex = 12;
            // 
            // groupBoxWarning
            // 
            this.groupBoxWarning.Controls.Add(this.labelWarning2);
            this.groupBoxWarning.Controls.Add(this.labelWarning1);
            this.groupBoxWarning.Controls.Add(this.labelWarning0);
            this.groupBoxWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxWarning.Location = new System.Drawing.Point(24, 0);
            this.groupBoxWarning.Name = "groupBoxWarning";
            this.groupBoxWarning.Padding = new System.Windows.Forms.Padding(8);
            this.groupBoxWarning.Size = new System.Drawing.Size(437, 117);
            this.groupBoxWarning.TabIndex = 10;
            this.groupBoxWarning.TabStop = false;
            // 
            // labelWarning1
            // 
            this.labelWarning1.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWarning1.ForeColor = System.Drawing.Color.OrangeRed;
            this.labelWarning1.Location = new System.Drawing.Point(8, 36);
            this.labelWarning1.Name = "labelWarning1";
            this.labelWarning1.Padding = new System.Windows.Forms.Padding(1);
            this.labelWarning1.Size = new System.Drawing.Size(421, 50);
            this.labelWarning1.TabIndex = 9;
            this.labelWarning1.Text = resources.GetString("labelWarning1.Text");
            // 
            // labelWarning0
            // 
            this.labelWarning0.AutoSize = true;
            this.labelWarning0.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWarning0.Location = new System.Drawing.Point(8, 21);
            this.labelWarning0.Name = "labelWarning0";
            this.labelWarning0.Padding = new System.Windows.Forms.Padding(1);
            this.labelWarning0.Size = new System.Drawing.Size(52, 15);
            this.labelWarning0.TabIndex = 8;
            this.labelWarning0.Text = "Warning:";
            // 
            // labelWarning2
            // 
            this.labelWarning2.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWarning2.ForeColor = System.Drawing.Color.OrangeRed;
            this.labelWarning2.Location = new System.Drawing.Point(8, 86);
            this.labelWarning2.Name = "labelWarning2";
            this.labelWarning2.Padding = new System.Windows.Forms.Padding(1);
            this.labelWarning2.Size = new System.Drawing.Size(421, 21);
            this.labelWarning2.TabIndex = 10;
            this.labelWarning2.Text = "Please consider saving only section of the image.";
            // 
            // SaveImageDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(497, 298);
            this.Controls.Add(this.panelWarning);
            this.Controls.Add(this.panelSelectRange);
            this.Controls.Add(this.radioButtonSaveSection);
            this.Controls.Add(this.radioButtonSaveEntireImage);
            this.Controls.Add(this.radioButtonSaveVisible);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveImageDlg";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Image";
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartValue)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndValue)).EndInit();
            this.panelSelectRange.ResumeLayout(false);
            this.panelWarning.ResumeLayout(false);
            this.groupBoxWarning.ResumeLayout(false);
            this.groupBoxWarning.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.RadioButton radioButtonSaveVisible;
        private System.Windows.Forms.RadioButton radioButtonSaveEntireImage;
        private System.Windows.Forms.RadioButton radioButtonSaveSection;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDownStartValue;
        private System.Windows.Forms.Label labelMaximumRow;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown numericUpDownEndValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelSelectRange;
        private System.Windows.Forms.Panel panelWarning;
        private System.Windows.Forms.GroupBox groupBoxWarning;
        private System.Windows.Forms.Label labelWarning1;
        private System.Windows.Forms.Label labelWarning0;
        private System.Windows.Forms.Label labelWarning2;
    }
}
