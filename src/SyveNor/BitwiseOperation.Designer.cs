namespace SyveNor
{
    partial class BitwiseOperation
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
            this.labelParameter = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.labelOperation = new System.Windows.Forms.Label();
            this.labelPreview = new System.Windows.Forms.Label();
            this.labelCurrentValue = new System.Windows.Forms.Label();
            this.comboBoxOperation = new System.Windows.Forms.ComboBox();
            this.labelEqualSign = new System.Windows.Forms.Label();
            this.numericUpDownParameter = new System.Windows.Forms.NumericUpDown();
            this.comboBoxDisplayStyle = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numericEditBoxParameter = new SyveNor.NumericEditBox(this.components);
            this.numericEditBoxPreview = new SyveNor.NumericEditBox(this.components);
            this.numericEditBoxCurrentValue = new SyveNor.NumericEditBox(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownParameter)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelParameter
            // 
            this.labelParameter.AutoSize = true;
            this.labelParameter.Location = new System.Drawing.Point(178, 8);
            this.labelParameter.Name = "labelParameter";
            this.labelParameter.Size = new System.Drawing.Size(33, 13);
            this.labelParameter.TabIndex = 20;
            this.labelParameter.Text = "Mask";
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(227, 69);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(65, 23);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonAccept
            // 
            this.buttonAccept.Location = new System.Drawing.Point(156, 69);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(65, 23);
            this.buttonAccept.TabIndex = 5;
            this.buttonAccept.Text = "Accept";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // labelOperation
            // 
            this.labelOperation.AutoSize = true;
            this.labelOperation.Location = new System.Drawing.Point(83, 8);
            this.labelOperation.Name = "labelOperation";
            this.labelOperation.Size = new System.Drawing.Size(53, 13);
            this.labelOperation.TabIndex = 14;
            this.labelOperation.Text = "Operation";
            // 
            // labelPreview
            // 
            this.labelPreview.AutoSize = true;
            this.labelPreview.Location = new System.Drawing.Point(245, 8);
            this.labelPreview.Name = "labelPreview";
            this.labelPreview.Size = new System.Drawing.Size(45, 13);
            this.labelPreview.TabIndex = 13;
            this.labelPreview.Text = "Preview";
            // 
            // labelCurrentValue
            // 
            this.labelCurrentValue.AutoSize = true;
            this.labelCurrentValue.Location = new System.Drawing.Point(6, 8);
            this.labelCurrentValue.Name = "labelCurrentValue";
            this.labelCurrentValue.Size = new System.Drawing.Size(71, 13);
            this.labelCurrentValue.TabIndex = 12;
            this.labelCurrentValue.Text = "Current Value";
            // 
            // comboBoxOperation
            // 
            this.comboBoxOperation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperation.FormattingEnabled = true;
            this.comboBoxOperation.Items.AddRange(new object[] {
            "Bitwise OR",
            "Bitwise AND",
            "Bitwise XOR",
            "Logical Shift Right >>",
            "Arithmetic Shift Rigth",
            "Logical Shift Left <<",
            "Rotate  Bits Right",
            "Rotate Bits Left"});
            this.comboBoxOperation.Location = new System.Drawing.Point(61, 24);
            this.comboBoxOperation.Name = "comboBoxOperation";
            this.comboBoxOperation.Size = new System.Drawing.Size(145, 21);
            this.comboBoxOperation.TabIndex = 1;
            this.comboBoxOperation.SelectedIndexChanged += new System.EventHandler(this.comboBoxOperation_SelectedIndexChanged);
            // 
            // labelEqualSign
            // 
            this.labelEqualSign.AutoSize = true;
            this.labelEqualSign.Location = new System.Drawing.Point(229, 28);
            this.labelEqualSign.Name = "labelEqualSign";
            this.labelEqualSign.Size = new System.Drawing.Size(13, 13);
            this.labelEqualSign.TabIndex = 3;
            this.labelEqualSign.Text = "=";
            // 
            // numericUpDownParameter
            // 
            this.numericUpDownParameter.Location = new System.Drawing.Point(137, 43);
            this.numericUpDownParameter.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numericUpDownParameter.Name = "numericUpDownParameter";
            this.numericUpDownParameter.Size = new System.Drawing.Size(34, 20);
            this.numericUpDownParameter.TabIndex = 21;
            this.numericUpDownParameter.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownParameter.ValueChanged += new System.EventHandler(this.numericUpDownParameter_ValueChanged);
            // 
            // comboBoxDisplayStyle
            // 
            this.comboBoxDisplayStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDisplayStyle.FormattingEnabled = true;
            this.comboBoxDisplayStyle.Items.AddRange(new object[] {
            "Hex",
            "Decimal",
            "Octal",
            "Binary"});
            this.comboBoxDisplayStyle.Location = new System.Drawing.Point(6, 17);
            this.comboBoxDisplayStyle.Name = "comboBoxDisplayStyle";
            this.comboBoxDisplayStyle.Size = new System.Drawing.Size(99, 21);
            this.comboBoxDisplayStyle.TabIndex = 23;
            this.comboBoxDisplayStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxDisplayStyle_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxDisplayStyle);
            this.groupBox1.Location = new System.Drawing.Point(9, 56);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(111, 49);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Display Format";
            // 
            // numericEditBoxParameter
            // 
            this.numericEditBoxParameter.AsciiOnly = true;
            this.numericEditBoxParameter.BorderColorClean = System.Drawing.SystemColors.ControlDark;
            this.numericEditBoxParameter.BorderColorDirty = System.Drawing.SystemColors.ControlDark;
            this.numericEditBoxParameter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericEditBoxParameter.Bytes = new byte[] {
        ((byte)(0))};
            this.numericEditBoxParameter.Casing = SyveNor.EditControlTextCasing.ToLower;
            this.numericEditBoxParameter.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            this.numericEditBoxParameter.DirtyFlag = false;
            this.numericEditBoxParameter.EditStyle = SyveNor.HexViewerDataDispalyMode.HEX;
            this.numericEditBoxParameter.Endian = SyveNor.Endianness.BigEndian;
            this.numericEditBoxParameter.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericEditBoxParameter.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.numericEditBoxParameter.Length = SyveNor.LengthInBytes.One;
            this.numericEditBoxParameter.Location = new System.Drawing.Point(212, 25);
            this.numericEditBoxParameter.Mask = "AA";
            this.numericEditBoxParameter.Name = "numericEditBoxParameter";
            this.numericEditBoxParameter.PromptChar = '0';
            this.numericEditBoxParameter.Size = new System.Drawing.Size(21, 22);
            this.numericEditBoxParameter.TabIndex = 2;
            this.numericEditBoxParameter.TextChanged += new System.EventHandler(this.comboBoxOperation_SelectedIndexChanged);
            // 
            // numericEditBoxPreview
            // 
            this.numericEditBoxPreview.AsciiOnly = true;
            this.numericEditBoxPreview.BorderColorClean = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.numericEditBoxPreview.BorderColorDirty = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.numericEditBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericEditBoxPreview.BorderWidth = 2;
            this.numericEditBoxPreview.Bytes = new byte[] {
        ((byte)(0))};
            this.numericEditBoxPreview.Casing = SyveNor.EditControlTextCasing.ToLower;
            this.numericEditBoxPreview.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            this.numericEditBoxPreview.DirtyFlag = false;
            this.numericEditBoxPreview.EditStyle = SyveNor.HexViewerDataDispalyMode.HEX;
            this.numericEditBoxPreview.Endian = SyveNor.Endianness.BigEndian;
            this.numericEditBoxPreview.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericEditBoxPreview.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.numericEditBoxPreview.Length = SyveNor.LengthInBytes.One;
            this.numericEditBoxPreview.Location = new System.Drawing.Point(248, 24);
            this.numericEditBoxPreview.Mask = "AA";
            this.numericEditBoxPreview.Name = "numericEditBoxPreview";
            this.numericEditBoxPreview.PromptChar = '0';
            this.numericEditBoxPreview.Size = new System.Drawing.Size(21, 22);
            this.numericEditBoxPreview.TabIndex = 4;
            // 
            // numericEditBoxCurrentValue
            // 
            this.numericEditBoxCurrentValue.AsciiOnly = true;
            this.numericEditBoxCurrentValue.BorderColorClean = System.Drawing.SystemColors.ControlDark;
            this.numericEditBoxCurrentValue.BorderColorDirty = System.Drawing.SystemColors.ControlDark;
            this.numericEditBoxCurrentValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericEditBoxCurrentValue.Bytes = new byte[] {
        ((byte)(0)),
        ((byte)(0))};
            this.numericEditBoxCurrentValue.Casing = SyveNor.EditControlTextCasing.ToLower;
            this.numericEditBoxCurrentValue.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            this.numericEditBoxCurrentValue.DirtyFlag = false;
            this.numericEditBoxCurrentValue.EditStyle = SyveNor.HexViewerDataDispalyMode.HEX;
            this.numericEditBoxCurrentValue.Endian = SyveNor.Endianness.BigEndian;
            this.numericEditBoxCurrentValue.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericEditBoxCurrentValue.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.numericEditBoxCurrentValue.Length = SyveNor.LengthInBytes.Two;
            this.numericEditBoxCurrentValue.Location = new System.Drawing.Point(9, 24);
            this.numericEditBoxCurrentValue.Mask = "AAAA";
            this.numericEditBoxCurrentValue.Name = "numericEditBoxCurrentValue";
            this.numericEditBoxCurrentValue.PromptChar = '0';
            this.numericEditBoxCurrentValue.Size = new System.Drawing.Size(42, 22);
            this.numericEditBoxCurrentValue.TabIndex = 0;
            this.numericEditBoxCurrentValue.TextChanged += new System.EventHandler(this.comboBoxOperation_SelectedIndexChanged);
            // 
            // BitwiseOperation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.numericUpDownParameter);
            this.Controls.Add(this.labelEqualSign);
            this.Controls.Add(this.labelParameter);
            this.Controls.Add(this.numericEditBoxParameter);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonAccept);
            this.Controls.Add(this.numericEditBoxPreview);
            this.Controls.Add(this.numericEditBoxCurrentValue);
            this.Controls.Add(this.labelOperation);
            this.Controls.Add(this.labelPreview);
            this.Controls.Add(this.labelCurrentValue);
            this.Controls.Add(this.comboBoxOperation);
            this.DoubleBuffered = true;
            this.Name = "BitwiseOperation";
            this.Size = new System.Drawing.Size(317, 118);
            this.Load += new System.EventHandler(this.BitwiseOperation_Load);
            this.MouseLeave += new System.EventHandler(this.BitwiseOperation_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownParameter)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelParameter;
        private NumericEditBox numericEditBoxParameter;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonAccept;
        private NumericEditBox numericEditBoxPreview;
        private NumericEditBox numericEditBoxCurrentValue;
        private System.Windows.Forms.Label labelOperation;
        private System.Windows.Forms.Label labelPreview;
        private System.Windows.Forms.Label labelCurrentValue;
        private System.Windows.Forms.ComboBox comboBoxOperation;
        private System.Windows.Forms.Label labelEqualSign;
        private System.Windows.Forms.NumericUpDown numericUpDownParameter;
        private System.Windows.Forms.ComboBox comboBoxDisplayStyle;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
