namespace HexViewer
{
    partial class DataInspector
    {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.propertyGridCommonProperties = new System.Windows.Forms.PropertyGrid();
            this.radioButtonBigEndian = new System.Windows.Forms.RadioButton();
            this.radioButtonLittleEndian = new System.Windows.Forms.RadioButton();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelSeparator = new System.Windows.Forms.Panel();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGridCommonProperties
            // 
            this.propertyGridCommonProperties.CommandsDisabledLinkColor = System.Drawing.Color.Black;
            this.propertyGridCommonProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridCommonProperties.Location = new System.Drawing.Point(0, 32);
            this.propertyGridCommonProperties.Name = "propertyGridCommonProperties";
            this.propertyGridCommonProperties.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGridCommonProperties.Size = new System.Drawing.Size(350, 171);
            this.propertyGridCommonProperties.TabIndex = 10;
            this.propertyGridCommonProperties.ToolbarVisible = false;
            // 
            // radioButtonBigEndian
            // 
            this.radioButtonBigEndian.AutoSize = true;
            this.radioButtonBigEndian.Location = new System.Drawing.Point(15, 3);
            this.radioButtonBigEndian.Name = "radioButtonBigEndian";
            this.radioButtonBigEndian.Size = new System.Drawing.Size(76, 17);
            this.radioButtonBigEndian.TabIndex = 11;
            this.radioButtonBigEndian.Text = "Big Endian";
            this.radioButtonBigEndian.UseVisualStyleBackColor = true;
            this.radioButtonBigEndian.CheckedChanged += new System.EventHandler(this.radioButtonBigEndian_CheckedChanged);
            // 
            // radioButtonLittleEndian
            // 
            this.radioButtonLittleEndian.AutoSize = true;
            this.radioButtonLittleEndian.Checked = true;
            this.radioButtonLittleEndian.Location = new System.Drawing.Point(106, 3);
            this.radioButtonLittleEndian.Name = "radioButtonLittleEndian";
            this.radioButtonLittleEndian.Size = new System.Drawing.Size(83, 17);
            this.radioButtonLittleEndian.TabIndex = 12;
            this.radioButtonLittleEndian.TabStop = true;
            this.radioButtonLittleEndian.Text = "Little Endian";
            this.radioButtonLittleEndian.UseVisualStyleBackColor = true;
            this.radioButtonLittleEndian.Click += new System.EventHandler(this.radioButtonLittleEndian_Click);
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.SystemColors.Control;
            this.panelTop.Controls.Add(this.radioButtonBigEndian);
            this.panelTop.Controls.Add(this.radioButtonLittleEndian);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(350, 32);
            this.panelTop.TabIndex = 13;
            // 
            // panelSeparator
            // 
            this.panelSeparator.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panelSeparator.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSeparator.Location = new System.Drawing.Point(0, 32);
            this.panelSeparator.Name = "panelSeparator";
            this.panelSeparator.Size = new System.Drawing.Size(350, 1);
            this.panelSeparator.TabIndex = 14;
            // 
            // DataInspector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSeparator);
            this.Controls.Add(this.propertyGridCommonProperties);
            this.Controls.Add(this.panelTop);
            this.Name = "DataInspector";
            this.Size = new System.Drawing.Size(350, 203);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PropertyGrid propertyGridCommonProperties;
        private System.Windows.Forms.RadioButton radioButtonBigEndian;
        private System.Windows.Forms.RadioButton radioButtonLittleEndian;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelSeparator;
    }
}
